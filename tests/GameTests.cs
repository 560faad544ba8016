using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TimeManagerTests
{
    TimeManager manager;
    TextMesh readyText, timeText;

    void start(int stageNumber, float readyTime)
    {
        Time.deltaTime = 0.02f;
        // Time.time is static and would otherwise carry over from the previous test; the ready
        // test checks an absolute 2.52.
        Time.time = 0;
        manager = Program.buildStage(stageNumber);
        // Set after the stage is built but before Start is sent.
        manager.readyTime = readyTime;
        readyText = GameObject.Find("GetReadyText").GetComponent<TextMesh>();
        timeText = manager.timeText.GetComponent<TextMesh>();
        manager.gameObject.SendMessage("Start");
    }

    /// <summary>
    /// Steps while the stage stays in the given state and returns each text shown on the way.
    /// </summary>
    List<string> stepThrough(TimeManager.GameState state, TextMesh text)
    {
        // The text left by Start is included, so the list begins with what showed before the first
        // step.
        List<string> shown = new List<string> { text.text };
        while (manager.State == state)
        {
            Program.step(manager.gameObject);
            shown.Add(text.text);
        }
        // Distinct keeps the first appearance of each text in order, which collapses the steps
        // where nothing changed.
        return shown.Distinct().ToList();
    }

    void assertShown(bool shown, params string[] names)
    {
        foreach (string name in names)
        {
            // Visibility is judged by each object's Renderer.enabled.
            Assert.Equal(shown, GameObject.Find(name).renderer.enabled);
        }
    }

    void assertPlaying(bool playing)
    {
        Assert.Equal(playing, GameObject.Find("Player").GetComponent<LetterLauncher>().enabled);
        Assert.Equal(playing, GameObject.Find("Spawner").GetComponent<TargetLetterSpawner>().enabled);
    }

    [Fact]
    public void readyCountdownStartsTheRoundWhenReadyTimeIsOut()
    {
        start(1, 2.5f);
        Assert.Equal("TIME:60", timeText.text);
        assertPlaying(false);
        assertShown(true, "HUDBackground", "GetReadyText");
        assertShown(false, "TargetMark", "TimeManager");

        List<string> shown = stepThrough(TimeManager.GameState.Starting, readyText);
        // 2.52 s is 126 steps of 0.02 s, one step past the 2.5 s readyTime.
        Assert.Equal(2.52f, Time.time, 3);
        // A 2.5 s wait is expected to show 3, 2 and 1, and never 0.
        Assert.Equal(new[] { "GET READY\n3", "GET READY\n2", "GET READY\n1" }, shown);
        assertPlaying(true);
        assertShown(true, "TargetMark");
        assertShown(false, "HUDBackground", "GetReadyText");
    }

    [Fact]
    public void roundShowsEverySecondAndEndsOnZero()
    {
        start(1, 3);
        stepThrough(TimeManager.GameState.Starting, readyText);

        // 61 texts, TIME:60 down to TIME:0, one for each whole second.
        Assert.Equal(Enumerable.Range(0, 61).Select(i => "TIME:" + (60 - i)),
            stepThrough(TimeManager.GameState.InProgress, timeText));
        Assert.Equal(TimeManager.GameState.Ending, manager.State);
        assertPlaying(false);
    }

    [Theory]
    [InlineData(1, "GAME OVER\n\nYOUR SCORE IS:\n42\n\nHIT [SPACE]\nTO CONTINUE", "Stage2")]
    [InlineData(3, "GAME END\n\nYOUR SCORE IS:\n120, 80, 42\nTOTAL 242\nHIT [SPACE]\nTO CONTINUE", "Title")]
    public void endScreenTypesTheScoreThenSpaceLoadsNextScene(int stageNumber, string message, string nextScene)
    {
        // Stages 1 and 2 are stored in advance, so stage 3's message lists 120, 80 and this run's
        // 42, for a total of 242.
        GlobalManager.SetScore(1, 120);
        GlobalManager.SetScore(2, 80);
        start(stageNumber, 1);
        manager.gameTime = 1;
        stepThrough(TimeManager.GameState.Starting, readyText);
        GameObject.Find("ScoreText").GetComponent<ScoreCounter>().Score = 42;
        stepThrough(TimeManager.GameState.InProgress, timeText);
        Assert.Equal(42, GlobalManager.GetScore(stageNumber));

        // Space is held from the start, so the scene should change as soon as the message is
        // complete.
        Input.SetKey(KeyCode.Space, true);
        while (Application.loadedLevelName == "Stage" + stageNumber)
        {
            // One more character is expected per endingDelay of elapsed time; an Elapsed of 2.5
            // delays shows the first 2 characters.
            Assert.Equal(message.Substring(0, (int)(manager.Elapsed / manager.endingDelay)), readyText.text);
            Program.step(manager.gameObject);
        }
        // Released so the static key state does not leak into later tests.
        Input.SetKey(KeyCode.Space, false);
        Assert.Equal(nextScene, Application.loadedLevelName);
        // The load comes one endingDelay after the last character, which is length + 1 delays in
        // all.
        Assert.Equal((message.Length + 1) * manager.endingDelay, manager.Elapsed, 1);
    }

    [Fact]
    public void leftShiftWithLeftControlRunsTimersTenTimesFaster()
    {
        start(1, 3);
        manager.timeMultiplier = 3;
        Input.SetKey(KeyCode.LeftShift, true);
        for (int i = 0; i < 5; i++)
        {
            Program.step(manager.gameObject);
        }
        // LeftShift alone applies timeMultiplier: 5 steps × 0.02 s × 3 = 0.3.
        Assert.Equal(0.3f, manager.Elapsed, 3);

        Input.SetKey(KeyCode.LeftControl, true);
        for (int i = 0; i < 5; i++)
        {
            Program.step(manager.gameObject);
        }
        Input.SetKey(KeyCode.LeftShift, false);
        Input.SetKey(KeyCode.LeftControl, false);
        // With both keys held the factor is 10, which adds 5 × 0.02 × 10 = 1.0 for a total of 1.3.
        Assert.Equal(1.3f, manager.Elapsed, 3);
    }
}

public class VelocityDisplayTests
{
    /// <summary>
    /// When not measuring, the rigidbody's (3, 0, 4) is read, and its jump from zero in 0.02 s
    /// gives 5 / 0.02 = 250. When measuring, a 0.1 move on z per 0.02 s gives 5, and so also 250.
    /// </summary>
    [Theory]
    [InlineData(false, "SPD:5.0(3.0, 0.0, 4.0)m/s ACC:250.0m/s2", "SPD:5.0(3.0, 0.0, 4.0)m/s ACC:0.0m/s2")]
    [InlineData(true, "SPD:0.0(0.0, 0.0, 0.0)m/s ACC:0.0m/s2", "SPD:5.0(0.0, 0.0, 5.0)m/s ACC:250.0m/s2")]
    public void showsSpeedAndAcceleration(bool measuring, string first, string second)
    {
        Time.deltaTime = 0.02f;
        VelocityDisplay velocityDisplay = Program.buildSpeedDisplay();
        TextMesh text = velocityDisplay.GetComponent<TextMesh>();
        // Set before Start is sent.
        velocityDisplay.measuring = measuring;
        velocityDisplay.gameObject.SendMessage("Start");

        Program.step(velocityDisplay.gameObject);
        Assert.Equal(first, text.text);
        // Moves the target 0.1 along z between the two steps.
        velocityDisplay.target.transform.position = new Vector3(0, 10, 0.1f);
        Program.step(velocityDisplay.gameObject);
        Assert.Equal(second, text.text);
    }
}
