using UnityEngine;

/// <summary>
/// Difficulty settings of the run; found in the scene like the other managers.
/// </summary>
public class DifficultyManager : MonoBehaviour
{
    static DifficultyManager _Instance = null;
    public static DifficultyManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(DifficultyManager)) as DifficultyManager;
            }
            return _Instance;
        }
    }
}
