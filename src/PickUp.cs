using UnityEngine;

/// <summary>
/// Collectible power-up: touched by the player it starts its power through GameManager and hides.
/// </summary>
public class PickUp : MonoBehaviour
{
    public enum Type
    {
        GenerickPickUpStart = 0,
        TwoX,
        ThreeX,
        Jet,
        Car
    }
    public Type MyType;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            GameManager.Instance.NotifyPowerActivation(MyType);
            gameObject.SetActive(false);
        }
    }
}
