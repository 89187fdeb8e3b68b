/*
 * Places a pooled smoke puff with a random offset, size and rotation, shrinks it every frame, and
 * returns it to the pool at zero scale.
 */
using UnityEngine;

public class TrailSmoke : PoolableObject
{
    SpriteRenderer MySR;
    float ScaleDecr = 3.0f;

    public void Deploy(Vector3 pos, float scaleFac, bool playerFootDust = false)
    {
        float extent = 0.5f * scaleFac;
        float scale = Random.Range(1.0f, 1.5f) * scaleFac;
        // Foot dust keeps its exact position and size and shrinks at 0.8 per second instead of 3.
        // For example, normal smoke at scale 1.5 lasts 0.5 s.
        if (playerFootDust)
        {
            MyTransform.position = pos;
            MyTransform.localScale = new Vector3(scaleFac, scaleFac);
            ScaleDecr = 0.8f;
        }
        else
        {
            MyTransform.position = pos + Random.insideUnitSphere * extent;
            MyTransform.localScale = new Vector3(scale, scale);
            ScaleDecr = 3.0f;
        }

        MyTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0.0f, 360.0f)));
    }
    // Update is called once per frame
    void Update()
    {
        float scale = MyTransform.localScale.x;
        scale = Mathf.Max(0.0f, scale - ScaleDecr * Time.deltaTime);
        MyTransform.localScale = new Vector3(scale, scale);
        if (scale == 0.0f)
        {
            ReturnToPool();
        }
    }
}
