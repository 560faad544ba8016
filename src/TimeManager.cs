/*
 * Runs a timed round as a three-phase state machine: a ready countdown, a timed play phase, then a
 * results screen typed out one character at a time. FixedUpdate advances a scaled clock and
 * decides when to change phase. The State setter resets the per-phase timers and switches scene
 * objects, the launcher and every spawner on or off for the new phase. Both share two countdowns,
 * one for the whole phase and one that fires once per second to refresh the on-screen numbers.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public string nextScene;
    public GameObject timeText;
    public int stageNumber;

    public enum GameState
    {
        Starting,
        InProgress,
        Ending
    }

    public float readyTime = 3.0f;
    public float gameTime = 60f;
    public float endingDelay = 0.2f;
    /// <summary>
    /// Scales the clock that every phase runs on; holding Left Shift and Left Control overrides it
    /// with a factor of 10.
    /// </summary>
    public float timeMultiplier = 1.0f;

    private float stateStartTime;
    private float stateElapsedTime;

    /// <summary>
    /// Counts down the whole current phase and decides when the phase ends.
    /// </summary>
    private float stateCountDownTimer;
    /// <summary>
    /// Fires once per scaled second so the displays refresh then rather than on every step.
    /// </summary>
    private float secondCountDownTimer;
    /// <summary>
    /// Built on entering Ending and revealed a piece at a time by FixedUpdate.
    /// </summary>
    private string showingMessage;

    GameState currentState;

	// Use this for initialization
	void Start () {
        // Hides this object's own renderer; the visible text comes from the named scene objects.
        renderer.enabled = false;
        // Assigns through the State setter, not the field, so the Starting setup runs and the
        // timers are primed.
        State = GameState.Starting;
    }

    // Update is called once per frame
    void Update()
    {
    }


    void FixedUpdate()
    {
        float deltaTime;
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftControl))
        {
            // Fast-forward ignores timeMultiplier and runs ten times faster.
            deltaTime = Time.deltaTime * 10.0f;
        }
        else
        {
            deltaTime = Time.deltaTime * timeMultiplier;
        }

        // Measures time since the last state change; Ending uses it to pace the text.
        stateElapsedTime += deltaTime;

        if (State == GameState.Starting)
        {
            secondCountDownTimer -= deltaTime;
            stateCountDownTimer -= deltaTime;

            if (secondCountDownTimer < 0)
            {
                updateReadyText();

                // Carries the overshoot into the next second so the one-second ticks don't drift:
                // at -0.03 the timer restarts at 0.97.
                secondCountDownTimer = 1.0f + secondCountDownTimer;
            }

            // With readyTime 3 the text shows 3 on entry, then 2 and 1 at the next ticks, and play
            // starts once this countdown drops below zero.
            if (stateCountDownTimer < 0)
            {
                State = GameState.InProgress;
                return;
            }
        }
        else if (currentState == GameState.InProgress)
        {
            stateCountDownTimer -= deltaTime;
            secondCountDownTimer -= deltaTime;

            if (secondCountDownTimer < 0)
            {
                updateTimeText();
                secondCountDownTimer = 1.0f + secondCountDownTimer;
            }

            if (stateCountDownTimer < 0)
            {
                // Forces the final reading to 0 before Ending takes over the display.
                updateTimeText(0);
                State = GameState.Ending;
                return;
            }
        }
        else if (currentState == GameState.Ending)
        {
            // Truncates to whole characters: with endingDelay 0.2 and 1.0 second elapsed, 5
            // characters are shown.
            int charactersToShow = (int)(stateElapsedTime / endingDelay);

            // Space is accepted only once the count passes the message length, one endingDelay
            // after the full message appears; until then Substring stays within the string.
            if (charactersToShow > showingMessage.Length)
            {
                if (Input.GetKey(KeyCode.Space))
                {
                    Application.LoadLevel(nextScene);
                }
            }
            else
            {
                GameObject.Find("GetReadyText").GetComponent<TextMesh>().text = showingMessage.Substring(0, charactersToShow);
            }
        }
    }


    public float Elapsed
    {
        get { return stateElapsedTime; }
    }

    public GameState State
    {
        get
        {
            return currentState;
        }
        set
        {
            currentState = value;

            stateStartTime = Time.time;
            // Resetting this on every change makes the Ending reveal start from zero characters.
            stateElapsedTime = 0.0f;

            switch (value)
            {
                case GameState.Starting:
                    stateCountDownTimer = readyTime;
                    secondCountDownTimer = 1;
                    updateReadyText();
                    // Shows the full play time during the ready countdown, before play has begun.
                    updateTimeText(gameTime);

                    // These lookups go by name, so the scene must contain objects named Player,
                    // TargetMark, HUDBackground, GetReadyText and ScoreText.
                    GameObject.Find("Player").GetComponent<LetterLauncher>().enabled = false;
                    GameObject.Find("TargetMark").renderer.enabled = false;
                    GameObject.Find("HUDBackground").renderer.enabled = true;
                    GameObject.Find("GetReadyText").renderer.enabled = true;

                    /* シーン上のスポナーを停止 */
                    foreach (GameObject obj in FindObjectsOfType(typeof(GameObject)) as GameObject[])
                    {
                        foreach (TargetLetterSpawner script in obj.GetComponents<TargetLetterSpawner>())
                        {
                            script.enabled = false;
                        }
                    }
                    break;

                case GameState.InProgress:
                    stateCountDownTimer = gameTime;
                    secondCountDownTimer = 1;
                    updateTimeText();

                    GameObject.Find("Player").GetComponent<LetterLauncher>().enabled = true;
                    GameObject.Find("TargetMark").renderer.enabled = true;
                    GameObject.Find("HUDBackground").renderer.enabled = false;
                    GameObject.Find("GetReadyText").renderer.enabled = false;

                    /* シーン上のスポナーを始動 */
                    foreach (GameObject obj in FindObjectsOfType(typeof(GameObject)) as GameObject[])
                    {
                        foreach (TargetLetterSpawner script in obj.GetComponents<TargetLetterSpawner>())
                        {
                            script.enabled = true;
                        }
                    }
                    break;

                case GameState.Ending:
                    GameObject.Find("TargetMark").renderer.enabled = false;
                    GameObject.Find("HUDBackground").renderer.enabled = true;
                    GameObject.Find("GetReadyText").renderer.enabled = true;

                    /* シーン上のスポナーを停止 */
                    foreach (GameObject obj in FindObjectsOfType(typeof(GameObject)) as GameObject[])
                    {
                        foreach (TargetLetterSpawner script in obj.GetComponents<TargetLetterSpawner>())
                        {
                            script.enabled = false;
                        }
                    }

                    GameObject.Find("Player").GetComponent<LetterLauncher>().enabled = false;

                    // Reads the score once, when play ends, and stores it under this stage's
                    // number.
                    int score = GameObject.Find("ScoreText").GetComponent<ScoreCounter>().Score;
                    GlobalManager.SetScore(stageNumber, score);

                    // Stage 3 shows the stored scores of stages 1 to 3 and their sum; any other
                    // stage shows only its own score.
                    if(stageNumber == 3)
                    {
                        int firstScore = GlobalManager.GetScore(1);
                        int secondScore = GlobalManager.GetScore(2);
                        int thirdScore = GlobalManager.GetScore(3);

                        showingMessage = string.Format(
                            "GAME END\n\n" +
                            "YOUR SCORE IS:\n{0:d}, {1:d}, {2:d}\n" +
                            "TOTAL {3:d}\n" +
                            "HIT [SPACE]\n" +
                            "TO CONTINUE",
                            firstScore, secondScore, thirdScore, firstScore + secondScore + thirdScore
                            );
                    }
                    else
                    {
                        showingMessage =
                                "GAME OVER\n\n" +
                                "YOUR SCORE IS:\n" + score + "\n\n" +
                                "HIT [SPACE]\n" +
                                "TO CONTINUE";
                    }

                    // Clears the text so the reveal starts from empty instead of the old
                    // countdown.
                    GameObject.Find("GetReadyText").GetComponent<TextMesh>().text = string.Empty;
                    break;
            }
        }
    }

    private void updateReadyText()
    {
        GameObject.Find("GetReadyText").GetComponent<TextMesh>().text =
            "GET READY\n" + Mathf.CeilToInt(stateCountDownTimer).ToString();
    }

    private void updateTimeText(float value)
    {
        // Rounds up, so 2.4 seconds left shows as 3 and the display reaches 0 only when time is
        // up.
        timeText.GetComponent<TextMesh>().text =
            "TIME:" + Mathf.CeilToInt(value).ToString();
    }

    private void updateTimeText()
    {
        // Uses the phase countdown, so the value shown is the time left in the current phase.
        updateTimeText(stateCountDownTimer);
    }
}
