/*
 * Each frame it copies the four stored gun purchase flags into the haveWeapon flags of the level's
 * weapon objects, so guns bought in the shop are usable here. Gun2 to Gun5 map to M1911, MP5, M8
 * and XM8 in that order.
 */
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;

public class GunLockManagemnt : MonoBehaviour
{
    public GameObject M1911;
    public GameObject MP5;
    public GameObject M8;
    public GameObject XM8;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Only the exact string "True" grants the weapon; a missing key or any other value removes
        // it again on every frame.
        if (PlayerPrefs.GetString("Gun2Locked") == "True")
        {
            M1911.GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        else
        {
            M1911.GetComponent<WeaponBehavior>().haveWeapon = false;
        }
        if (PlayerPrefs.GetString("Gun3Locked") == "True")
        {
            MP5.GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        else
        {
            MP5.GetComponent<WeaponBehavior>().haveWeapon = false;
        }

        if (PlayerPrefs.GetString("Gun4Locked") == "True")
        {
            M8.GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        else
        {
            M8.GetComponent<WeaponBehavior>().haveWeapon = false;
        }
        if (PlayerPrefs.GetString("Gun5Locked") == "True")
        {
            XM8.GetComponent<WeaponBehavior>().haveWeapon = true;
        }
        else
        {
            XM8.GetComponent<WeaponBehavior>().haveWeapon = false;
        }
    }
}
