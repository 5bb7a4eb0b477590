/*
 * Runs one level of the shooter. Awake picks the starting weapon from GunManager.Gun and starts or
 * stops the music. Start reads LockingManagement.LevelNumber to set the timer and enemy count,
 * then spawns random dinosaur prefabs at the Levels points. Update mirrors the player's hit points
 * into the HUD, decides between game over and level complete, and drives the panels through the
 * PanelName string. The button methods change PanelName, Time.timeScale and audio muting, and a
 * finished rewarded ad calls GameOverResume to put the player back into play.
 */
using System.Collections;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

public class GameMaster : MonoBehaviour
{
    public GameObject GamePlayPanel;
    public GameObject PausePanel;
    public GameObject GameOverPanel;
    public GameObject LevelCompletPanel;
    public GameObject Instructions;
    public GameObject LoadingSplash;
    /// <summary>
    /// Current screen state, read by the switch in Update. The values used are "GamePlayPanel",
    /// "PausePanel", "GameOverPanel", "LevelCompletPanel" and "Waiting"; any other string leaves
    /// the panels as they are and stops the timer.
    /// </summary>
    public string PanelName;
    public int LevelNo;
    public GameObject[] Dinos;
    /// <summary>
    /// Enemies still to kill, shown in the HUD. Update treats zero or below as a cleared level. For
    /// levels without a case in Start it keeps its Inspector value.
    /// </summary>
    public int totalEnemy;
    public Text enemyLeft;
    /// <summary>
    /// Enemy spawn points, used in order from index 0. The array needs at least totalEnemy entries
    /// (20 for levels 14 and 15), or the spawn loop in Start indexes past its end.
    /// </summary>
    public GameObject[] Levels;
    public Text TimerTex;
    /// <summary>
    /// Seconds left on the level clock. It only counts down while PanelName is "GamePlayPanel", and
    /// it can go negative before the game-over check sees it.
    /// </summary>
    public float TimeLeft;
    public Text HealthText;
    public Image healthimage;
    public FPSPlayer PlayerHealth;
    public float health;
    /// <summary>
    /// Lets the mute pass on game over or "Waiting" run once rather than every frame. Resume and
    /// GameOverResume set it back to true.
    /// </summary>
    public bool togle;
    public PlayerWeapons WeaponNo;
    /// <summary>
    /// Point the player is moved back to when GameOverResume revives them.
    /// </summary>
    public GameObject StartPoint;
    /// <summary>
    /// Starting time of the level, kept so that GameOverResume can refill TimeLeft after the clock
    /// ran out.
    /// </summary>
    float LevelTime;

    void Awake()
    {
        // Maps the shop choice to a weapon index as Gun + 2: Gun 1 gives firstWeapon 3 and Gun 5
        // gives 7. Any other value keeps the Inspector setting.
        if (GunManager.Gun == 1)
        {
            WeaponNo.firstWeapon = 3;
        }
        else if (GunManager.Gun == 2)
        {
            WeaponNo.firstWeapon = 4;
        }
        else if (GunManager.Gun == 3)
        {
            WeaponNo.firstWeapon = 5;
        }
        else if (GunManager.Gun == 4)
        {
            WeaponNo.firstWeapon = 6;
        }
        else if (GunManager.Gun == 5)
        {
            WeaponNo.firstWeapon = 7;
        }

        // Update reads PlayerHealth.hitPoints every frame, so without this reference the level
        // cannot run; here it only produces a log message.
        if (!PlayerHealth)
        {
            Debug.Log("Assign fps player script to game manager");
        }

        // Music plays only when the stored string is exactly "True"; a missing key gives an empty
        // string and stops the music.
        if (PlayerPrefs.GetString("MusicOn") == "True")
        {
            GetComponent<AudioSource>().Play();
        }
        else
        {
            GetComponent<AudioSource>().Stop();
        }
        // Time.timeScale is global and outlives scene loads, so a level entered from a paused or
        // game-over screen must unfreeze it here.
        Time.timeScale = 1f;
    }

    void Start()
    {
        // Exactly five prefabs are loaded, named "Dino1" to "Dino5", from a Resources folder.
        Dinos = new GameObject[5];
        for (int k= 0; k<Dinos.Length;k++)
		{
            Dinos[k] = (GameObject)Resources.Load("Dino" + (k + 1), typeof(GameObject));
        }
        PanelName = "GamePlayPanel";
        LoadingSplash.gameObject.SetActive(false);
        togle = true;


        // Per-level time and enemy count. For example, level 3 gets 200 seconds, shown as 03:20,
        // and 7 enemies at Levels[0] to Levels[6]. Levels 16 to 19 and any unlisted number keep
        // the Inspector values.
        if (LockingManagement.LevelNumber == 1)
        {
            TimeLeft = 120;
            totalEnemy = 4;

        }
        else if (LockingManagement.LevelNumber == 2)
        {
            TimeLeft = 100;
            totalEnemy = 5;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 3)
        {
            TimeLeft = 200;
            totalEnemy = 7;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 4)
        {
            TimeLeft = 200;
            totalEnemy = 8;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 5)
        {
            TimeLeft = 300;
            totalEnemy = 9;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 6)
        {
            TimeLeft = 300;
            totalEnemy = 11;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 7)
        {
            TimeLeft = 350;
            totalEnemy = 12;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 8)
        {
            TimeLeft = 350;
            totalEnemy = 14;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 9)
        {
            TimeLeft = 400;
            totalEnemy = 15;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 10)
        {
            TimeLeft = 400;
            totalEnemy = 16;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 11)
        {
            TimeLeft = 400;
            totalEnemy = 17;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 12)
        {
            TimeLeft = 400;
            totalEnemy = 18;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 13)
        {
            TimeLeft = 400;
            totalEnemy = 19;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 14)
        {
            TimeLeft = 400;
            totalEnemy = 20;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 15)
        {
            TimeLeft = 400;
            totalEnemy = 20;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 20)
        {
            TimeLeft = 500;
        }
        // Taken after the level table, so it holds that level's full time.
        LevelTime = TimeLeft;
        for (int i = 0; i < totalEnemy; i++)
        {
            // The int overload excludes the upper bound, so num is 0 to 4 and each spawn is an
            // independent random pick of one of the five prefabs.
            int num = Random.Range(0, Dinos.Length);
            Instantiate(Dinos[num], Levels[i].transform.position, Levels[i].transform.rotation);

        }
    }
    void Update()
    {

        // Re-read every frame, so any change to the player's hit points, including the reset in
        // GameOverResume, reaches the HUD and the checks below on the next frame.
        health = PlayerHealth.hitPoints;

        // Assumes 100 is full health: 100 fills the bar, and 42.7 gives 0.427 and shows the text
        // "42".
        healthimage.fillAmount = health / 100;
        HealthText.text = Mathf.Floor(health).ToString();

        // Game over needs enemies still alive. Once totalEnemy reaches 0, neither low health nor
        // an expired clock ends the level. Health of exactly 5.1 meets neither this check nor the
        // completion check.
        if (health < 5.1f || TimeLeft < 0)
        {
            if (totalEnemy > 0)
            {
                PanelName = "GameOverPanel";
            }
        }

        // This stays true on every frame of the delay, so each frame starts another coroutine
        // until the complete panel shows.
        if (TimeLeft > 0 && totalEnemy <= 0 && health > 5.1f && PanelName != "LevelCompletPanel")
        {
            StartCoroutine("WaitForWhile");
        }

        switch (PanelName)
        {
            case "GamePlayPanel":

                GamePlayPanel.gameObject.SetActive(true);
                PausePanel.gameObject.SetActive(false);
                GameOverPanel.gameObject.SetActive(false);
                LevelCompletPanel.gameObject.SetActive(false);
                // deltaTime is scaled, and this line runs only in the play state, so pausing or
                // any other panel freezes the clock.
                TimeLeft -= Time.deltaTime;

                float minutes = Mathf.Floor(TimeLeft / 60);
                // For TimeLeft 125.4 this gives minutes 2 and seconds 5, which shows as 02:05.
                float seconds = Mathf.Floor(TimeLeft % 60);
                TimerTex.text = string.Format("{0:00}:{1:00}", minutes, seconds);
                enemyLeft.text = totalEnemy.ToString();

                break;
            case "PausePanel":
                GamePlayPanel.gameObject.SetActive(false);
                PausePanel.gameObject.SetActive(true);
                GameOverPanel.gameObject.SetActive(false);
                LevelCompletPanel.gameObject.SetActive(false);
                break;
            case "GameOverPanel":
                GamePlayPanel.gameObject.SetActive(false);
                PausePanel.gameObject.SetActive(false);
                GameOverPanel.gameObject.SetActive(true);
                LevelCompletPanel.gameObject.SetActive(false);
                // Set on every frame of the game-over state, so calling Resume alone here is
                // undone on the next frame; GameOverResume changes PanelName to leave this state.
                Time.timeScale = 0;
                // FindObjectsOfType returns only active sources, so audio that starts after this
                // single pass is not muted.
                if (togle == true)
                {
                    AudioSource[] allAudioSources;
                    allAudioSources = FindObjectsOfType<AudioSource>();
                    foreach (AudioSource audioS in allAudioSources)
                    {
                        audioS.mute = true;
                    }
                    togle = false;
                }
                break;

            case "LevelCompletPanel":
                GamePlayPanel.gameObject.SetActive(false);
                PausePanel.gameObject.SetActive(false);
                GameOverPanel.gameObject.SetActive(false);
                LevelCompletPanel.gameObject.SetActive(true);
                Time.timeScale = 0;
                // Only clears the flag; the completion screen runs no mute pass, unlike game over
                // and "Waiting".
                if (togle == true)
                {

                    togle = false;
                }
                // Completing level N stores the key L(N+1) as 1; finishing level 15 or higher
                // unlocks nothing further.
                if (LockingManagement.LevelNumber == 1)
                {
                    PlayerPrefs.SetInt("L2", 1);
                }
                else if (LockingManagement.LevelNumber == 2)
                {
                    PlayerPrefs.SetInt("L3", 1);
                }
                else if (LockingManagement.LevelNumber == 3)
                {
                    PlayerPrefs.SetInt("L4", 1);
                }
                else if (LockingManagement.LevelNumber == 4)
                {
                    PlayerPrefs.SetInt("L5", 1);
                }
                else if (LockingManagement.LevelNumber == 5)
                {
                    PlayerPrefs.SetInt("L6", 1);
                }
                else if (LockingManagement.LevelNumber == 6)
                {
                    PlayerPrefs.SetInt("L7", 1);
                }
                else if (LockingManagement.LevelNumber == 7)
                {
                    PlayerPrefs.SetInt("L8", 1);
                }
                else if (LockingManagement.LevelNumber == 8)
                {
                    PlayerPrefs.SetInt("L9", 1);
                }
                else if (LockingManagement.LevelNumber == 9)
                {
                    PlayerPrefs.SetInt("L10", 1);
                }
                else if (LockingManagement.LevelNumber == 10)
                {
                    PlayerPrefs.SetInt("L11", 1);
                }
                else if (LockingManagement.LevelNumber == 11)
                {
                    PlayerPrefs.SetInt("L12", 1);
                }
                else if (LockingManagement.LevelNumber == 12)
                {
                    PlayerPrefs.SetInt("L13", 1);
                }
                else if (LockingManagement.LevelNumber == 13)
                {
                    PlayerPrefs.SetInt("L14", 1);
                }
                else if (LockingManagement.LevelNumber == 14)
                {
                    PlayerPrefs.SetInt("L15", 1);
                }
                break;
        }
        // No switch case matches "Waiting", so this block alone handles it: it shows the
        // completion panel and mutes once, but leaves time running and stores no level unlock.
        if (PanelName == "Waiting")
        {
            GamePlayPanel.gameObject.SetActive(false);
            PausePanel.gameObject.SetActive(false);
            GameOverPanel.gameObject.SetActive(false);
            LevelCompletPanel.gameObject.SetActive(true);

            if (togle == true)
            {
                AudioSource[] allAudioSources;
                allAudioSources = FindObjectsOfType<AudioSource>();
                foreach (AudioSource audioS in allAudioSources)
                {
                    audioS.mute = true;
                }
                togle = false;
            }

        }


    }

    /// <summary>
    /// Hides the instructions and unfreezes time; it does not change PanelName.
    /// </summary>
    public void ClickHereToContinue()
    {
        Instructions.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Order matters only for state: sound is muted and an ad is requested before time freezes and
    /// Update switches to the pause panel.
    /// </summary>
    public void PausedHere()
    {
        AudioSource[] allAudioSources;
        allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.mute = true;
        }

        ShowAds();
        Time.timeScale = 0;
        PanelName = "PausePanel";
    }

    /// <summary>
    /// Freezes time and mutes without changing PanelName, so the current panel stays visible
    /// underneath the settings.
    /// </summary>
    public void SettingClicked()
    {
        Time.timeScale = 0;

        AudioSource[] allAudioSources;
        allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.mute = true;
        }

        if (PausePanel.gameObject.activeSelf == false && GameOverPanel.gameObject.activeSelf == false)
        {

        }
    }

    /// <summary>
    /// Undoes SettingClicked by unmuting every active source and unfreezing time. It also unmutes
    /// during game over, and Update refreezes time on the next frame in that state.
    /// </summary>
    public void SettingBackClicked()
    {
        Time.timeScale = 1;

        AudioSource[] allAudioSources;
        allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.mute = false;
        }
    }

    /// <summary>
    /// Always unmutes and unfreezes, but returns to play only from the pause panel. From any other
    /// panel the state stays the same.
    /// </summary>
    public void Resume()
    {

        AudioSource[] allAudioSources;
        allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.mute = false;
        }

        if (PausePanel.activeSelf)
        {


            PanelName = "GamePlayPanel";


        }



        Time.timeScale = 1;
        togle = true;
    }

    /// <summary>
    /// Re-enables every active AudioListener, unfreezes time, then reloads the current scene so
    /// Start rebuilds the level.
    /// </summary>
    public void Restart()
    {
        AudioListener[] l;
        l = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

        foreach (AudioListener s in l)
        {
            s.enabled = true;
        }



        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }
    /// <summary>
    /// Differs from Next only by storing GunManager.Selected as false rather than true before
    /// loading the main menu.
    /// </summary>
    public void MenuBack()
    {

        AudioListener[] l;
        l = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

        foreach (AudioListener s in l)
        {
            s.enabled = true;
        }

        Time.timeScale = 1;
        GunManager.Selected = false;
        Application.LoadLevel("MainMenu");
    }
    public void Next()
    {
        Time.timeScale = 1;
        GunManager.Selected = true;
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Unfreezes time before leaving, because timeScale carries into the loaded Inventory scene.
    /// </summary>
    public void OnGun()
    {
        Time.timeScale = 1;
        Application.LoadLevel("Inventory");
    }
    void PlayerSpawnpoint()
    {
        // Does nothing, so the player spawn does not change with level.
    }

    /// <summary>
    /// Only unfreezes time; panels and audio are left unchanged.
    /// </summary>
    public void Continue()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Plays the "rewardedVideo" placement only if it is ready; otherwise nothing happens and the
    /// game-over screen stays.
    /// </summary>
    public void ShowRewardedAd()
    {
        Debug.Log(Advertisement.IsReady("rewardedVideo"));
        if (Advertisement.IsReady("rewardedVideo"))
        {

            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }


    /// <summary>
    /// Only a fully watched ad revives the player. Skipped or failed ads just log, and the level
    /// stays on game over.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:

                Debug.Log("The ad was successfully shown.");
                GameOverResume();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    /// <summary>
    /// Hit points are restored before the next Update reads them. Otherwise health would still be
    /// below 5.1 and Update would return to game over at once.
    /// </summary>
    public void GameOverResume()
    {
        PlayerHealth.hitPoints = 100f;
        AudioSource[] allAudioSources;
        allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.mute = false;
        }

        Time.timeScale = 1;
        // A game over from the timer gets the level's time back, or it would end again at once.
        if (TimeLeft < 0)
        {
            TimeLeft = LevelTime;
        }
        // Moves the player's transform to the start point so that play resumes away from where
        // they fell.
        PlayerHealth.transform.position = StartPoint.transform.position;

        // Like Resume, togle is set back to true, so a later game over runs its mute pass again.
        togle = true;
        // Returns to play only if the game-over panel is showing, so a call from another state
        // restores health and time but leaves the panel as it is.
        if (GameOverPanel.activeSelf)
        {
            PanelName = "GamePlayPanel";
            
        }
        
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so these two seconds pass only while timeScale is above
    /// zero.
    /// </summary>
    IEnumerator WaitForWhile()
    {
        yield return new WaitForSeconds(2);
        PanelName = "LevelCompletPanel";
    }

    /// <summary>
    /// Shows the default placement only when it is ready; otherwise the pause goes ahead without an
    /// ad.
    /// </summary>
    void ShowAds()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {

        }

    }
}
