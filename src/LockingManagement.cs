using UnityEngine;

/// <summary>
/// Keeps the level being played for GameMaster; level 1 until the level select chooses another.
/// </summary>
public class LockingManagement : MonoBehaviour
{
    public static int LevelNumber = 1;
}
