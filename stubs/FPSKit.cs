// Stand-in for the first-person player kit that the scripts use, which no registry serves: only
// the fields that src/ reads and writes.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
}

public class PlayerWeapons : MonoBehaviour
{
    public int firstWeapon;
}

public class WeaponBehavior : MonoBehaviour
{
    public bool haveWeapon;
}
