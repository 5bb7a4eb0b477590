/*
 * Pays a delayed 40-point score bonus when the player opens one of three external store pages.
 * RateUs and DownloadIt gate it with counters that reset on each load, while DownlodItOffroad uses
 * the saved PlayerPrefs flag "Once", so that bonus is paid once across sessions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bonus : MonoBehaviour
{
    public ScoreManager _ScoreManager;
    private int togle;
    private int togleRate;
    public int WatchedTime = 1;
    // Start is called before the first frame update
    private void Awake()
	{

	}
    void Start()
    {
        _ScoreManager = FindObjectOfType<ScoreManager>();
        togle = 1;
        togleRate = 1;

        // Seeding only when the key is missing keeps a saved "False" from being reset on later
        // launches.
        if (!PlayerPrefs.HasKey("Once"))
        {
            PlayerPrefs.SetString("Once", "True");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void RateUs()
    {
        if (togleRate == 1)
        {
            StartCoroutine(AdScoring());
            togleRate++;

        }

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.appone");
    }

    public void DownloadIt()
    {

        if (togle == 1)
        {
            StartCoroutine(AdScoring());
            togle++;

        }

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.apptwo");
    }
    public void DownlodItOffroad()
    {
        if(PlayerPrefs.GetString("Once")=="True")
        {
            StartCoroutine(AdScoring());
            PlayerPrefs.SetString("Once","False");
        }

        
        
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.appthree");
       
    }

 IEnumerator AdScoring()
	{
	
		// The page opens at once, and the score arrives five seconds later.
		yield return new WaitForSeconds(5f);

		 _ScoreManager.AddScore(40);
	}
}
