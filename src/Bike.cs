/*
 * Pushes this body left at a fixed horizontal speed every physics step while keeping its vertical
 * velocity, and clears velocity and rotation on each enable.
 */
using UnityEngine;

public class Bike : MonoBehaviour
{
    Rigidbody2D RB;
    Transform MyTransform;
    void FixedUpdate()
    {
        float speed = -450.0f;
        // Inside FixedUpdate, deltaTime is the fixed step, so with a 0.02 s step this sets -9
        // units per second.
        RB.velocity = new Vector2(speed * Time.deltaTime, RB.velocity.y);
    }
    void OnEnable()
    {
        if (RB==null)
        {
            RB = GetComponent<Rigidbody2D>();
            MyTransform = transform;
        }
        RB.velocity = Vector2.zero;
        MyTransform.localRotation = Quaternion.Euler(Vector3.zero);
    }
    public void HandleJetHit()
    {
    }
}
