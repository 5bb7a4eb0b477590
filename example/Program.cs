// The start: does the engine's part for the level scene, whose scene file is not written. It builds
// the scene's objects, puts the creature prefabs in the asset table and plays the level given as
// its argument (1 when none), shooting each creature until it dies, as the player would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class LevelScene
{
    /// <summary>
    /// Builds the level scene as its scene file would and returns its GameMaster. The player stands
    /// at the origin; spawn point i is 15 + 6i units away, so the first creatures are near and the
    /// later ones far.
    /// </summary>
    public static GameMaster Build()
    {
        for (int k = 1; k <= 5; k++)
        {
            var dino = new GameObject("Dino" + k);
            dino.AddComponent<DeerAi>();
            dino.AddComponent<NavMeshAgent>();
            dino.AddComponent<Animation>();
            dino.AddComponent<Rigidbody>();
            Engine.AddAsset("Dino" + k, dino);
        }

        var manager = new GameObject("GameManager");
        var master = manager.AddComponent<GameMaster>();
        manager.AddComponent<ScoreManager>();
        manager.AddComponent<AudioSource>();
        master.GamePlayPanel = new GameObject("GamePlayPanel");
        master.PausePanel = new GameObject("PausePanel");
        master.GameOverPanel = new GameObject("GameOverPanel");
        master.LevelCompletPanel = new GameObject("LevelCompletPanel");
        master.Instructions = new GameObject("Instructions");
        master.LoadingSplash = new GameObject("LoadingSplash");
        master.TimerTex = new GameObject("Timer").AddComponent<Text>();
        master.enemyLeft = new GameObject("EnemyLeft").AddComponent<Text>();
        master.HealthText = new GameObject("Health").AddComponent<Text>();
        master.healthimage = new GameObject("HealthBar").AddComponent<Image>();

        var player = new GameObject("Player") { tag = "Player" };
        master.PlayerHealth = player.AddComponent<FPSPlayer>();
        master.WeaponNo = player.AddComponent<PlayerWeapons>();
        master.StartPoint = new GameObject("StartPoint");
        master.Levels = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            master.Levels[i] = new GameObject("SpawnPoint" + (i + 1));
            master.Levels[i].transform.position = new Vector3(15 + 6 * i, 0, 0);
            new GameObject("Waypoint" + (i + 1)).transform.position = new Vector3(-60, 0, 10 * i);
        }

        var gunLock = player.AddComponent<GunLockManagemnt>();
        gunLock.M1911 = Gun("M1911");
        gunLock.MP5 = Gun("MP5");
        gunLock.M8 = Gun("M8");
        gunLock.XM8 = Gun("XM8");
        return master;
    }

    static GameObject Gun(string name)
    {
        var gun = new GameObject(name);
        gun.AddComponent<WeaponBehavior>();
        return gun;
    }

    public static void Main(string[] args)
    {
        LockingManagement.LevelNumber = args.Length > 0 ? int.Parse(args[0]) : 1;
        var master = Build();
        Engine.Step(0.1f);
        master.ClickHereToContinue();

        // Ten frames a second; every second the status line, every 1.5 s a shot at a live creature.
        for (int frame = 1; Time.timeScale > 0; frame++)
        {
            if (frame % 15 == 0)
            {
                var target = GameObject.FindObjectsOfType<DeerAi>().FirstOrDefault(d => d.BulletHit < 3);
                if (target)
                {
                    target.ApplyDamage();
                }
            }
            Engine.Step(0.1f);
            if (frame % 10 == 0)
            {
                Report(master);
            }
        }
        Report(master);
        string key = "L" + (LockingManagement.LevelNumber + 1);
        Console.WriteLine("Unlock key " + key + " = " + PlayerPrefs.GetInt(key));
    }

    static void Report(GameMaster master)
    {
        var panels = new[] { master.GamePlayPanel, master.PausePanel, master.GameOverPanel, master.LevelCompletPanel };
        Console.WriteLine("Level " + LockingManagement.LevelNumber + " | time " + master.TimerTex.text
            + " | creatures left " + master.enemyLeft.text + " | health " + master.HealthText.text
            + " | score " + ScoreManager.score + " | panel " + panels.First(p => p.activeSelf).name);
    }
}
