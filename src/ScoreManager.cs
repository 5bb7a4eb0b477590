using UnityEngine;

/// <summary>
/// The player's points. The static score outlives scene loads, and each change is saved under the
/// "Score" key, so points outlive a restart like bought guns do.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public static int score;

    void Awake()
    {
        score = PlayerPrefs.GetInt("Score");
    }

    public void AddScore(int points)
    {
        score += points;
        PlayerPrefs.SetInt("Score", score);
    }

    public void MinusScore(int points)
    {
        score -= points;
        PlayerPrefs.SetInt("Score", score);
    }
}
