using UnityEngine;

/// <summary>
/// Group of hanging pieces; remembers the piece broken off by the last hit and hangs it again when
/// the group is reused.
/// </summary>
public class HangingBeam : MonoBehaviour
{
    [HideInInspector]
    public GameObject BrokenObject;

    // Out of the pool again: the broken piece hangs by its hinge once more.
    void OnEnable()
    {
        if (BrokenObject)
        {
            BrokenObject.GetComponent<HingeJoint2D>().enabled = true;
            BrokenObject = null;
        }
    }
}
