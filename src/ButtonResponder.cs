using UnityEngine;

/// <summary>
/// The menu's buttons.
/// </summary>
public class ButtonResponder : MonoBehaviour
{
    static ButtonResponder _Instance = null;
    public static ButtonResponder Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(ButtonResponder)) as ButtonResponder;
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Back in the menu quits the app.
    /// </summary>
    public void OnBackButtonPress()
    {
        Application.Quit();
    }
}
