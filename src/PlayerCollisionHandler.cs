/*
 * Forwards the player's 2D trigger contacts to the Player script taken from GameManager. Five
 * obstacle-like tags go to HandleCollision, and a "SpiderSneakBox" contact notifies the player and
 * switches that box off.
 */
using UnityEngine;

public class PlayerCollisionHandler : MonoBehaviour
{
    Player PlayerScript = null;

    #region MonoBehaviour
    void Awake()
    {

    }
    #endregion

    #region Collison_Triggers
    void OnTriggerEnter2D(Collider2D collider)
    {
        // Awake does nothing, so the reference is fetched on the first trigger, and again on every
        // trigger until it is found.
        if (PlayerScript == null)
        {
            PlayerScript = GameManager.Instance.GetPlayerScript();
        }
        // Collisions
        if (collider.tag == "Enemy" || collider.tag == "Beetle" || collider.tag == "Vehicle" ||
            collider.tag == "Obstacle" || collider.tag == "ChainLink")
        {
            PlayerScript.HandleCollision(collider);
        }

        // Special tasks
        if (collider.tag == "SpiderSneakBox")
        {
            PlayerScript.NotifySpiderSneak();
            if (collider.gameObject.activeSelf)
            {
                // Deactivating the box stops it from reporting again until something re-enables
                // it.
                collider.gameObject.SetActive(false);
            }
        }
    }


    #endregion
}
