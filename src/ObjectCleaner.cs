using UnityEngine;
using System.Collections;

/// <summary>
/// Puts a pooled object back once it has left the screen on the left, or when asked.
/// </summary>
public class ObjectCleaner : PoolableObject
{
    public float Margin = 5f;

    public void InitiateAutoClean()
    {
        StopCoroutine("AutoClean");
        StartCoroutine("AutoClean");
    }

    IEnumerator AutoClean()
    {
        MainCameraScript cam = Camera.main.GetComponent<MainCameraScript>();
        while (transform.position.x > cam.transform.position.x - cam.ScreenW / 2 - Margin)
        {
            yield return null;
        }
        Clean();
    }

    public void Clean()
    {
        ReturnToPool();
    }
}
