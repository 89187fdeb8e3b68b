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

    /// <summary>The pet dog bought and switched on.</summary>
    protected static void BuyPet()
    {
        PlayerPrefs.SetInt("mobi_utility", 1);
        PlayerPrefs.SetInt("mobi_utility_state", 1);
    }

    /// <summary>A collider object with a tag, active unless it is put under a parent.</summary>
    protected static GameObject Collider(string name, string tag, Transform parent)
    {
        GameObject go = Scene.New(name, parent, 0, 0, typeof(BoxCollider2D));
        go.tag = tag;
        if (parent == null)
        {
            go.SetActive(true);
        }
        return go;
    }

    /// <summary>The player's collider, where PlayerCollisionHandler takes contacts.</summary>
    protected static Transform PlayerCollider(Player player)
    {
        return player.transform.Find("PlayerCollider");
    }

    protected static void Touch(Component target, Component by)
    {
        target.gameObject.SendMessage("OnTriggerEnter2D", by.GetComponent<Collider2D>());
    }
}
