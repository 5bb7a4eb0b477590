/*
 * Plays the level scene that LevelScene.Build sets up, stepping the engine frame by frame and
 * checking what the level's scripts do: the gun and music at start, the HUD and timer, how
 * creatures react to distance and hits, how a level ends, the panel buttons, the rewarded revive
 * and the guns the player owns. Each test begins on the empty engine that EngineTest's constructor
 * leaves. A test that runs several cases calls Engine.Reset between them, because the scene,
 * PlayerPrefs and clock are static. Creatures are clones of the prefabs in the asset table, and
 * FindObjectsOfType returns them in the order they were spawned.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests : EngineTest
{
    [Fact]
    public void LevelStartEquipsTheGunPlaysMusicAndSpawnsTheLevelsCreatures()
    {
        // Engine.Reset clears PlayerPrefs but not GunManager.Gun, so the gun is set after each
        // reset; with MusicOn never set, the music stays off.
        for (int gun = 1; gun <= 5; gun++)
        {
            Engine.Reset();
            GunManager.Gun = gun;
            var level = StartLevel();
            Assert.Equal(gun + 2, level.WeaponNo.firstWeapon);
            Assert.False(level.GetComponent<AudioSource>().isPlaying);
        }

        Engine.Reset();
        PlayerPrefs.SetString("MusicOn", "True");
        LockingManagement.LevelNumber = 3;
        // Built and stepped once by hand rather than through StartLevel, so the checks see the
        // state after a single 0.02 s frame. Clones join the scene as soon as they are made, so
        // they are found although they have had no frame of their own yet.
        var master = LevelScene.Build();
        Engine.Step(0.02f);
        Assert.True(master.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("03:19", master.TimerTex.text);
        Assert.Equal(7, master.totalEnemy);
        var creatures = Object.FindObjectsOfType<DeerAi>();
        // Level 3 fills the first seven spawn points, in order, with clones named after the five
        // Dino prefabs.
        Assert.Equal(master.Levels.Take(7).Select(p => p.transform.position), creatures.Select(c => c.transform.position));
        Assert.All(creatures, c => Assert.Matches(@"^Dino[1-5]\(Clone\)$", c.gameObject.name));

        // Every prefab that was loaded can be picked, Dino5 too.
        Engine.Reset();
        // At level 14 all five prefabs are among the spawned creatures; Engine.Reset reseeds
        // Random with 0, so the picks, and this count, repeat on every run.
        LockingManagement.LevelNumber = 14;
        StartLevel();
        var kinds = Object.FindObjectsOfType<DeerAi>().Select(c => c.gameObject.name).Distinct();
        Assert.Equal(5, kinds.Count());
    }

    [Fact]
    public void HudShowsHealthAndCountsDownOnlyDuringPlay()
    {
        var master = StartLevel();
        // By the end of the next frame 0.1 + 0.1 + 1 = 1.2 s of play have passed, which leaves the
        // level-1 timer at 01:58; 42.7 hit points fill 0.427 of the bar and show as 42.
        master.PlayerHealth.hitPoints = 42.7f;
        Engine.Step(1f);
        Assert.Equal(0.427f, master.healthimage.fillAmount, 3);
        Assert.Equal("42", master.HealthText.text);
        Assert.Equal("01:58", master.TimerTex.text);

        // Time.timeScale stays 1 here, so the unchanged TimeLeft over a 5 s frame comes from the
        // panel name alone.
        master.PanelName = "PausePanel";
        float timeLeft = master.TimeLeft;
        Engine.Step(5f);
        Assert.Equal(timeLeft, master.TimeLeft);

        master.PanelName = "GamePlayPanel";
        master.totalEnemy = 2;
        Engine.Step(0.1f);
        Assert.Equal("2", master.enemyLeft.text);
        Assert.True(master.TimeLeft < timeLeft);
    }

    [Fact]
    public void CreaturesWalkRunFleeAndDieOnTheSecondHit()
    {
        var master = StartLevel();
        Engine.Step(0.1f);
        // The player stands at the origin; the creatures at 15, 21, 27 and 33 units.
        var creatures = Object.FindObjectsOfType<DeerAi>();
        var near = creatures[0].GetComponent<NavMeshAgent>();
        // At 15 units the creature runs fast at 5.5 toward its target waypoint, at 21 it runs at
        // 3.5, and at 33 it walks at 1.
        Assert.Equal(("Run Fast", 5.5f), (creatures[0].GetComponent<Animation>().crossFaded, near.speed));
        Assert.Equal(creatures[0].targetPosition.transform.position, near.destination);
        Assert.Equal(("Run", 3.5f), (creatures[1].GetComponent<Animation>().crossFaded, creatures[1].GetComponent<NavMeshAgent>().speed));

        var far = creatures[3];
        Assert.Contains(far.targetPosition, far.Targets);
        Assert.Equal(("Walk", 1f), (far.GetComponent<Animation>().crossFaded, far.GetComponent<NavMeshAgent>().speed));
        // The agent never moves anything on its own, so arrival at the waypoint is made by setting
        // the position by hand.
        far.transform.position = far.targetPosition.transform.position;
        Engine.Step(0.1f);
        Assert.Equal(("Idle1", 0f), (far.GetComponent<Animation>().crossFaded, far.GetComponent<NavMeshAgent>().speed));

        var prey = creatures[2];
        // One hit makes the creature flee at 5, below the 5.5 of a creature that is merely near.
        prey.ApplyDamage();
        Engine.Step(0.1f);
        Assert.Equal(("Run Fast", 5f), (prey.GetComponent<Animation>().crossFaded, prey.GetComponent<NavMeshAgent>().speed));

        prey.ApplyDamage();
        // Eleven 0.4 s frames give 4.4 s for the death to play out: the count drops from four to
        // three and 50 points are scored, yet the object is still alive until 0.5 s more have
        // passed.
        for (int i = 0; i < 11; i++)
        {
            Engine.Step(0.4f);
        }
        Assert.Equal(("Death", 0f), (prey.GetComponent<Animation>().crossFaded, prey.GetComponent<NavMeshAgent>().speed));
        Assert.True(prey.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(3, master.totalEnemy);
        Assert.Equal(50, ScoreManager.score);
        Assert.True(prey);
        Engine.Step(0.5f);
        Assert.False(prey);
    }

    [Fact]
    public void LevelEndsInGameOverOrCompleteUnlockingTheNextLevel()
    {
        // Hit points of 5 end the game within one frame, freezing time and muting every
        // AudioSource.
        var hurt = StartLevel();
        hurt.PlayerHealth.hitPoints = 5f;
        Engine.Step(0.1f);
        Assert.True(hurt.GameOverPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.True(a.mute));

        Engine.Reset();
        var late = StartLevel();
        // With 0.05 s left, two 0.1 s frames bring the game-over panel.
        late.TimeLeft = 0.05f;
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.True(late.GameOverPanel.activeSelf);

        Engine.Reset();
        var won = StartLevel();
        // After two hits on every creature the count reaches zero within one frame, but play goes
        // on through 2 s more, and the complete panel shows by 2.3 s, with the next level's key L2
        // set to 1.
        foreach (var creature in Object.FindObjectsOfType<DeerAi>())
        {
            creature.ApplyDamage();
            creature.ApplyDamage();
        }
        Engine.Step(0.1f);
        Assert.Equal(0, won.totalEnemy);
        Engine.Step(0.1f);
        Engine.Step(1.9f);
        Assert.Equal("GamePlayPanel", won.PanelName);
        Engine.Step(0.2f);
        Engine.Step(0.1f);
        Assert.True(won.LevelCompletPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("L2"));

        Engine.Reset();
        // Setting the panel name alone is enough to unlock the next level: at level 14 the key
        // written is L15.
        LockingManagement.LevelNumber = 14;
        StartLevel().PanelName = "LevelCompletPanel";
        Engine.Step(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("L15"));
    }

    [Fact]
    public void PanelButtonsPauseResumeAndLeave()
    {
        var master = StartLevel();
        var music = master.GetComponent<AudioSource>();
        // Step still runs Update at timeScale 0, with deltaTime 0, so each panel change shows
        // after one frame; pausing also shows one ad.
        master.PausedHere();
        Engine.Step(0.1f);
        Assert.True(master.PausePanel.activeSelf);
        Assert.True(music.mute);
        Assert.Equal(0, Time.timeScale);
        Assert.Single(Advertisement.shown);

        master.Resume();
        Engine.Step(0.1f);
        Assert.True(master.GamePlayPanel.activeSelf);
        Assert.False(music.mute);
        Assert.Equal(1, Time.timeScale);

        // The settings buttons act at once, with no frame needed.
        master.SettingClicked();
        Assert.True(music.mute);
        Assert.Equal(0, Time.timeScale);
        master.SettingBackClicked();
        Assert.False(music.mute);
        Assert.Equal(1, Time.timeScale);

        Time.timeScale = 0;
        master.ClickHereToContinue();
        Assert.False(master.Instructions.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Time.timeScale = 0;
        master.Continue();
        Assert.Equal(1, Time.timeScale);

        // Resuming from anywhere but the pause panel keeps the panel.
        master.PanelName = "GameOverPanel";
        Engine.Step(0.1f);
        master.Resume();
        Assert.Equal("GameOverPanel", master.PanelName);

        // Application records requests in order: Restart reloads loaded level 2, MenuBack and Next
        // both go to MainMenu while clearing and setting GunManager.Selected, and OnGun opens
        // Inventory.
        Application.loadedLevel = 2;
        master.Restart();
        master.MenuBack();
        Assert.False(GunManager.Selected);
        master.Next();
        Assert.True(GunManager.Selected);
        master.OnGun();
        Assert.Equal(new[] { "2", "MainMenu", "MainMenu", "Inventory" }, Application.requested);
    }

    [Fact]
    public void RewardedAdRevivesThePlayerAtTheStart()
    {
        var master = StartLevel();
        master.StartPoint.transform.position = new Vector3(1, 2, 3);
        master.PlayerHealth.hitPoints = 2f;
        master.PlayerHealth.transform.position = new Vector3(9, 0, 9);
        Engine.Step(0.1f);
        // Advertisement.Show reports Finished at once, so the revive happens inside
        // ShowRewardedAd: full health and back at the start point. The panel, the time scale and
        // the sound come back after one frame.
        master.ShowRewardedAd();
        Assert.Equal("rewardedVideo", Advertisement.shown.Single());
        Assert.Equal(100f, master.PlayerHealth.hitPoints);
        Assert.Equal(new Vector3(1, 2, 3), master.PlayerHealth.transform.position);
        Engine.Step(0.1f);
        Assert.True(master.GamePlayPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.False(a.mute));

        // A later game over, here from the timer, mutes again, and the revive gives the level's time back.
        master.TimeLeft = 0.05f;
        // With 0.05 s left, two 0.1 s frames end the game again, as in the timer case of the test
        // above.
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.True(master.GameOverPanel.activeSelf);
        Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.True(a.mute));
        master.ShowRewardedAd();
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.True(master.GamePlayPanel.activeSelf);
        Assert.Equal("01:59", master.TimerTex.text);
    }

    [Fact]
    public void OwnedGunsAreGivenToThePlayer()
    {
        StartLevel();
        var guns = GameObject.Find("Player").GetComponent<GunLockManagemnt>();
        // The GunNLocked flags are read again on later frames: Gun3 and Gun5 set give MP5 and XM8,
        // and once Gun3 is cleared and Gun2 is set, M1911 replaces MP5.
        PlayerPrefs.SetString("Gun3Locked", "True");
        PlayerPrefs.SetString("Gun5Locked", "True");
        Engine.Step(0.1f);
        // The query is lazy, so each ToArray below reads haveWeapon afresh.
        var owned = new[] { guns.M1911, guns.MP5, guns.M8, guns.XM8 }.Select(g => g.GetComponent<WeaponBehavior>().haveWeapon);
        Assert.Equal(new[] { false, true, false, true }, owned.ToArray());

        PlayerPrefs.SetString("Gun3Locked", "False");
        PlayerPrefs.SetString("Gun2Locked", "True");
        Engine.Step(0.1f);
        Assert.Equal(new[] { true, false, false, true }, owned.ToArray());
    }
}
