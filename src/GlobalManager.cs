using System.Collections.Generic;

/// <summary>
/// Keeps each stage's score across scene loads; a stage never played reads 0.
/// </summary>
public static class GlobalManager
{
    private static Dictionary<int, int> scores = new Dictionary<int, int>();

    public static void SetScore(int stage, int score)
    {
        scores[stage] = score;
    }

    public static int GetScore(int stage)
    {
        int score;
        scores.TryGetValue(stage, out score);
        return score;
    }
}
