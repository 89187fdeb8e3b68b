using UnityEngine;

/// <summary>
/// An enemy animal on the track.
/// </summary>
public class Animal : MonoBehaviour
{
    /// <summary>
    /// Knocked out of play by a jet, a car or a protected player.
    /// </summary>
    public void HandleJetHit()
    {
        LogManager.Log(name + " knocked out");
        gameObject.SetActive(false);
    }
}
