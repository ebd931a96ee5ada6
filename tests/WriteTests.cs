/*
 * Builds each of the ten Write_N tracing scenes from plain GameObjects and drives a simulated
 * pointer through it. The run goes from the number list, through Write_Loading, the looping demo,
 * a broken-off stroke, the real strokes and the card round, then back to the list with no error
 * logged. Setup(n) returns a Game holding the manager type, a Build callback and the drags.
 * EngineDriver.SceneSetup maps scene names to builders, so loading "Write_n" runs MakeGame, which
 * makes the shared objects, then runs Build, then adds the manager. The static area1, parts and
 * pointer fields are shared by the builders and pointer helpers and are overwritten on each use. A
 * last test checks the pin slots and the counters of tapped pieces.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WriteTests
{
    /// <summary>One Write_N game: its manager, the objects of its scene, and the child's drags.</summary>
    sealed class Game
    {
        /// <summary>
        /// MakeGame adds this type only after Build, so the scene's objects already exist when the
        /// manager wakes.
        /// </summary>
        public Type Manager;
        public Func<Func<bool>> Build;  // makes the game's objects under area1; returns "the stroke shows progress"
        public Vector2[] Fail;          // part-way along the first stroke, then off it (last point)
        public Vector2[][] Drags;       // the strokes, in order
        /// <summary>
        /// The default always holds, for games whose end state the test does not check.
        /// </summary>
        public Func<bool> Done = () => true;
        public Action<int> Dragged = i => { };  // checks after drag i
    }

    /// <summary>
    /// MakeGame sets these each time a Write_N scene is built. Region, Radial, Linear and Part
    /// place their objects under them, so those helpers only work inside Build.
    /// </summary>
    static Transform area1, parts;
    /// <summary>
    /// The last world position given to the mouse. Move interpolates from it and Up releases there.
    /// </summary>
    static Vector2 pointer;

    static Vector2 V(float x, float y) { return new Vector2(x, y); }

    /// <summary>
    /// SetParent keeps local values (worldPositionStays false), so x, y and z are relative to the
    /// parent. A null parent leaves the object at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f, float scale = 1f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localScale = new Vector3(scale, scale, scale);
        return go;
    }

    static GameObject Arm(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f, float scale = 1f)
    {
        GameObject go = Make(name, parent, x, y, z, scale);
        go.AddComponent<UnityArmatureComponent>();
        return go;
    }

    /// <summary>A collider of type T over the segment a-b, pad wider on each side, on the given layer.</summary>
    static GameObject Region<T>(string name, Vector2 a, Vector2 b, float z = 0f, float pad = 0.3f, string layer = "Default") where T : Collider2D
    {
        // The object is centred on the midpoint of a and b, under area1.
        GameObject go = Make(name, area1, (a.x + b.x) / 2f, (a.y + b.y) / 2f, z);
        go.layer = LayerMask.NameToLayer(layer);
        // These are half-extents. For a=(-2,2), b=(1,2) and pad 0.3: w=1.8 and h=0.3, giving a 3.6
        // by 0.6 box centred on (-0.5,2).
        float w = Math.Abs(b.x - a.x) / 2f + pad, h = Math.Abs(b.y - a.y) / 2f + pad;
        Collider2D collider = go.AddComponent<T>();
        // Only BoxCollider2D and PolygonCollider2D are handled; any other T throws at the cast
        // below. The polygon traces the same rectangle as the box.
        if (collider is BoxCollider2D box)
        {
            box.size = new Vector2(w * 2f, h * 2f);
        }
        else
        {
            ((PolygonCollider2D)collider).points = new[] { V(-w, -h), V(-w, h), V(w, h), V(w, -h) };
        }
        return go;
    }

    /// <summary>
    /// A zero-length segment, so the result is a 0.6 square around p (pad 0.3 on each side).
    /// </summary>
    static GameObject Box(string name, Vector2 p, float z = -0.5f) { return Region<BoxCollider2D>(name, p, p, z); }

    /// <summary>
    /// The order of Part calls sets the child order under parts, which the progress checks rely on
    /// through GetChild(0).
    /// </summary>
    static WritePath Part(Vector2 a, Vector2 b, string name = "part", Transform parent = null)
    {
        WritePath part = Make(name, parent ?? parts).AddComponent<WritePath>();
        part.startPoint = a;
        part.endPoint = b;
        return part;
    }

    /// <summary>
    /// Nodes are appended in the order given, which is the order of the path.
    /// </summary>
    static void TweenPath(string name, Transform parent, params Vector2[] nodes)
    {
        iTweenPath path = Make(name, parent).AddComponent<iTweenPath>();
        foreach (Vector2 node in nodes)
        {
            path.nodes.Add(node);
        }
    }

    /// <summary>A RadialMovePath over the segments between the points, its track on its own layer, with an
    /// optional "movePathEnd" at the last point.</summary>
    static void Radial(string name, GameObject item, string layer, bool end, params Vector2[] points)
    {
        // The target is the last point. One track box with pad 0.2 is made on the path's layer for
        // each pair of neighbouring points, so three points give two tracks. The optional end
        // marker sits on the target with pad 0.15.
        RadialMovePath path = Make(name, area1).AddComponent<RadialMovePath>();
        path.moveItem = item;
        path.targetPoint = points[points.Length - 1];
        path.raycastDistance = 1f;
        path.layerName = layer;
        for (int i = 1; i < points.Length; i++)
        {
            Region<BoxCollider2D>("track", points[i - 1], points[i], 2f, 0.2f, layer);
        }
        if (end)
        {
            Region<BoxCollider2D>("movePathEnd", path.targetPoint, path.targetPoint, 1.5f, 0.15f, layer);
        }
    }

    /// <summary>
    /// Unlike Radial, this makes no colliders and only sets the two ends.
    /// </summary>
    static void Linear(string name, GameObject item, Vector2 a, Vector2 b)
    {
        LinearMovePath path = Make(name, area1).AddComponent<LinearMovePath>();
        path.moveItem = item;
        path.startPoint = a;
        path.targetPoint = b;
    }

    /// <summary>
    /// Items sit at z 1. A scale of 0 lets a check see an item grow, as case 1's Done does by
    /// asking for scale 1.
    /// </summary>
    static T Item<T>(string name, Transform parent, Vector2 p, float scale = 1f) where T : Component
    {
        return Arm(name, parent, p.x, p.y, 1f, scale).AddComponent<T>();
    }

    /// <summary>
    /// True once the object is more than 0.2 world units from its resting point, which shows a
    /// moving item has left it.
    /// </summary>
    static bool Away(GameObject go, Vector2 rest) { return ((Vector2)go.transform.position - rest).magnitude > 0.2f; }

    // ---- the child's pointer ----

    static void Down(Vector2 p)
    {
        // The position is stored first so Move starts from here. Each press and release is
        // followed by one Step so the game sees it in a frame of its own.
        pointer = p;
        EngineDriver.MouseDown(EngineDriver.WorldToScreen(p));
        EngineDriver.Step();
    }

    /// <summary>Moves the held pointer along the points in steps of 0.1, one frame each.</summary>
    static void Move(params Vector2[] points)
    {
        foreach (Vector2 p in points)
        {
            Vector2 from = pointer;
            // For example, from (0,2) to (0,-2) the distance is 4, giving 40 steps of 0.1. A move
            // to the same point still takes one step.
            int steps = Math.Max(1, (int)Math.Ceiling((p - from).magnitude / 0.1f));
            for (int i = 1; i <= steps; i++)
            {
                // The last step lands exactly on p, so the Lerp result cannot drift off the
                // target.
                pointer = i == steps ? p : (Vector2)Vector3.Lerp(from, p, (float)i / steps);
                EngineDriver.MouseMove(EngineDriver.WorldToScreen(pointer));
                EngineDriver.Step();
            }
        }
    }

    static void Up()
    {
        EngineDriver.MouseUp(EngineDriver.WorldToScreen(pointer));
        EngineDriver.Step();
    }

    static void Tap(Vector2 p)
    {
        Down(p);
        Up();
    }

    // ---- the scenes ----

    static void MakeWriteList()
    {
        // Number k sits at x (k-5.5)*1.5, so 1 is at -6.75 and 10 at 6.75. The test taps that same
        // formula, and each number's BoxCollider2D gives the tap something to hit. WriteList is
        // added last so the numbers exist when it wakes.
        Make("AudioDub", null).AddComponent<AudioSource>();
        for (int k = 1; k <= 10; k++)
        {
            Arm("number" + k, null, (k - 5.5f) * 1.5f, 0f).AddComponent<BoxCollider2D>();
        }
        Make("WriteList", null).AddComponent<WriteList>();
    }

    /// <summary>The objects every Write_N scene holds: sounds, the number, area1, the n cards of area2, parts.</summary>
    static Func<bool> MakeGame(int n, Game game)
    {
        Make("AudioEffects", null).AddComponent<AudioSource>();
        Make("AudioDub", null).AddComponent<AudioSource>();
        Arm("num", null, -3f, -1.5f);
        area1 = Make("area1", null).transform;
        // area2 starts 20 units to the right. The card taps later use x k-5.5 with no offset, so
        // they line up with the cards only once area2 sits at x 0.
        GameObject area2 = Make("area2", null, 20f);
        area2.AddComponent<CardManager>();
        for (int k = 1; k <= n; k++)
        {
            // Card k is at local x k-5.5, y -3.5, with a 0.8 collider and its item 0.9 below it.
            Transform tips = Make("item" + k, area2.transform, k - 5.5f, -3.5f).transform;
            Arm("card", tips).AddComponent<BoxCollider2D>().size = V(0.8f, 0.8f);
            Arm("item", tips, 0f, -0.9f);
        }
        parts = Make("parts", area1).transform;
        // Build needs area1 and parts to exist, and it must run before the manager is added.
        Func<bool> progress = game.Build();
        Make("manager", null).AddComponent(game.Manager);
        return progress;
    }

    /// <summary>The drags of a U-shaped stroke: right along y 2, down x 1, left along y 0.5.</summary>
    static readonly Vector2[] U = { V(-2f, 2f), V(1f, 2f), V(1f, 0.5f), V(-1.5f, 0.5f) };

    static Game Setup(int n)
    {
        switch (n)
        {
            case 1:
            {
                // These are captured by the lambdas and set only when Build runs, so Done and the
                // progress check can only be called after the scene is built.
                WritePath draw = null;
                Transform creams = null;
                return new Game
                {
                    Manager = typeof(Num1Manager),
                    Build = () =>
                    {
                        draw = Part(V(0f, 2f), V(0f, -2f), "imgPath", area1);
                        draw.gameObject.AddComponent<Image>();
                        // "ny" starts at scale 0.
                        Make("ny", area1, 0f, 0f, 0f, 0f);
                        GameObject cream = Region<BoxCollider2D>("cream", V(0f, 2.5f), V(0f, 2.5f), 1f, 0.2f);
                        Box("pathBegin", V(0f, 2f));
                        Region<BoxCollider2D>("path", V(0f, 2.25f), V(0f, -2.25f));
                        // The end box starts with its collider off.
                        Region<BoxCollider2D>("end", V(0f, -2.5f), V(0f, -2.5f), -0.3f, 0.2f).GetComponent<BoxCollider2D>().enabled = false;
                        creams = Make("creams", area1).transform;
                        // Both creams start at scale 0, and Done asks for both at scale 1.
                        Item<Num1Cream>("cream0", creams, V(0f, 1f), 0f);
                        Item<Num1Cream>("cream1", creams, V(0f, -1f), 0f);
                        Linear("movePath1", cream, V(0f, 2.5f), V(0f, -2.75f));
                        return () => draw.fillAmount > 0f;
                    },
                    Fail = new[] { V(0f, 2f), V(0f, 1f), V(2f, 1f) },
                    Drags = new[] { new[] { V(0f, 2f), V(0f, -2f) }, new[] { V(0f, 2.6f), V(0f, -2.5f) } },
                    Done = () => creams.GetChild(0).localScale.x == 1f && creams.GetChild(1).localScale.x == 1f,
                };
            }
            case 2:
            {
                GameObject drill = null;
                // The corners of a 2 by 2 square: the stroke goes right, down, then left along its
                // sides.
                Vector2 a = V(-1f, 1.5f), b = V(1f, 1.5f), c = V(1f, -0.5f), d = V(-1f, -0.5f);
                return new Game
                {
                    Manager = typeof(Num2Manager),
                    Build = () =>
                    {
                        // The drill rests 0.02 below a. Its trigger circle of radius 0.2 can meet
                        // the stones placed on the path.
                        drill = Make("drill", area1, -1f, 1.48f, 1f);
                        CircleCollider2D bit = drill.AddComponent<CircleCollider2D>();
                        bit.radius = 0.2f;
                        bit.isTrigger = true;
                        TweenPath("path", area1, a, V(-0.5f, 1.5f), V(0f, 1.5f), V(0.5f, 1.5f), b, V(1f, 1f), V(1f, 0.5f), V(1f, 0f), c);
                        Transform stones = Make("stones", area1).transform;
                        // One stone sits at the middle of each of the three sides; childCount
                        // names them stone0 to stone2.
                        foreach (Vector2 p in new[] { V(0f, 1.5f), V(1f, 0.5f), V(0f, -0.5f) })
                        {
                            GameObject stone = Make("stone" + stones.childCount, stones, p.x, p.y);
                            stone.AddComponent<BoxCollider2D>().size = V(0.3f, 0.3f);
                            stone.AddComponent<Num2Stone>();
                        }
                        Arm("hct", Make("locomotives", null, -6f, -2.925f).transform);
                        Arm("huoche", Make("train", null, -8f, -2.925f).transform);
                        Make("pathway", null);
                        Part(a, b);
                        Part(b, c);
                        Part(c, d);
                        Box("start", a);
                        // Each radial path's tracks are on its own layer, and the last side uses a
                        // linear path.
                        Radial("movePath1", drill, "TransparentFX", true, a, b);
                        Radial("movePath2", drill, "Water", true, b, c);
                        Linear("movePath3", drill, c, d);
                        return () => Away(drill, V(-1f, 1.48f));
                    },
                    Fail = new[] { a, V(0.25f, 1.5f), V(0.25f, 3f) },
                    Drags = new[] { new[] { a, b, c, d }, new[] { a, b, c, d } },
                    Done = () => !drill.activeSelf,
                };
            }
            case 3:
            {
                return new Game
                {
                    Manager = typeof(Num3Manager),
                    Build = () =>
                    {
                        Make("moveItem", area1);
                        Arm("flower", area1);
                        // A pad of 1.4 gives w=2.4 and h=1.9 around (0,1), spanning y -0.9 to 2.9.
                        // Fail's last point (0,3.5) lies outside it.
                        Region<BoxCollider2D>("collider", V(-1f, 0.5f), V(1f, 1.5f), 0f, 1.4f);
                        // Four parts: two for each stroke, top stroke first.
                        Part(V(-1f, 2.5f), V(1f, 2.5f));
                        Part(V(1f, 2.5f), V(1f, 1f));
                        Part(V(-1f, 0.5f), V(1f, 0.5f));
                        Part(V(1f, 0.5f), V(1f, -0.5f));
                        Transform paths = Make("paths", area1).transform;
                        TweenPath("path1", paths, V(-1f, 2.5f), V(1f, 2.5f));
                        TweenPath("path2", paths, V(1f, 2.5f), V(1f, 1f));
                        WritePath first = parts.GetChild(0).GetComponent<WritePath>();
                        return () => first.fillAmount > 0f;
                    },
                    Fail = new[] { V(-1f, 2.5f), V(0f, 2.5f), V(0f, 3.5f) },
                    Drags = new[] { new[] { V(-1f, 2.5f), V(1f, 2.5f), V(1f, 1f) }, new[] { V(-1f, 0.5f), V(1f, 0.5f), V(1f, -0.5f) } },
                };
            }
            case 4:
            {
                // left is an L of two parts. right and last both start at (1,2), and last reaches
                // further down.
                Vector2[] left = { V(-2f, 2f), V(-2f, 0f), V(0f, 0f) }, right = { V(1f, 2f), V(1f, 0f) }, last = { V(1f, 2f), V(1f, -1f) };
                return new Game
                {
                    Manager = typeof(Num4Manager),
                    Build = () =>
                    {
                        // Around (-1,1) with half-extents 1.3, so x runs from -2.3 to 0.3. Fail's
                        // exit at x -3 leaves it.
                        Region<PolygonCollider2D>("strokes1", V(-2f, 2f), V(0f, 0f));
                        Region<PolygonCollider2D>("strokes2", V(1f, 2f), V(1f, -1f));
                        Box("start1", left[0]);
                        Box("start2", right[0]);
                        Make("sleigh", area1, 0.66f, 1.76f, 1f, 0f);
                        // Parts follow the drag order in groups: left, right, left again, then
                        // last.
                        Part(left[0], left[1]);
                        Part(left[1], left[2]);
                        Part(right[0], right[1]);
                        Part(left[0], left[1]);
                        Part(left[1], left[2]);
                        Part(last[0], last[1]);
                        Transform paths = Make("paths", area1).transform;
                        TweenPath("path1", paths, left[0], left[1]);
                        TweenPath("path2", paths, left[1], left[2]);
                        TweenPath("path3", paths, last[0], last[1]);
                        WritePath first = parts.GetChild(0).GetComponent<WritePath>();
                        return () => first.fillAmount > 0f;
                    },
                    Fail = new[] { V(-2f, 2f), V(-2f, 1f), V(-3f, 1f) },
                    Drags = new[] { left, right, left, last },
                };
            }
            case 5:
            {
                // The null test also fails once the planter is destroyed, since Unity's == treats
                // destroyed objects as null.
                GameObject planter = null;
                Vector2[] stroke1 = { V(-1.5f, 2f), V(0f, 2f), V(0f, 0.5f) }, stroke2 = { V(0.5f, -1f), V(2f, -1f) };
                return new Game
                {
                    Manager = typeof(Num5Manager),
                    Build = () =>
                    {
                        Transform paths = Make("paths", area1).transform;
                        TweenPath("path1", paths, V(-1.5f, 2f), V(-1f, 2f), V(-0.5f, 2f), V(0f, 2f), V(0f, 1.5f), V(0f, 1f), V(0f, 0.5f));
                        TweenPath("path2", paths, V(0.5f, -1f), V(0.75f, -1f), V(1f, -1f), V(1.25f, -1f), V(1.5f, -1f), V(1.75f, -1f), V(2f, -1f));
                        Box("start1", stroke1[0]);
                        Box("start2", stroke2[0]);
                        Region<PolygonCollider2D>("collider1", stroke1[0], stroke1[1]);
                        Region<BoxCollider2D>("collider2", stroke2[0], stroke2[1]);
                        GameObject virtualItem = Make("virtualMoveItem", area1);
                        Transform wheat1 = Make("strokes1", area1).transform, wheat2 = Make("strokes2", area1).transform;
                        // Two of the three wheat items share the name item0 but sit under
                        // different parents.
                        Item<Num5Wheat>("item0", wheat1, V(-1f, 2f));
                        Item<Num5Wheat>("item1", wheat1, V(0f, 1f));
                        Item<Num5Wheat>("item0", wheat2, V(1f, -1f));
                        // planter rests at (0.05,2.42), and the progress check asks that it leave
                        // that point.
                        planter = Arm("moveItem1", area1, 0.05f, 2.42f, 1f);
                        Arm("moveItem2", area1, -0.53f, 2.14f, 1f, 0f);
                        Linear("movePath1", virtualItem, stroke1[0], stroke1[1]);
                        Radial("movePath2", virtualItem, "Water", true, stroke1[1], stroke1[2]);
                        Linear("movePath3", virtualItem, stroke2[0], stroke2[1]);
                        return () => planter != null && Away(planter, V(0.05f, 2.42f));
                    },
                    Fail = new[] { V(-1.5f, 2f), V(-1f, 2f), V(-1f, 3.5f) },
                    Drags = new[] { stroke1, stroke2, stroke1, stroke2 },
                };
            }
            case 6:
            {
                GameObject moveItem = null;
                // moveItem's resting point. The progress check and guidePath both start from it.
                Vector2 rest = V(1.231f, 1.364f);
                Vector2[] pass = { V(1.25f, 1.25f), V(-1.5f, 1.25f), V(-1.5f, -0.5f), V(1f, -0.5f) };
                return new Game
                {
                    Manager = typeof(Num6Manager),
                    Build = () =>
                    {
                        Box("start1", pass[0]);
                        Region<PolygonCollider2D>("strokes1", pass[0], pass[1]);
                        Region<PolygonCollider2D>("strokes2", pass[1], pass[2]);
                        Region<PolygonCollider2D>("strokes3", pass[2], pass[3]);
                        // A trigger with Num6End on the last point of the stroke.
                        GameObject end = Region<BoxCollider2D>("end", pass[3], pass[3], 1f);
                        end.GetComponent<BoxCollider2D>().isTrigger = true;
                        end.AddComponent<Num6End>();
                        moveItem = Make("moveItem", area1, rest.x, rest.y, 1f, 0f);
                        moveItem.AddComponent<CircleCollider2D>().radius = 0.3f;
                        Transform lights = Make("lights", area1).transform;
                        foreach (string name in new[] { "light1", "light2", "light22", "light23", "light24", "light25", "light26" })
                        {
                            // light1 is on the first side and light2 on the second; the rest sit
                            // at (6,4), away from the path.
                            Vector2 p = name == "light1" ? V(0f, 1.25f) : name == "light2" ? V(-1.5f, 0.5f) : V(6f, 4f);
                            Item<Num6Light>(name, lights, p, 0f).gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
                        }
                        Make("line", area1).AddComponent<SpriteRenderer>();
                        Make("line2", area1).AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                        TweenPath("guidePath", area1, rest, rest - V(2f, 0f));
                        Radial("movePath1", moveItem, "TransparentFX", true, pass[0], pass[1]);
                        // One radial path covers the last two sides, with no end marker.
                        Radial("movePath2", moveItem, "Water", false, pass[1], pass[2], pass[3]);
                        return () => Away(moveItem, rest);
                    },
                    Fail = new[] { pass[0], V(0f, 1.25f), V(0f, 3f) },
                    Drags = new[] { pass, pass },
                };
            }
            case 7:
            {
                Transform leafs = null;
                Vector2[] trace = { V(-2f, 2f), V(0f, 2f), V(0f, 0.25f) };
                return new Game
                {
                    Manager = typeof(Num7Manager),
                    Build = () =>
                    {
                        Box("start", trace[0]);
                        Region<BoxCollider2D>("collider", trace[0], trace[1]);
                        // Two colliders share the name "collider", one for each side of the
                        // stroke.
                        Region<BoxCollider2D>("collider", trace[1], V(0f, 0.5f));
                        Region<BoxCollider2D>("end", trace[2], trace[2], -0.3f, 0.2f);
                        GameObject hand = Make("hand", area1, -0.91f, 1.63f, 1f, 0f);
                        // The leaves start at scale 0, and progress means the first has grown past
                        // 0.01.
                        leafs = Make("leafs", area1, 0.4f, -0.1f).transform;
                        foreach (Vector2 p in new[] { V(-1.4f, 2.1f), V(-0.4f, 1.1f) })
                        {
                            Item<Num7Leaf>("item" + leafs.childCount, leafs, p, 0f).gameObject.AddComponent<Num7Grape>();
                        }
                        Make("frame", area1);
                        TweenPath("guidePath", area1, trace[0], trace[1], V(0f, 0.5f));
                        Linear("movePath1", hand, trace[0], trace[1]);
                        Linear("movePath2", hand, trace[1], V(0f, 0.5f));
                        return () => leafs.GetChild(0).localScale.x > 0.01f;
                    },
                    Fail = new[] { V(-2f, 2f), V(-0.75f, 2f), V(-0.75f, 3.5f) },
                    // the grapes: one picked, then the stroke left, puts it back where it hung
                    Drags = new[] { trace, new[] { V(-2f, 2f), V(-0.75f, 2f), V(-2f, 2f), V(-0.75f, 2f), V(-0.75f, 3.5f) }, trace },
                    Dragged = i =>
                    {
                        Transform grape = i == 1 ? leafs.GetChild(0) : null;
                        // The i != 1 test skips the wait on other drags. After drag 1, the first
                        // grape must be back at scale 1 at its hanging point within 3 seconds, z 1
                        // included from Item.
                        Assert.True(i != 1 || EngineDriver.RunUntil(() => grape.localScale.x == 1f && grape.localPosition == new Vector3(-1.4f, 2.1f, 1f), 3f), "grape back");
                    },
                };
            }
            case 8:
            {
                Transform clouds = null, stars = null;
                return new Game
                {
                    Manager = typeof(Num8Manager),
                    Build = () =>
                    {
                        Region<PolygonCollider2D>("start", U[0], U[0], -0.5f);
                        // The first side is split at x -0.5 into two regions.
                        Region<PolygonCollider2D>("strokes1", U[0], V(-0.5f, 2f));
                        Region<PolygonCollider2D>("strokes2", V(-0.5f, 2f), U[1]);
                        Region<PolygonCollider2D>("strokes3", U[1], U[2]);
                        Region<PolygonCollider2D>("strokes4", U[2], U[3]);
                        Region<PolygonCollider2D>("end", U[3], U[3], -0.3f, 0.2f);
                        clouds = Make("clouds", area1).transform;
                        stars = Make("stars", area1).transform;
                        // Clouds hang on the first and second sides, and progress means the first
                        // cloud has shrunk below 0.9.
                        foreach (Vector2 p in new[] { V(-1f, 2f), V(1f, 1.25f) })
                        {
                            Item<Num8Cloud>("cloud" + (clouds.childCount + 1), clouds, p);
                        }
                        // no star on the first strokes, so a trace can pass them and break off with none lit
                        foreach (Vector2 p in new[] { V(1f, 1.25f), V(0f, 0.5f) })
                        {
                            Item<Num8Star>("star" + (stars.childCount + 1), stars, p, 0f);
                        }
                        GameObject hand = Make("hand", area1, 0.58f, 0.32f, 1f, 0f);
                        Make("ship", area1, 0.58f, 0.32f, 1f, 0f);
                        TweenPath("path", area1, U[0], V(-1.5f, 2f), V(-1f, 2f), V(-0.5f, 2f), V(0f, 2f), V(0.5f, 2f), U[1]);
                        Radial("movePath1", hand, "TransparentFX", true, U[0], U[1]);
                        Radial("movePath2", hand, "Water", true, U[1], U[2]);
                        // The third path is on layer UI with no end marker.
                        Radial("movePath3", hand, "UI", false, U[2], U[3]);
                        return () => clouds.GetChild(0).localScale.x < 0.9f;
                    },
                    Fail = new[] { U[0], V(-0.75f, 2f), V(-0.75f, 3.5f) },
                    Drags = new[] { U, new[] { U[0], V(0f, 2f), V(0f, 3.5f) }, U },
                    Done = () => stars.GetChild(0).GetComponent<Num8Star>().itemStatus == 1 && stars.GetChild(1).GetComponent<Num8Star>().itemStatus == 1,
                };
            }
            case 9:
            {
                GameObject kettle = null;
                return new Game
                {
                    Manager = typeof(Num9Manager),
                    Build = () =>
                    {
                        Box("start", U[0]);
                        Region<BoxCollider2D>("collider1", U[0], U[1]);
                        Region<BoxCollider2D>("collider2", U[1], U[2]);
                        Region<PolygonCollider2D>("collider3", U[2], U[3]);
                        Region<BoxCollider2D>("end", U[3], U[3], -0.3f, 0.2f);
                        Transform items = Make("items", area1).transform;
                        // Three turnips, item0 to item2, one on each side.
                        foreach (Vector2 p in new[] { V(-1f, 2f), V(1f, 1.25f), V(0f, 0.5f) })
                        {
                            Item<Num9Turnip>("item" + items.childCount, items, p);
                        }
                        kettle = Make("kettle", area1, 0.67f, 0.88f, 1f);
                        Arm("kettleAnim", kettle.transform);
                        Make("hand", area1, 0.96f, 0.85f, 1f, 0f);
                        Make("frameTurnip", area1);
                        Make("frame", area1);
                        // Registers the turnip prefab that the game loads by this path.
                        EngineDriver.CreatePrefab("Prefabs/turnip");
                        TweenPath("guidePath", area1, U);
                        Radial("movePath1", kettle, "TransparentFX", true, U[0], U[1]);
                        Radial("movePath2", kettle, "Water", true, U[1], U[2]);
                        Radial("movePath3", kettle, "UI", false, U[2], U[3]);
                        return () => Away(kettle, V(0.67f, 0.88f));
                    },
                    Fail = new[] { U[0], V(-0.75f, 2f), V(-0.75f, 3.5f) },
                    Drags = new[] { U, U },
                };
            }
            default:
            {
                // Two vertical strokes 2 apart, each made of a single part.
                Vector2[] left = { V(-1.5f, 2f), V(-1.5f, -1f) }, right = { V(0.5f, 2f), V(0.5f, -1f) };
                return new Game
                {
                    Manager = typeof(Num10Manager),
                    Build = () =>
                    {
                        Region<BoxCollider2D>("strokes1", left[0], left[1]);
                        Region<BoxCollider2D>("strokes2", right[0], right[1]);
                        Box("start1", left[0]);
                        Box("start2", right[0]);
                        foreach (string name in new[] { "cloudMove", "cloudMove2", "brush", "brush2" })
                        {
                            Make(name, area1, 0f, 0f, 1f, 0f);
                        }
                        // Parts follow the drags: left, right, left, right.
                        Part(left[0], left[1]);
                        Part(right[0], right[1]);
                        Part(left[0], left[1]);
                        Part(right[0], right[1]);
                        Transform paths = Make("paths", area1).transform;
                        TweenPath("path1", paths, left);
                        TweenPath("path2", paths, right);
                        WritePath first = parts.GetChild(0).GetComponent<WritePath>();
                        return () => first.fillAmount > 0f;
                    },
                    Fail = new[] { V(-1.5f, 2f), V(-1.5f, 1f), V(-3f, 1f) },
                    Drags = new[] { left, right, left, right },
                };
            }
        }
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    [InlineData(10)]
    public void TracingGameRunsFromTheListToTheEnd(int n)
    {
        // Errors and exceptions from Unity's log are gathered and must be none at the end. The
        // handler is removed in finally so later tests do not add to this list.
        TestGame.Reset();
        var errors = new List<string>();
        Application.LogCallback log = (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text + "\n" + stack);
        };
        Application.logMessageReceived += log;
        try
        {
            Game game = Setup(n);
            Func<bool> progress = null;
            string scene = "Write_" + n;
            EngineDriver.SceneSetup["Write"] = MakeWriteList;
            EngineDriver.SceneSetup["Write_Loading"] = () => Make("Write_Loading", null).AddComponent<Write_Loading>();
            // The builder stores this run's progress check in the local, so it is set only once
            // the game scene has loaded.
            EngineDriver.SceneSetup[scene] = () => progress = MakeGame(n, game);
            SceneManager.LoadScene("Write");
            EngineDriver.Run(0.1f);

            // a tapped number opens its game through Write_Loading
            Tap(V((n - 5.5f) * 1.5f, 0f));
            Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == scene, 5f));

            // the demo plays and loops until the child drags
            for (int pass = 0; pass < 2; pass++)
            {
                Assert.True(EngineDriver.RunUntil(progress, 5f), "demo pass " + pass);
                Assert.True(EngineDriver.RunUntil(() => !progress(), 5f), "demo pass " + pass + " ends");
            }
            EngineDriver.Run(0.5f);

            // leaving the stroke part-way resets it
            Down(game.Fail[0]);
            Move(game.Fail[1]);
            Assert.True(progress());
            Move(game.Fail[2]);
            Up();
            Assert.True(EngineDriver.RunUntil(() => !progress(), 3f), "reset");
            EngineDriver.Run(0.5f);

            // each finished stroke goes on to the next, the last to the cards
            for (int i = 0; i < game.Drags.Length; i++)
            {
                Vector2[] drag = game.Drags[i];
                Down(drag[0]);
                Move(drag);
                EngineDriver.Run(0.1f);
                Up();
                EngineDriver.Run(1f);
                game.Dragged(i);
            }
            // Done is checked at once after the last drag, before the cards are waited for.
            Assert.True(game.Done());
            CardManager cards = GameObject.Find("area2").GetComponent<CardManager>();
            Assert.True(EngineDriver.RunUntil(() => cards.studyNum == n, 20f), "cards");

            // one card for each unit; the level ends after the last, back to the list
            for (int k = 1; k <= n; k++)
            {
                if (k == n && n > 1)
                {
                    EngineDriver.Run(3f);
                    Assert.Equal(scene, EngineDriver.ActiveSceneName);
                }
                Tap(V(k - 5.5f, -3.5f));
                EngineDriver.Run(1.5f);
            }
            Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Write", 30f), "level end");
            Assert.Empty(errors);
        }
        finally
        {
            Application.logMessageReceived -= log;
        }
    }

    [Fact]
    public void PinInItsSlotAndPoppedEffectCount()
    {
        TestGame.Reset();
        // These counters are static ints, not of their own class type, so Reset keeps them; the
        // test compares against their values at the start.
        int pins = Write_Pin.finishCount, pins1 = Write_Pin_1.finishCount;
        int effects = Write_Pin.effectFinishCount, effects1 = Write_Pin_1.effectFinishCount;
        foreach (string effect in new[] { "ConfettiBlast", "ConfettiBlast_1", "FireworkGreen", "FireworkPurple", "FireworkRed", "FireworkYellow" })
        {
            // Both the plain and the "Cluster" prefab of each effect are registered with a
            // ParticleSystem.
            EngineDriver.CreatePrefab("Prefabs/" + effect).AddComponent<ParticleSystem>();
            EngineDriver.CreatePrefab("Prefabs/" + effect + "Cluster").AddComponent<ParticleSystem>();
        }

        // each pin lies tilted on a tilted board; in its slot it stands upright
        Transform board = Make("board", null).transform;
        board.localEulerAngles = new Vector3(0f, 0f, 20f);
        Type[] slots = { typeof(Pin_Collision_1), typeof(Pin_Collision_2), typeof(Pin_Collision_3), typeof(Pin_Collision_4) };
        var pinList = new List<GameObject>();
        for (int k = 1; k <= 4; k++)
        {
            // Slot k is at x 2k-5 (-3, -1, 1, 3), y 3. Each slot is a trigger with its own
            // Pin_Collision type.
            GameObject slot = Make("slot" + k, null, 2f * k - 5f, 3f);
            slot.AddComponent<BoxCollider2D>().isTrigger = true;
            slot.AddComponent(slots[k - 1]);
            GameObject pin = Make("pin_" + k, board);
            // The pin's world x matches its slot, with y 0 and a world tilt of 30 under the
            // 20-degree board.
            pin.transform.position = new Vector3(2f * k - 5f, 0f, 0f);
            pin.transform.eulerAngles = new Vector3(0f, 0f, 30f);
            pin.AddComponent<Rigidbody2D>();
            pin.AddComponent<CircleCollider2D>().radius = 0.2f;
            pinList.Add(pin);
        }
        // One frame lets physics register the pins before they move.
        EngineDriver.Step();
        foreach (GameObject pin in pinList)
        {
            // Each pin is moved into its slot 0.3 off in x. After 1.5 seconds it must sit at the
            // slot's x to 3 places and stand upright, and both counters rise by one per pin.
            pin.transform.position += new Vector3(0.3f, 3f, 0f);
        }
        EngineDriver.Run(1.5f);
        Assert.Equal(pins + 4, Write_Pin.finishCount);
        Assert.Equal(pins1 + 4, Write_Pin_1.finishCount);
        foreach (GameObject pin in pinList)
        {
            Assert.Equal(2f * (pinList.IndexOf(pin) + 1) - 5f, pin.transform.position.x, 3);
            Assert.True(pin.transform.rotation == Quaternion.identity);
        }

        // a piece tilted less than 45 degrees either way keeps its tilt; a tapped one pops and counts once
        Type[] pieces = { typeof(PaoTouched), typeof(RocketTouched), typeof(GiftTouched), typeof(BubbbleTouche) };
        var pieceList = new List<GameObject>();
        for (int i = 0; i < pieces.Length; i++)
        {
            GameObject piece = Arm(pieces[i].Name, null, 2f * i - 3f, -2f);
            piece.AddComponent<Rigidbody2D>();
            piece.AddComponent<BoxCollider2D>();
            piece.AddComponent(pieces[i]);
            // -10 degrees reads back as 350 from localEulerAngles, as the check below expects
            // after one frame.
            piece.transform.localEulerAngles = new Vector3(0f, 0f, -10f);
            pieceList.Add(piece);
        }
        EngineDriver.Step();
        foreach (GameObject piece in pieceList)
        {
            Assert.Equal(350f, piece.transform.localEulerAngles.z, 1);
            Tap(piece.transform.position);
        }
        EngineDriver.Run(3f);
        Assert.Equal(effects + 4, Write_Pin.effectFinishCount);
        // Twenty more seconds add nothing, so each tapped piece is counted only once.
        EngineDriver.Run(20f);
        Assert.Equal(effects + 4, Write_Pin.effectFinishCount);
        Assert.Equal(effects1 + 4, Write_Pin_1.effectFinishCount);
    }
}
