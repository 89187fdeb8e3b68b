/*
 * Adds mission progress counts to one PlayerPrefs integer per mission id.
 */
using UnityEngine;

public enum MissionID
{
    CollideWithXBillBoards,
    Sneak3Spiders
}

/// <summary>
/// Counts mission progress in PlayerPrefs.
/// </summary>
public class MissionManager : MonoBehaviour
{
    static MissionManager _Instance = null;
    public static MissionManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(MissionManager)) as MissionManager;
            }
            return _Instance;
        }
    }

    public void UpdateMissionStatus(MissionID id, int count)
    {
        // The key is "mission_" plus the enum name, for example "mission_Sneak3Spiders".
        string key = "mission_" + id;
        // Counts add up across calls, starting from 0 when the key is absent.
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + count);
    }
}
