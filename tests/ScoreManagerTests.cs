/*
 * Checks that points added through one ScoreManager come back in a new one after the static score
 * is zeroed, and that spending points lowers both the static score and the saved "Score" value.
 */
using UnityEngine;
using Xunit;

public class ScoreManagerTests : EngineTest
{
    [Fact]
    public void PointsOutliveARestartAndPayForGuns()
    {
        var scores = new GameObject("GameManager").AddComponent<ScoreManager>();
        Engine.Step(0.1f);
        scores.AddScore(50);
        scores.AddScore(40);

        // A restart: the static score starts again, PlayerPrefs are kept.
        Object.Destroy(scores.gameObject);
        ScoreManager.score = 0;
        var next = new GameObject("GameManager").AddComponent<ScoreManager>();
        Engine.Step(0.1f);
        // 90 is 50 plus 40, which can only come from the saved value, since the static score was
        // set to zero first.
        Assert.Equal(90, ScoreManager.score);

        next.MinusScore(30);
        Assert.Equal(60, ScoreManager.score);
        // 60 is 90 minus 30.
        Assert.Equal(60, PlayerPrefs.GetInt("Score"));
    }
}
