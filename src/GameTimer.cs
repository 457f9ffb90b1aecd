using UnityEngine;

/// <summary>
/// Measures unscaled seconds since the start of the run or its last reset, so it keeps counting
/// while the game is paused (timeScale 0).
/// </summary>
public class GameTimer
{
    private float startTime;

    public GameTimer(string name)
    {
        // name only labels the timer.
    }

    public void ResetTime()
    {
        startTime = Time.unscaledTime;
    }

    public float GetTotalTime()
    {
        return Time.unscaledTime - startTime;
    }
}
