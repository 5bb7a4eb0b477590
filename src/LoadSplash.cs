using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadSplash : MonoBehaviour
{
    public string LevelName;

    // Use this for initialization
    void Start()
    {
        // Unfreezes time, or WaitForSeconds would never end if a frozen scene came before this
        // one.
        Time.timeScale = 1;
        StartCoroutine("Load");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator Load()
    {
        // The two waits add up to a three-second splash before the scene named by LevelName loads.
        yield return new WaitForSeconds(1);     
        yield return new WaitForSeconds(2);
        Debug.Log("run");
        Application.LoadLevel(LevelName);
    }
}
