/*
 * Tests the rhyme tables and the boat and train guides. Start resets the game and registers
 * builders in EngineDriver.SceneSetup, so SceneManager.LoadScene creates each scene's objects
 * under the names the scripts look up. Start also makes the vegetable prefabs the train guide
 * uses. The tests tap through world-to-screen clicks and find targets with Physics2D point checks.
 * They record the clip sequence an AudioSource is given to compare spoken formulas. The shared
 * LevelSceneHelper statics (GuideNum1, GuideNum2, GuideType, IsKouJue) carry a tapped fact from
 * the tables into a guide, and back.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 15: the rhyme tables (Scene_koujue_add) and the boat and train guides they open, and the in-level guide button.</summary>
public class GuideTests
{
    /// <summary>
    /// Every one of the 45 cells gets all of these children with a SpriteRenderer; Sprite() later
    /// reads num_1, num_2 and num_3 back.
    /// </summary>
    static readonly string[] CellParts = { "num_1", "num_2", "num_3", "num_sub", "num_equal", "touch_num_1", "touch_num_2", "touch_num_3", "koujue_touched_add", "koujue_touched_equal" };
    static readonly string[] Vegetables = { "corn", "eggplant", "tomato" };

    static void Start()
    {
        TestGame.Reset();
        EngineDriver.SceneSetup["Scene_koujue_add"] = MakeRhymeTables;
        // Each scene root is built inactive and activated after its component is added, so the
        // guide's Awake sees the full hierarchy.
        EngineDriver.SceneSetup["Guide1"] = () => MakeBoat(Scenes.Make("Guide", null, false)).AddComponent<Guide>().gameObject.SetActive(true);
        EngineDriver.SceneSetup["Guide2"] = () => MakeTrain(Scenes.Make("Guide", null, false)).AddComponent<Guide2>().gameObject.SetActive(true);
        foreach (string name in Vegetables)
        {
            GameObject vegetable = EngineDriver.CreatePrefab("Prefabs/guide/" + name);
            for (int i = 0; i < 5; i++)
            {
                GameObject piece = Scenes.Make(name + i, vegetable.transform);
                // The five pieces are spaced 1.1 apart: i = 0 gives x = -2.2 and i = 4 gives x =
                // 2.2.
                piece.transform.localPosition = new Vector3((i - 2) * 1.1f, 0, 0);
                piece.AddComponent<AudioSource>();
                // Tomatoes get circle colliders and the others box colliders; both are found by
                // Physics2D.OverlapPointAll.
                if (name == "tomato") piece.AddComponent<CircleCollider2D>(); else piece.AddComponent<BoxCollider2D>();
            }
        }
    }

    // The rhyme screen: the audio player, the switch and KouJueControl with its two panel prefabs of 45 cells.
    static void MakeRhymeTables()
    {
        Scenes.Make("AudioPlayer").AddComponent<AudioSource>();
        GameObject root = Scenes.Make("KouJueControl", null, false);
        KouJueControl control = root.AddComponent<KouJueControl>();
        control._change = Scenes.Make("change", root.transform).AddComponent<UnityArmatureComponent>();
        control.AddObject = Panel("Prefabs/AddKouJueInst");
        control.AddObject.AddComponent<KouJueMain>();
        control.SubObject = Panel("Prefabs/KoujueSubInst");
        control.SubObject.AddComponent<KouJueSubMain>();
        root.SetActive(true);
    }

    static GameObject Panel(string path)
    {
        GameObject panel = EngineDriver.CreatePrefab(path);
        for (int i = 0; i < 45; i++)
        {
            GameObject cell = Scenes.Make((i + 1) + "", panel.transform);
            // The cells form a grid of 9 columns and 5 rows, 1.2 apart. For example, i = 11 (cell
            // "12") gives column 2 and row 1, so x = 2·1.2 − 4.8 = −2.4 and y = 1.2 − 2.4 = −1.2.
            // Cell names are 1-based.
            cell.transform.position = new Vector3(i % 9 * 1.2f - 4.8f, i / 9 * 1.2f - 2.4f, 0);
            cell.AddComponent<BoxCollider2D>();
            foreach (string part in CellParts) Scenes.Make(part, cell.transform).AddComponent<SpriteRenderer>();
        }
        return panel;
    }

    // What both guides find: the bubbles, the hint and the two audio sources.
    static GameObject MakeBubbles(GameObject root)
    {
        foreach (string name in new[] { "bubbleNum1", "bubbleNum2", "bubbleNum3" })
        {
            Transform bubble = Scenes.Make(name, root.transform).transform;
            Scenes.Make("num", bubble).AddComponent<SpriteRenderer>();
            Scenes.Make("anim", bubble).AddComponent<UnityArmatureComponent>();
        }
        Transform op = Scenes.Make("bubbleOperator", root.transform).transform;
        Scenes.Make("bubbleType", op).AddComponent<SpriteRenderer>();
        Scenes.Make("bubbleAnim", op).AddComponent<UnityArmatureComponent>();
        Scenes.Make("bubbleAnim", Scenes.Make("bubbleEqual", root.transform).transform).AddComponent<UnityArmatureComponent>();
        // The tests tap whatever collider lies under the hint's position, so the hint's placement
        // decides the target.
        Scenes.Make("hint", root.transform).transform.position = new Vector3(0, 4, 0);
        Scenes.Make("GuideAudioDub", root.transform).AddComponent<AudioSource>();
        Scenes.Make("GuideAudioEffects", root.transform).AddComponent<AudioSource>();
        return root;
    }

    static GameObject MakeBoat(GameObject root)
    {
        // The boat starts at x = −8 and the train at x = 12; the guides' own code moves them.
        Scenes.Make("boat", root.transform).transform.position = new Vector3(-8, -1.79f, 0);
        Scenes.Make("shore", root.transform);
        return MakeBubbles(root);
    }

    static GameObject MakeTrain(GameObject root)
    {
        GameObject train = Scenes.Make("train", root.transform);
        train.transform.position = new Vector3(12, -2.49f, 0);
        foreach (string name in new[] { "locomotive", "wheels", "smoke", "carriage1", "carriage2", "carriage3", "carriage4" })
        {
            Scenes.Make(name, train.transform).AddComponent<UnityArmatureComponent>();
        }
        return MakeBubbles(root);
    }

    static void Tap(Vector3 world)
    {
        // Unlike LevelPackage.Tap, down and up happen in the same frame with no Step between them.
        Vector3 screen = EngineDriver.WorldToScreen(world);
        EngineDriver.MouseDown(screen);
        EngineDriver.MouseUp(screen);
    }

    static Collider2D Under(Vector3 world)
    {
        Collider2D[] hits = Physics2D.OverlapPointAll(world);
        // Returns the first collider at the point, or null when nothing is there.
        return hits.Length > 0 ? hits[0] : null;
    }

    // Runs frames until done, noting each clip the source is given.
    static bool RunHearing(Func<bool> done, AudioSource source, List<string> heard, float seconds = 60)
    {
        AudioClip last = null;
        return EngineDriver.RunUntil(() =>
        {
            // Only a change of clip is noted, so the same clip given twice in a row is recorded
            // once.
            if (source.clip != null && source.clip != last) heard.Add((last = source.clip).name);
            return done();
        }, seconds);
    }

    static int Sprite(Transform cell, string part)
    {
        string name = cell.Find(part).GetComponent<SpriteRenderer>().sprite.name;
        // Parses the digits after the sprite name's last underscore, so a name ending "_7" gives
        // 7; a name without a trailing number throws.
        return int.Parse(name.Substring(name.LastIndexOf('_') + 1));
    }

    static int Count(Transform parent, string prefix)
    {
        int n = 0;
        for (int i = 0; i < parent.childCount; i++) if (parent.GetChild(i).name.StartsWith(prefix)) n++;
        return n;
    }

    /// <summary>
    /// For example, Formula(3, "dub_add", 2, 5) gives num_3, dub_add, num_2, dub_equal, num_5.
    /// </summary>
    static string[] Formula(int a, string op, int b, int result) => new[] { "num_" + a, op, "num_" + b, "dub_equal", "num_" + result };

    /// <summary>
    /// Takes the last five clips, so the intro clips before the formula are ignored; fewer than
    /// five heard throws.
    /// </summary>
    static string[] Tail(List<string> heard) => heard.GetRange(heard.Count - 5, 5).ToArray();

    // Opens a guide scene as a tapped rhyme fact does; returns its hint.
    static GameObject OpenGuide(string scene, int type, int num1, int num2)
    {
        Start();
        LevelSceneHelper.GuideNum1 = num1;
        LevelSceneHelper.GuideNum2 = num2;
        LevelSceneHelper.GuideType = type;
        // IsKouJue true marks the guide as opened from the rhyme tables, which is why the tests
        // expect the guide to end in Scene_koujue_add.
        LevelSceneHelper.IsKouJue = true;
        SceneManager.LoadScene(scene);
        // One step runs the registered builder, so the hint exists to be found.
        EngineDriver.Step();
        return GameObject.Find("hint");
    }

    [Fact]
    public void RhymeTableFillsItsCellsAndATappedFactIsSpokenAndOpensItsGuide()
    {
        Start();
        LevelSceneHelper.IsKouJue = false;
        SceneManager.LoadScene("Scene_koujue_add");
        // 0.2 seconds gives the tables time to fill their cells.
        EngineDriver.Run(0.2f);

        var facts = new HashSet<string>();
        for (int i = 1; i <= 45; i++)
        {
            Transform cell = GameObject.Find(i + "").transform;
            int a = Sprite(cell, "num_1"), b = Sprite(cell, "num_2");
            Assert.Equal(a + b, Sprite(cell, "num_3"));
            Assert.InRange(a + b, 2, 10);
            facts.Add(a + "+" + b);
        }
        // Sums from 2 to 10 with both addends at least 1 allow exactly 1+2+…+9 = 45 ordered pairs,
        // so 45 distinct facts means each appears once.
        Assert.Equal(45, facts.Count);

        AudioSource player = GameObject.Find("AudioPlayer").GetComponent<AudioSource>();
        var heard = new List<string>();
        // Cell "12" holds 2+3, as the heard sequence and the GuideNum values below confirm.
        Tap(GameObject.Find("12").transform.position);
        Assert.True(RunHearing(() => EngineDriver.ActiveSceneName != "Scene_koujue_add", player, heard, 10));
        Assert.Equal(new[] { "num_2", "jia", "num_3", "equal", "num_5" }, heard);
        // Either guide may open; only the numbers and type passed through LevelSceneHelper are
        // fixed.
        Assert.Contains(EngineDriver.ActiveSceneName, new[] { "Guide1", "Guide2" });
        Assert.Equal((2, 3, 0, true), (LevelSceneHelper.GuideNum1, LevelSceneHelper.GuideNum2, LevelSceneHelper.GuideType, LevelSceneHelper.IsKouJue));
    }

    [Theory]
    [InlineData(0, 3, 2)]
    [InlineData(1, 5, 2)]
    public void BoatGuideMovesTheFruitsSpeaksTheResultAndReturnsToTheRhymeTables(int type, int num1, int num2)
    {
        GameObject hint = OpenGuide("Guide1", type, num1, num2);
        Transform guide = GameObject.Find("Guide").transform, boat = GameObject.Find("boat").transform, shore = GameObject.Find("shore").transform;
        AudioSource dub = GameObject.Find("GuideAudioDub").GetComponent<AudioSource>();
        // For addition, pieces move from the boat to the guide root as boatItem children; for
        // subtraction, from the shore onto the boat as item children.
        Transform from = type == 0 ? boat : shore, to = type == 0 ? guide : boat;
        string piece = type == 0 ? "boatItem" : "item";

        // The test waits until something tappable lies under the hint before the first tap.
        Assert.True(EngineDriver.RunUntil(() => Under(hint.transform.position) != null, 20));
        for (int k = 1; k <= num2; k++)
        {
            // Each tap takes the first still-enabled collider under the source, so a piece already
            // moved (its collider disabled) is not tapped twice.
            Tap(Array.Find(from.GetComponentsInChildren<Collider2D>(), c => c.enabled).transform.position);
            Assert.True(EngineDriver.RunUntil(() => Count(to, piece) == k, 20));
        }
        // Addition leaves num1 = 3 children on the shore; subtraction leaves 5 − 2 = 3.
        Assert.Equal(type == 0 ? num1 : num1 - num2, shore.childCount);

        var heard = new List<string>();
        Assert.True(RunHearing(() => EngineDriver.ActiveSceneName == "Scene_koujue_add", dub, heard));
        Assert.Equal(type == 0 ? Formula(num1, "dub_add", num2, num1 + num2) : Formula(num1, "dub_subtract", num2, num1 - num2), Tail(heard));
        // FindObjectsOfType skips inactive objects, so these counts show which of the two panels
        // KouJueControl left active for the guide's type.
        EngineDriver.Step();
        Assert.Equal(type == 0 ? 1 : 0, UnityEngine.Object.FindObjectsOfType<KouJueMain>().Length);
        Assert.Equal(type == 0 ? 0 : 1, UnityEngine.Object.FindObjectsOfType<KouJueSubMain>().Length);
    }

    [Fact]
    public void TrainGuideLoadsBothNumbersSpeaksTheSumAndReturnsToTheRhymeTables()
    {
        GameObject hint = OpenGuide("Guide2", 0, 2, 3);
        AudioSource dub = GameObject.Find("GuideAudioDub").GetComponent<AudioSource>();
        Transform[] carriages = { GameObject.Find("carriage1").transform, GameObject.Find("carriage2").transform };

        for (int c = 0; c < 2; c++)
        {
            // The hint must be shown and over a vegetable piece; the piece's parent is the
            // vegetable to unload.
            Assert.True(EngineDriver.RunUntil(() => hint.activeSelf && Under(hint.transform.position) != null, 20));
            // The first pass has to find the 2-piece vegetable and the second pass the 3-piece
            // one; if the hint ever pointed at a 5-piece vegetable, the carriage counts checked
            // below would fail.
            Transform vegetable = Under(hint.transform.position).transform.parent;
            for (int i = 0; i < vegetable.childCount; i++)
            {
                Transform item = vegetable.GetChild(i);
                if (!item.gameObject.activeSelf) continue;
                Tap(item.position);
                Assert.True(EngineDriver.RunUntil(() => item.parent != vegetable, 10));
                // A tapped piece leaves the vegetable, shifting later children down one index, so
                // i is stepped back to look at the same index again; inactive pieces are skipped.
                i--;
            }
        }
        // carriage1 ends with GuideNum1 = 2 pieces and carriage2 with GuideNum2 = 3.
        Assert.Equal((2, 3), (carriages[0].childCount, carriages[1].childCount));

        var heard = new List<string>();
        Assert.True(RunHearing(() => EngineDriver.ActiveSceneName == "Scene_koujue_add", dub, heard));
        Assert.Equal(Formula(2, "dub_add", 3, 5), Tail(heard));
    }

    [Fact]
    public void GuideOpenedInALevelAfterTheRhymeTablesClosesItsOverlay()
    {
        Start();
        Scenes.MakeGameManager();
        // The Level scene only needs the music source GuideBehaviour silences and the guide
        // button.
        EngineDriver.SceneSetup["Level"] = () =>
        {
            Scenes.Make("bgm").AddComponent<AudioSource>();
            Scenes.Make("btnGuide").AddComponent<GuideBehaviour>();
        };
        // The boat and train are also registered as the mathguide1 and mathguide2 prefabs, built
        // like the guide scenes.
        MakeBoat(EngineDriver.CreatePrefab("Prefabs/guide/mathguide1")).AddComponent<Guide>();
        MakeTrain(EngineDriver.CreatePrefab("Prefabs/guide/mathguide2")).AddComponent<Guide2>();
        SceneManager.LoadScene("Scene_koujue_add");
        EngineDriver.Run(0.2f);
        // This visit to the tables leaves IsKouJue set; the checks below show ClickBack inside a
        // level still closes only the overlay and stays in Level.
        Tap(GameObject.Find("1").transform.position);
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName.StartsWith("Guide"), 10));

        SceneManager.LoadScene("Level");
        EngineDriver.Step();
        GameObject back = GameObject.Find("GameManager").transform.Find("btnGameBack").gameObject;
        // btnGameBack is forced active first so its hiding by the guide can be seen.
        back.SetActive(true);
        GameObject.Find("btnGuide").GetComponent<GuideBehaviour>().OnClickShowGuide();
        EngineDriver.Step();
        AudioSource bgm = GameObject.Find("bgm").GetComponent<AudioSource>();
        Assert.False(bgm.enabled);
        Assert.False(back.activeSelf);
        GameObject overlay = GameObject.Find("GuideAudioDub").transform.parent.gameObject;
        // SendMessage calls ClickBack on whichever component of the overlay has it.
        overlay.SendMessage("ClickBack");
        EngineDriver.Step();

        Assert.Equal("Level", EngineDriver.ActiveSceneName);
        // Unity's overloaded == reports a destroyed object as null, so this shows the overlay was
        // destroyed.
        Assert.True(overlay == null);
        Assert.True(bgm.enabled);
        Assert.True(back.activeSelf);
    }
}
