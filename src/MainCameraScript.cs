using UnityEngine;

/// <summary>
/// The game camera: gives the view's edges and size, and follows the player to the right so that
/// the player stays at the same place on screen.
/// </summary>
public class MainCameraScript : MonoBehaviour
{
    public float ScreenW = 17.8f;
    public float ScreenH = 10f;

    float PlayerOffsetX;
    Transform PlayerT;

    public float MaxY
    {
        get { return transform.position.y + ScreenH / 2; }
    }

    public float MinY
    {
        get { return transform.position.y - ScreenH / 2; }
    }

    void Start()
    {
        Player player = GameManager.Instance.GetPlayerScript();
        PlayerT = player.transform;
        PlayerOffsetX = transform.position.x - PlayerT.position.x;
    }

    void Update()
    {
        transform.position = new Vector3(PlayerT.position.x + PlayerOffsetX, transform.position.y, transform.position.z);
    }
}
