/*
 * Runs the gun shop scene. Next and Previous move CurrentWeapon, and Update shows the model and
 * panel at that index, refreshes the score, and shows Buy or Equip for each gun from PlayerPrefs
 * flags. The Buy methods check that the previous gun is owned and that the score covers the price,
 * then take the points through ScoreManager and store "True" under that gun's key. The G methods
 * set the static Gun and Selected and return to the main menu; GameMaster.Awake later turns Gun
 * into the starting weapon.
 */
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

public class GunManager : MonoBehaviour
{

    /// <summary>
    /// Static, so it keeps its value across scene loads. The G methods set it to true, and Back
    /// sets it to false.
    /// </summary>
    public static bool Selected;
    /// <summary>
    /// Found in Start; the Buy methods need it to spend points.
    /// </summary>
    private ScoreManager scoreManager;
    /// <summary>
    /// Only the price handed to MinusScore by the last Buy call.
    /// </summary>
    private int score;

    /// <summary>
    /// Mirror of the static ScoreManager.score, copied every frame for display.
    /// </summary>
    public int TotalScore;
    [SerializeField]

    public Text scoreText;
    /// <summary>
    /// Models indexed by CurrentWeapon. Next and Previous keep CurrentWeapon from 0 to 4, so the
    /// array and panels should each hold five entries.
    /// </summary>
    public GameObject[] WeaponObject;
    public int CurrentWeapon;
    int NoOfWeapon;
    public int GunNo;
    public GameObject[] panels;

    public GameObject LockText;
    public GameObject BuyButton;
    public GameObject EquipButton;
    public GameObject NotEnough;
    public GameObject Successfull;

    public GameObject LockTextG3;
    public GameObject BuyButtonG3;
    public GameObject EquipButtonG3;
    public GameObject NotEnoughG3;
    public GameObject SuccessfullG3;
    public GameObject BuyR2Before;

    public GameObject LockTextG4;
    public GameObject BuyButtonG4;
    public GameObject EquipButtonG4;
    public GameObject NotEnoughG4;
    public GameObject SuccessfullG4;
    public GameObject BuyR3Before;

    public GameObject LockTextG5;
    public GameObject BuyButtonG5;
    public GameObject EquipButtonG5;
    public GameObject NotEnoughG5;
    public GameObject SuccessfullG5;
    public GameObject BuyR4Before;

    /// <summary>
    /// Chosen gun from 1 to 5. It is static with a default of 1, so it persists into the level
    /// scene.
    /// </summary>
    public static int Gun = 1;


    // Use this for initialization
    void Start()
    {
        NoOfWeapon = WeaponObject.Length;
        CurrentWeapon = 0;
        GunNo = 1;
        Time.timeScale = 1;

        scoreManager = FindObjectOfType<ScoreManager>();

        // Stored on every visit, so the first gun always counts as owned and the check in BuyG2
        // passes once Start has run.
        PlayerPrefs.SetString("Gun1Locked", "True");

        // Unlike GameMaster, the music here needs both SoundOn and MusicOn to be "True".
        if (PlayerPrefs.GetString("SoundOn") == "True" && PlayerPrefs.GetString("MusicOn") == "True")
        {
            GetComponent<AudioSource>().Play();
        }
        else
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Activates only the entry at index and deactivates every other one; an index outside the
    /// array leaves everything hidden.
    /// </summary>
    void SwitchWeapon(int index)
    {
        for (int i = 0; i < NoOfWeapon; i++)
        {
            if (i == index)
            {
                WeaponObject[i].gameObject.SetActive(true);
            }
            else
            {
                WeaponObject[i].gameObject.SetActive(false);
            }
        }
    }


    void SwitchPanel(int index)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            if (i == index)
            {
                panels[i].gameObject.SetActive(true);
            }
            else
            {
                panels[i].gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Goes to the scene named "Menu", not "MainMenu" like the other exits.
        if (CF2Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel("Menu");
        }

        // Each pass applies the same index, so the result is the model and panel at CurrentWeapon
        // shown and the rest hidden.
        for (int i = 0; i < NoOfWeapon; i++)
        {
            SwitchWeapon(CurrentWeapon);
            SwitchPanel(CurrentWeapon);
        }

        TotalScore = ScoreManager.score;
        scoreText.text = string.Empty + TotalScore;

        // A stored "True" means the gun is owned. That hides the lock text and Buy button and
        // shows Equip; otherwise the reverse.
        if (PlayerPrefs.GetString("Gun2Locked") == "True")
        {
            LockText.gameObject.SetActive(false);
            BuyButton.gameObject.SetActive(false);
            EquipButton.gameObject.SetActive(true);

        }
        else
        {
            LockText.gameObject.SetActive(true);
            BuyButton.gameObject.SetActive(true);
            EquipButton.gameObject.SetActive(false);
        }


        if (PlayerPrefs.GetString("Gun3Locked") == "True")
        {
            LockTextG3.gameObject.SetActive(false);
            BuyButtonG3.gameObject.SetActive(false);
            EquipButtonG3.gameObject.SetActive(true);

        }
        else
        {
            LockTextG3.gameObject.SetActive(true);
            BuyButtonG3.gameObject.SetActive(true);
            EquipButtonG3.gameObject.SetActive(false);

        }


        if (PlayerPrefs.GetString("Gun4Locked") == "True")
        {
            LockTextG4.gameObject.SetActive(false);
            BuyButtonG4.gameObject.SetActive(false);
            EquipButtonG4.gameObject.SetActive(true);

        }
        else
        {
            LockTextG4.gameObject.SetActive(true);
            BuyButtonG4.gameObject.SetActive(true);
            EquipButtonG4.gameObject.SetActive(false);

        }


        if (PlayerPrefs.GetString("Gun5Locked") == "True")
        {
            LockTextG5.gameObject.SetActive(false);
            BuyButtonG5.gameObject.SetActive(false);
            EquipButtonG5.gameObject.SetActive(true);

        }
        else
        {
            LockTextG5.gameObject.SetActive(true);
            BuyButtonG5.gameObject.SetActive(true);
            EquipButtonG5.gameObject.SetActive(false);

        }
    }
    /// <summary>
    /// Steps forward and wraps: 3 becomes 4, then 4 becomes 0.
    /// </summary>
    public void Next()
    {
        if (CurrentWeapon <= 3)
        {
            CurrentWeapon++;

        }
        else if (CurrentWeapon >= 3)
        {
            CurrentWeapon = 0;

        }
    }
    /// <summary>
    /// Steps back and wraps: 0 becomes 4.
    /// </summary>
    public void Previous()
    {
        if (CurrentWeapon > 0)
        {
            CurrentWeapon--;
        }
        else if (CurrentWeapon <= 0)
        {
            CurrentWeapon = 4;

        }
    }

    /// <summary>
    /// Costs 500 points. With a score of 499, only the NotEnough message appears and nothing is
    /// stored.
    /// </summary>
    public void BuyG2()
    {
        if (PlayerPrefs.GetString("Gun1Locked") == "True")
        {

            if (ScoreManager.score >= 500)
            {
                Successfull.gameObject.SetActive(true);
                score = 500;
                scoreManager.MinusScore(score);
                PlayerPrefs.SetString("Gun2Locked", "True");
            }
            else if (ScoreManager.score < 500)
            {

                NotEnough.gameObject.SetActive(true);

            }
        }
    }

    /// <summary>
    /// Needs gun 2 owned and 10000 points. For example, a score of 12000 with gun 2 owned passes
    /// 10000 to MinusScore and marks gun 3 owned. Without gun 2, only the BuyR2Before message
    /// shows, whatever the score.
    /// </summary>
    public void BuyG3()
    {
        if (PlayerPrefs.GetString("Gun2Locked") == "True")
        {
            if (ScoreManager.score >= 10000)
            {
                SuccessfullG3.gameObject.SetActive(true);
                score = 10000;
                scoreManager.MinusScore(score);
                PlayerPrefs.SetString("Gun3Locked", "True");
            }
            else if (ScoreManager.score < 10000)
            {
                NotEnoughG3.gameObject.SetActive(true);
            }
        }
        else
        {
            BuyR2Before.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same pattern as BuyG3: needs gun 3 owned and costs 15000.
    /// </summary>
    public void BuyG4()
    {
        if (PlayerPrefs.GetString("Gun3Locked") == "True")
        {
            if (ScoreManager.score >= 15000)
            {
                SuccessfullG4.gameObject.SetActive(true);
                score = 15000;
                scoreManager.MinusScore(score);
                PlayerPrefs.SetString("Gun4Locked", "True");
            }
            else if (ScoreManager.score < 15000)
            {
                NotEnoughG4.gameObject.SetActive(true);
            }
        }
        else
        {
            BuyR3Before.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Same pattern: needs gun 4 owned and costs 20000.
    /// </summary>
    public void BuyG5()
    {
        if (PlayerPrefs.GetString("Gun4Locked") == "True")
        {
            if (ScoreManager.score >= 20000)
            {
                SuccessfullG5.gameObject.SetActive(true);
                score = 20000;
                scoreManager.MinusScore(score);
                PlayerPrefs.SetString("Gun5Locked", "True");
            }
            else if (ScoreManager.score < 20000)
            {
                NotEnoughG5.gameObject.SetActive(true);
            }
        }
        else
        {
            BuyR4Before.gameObject.SetActive(true);
        }
    }
    public void Back()
    {
        Selected = false;
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// GOne to GFive each store their own number in Gun, mark Selected, and return to the main
    /// menu; they do not check whether that gun was bought.
    /// </summary>
    public void GOne()
    {
        Gun = 1;
        Selected = true;

        Application.LoadLevel("MainMenu");


    }


    public void GTwo()
    {
        Gun = 2;
        Selected = true;


        Application.LoadLevel("MainMenu");
    }



    public void GThree()
    {
        Gun = 3;
        Selected = true;


        Application.LoadLevel("MainMenu");
    }

    public void GFour()
    {
        Gun = 4;
        Selected = true;


        Application.LoadLevel("MainMenu");
    }

    public void GFive()
    {
        Gun = 5;
        Selected = true;


        Application.LoadLevel("MainMenu");
    }

    public void MoreGames()
    {

    }

    public void Rateus()
    {

    }
}
