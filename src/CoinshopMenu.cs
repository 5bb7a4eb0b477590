using UnityEngine;

public class CoinshopMenu : MonoBehaviour
{
    public GameObject coinshopui;
    public Canvas canv;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Overlay draws the shop above all camera content. BackPressed switches back to camera space
    /// so the canvas renders through its camera again.
    /// </summary>
    public void CoinshopButton()
    {
        coinshopui.SetActive(true);
        canv.renderMode = RenderMode.ScreenSpaceOverlay;

    }
    public void BackPressed()
    {
        coinshopui.SetActive(false);
        canv.renderMode = RenderMode.ScreenSpaceCamera;

    }

    //Coin Shop Section---------------//


    
    public void Buy1000()
    {
        
    }
    public void Buy3000()
    {

    }
    public void Buy5000()
    {

    }
    public void Buy6000()
    {

    }

}
