using UnityEngine;

public class ScoreCounter : MonoBehaviour
{
    /// <summary>
    /// Set by the game's hits; TimeManager reads it when the round ends.
    /// </summary>
    public int Score { get; set; }
}
