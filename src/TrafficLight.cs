/*
 * Cycles a signal through Stopped, Ready and Running using chained coroutines, where each waits
 * its duration and then starts the next. One vehicle can register to wait on it. The box collider
 * is on while Stopped; Running turns it off and tells the registered vehicle to start, then clears
 * it. Disabling stops the chain and resets state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficLight : MonoBehaviour
{
    /// <summary>
    /// NumStates and None share the value 3, which marks an idle light before SetState or after
    /// disable.
    /// </summary>
    public enum State
    {
        Running = 0,
        Stopped = 1,
        Ready = 2,
        NumStates = 3,
        None = 3
    }
    private Vehichle VScript = null;
    State MyState = State.NumStates;
    BoxCollider2D BoxCollider;
    public Rigidbody2D MainRB;
    // Use this for initialization
    void Start()
    {
    }
    public bool IsStopped()
    {
        return (MyState == State.Stopped);
    }
    /// <summary>
    /// Only the first vehicle is kept. Later calls are ignored until Stop or Start clears the slot.
    /// </summary>
    public void RegisterVehicle(Vehichle vScript)
    {
        if (VScript == null)
        {
            VScript = vScript;
        }
    }
    public bool IsRegistered()
    {
        return (VScript != null);
    }
    IEnumerator StopSignal(float dur = 3.0f)
    {
        VScript = null;
        BoxCollider.enabled = true;
        MyState = State.Stopped;
        yield return new WaitForSeconds(dur);
        StartCoroutine(ReadySignal());
    }

    IEnumerator StartSignal(float dur = 3.0f)
    {
        BoxCollider.enabled = false;
        if (VScript)
        {
            VScript.NotifyStart();
            VScript = null;
        }
        MyState = State.Running;
        yield return new WaitForSeconds(dur);
        StartCoroutine(StopSignal());
    }

    IEnumerator ReadySignal(float dur = 3.0f)
    {
        MyState = State.Ready;
        yield return new WaitForSeconds(dur);
        StartCoroutine(StartSignal());
    }

    /// <summary>
    /// Only the first step uses dur, and later steps use the 3 s default. Calling this while a
    /// chain runs starts a second chain alongside it.
    /// </summary>
    public void SetState(State state, float dur = 3.0f)
    {
        switch (state)
        {
            case State.Stopped:
                StartCoroutine(StopSignal(dur));
                break;
            case State.Ready:
                StartCoroutine(ReadySignal(dur));
                break;
            case State.Running:
                StartCoroutine(StartSignal(dur));
                break;
        }
        MyState = state;
    }
    void OnEnable()
    {
        if (BoxCollider == null)
        {
            BoxCollider = GetComponent<BoxCollider2D>();
            BoxCollider.enabled = false;
        }
        MainRB.isKinematic = true;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    void OnDisable()
    {
        VScript = null;
        MyState = State.NumStates;
        StopAllCoroutines();
    }
    public void HandleJetHit()
    {
       
    }
}
