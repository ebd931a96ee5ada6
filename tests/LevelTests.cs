using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using Xunit;

public class LevelTests
{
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
        GameObject answer = EngineDriver.CreatePrefab("Prefabs/answer");
        answer.AddComponent<SpriteRenderer>();
        answer.AddComponent<BoxCollider2D>();

        Transform root = Scenes.Make("Level1", null, false).transform;
        Transform questions = Make("questions", root).transform;
        for (int q = 0; q < Level1Items.Length; q++)
        {
            Transform item = Make(Level1Items[q], questions).transform;
            for (int i = 1; i <= Level1Counts[q]; i++)
            {
                GameObject slot = Make(Level1Items[q] + "0" + i, item, -4 + 1.5f * i, 2);
                slot.tag = "Player";
                slot.AddComponent<BoxCollider2D>().isTrigger = true;
                slot.AddComponent<MoveTargetObject>().triggerName = "answer_";
            }
        }
        Make("answers", root);
        GameObject contour = Make("contour", root);
        contour.AddComponent<UnityArmatureComponent>();
        Make("line", contour.transform).AddComponent<MeshRenderer>();
        Make("numbers", root);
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
                Assert.True(EngineDriver.RunUntil(() => answers.Find(right) != null && answers.Find(right).localScale.x == 1 && answers.position.y > -2.9f, 20));
                // each match shows the next picture of the item: bag01, then pencilbox01, pencilbox02...
                Assert.Equal(slot.name, answers.Find(right).GetComponent<SpriteRenderer>().sprite.name);
                if (q == 1 && slot == slots[0])
                {
                    Drag(answers.GetChild(answers.GetChild(0).name == right ? 1 : 0).gameObject, slot);
                }
                Drag(answers.Find(right).gameObject, slot);
            }
            Assert.True(EngineDriver.RunUntil(() => LevelPackage.Get<bool>(control, "needMoveItem"), 20));
            foreach (GameObject slot in slots)
            {
                LevelPackage.Tap(slot);
            }
        }

        LevelPackage.AssertCompleted(2, 30);
    }
}
