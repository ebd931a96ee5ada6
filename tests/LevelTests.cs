/*
 * Plays three hot-patched levels whose scene objects are built under the names the level code
 * looks up. Their components come from Level.dll through LevelPackage.Add. LevelPackage.Play
 * unpacks and enters each level, then drags and taps drive it. Private fields of the level
 * components, read by reflection, tell the test when each step is ready. Every level must end in
 * Loading with 2 stars, which follows the wrong moves each test makes on purpose.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// The two arrays run in parallel: item q gets Level1Counts[q] slots named item0i, so pencilbox
    /// has pencilbox01 and pencilbox02, 23 slots in all.
    /// </summary>
    static readonly string[] Level1Items = { "bag", "pencilbox", "eraser", "ruler", "pencil", "book", "crayon" };
    static readonly int[] Level1Counts = { 1, 2, 2, 3, 4, 5, 6 };

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = Scenes.Make(name, parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>Level 1's scene: the outlined items to fill, the answer row, the outline, numbers and the three containers.</summary>
    static Component MakeLevel1()
    {
        // The answer prefab gets a sprite and a collider so the level can show and drag its
        // pieces.
        GameObject answer = EngineDriver.CreatePrefab("Prefabs/answer");
        answer.AddComponent<SpriteRenderer>();
        answer.AddComponent<BoxCollider2D>();

        // The root stays inactive until everything is built, so Level1Control starts with the
        // whole hierarchy present.
        Transform root = Scenes.Make("Level1", null, false).transform;
        Transform questions = Make("questions", root).transform;
        for (int q = 0; q < Level1Items.Length; q++)
        {
            Transform item = Make(Level1Items[q], questions).transform;
            for (int i = 1; i <= Level1Counts[q]; i++)
            {
                // Slots sit in a row at y = 2 with x = −4 + 1.5i: i = 1 gives −2.5 and i = 6 gives
                // 5.
                GameObject slot = Make(Level1Items[q] + "0" + i, item, -4 + 1.5f * i, 2);
                slot.tag = "Player";
                // Each slot is a tagged trigger with a MoveTargetObject whose triggerName is
                // "answer_", the prefix of the answer pieces' names.
                slot.AddComponent<BoxCollider2D>().isTrigger = true;
                slot.AddComponent<MoveTargetObject>().triggerName = "answer_";
            }
        }
        Make("answers", root);
        GameObject contour = Make("contour", root);
        contour.AddComponent<UnityArmatureComponent>();
        Make("line", contour.transform).AddComponent<MeshRenderer>();
        Make("numbers", root);
        // The book bag and the two boxes all start at (−12, −3).
        Make("bookbagAnim", Make("bookbag", root, -12, -3).transform).AddComponent<UnityArmatureComponent>();
        Make("boxAnim", Make("yellowBox", root, -12, -3).transform).AddComponent<UnityArmatureComponent>();
        Make("boxAnim", Make("greenBox", root, -12, -3).transform).AddComponent<UnityArmatureComponent>();
        Make("GameEndEffect", root).AddComponent<ParticleSystem>();
        Make("AudioEffects", root).AddComponent<AudioSource>();
        Make("AudioDub", root).AddComponent<AudioSource>();
        Make("clickHint", root);
        GameObject controlObject = Make("Level1Control", root);
        controlObject.AddComponent<MoveTargetTouch>();
        Component control = LevelPackage.Add(controlObject, "Level1Control");
        root.gameObject.SetActive(true);
        return control;
    }

    /// <summary>Presses on the object, drags it onto the target and lets go there.</summary>
    static void Drag(GameObject go, GameObject target)
    {
        // A drag is a press, one frame, a move to the target held for 0.1 seconds, and a release
        // there, followed by a second of frames for the level to react.
        EngineDriver.MouseDown(EngineDriver.WorldToScreen(go.transform.position));
        EngineDriver.Step();
        EngineDriver.MouseMove(EngineDriver.WorldToScreen(target.transform.position));
        EngineDriver.Run(0.1f);
        EngineDriver.MouseUp(EngineDriver.WorldToScreen(target.transform.position));
        EngineDriver.Run(1f);
    }

    [Fact]
    public void Level1CountsRightDragsAndRatesWrongOnes()
    {
        TestGame.Reset();
        Component control = null;
        LevelPackage.Play(1, () => control = MakeLevel1());
        Transform answers = GameObject.Find("answers").transform;
        Transform questions = GameObject.Find("questions").transform;

        for (int q = 0; q < Level1Items.Length; q++)
        {
            string right = "answer_" + Level1Items[q];
            var slots = new List<GameObject>();
            foreach (Transform slot in questions.Find(Level1Items[q])) slots.Add(slot.gameObject);
            foreach (GameObject slot in slots)
            {
                // The right piece must be present, at full scale, with the answers row raised
                // above y = −2.9 before it is dragged.
                Assert.True(EngineDriver.RunUntil(() => answers.Find(right) != null && answers.Find(right).localScale.x == 1 && answers.position.y > -2.9f, 20));
                // each match shows the next picture of the item: bag01, then pencilbox01, pencilbox02...
                Assert.Equal(slot.name, answers.Find(right).GetComponent<SpriteRenderer>().sprite.name);
                if (q == 1 && slot == slots[0])
                {
                    // In the second item's first slot, the other of the first two answer pieces,
                    // which is the wrong one, is dragged first.
                    Drag(answers.GetChild(answers.GetChild(0).name == right ? 1 : 0).gameObject, slot);
                    // the right one let go away from every slot goes back, not onto the slot the wrong one left
                    GameObject piece = answers.Find(right).gameObject;
                    Vector3 home = piece.transform.position;
                    // "away" at (0, −1) is below every slot, which sit at y = 2.
                    Drag(piece, Make("away", null, 0, -1));
                    // Positions are compared to 3 decimal places.
                    Assert.Equal(home.x, piece.transform.position.x, 3);
                    Assert.Equal(home.y, piece.transform.position.y, 3);
                }
                Drag(answers.Find(right).gameObject, slot);
            }
            // needMoveItem turns true once every slot of the item is filled, and only then do taps
            // pack the slots.
            Assert.True(EngineDriver.RunUntil(() => LevelPackage.Get<bool>(control, "needMoveItem"), 20));
            foreach (GameObject slot in slots)
            {
                LevelPackage.Tap(slot);
                if (q == 1 && slot == slots[0])
                {
                    // a packed item tapped again where it landed packs nothing more, so the box waits for the rest
                    EngineDriver.Run(1f);
                    LevelPackage.Tap(slot);
                    EngineDriver.Run(1.5f);
                    // The second slot still sits under its item, so the repeat tap did not move
                    // the box on.
                    Assert.Equal(questions.Find(Level1Items[q]), slots[1].transform.parent);
                }
            }
        }

        // Two stars, after the one wrong drag made above.
        LevelPackage.AssertCompleted(2, 30);
    }

    /// <summary>Level 2's scene: the camera with L2Control, the two roles and their roads of squares, square 25 and the die.</summary>
    static Component MakeLevel2(out Component lele, out Component baobao, out Component dice)
    {
        for (int n = 1; n <= 6; n++)
        {
            // One number prefab for each die face, 1 to 6, each with L2NumberBehaviour from
            // Level.dll.
            LevelPackage.Add(EngineDriver.CreatePrefab("Prefabs/L2_number_" + n), "L2NumberBehaviour");
        }
        Transform root = Scenes.Make("Level2", null, false).transform;
        GameObject camera = Make("Main Camera", root);
        // The camera stands at z = −10 and is tagged MainCamera so Camera.main and world-to-screen
        // taps work.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var control = (ILMonoBehaviour)LevelPackage.Add(camera, "L2Control");
        GameObject fractured = Scenes.Make("FracturedObject", root, false);
        fractured.AddComponent<FracturedObject>();
        GameObject explosion = Scenes.Make("ExplosionSource", root, false);
        // objectParams passes scene objects to the level code by position: fractured object,
        // plane, explosion; the die below gets fractured object and explosion.
        control.objectParams.AddRange(new Object[] { fractured, Scenes.Make("Plane", root, false), explosion });

        Make("hint", root);
        Make("GameEndEffect", root).AddComponent<ParticleSystem>();
        Make("AudioEffects", root).AddComponent<AudioSource>();
        Make("AudioDub", root).AddComponent<AudioSource>();
        Make("rightPlane", root);
        Make("leftPlane", root);
        lele = MakeRole(root, "lele", "L2LeLe", -2);
        baobao = MakeRole(root, "baobao", "L2BaoBao", -4.5f);
        // Square 25 is not on either road but at (31, −3), shared by both roles.
        MakeSquare("level2_button25", root, 31, -3);

        GameObject die = Make("dice", root);
        die.AddComponent<Rigidbody>();
        die.AddComponent<BoxCollider>();
        dice = LevelPackage.Add(die, "DiceBehaviour");
        ((ILMonoBehaviour)dice).objectParams.AddRange(new Object[] { fractured, explosion });
        root.gameObject.SetActive(true);
        return control;
    }

    static Component MakeRole(Transform root, string name, string type, float y)
    {
        Transform road = Make(name == "lele" ? "roadLele" : "roadBaobao", root).transform;
        // Squares 1 to 24 sit 1.2 apart, so square 24 is at x = 28.8.
        for (int i = 1; i < 25; i++)
        {
            MakeSquare("level2_button" + i, road, i * 1.2f, y);
        }
        GameObject role = Make(name, root, 0, y + 0.5f);
        Make("anim", role.transform).AddComponent<UnityArmatureComponent>();
        return LevelPackage.Add(role, type);
    }

    static void MakeSquare(string name, Transform parent, float x, float y)
    {
        GameObject square = Make(name, parent, x, y);
        square.AddComponent<BoxCollider2D>();
        Scenes.Make("spriteNum", square.transform, false).AddComponent<SpriteRenderer>();
    }

    [Fact]
    public void Level2TurnsAlternateUntilSquare25()
    {
        TestGame.Reset();
        Component control = null, lele = null, baobao = null, dice = null;
        LevelPackage.Play(2, () => control = MakeLevel2(out lele, out baobao, out dice));
        Transform road = GameObject.Find("roadLele").transform;

        int target = 0, baobaoAt = -1;
        for (int turn = 1; target < 25; turn++)
        {
            // The die's Status is compared as a string because its enum type lives in Level.dll.
            Assert.True(EngineDriver.RunUntil(() => LevelPackage.Get<bool>(control, "playingLele") && LevelPackage.Get<object>(dice, "Status").ToString() == "ShowEnd", 60));
            // Baobao has had its turn since Lele's last one
            Assert.True(LevelPackage.Get<int>(baobao, "roleIndex") > baobaoAt);
            baobaoAt = LevelPackage.Get<int>(baobao, "roleIndex");
            LevelPackage.Tap(GameObject.Find("dice"));
            Assert.True(EngineDriver.RunUntil(() => LevelPackage.Get<bool>(control, "canTouchNumButton"), 30));
            // The wanted square is the role's index plus the roll, capped at 25: at square 22 a
            // roll of 5 gives min(25, 27) = 25.
            target = System.Math.Min(25, LevelPackage.Get<int>(lele, "roleIndex") + LevelPackage.Get<int>(control, "diceNum"));
            if (turn == 1)
            {
                // On the first turn the square before the right one is tapped first, a wrong pick.
                LevelPackage.Tap(road.Find("level2_button" + (target - 1)).gameObject);
            }
            // Square 25 sits outside the road, so it is found by its global name.
            LevelPackage.Tap(target == 25 ? GameObject.Find("level2_button25") : road.Find("level2_button" + target).gameObject);
        }

        LevelPackage.AssertCompleted(2, 30);
    }

    /// <summary>
    /// Choose_Fruit indexes this array, and the fruit prefabs' names start with these strings.
    /// </summary>
    static readonly string[] Fruits = { "fruit_redapple", "fruit_greenapple", "fruit_orange", "fruit_grape", "fruit_kiwi", "fruit_banana" };

    /// <summary>The fruit counting scene: nine slots, the walk stops, the cards, markers, effects and the "fruit_location" path.</summary>
    static Component MakeFruitCounting()
    {
        foreach (string fruit in Fruits)
        {
            GameObject prefab = EngineDriver.CreatePrefab("Prefabs/" + fruit);
            prefab.AddComponent<UnityArmatureComponent>();
            prefab.AddComponent<BoxCollider2D>();
        }
        Transform root = Scenes.Make("Level24", null, false).transform;
        Transform positions = Make("Positions", root).transform;
        Transform stops = Make("StopPosition", root).transform;
        iTweenPath path = Make("fruit_location", root).AddComponent<iTweenPath>();
        path.pathName = "fruit_location";
        for (int i = 1; i <= 9; i++)
        {
            // The nine slots form a 3×3 grid, 2 apart: i = 1 gives (−6, 2), i = 5 gives (−4, 0)
            // and i = 9 gives (−2, −2).
            Make("position_" + i, positions, -6 + 2 * ((i - 1) % 3), 2 - 2 * ((i - 1) / 3));
            Make("MuPai_" + i, root);
            // The path's nine nodes run along y = −3.5 from x = −3 to x = 5.
            path.nodes.Add(new Vector3(-4 + i, -3.5f, 0));
        }
        Make("Start_1", stops, -9, 4);
        Make("End_1", stops, 9, -4);
        for (int i = 1; i <= 3; i++)
        {
            Make("Stop_" + i, stops, -6 + 2 * (i - 1), 4);
        }
        foreach (string card in new[] { "figure", "fruit", "num" })
        {
            Make(card, root, 5, 2).AddComponent<SpriteRenderer>();
        }
        foreach (string effect in new[] { "numBurst", "ConfettiBlast", "GameEndEffect" })
        {
            Make(effect, root).AddComponent<ParticleSystem>().gameObject.AddComponent<ParticleSystemRenderer>();
        }
        Make("AudioPlayer", root).AddComponent<AudioSource>();
        Component main = LevelPackage.Add(Make("Level24_Main", root), "Level24_Main");
        root.gameObject.SetActive(true);
        return main;
    }

    static List<GameObject> StandingFruits(string prefix)
    {
        var list = new List<GameObject>();
        // FindObjectsOfType returns only active objects, so hidden fruits are not counted.
        foreach (UnityArmatureComponent fruit in Object.FindObjectsOfType<UnityArmatureComponent>())
        {
            if (fruit.name.StartsWith(prefix)) list.Add(fruit.gameObject);
        }
        return list;
    }

    [Fact]
    public void FruitCountingEndsAfterNineRoundsWithStarsByWrongTaps()
    {
        TestGame.Reset();
        Component main = null;
        LevelPackage.Play(3, () => main = MakeFruitCounting());

        for (int round = 1; round <= 9; round++)
        {
            // Round r asks for r fruits: the level must be working and Choose_Num must equal the
            // round.
            Assert.True(EngineDriver.RunUntil(() => LevelPackage.Get<bool>(main, "gameWorking") && LevelPackage.Get<int>(main, "Choose_Num") == round, 60));
            string wanted = Fruits[LevelPackage.Get<int>(main, "Choose_Fruit")];
            List<GameObject> picks = StandingFruits(wanted);
            // Exactly the asked number of fruits of the wanted kind must be standing.
            Assert.Equal(round, picks.Count);
            if (round == 1)
            {
                // In round 1 a fruit of another kind is tapped twice, the wrong taps behind the
                // two stars.
                GameObject other = StandingFruits("fruit").Find(f => !f.name.StartsWith(wanted));
                LevelPackage.Tap(other);
                LevelPackage.Tap(other);
            }
            foreach (GameObject fruit in picks)
            {
                LevelPackage.Tap(fruit);
            }
            for (int n = 1; n <= round; n++)
            {
                string name = "target_" + n;
                // Each target_n must exist and have played animation "8" before it is tapped, in
                // order from 1 to the round's number.
                Assert.True(EngineDriver.RunUntil(() => GameObject.Find(name) != null && GameObject.Find(name).GetComponent<UnityArmatureComponent>().animation.lastAnimationName == "8", 30));
                LevelPackage.Tap(GameObject.Find(name));
            }
        }

        LevelPackage.AssertCompleted(2, 30);
    }
}
