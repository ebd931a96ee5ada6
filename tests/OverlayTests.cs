/*
 * Tests the overlays GameManager owns: message and confirm boxes, the parental gate, error
 * reporting, the rest timer and the back button inside a level. Start resets the game and makes a
 * GameManager. Click and AnswerGate are shared with the login, map and settings tests; AnswerGate
 * reads the gate's two question numbers to pick a button.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class OverlayTests
{
    static GameManager Start()
    {
        TestGame.Reset();
        return Scenes.MakeGameManager();
    }

    internal static void Click(string name)
    {
        // Asserting the result makes a click that Scenes.Click does not perform fail here, at the
        // button's name.
        Assert.True(Scenes.Click(GameObject.Find(name)));
    }

    /// <summary>Answers the gate's question (product / factor) rightly or wrongly.</summary>
    internal static void AnswerGate(bool right)
    {
        ParentalgateBehaviour gate = GameObject.Find("ParentalgateUI").GetComponent<ParentalgateBehaviour>();
        // Integer division of the two shown numbers gives the answer, for example 12 and 3 give 4.
        int answer = int.Parse(gate.textQuestion1.text) / int.Parse(gate.textQuestion2.text);
        // For a wrong answer the button number is shifted so it never matches a positive answer: 4
        // gives 5, and 8 gives 1.
        Click("btnAnswer" + (right ? answer : answer % 8 + 1));
        // A fifth of a second lets the gate react before the caller checks its action.
        EngineDriver.Run(0.2f);
    }

    static GameObject RestScreen()
    {
        return GameObject.Find("PanelRest(Clone)");
    }

    [Fact]
    public void MessageAndConfirmBoxesShowTheirTextAndRunTheirAction()
    {
        GameManager manager = Start();
        MessageBoxBehaviour box = manager.transform.Find("PanelMessage").GetComponent<MessageBoxBehaviour>();
        string ran = "";
        manager.ShowMsg("hello", () => ran += "ok;");
        Assert.Equal("hello", box.textMsg.text);
        Click("btnCancel");
        manager.ShowConfirmBox("sure?", () => ran += "yes;", () => ran += "no;");
        Assert.Equal("sure?", box.textMsg.text);
        Click("btnConfirm");
        // btnCancel ran the message box's action and btnConfirm ran only the confirm box's yes
        // action, so the trace is ok;yes; and the box is closed.
        Assert.Equal("ok;yes;", ran);
        Assert.False(box.IsShowMsgBox);
    }

    [Fact]
    public void ParentalGateRunsTheActionOnlyForTheRightAnswer()
    {
        GameManager manager = Start();
        int runs = 0;
        manager.ShowParentalgate(() => runs++);
        AnswerGate(false);
        Assert.Equal(0, runs);
        manager.ShowParentalgate(() => runs++);
        AnswerGate(true);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void AnErrorLoggedTwiceIsReportedOnce()
    {
        Start();
        // A GUID in the title keeps reports from earlier facts out of the count.
        string title = "test error " + Guid.NewGuid();
        Func<int> reports = () => TestGame.Server.ExceptionReports.Count(r => r.Title == title);
        Debug.LogError(title);
        Debug.LogError(title);
        // both reports would be sent in this frame, so the second would land soon after the first
        Assert.True(EngineDriver.RunUntil(() => reports() > 0));
        // Three more seconds without a second report shows the duplicate was dropped.
        Assert.False(EngineDriver.RunUntil(() => reports() > 1, 3));
    }

    [Fact]
    public void AfterTheRestMinutesTheRestScreenShowsAndContinuingNeedsTheGate()
    {
        Start();
        // One rest minute means the rest screen is due after 60 seconds of play, so the wait
        // allows 65.
        RestService.getInstance().SetRestMinute(1);
        Assert.True(EngineDriver.RunUntil(() => RestScreen() != null, 65));
        Assert.True(Time.time >= 60f);
        Click("btnContinue");
        AnswerGate(false);
        Assert.NotNull(RestScreen());
        Click("btnContinue");
        AnswerGate(true);
        Assert.Null(RestScreen());
        // Passing the gate also clears the InRest flag.
        Assert.Equal(0, PlayerPrefs.GetInt(UserDefaultKey.InRest));
    }

    [Fact]
    public void PausingStopsTheRestCount()
    {
        Start();
        RestService.getInstance().SetRestMinute(1);
        EngineDriver.Run(30);
        // The pause comes after 30 seconds, so although 90 seconds of frames run, the stored play
        // time stays near 30 and no rest screen appears.
        EngineDriver.ApplicationPause(true);
        EngineDriver.Run(60);
        Assert.Null(RestScreen());
        Assert.InRange(PlayerPrefs.GetFloat(UserDefaultKey.TotalPlayTime, 0), 29f, 31f);
    }

    [Fact]
    public void LeavingALevelReportsTheFailToThePhone()
    {
        GameManager manager = Start();
        LevelSceneHelper.LevelId = 3;
        manager.ShowBtnBack();
        Click("btnGameBack");
        Click("btnConfirm");
        LevelSceneHelper.LevelId = 0;
        Assert.Contains("currentActivity.FailLevel(Level3)", AndroidJavaObject.Calls);
        EngineDriver.Step();
        // One frame after the confirm the Loading scene is active.
        Assert.Equal("Loading", EngineDriver.ActiveSceneName);
    }
}
