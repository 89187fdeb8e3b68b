/*
 * Spins a wheel each frame by 60 degrees per second per unit of its vehicle's speed. The vehicle
 * is found two levels up, and spinning restarts on enable and stops on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tyre : MonoBehaviour
{
    Transform MyTransform;
    public Vehichle VScript;
    void OnEnable()
    {
        if (MyTransform == null)
        {
            MyTransform = transform;
            VScript = transform.parent.parent.GetComponent<Vehichle>();
        }
        StartCoroutine(Rotate());
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Rotate()
    {
        while(true)
        {
            MyTransform.Rotate(0, 0, 60.0f * VScript.GetSpeed() * Time.deltaTime);
            yield return null;
        }
    }
}
