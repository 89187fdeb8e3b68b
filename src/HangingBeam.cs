using UnityEngine;

/// <summary>
/// Group of hanging pieces; remembers the piece broken off by the last hit.
/// </summary>
public class HangingBeam : MonoBehaviour
{
    [HideInInspector]
    public GameObject BrokenObject;
}
