using UnityEngine;

/// <summary>
/// A plank hung from hinge joints on its pieces; breaking it disables joints.
/// </summary>
public class WoodPlank : MonoBehaviour
{
    public void RefreshHingeJoints()
    {
        foreach (Transform piece in transform)
        {
            HingeJoint2D joint = piece.GetComponent<HingeJoint2D>();
            if (joint != null)
            {
                joint.enabled = true;
            }
        }
    }
}
