using UnityEngine;
using Xunit;

// The stand-in engine keeps its scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine, with the scripts' static state as a fresh start leaves it.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
        ScoreManager.score = 0;
        LockingManagement.LevelNumber = 1;
        GunManager.Gun = 1;
        GunManager.Selected = false;
    }

    /// <summary>Builds the level scene and runs the frames that spawn its creatures and wake them.</summary>
    protected static GameMaster StartLevel()
    {
        var master = LevelScene.Build();
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        return master;
    }
}
