// Plays Unity's part for the scripts in src/: builds each stage's scene in the stand-in engine
// and calls the scripts every 0.02 s step, as Unity would.
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Exactly three arguments are parsed as the three stages' scores; any other count falls
        // back to 120, 80 and 95, and a non-numeric argument makes int.Parse throw.
        int[] scores = args.Length == 3 ? System.Array.ConvertAll(args, int.Parse) : new[] { 120, 80, 95 };
        // Each step adds this 0.02 s to Time.time, so every timer the scripts read moves in 0.02 s
        // steps.
        Time.deltaTime = 0.02f;

        for (int stage = 1; stage <= 3; stage++)
        {
            TimeManager manager = buildStage(stage);
            TextMesh readyText = GameObject.Find("GetReadyText").GetComponent<TextMesh>();
            TextMesh timeText = manager.timeText.GetComponent<TextMesh>();
            ScoreCounter scoreCounter = GameObject.Find("ScoreText").GetComponent<ScoreCounter>();
            // Both start as null, so any first non-null text counts as a change and is printed
            // once.
            string shownReady = null, shownTime = null;
            // Start is sent once before the first step, as Unity would call it.
            manager.gameObject.SendMessage("Start");

            // The level name changes only through Application.LoadLevel, so the stage runs until a
            // script loads another scene.
            while (Application.loadedLevelName == "Stage" + stage)
            {
                // The ready text is printed only while the stage is starting and only when it
                // changes, so each countdown value appears once.
                if (manager.State == TimeManager.GameState.Starting && readyText.text != shownReady)
                {
                    System.Console.WriteLine(shownReady = readyText.text);
                }
                if (timeText.text != shownTime)
                {
                    System.Console.WriteLine(shownTime = timeText.text);
                }
                if (manager.State == TimeManager.GameState.InProgress)
                {
                    // Rewritten on every step of the round, so the value is already set whenever
                    // the round ends; with the default arguments stage 2 gets 80.
                    scoreCounter.Score = scores[stage - 1];
                }
                // Both end messages close with this line, so it tells that the message is all out.
                if (readyText.text.EndsWith("TO CONTINUE") && !Input.GetKey(KeyCode.Space))
                {
                    // Printed once, because Space is held from here on and the condition stays
                    // false.
                    System.Console.WriteLine(readyText.text);
                    Input.SetKey(KeyCode.Space, true);
                }
                step(manager.gameObject);
            }
            Input.SetKey(KeyCode.Space, false);
            // Prints Stage2, then Stage3, then Title.
            System.Console.WriteLine("LOADED " + Application.loadedLevelName);
        }

        VelocityDisplay velocityDisplay = buildSpeedDisplay();
        GameObject target = velocityDisplay.target, display = velocityDisplay.gameObject;
        display.SendMessage("Start");

        for (int i = 0; i < 6; i++)
        {
            // The first three steps run with measuring off, and the last three with it on.
            velocityDisplay.measuring = i >= 3;
            if (velocityDisplay.measuring)
            {
                // x goes 0, 0.1 and 0.2 over the measuring steps, which is 0.1 / 0.02 = 5 m/s.
                target.transform.position = new Vector3(0.1f * (i - 3), 10, 0);
            }
            step(display);
            System.Console.WriteLine(display.GetComponent<TextMesh>().text);
        }
    }

    /// <summary>
    /// Builds the objects that TimeManager finds by name, and the TimeManager itself.
    /// </summary>
    public static TimeManager buildStage(int stageNumber)
    {
        // This also sets the level name that the run loop in Main compares against.
        Application.LoadLevel("Stage" + stageNumber);
        new GameObject("Player").AddComponent<LetterLauncher>();
        new GameObject("TargetMark").AddComponent<Renderer>();
        new GameObject("HUDBackground").AddComponent<Renderer>();
        GameObject readyText = new GameObject("GetReadyText");
        readyText.AddComponent<Renderer>();
        readyText.AddComponent<TextMesh>();
        new GameObject("ScoreText").AddComponent<ScoreCounter>();
        new GameObject("Spawner").AddComponent<TargetLetterSpawner>();

        GameObject managerObject = new GameObject("TimeManager");
        managerObject.AddComponent<Renderer>();
        TimeManager manager = managerObject.AddComponent<TimeManager>();
        // TimeText is not looked up by name; the field is assigned directly.
        manager.timeText = new GameObject("TimeText");
        manager.timeText.AddComponent<TextMesh>();
        manager.stageNumber = stageNumber;
        // Stage 1 leads to Stage2, stage 2 to Stage3, and stage 3 to Title.
        manager.nextScene = stageNumber < 3 ? "Stage" + (stageNumber + 1) : "Title";
        return manager;
    }

    /// <summary>
    /// Builds a target at (0, 10, 0) whose rigidbody has the velocity (3, 0, 4), and a
    /// VelocityDisplay that shows it.
    /// </summary>
    public static VelocityDisplay buildSpeedDisplay()
    {
        Application.LoadLevel("Speed");
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(0, 10, 0);
        // This velocity has magnitude 5, from 3² + 4² = 25.
        target.AddComponent<Rigidbody>().velocity = new Vector3(3, 0, 4);
        GameObject display = new GameObject("SpeedText");
        display.AddComponent<TextMesh>();
        VelocityDisplay velocityDisplay = display.AddComponent<VelocityDisplay>();
        velocityDisplay.target = target;
        return velocityDisplay;
    }

    public static void step(GameObject obj)
    {
        // The clock advances before FixedUpdate is sent, so the scripts see the new time.
        Time.time += Time.deltaTime;
        // Only the given object's components receive FixedUpdate; no other object in the scene is
        // stepped.
        obj.SendMessage("FixedUpdate");
    }
}
