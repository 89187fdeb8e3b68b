using UnityEngine;

/// <summary>
/// A vehicle driving left at its speed; it halts at a stopped traffic light until the light
/// runs, and when the player dies on it.
/// </summary>
public class Vehichle : MonoBehaviour
{
    public float Speed = 3f;
    bool IsHalted;

    void OnEnable()
    {
        IsHalted = false;
    }

    void Update()
    {
        transform.position += new Vector3(-GetSpeed() * Time.deltaTime, 0);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        TrafficLight light = collider.GetComponent<TrafficLight>();
        if (light != null && light.IsStopped() && !light.IsRegistered())
        {
            light.RegisterVehicle(this);
            Halt();
        }
    }

    public float GetSpeed()
    {
        return IsHalted ? 0 : Speed;
    }

    public void Halt()
    {
        IsHalted = true;
    }

    public void NotifyStart()
    {
        IsHalted = false;
    }

    public void HandleJetHit()
    {
        LogManager.Log(name + " smashed");
        Halt();
        gameObject.SetActive(false);
    }
}
