using UnityEngine;
using Xunit;

// Tests share the engine's statics, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as a new process would, and runs frames at 50 a second.</summary>
public abstract class Frames
{
    protected Frames()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < (int)System.Math.Round(seconds / 0.02f); i++)
        {
            EngineLoop.Step(0.02f);
        }
    }

    protected static void Touch(Component target, Component by)
    {
        target.gameObject.SendMessage("OnTriggerEnter2D", by.GetComponent<Collider2D>());
    }
}
