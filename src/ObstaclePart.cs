using UnityEngine;
using System.Collections;

/// <summary>
/// A piece of an obstacle that hides a while after the obstacle breaks, and shows again when the
/// obstacle comes back from its pool.
/// </summary>
public class ObstaclePart : MonoBehaviour
{
    void OnEnable()
    {
        SetVisible(true);
    }

    public void Deploy(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(HideAfter(seconds));
    }

    IEnumerator HideAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        SetVisible(false);
    }

    void SetVisible(bool visible)
    {
        Renderer partRenderer = GetComponent<Renderer>();
        if (partRenderer != null)
        {
            partRenderer.enabled = visible;
        }
    }
}
