/*
 * Holds the in-game popup screens. It reports whether any is showing, which
 * GameManager.IsMouseOnGameArea uses to keep input out of the game area, and closes the first open
 * one on back.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game popup screens.
/// </summary>
public class InGameUIManager : MonoBehaviour
{
    static InGameUIManager _Instance = null;
    public static InGameUIManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                // The scene is searched only while nothing is cached; with no manager in the scene
                // this returns null.
                _Instance = FindObjectOfType(typeof(InGameUIManager)) as InGameUIManager;
            }
            return _Instance;
        }
    }

    public List<GameObject> PopUpScreens = new List<GameObject>();

    public bool AnyInGamePopUpScreenActive()
    {
        return PopUpScreens.Exists(screen => screen.activeSelf);
    }

    /// <summary>
    /// Back closes the open popup.
    /// </summary>
    public void HandleBackKeyPress()
    {
        // Only the first active screen in list order is closed on each press.
        GameObject open = PopUpScreens.Find(screen => screen.activeSelf);
        if (open != null)
        {
            open.SetActive(false);
        }
    }
}
