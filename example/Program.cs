// The example plays the engine's part: builds the scene, runs frames at 50 per second, holds and
// lets go of the mouse button, and prints about once a game second what the game does.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        PlayerPrefs.DeleteAll();
        // The pet dog is bought and switched on.
        PlayerPrefs.SetInt("mobi_utility", 1);
        PlayerPrefs.SetInt("mobi_utility_state", 1);
        Player player = Scene.Build();
        GameManager game = GameManager.Instance;
        for (int i = 0; i < 30; i++)
        {
            Scene.Coin(4 + i * 1.5f, i < 15 || i > 23 ? -3.6f : 0f);
        }
        PickUp twoX = Scene.PickUp(PickUp.Type.TwoX, 30, -3.6f);
        PickUp jet = Scene.PickUp(PickUp.Type.Jet, 50, -3.6f);
        Collider2D playerCollider = player.transform.Find("PlayerCollider").GetComponent<Collider2D>();
        WWisePlayer sound = WWisePlayer.Instance;
        // A truck drives towards a traffic light that turns red; a bin waits on the jet's way.
        float topY = 0;
        TrafficLight light = null;
        Vehichle truck = Scene.Vehicle(75, 2);
        GameObject bin = null;
        int printed = 0;
        for (int frame = 1; frame <= 50 * 14; frame++)
        {
            float t = frame * 0.02f;
            // Fly from 3 s to 6 s, then let go and fall back to the run.
            Input.SetMouseButton(0, t > 3f && t <= 6f);
            if (frame == 50 * 8)
            {
                // The engine reports the player touching the pickup.
                twoX.gameObject.SendMessage("OnTriggerEnter2D", playerCollider);
            }
            if (frame == 50 * 9)
            {
                jet.gameObject.SendMessage("OnTriggerEnter2D", playerCollider);
            }
            if (frame == 2)
            {
                light = StaticObstacle.DeployObstacle(70, 0, StaticObstacle.ID.TrafficLight, ref topY).GetComponent<TrafficLight>();
                light.SetState(TrafficLight.State.Stopped);
                bin = StaticObstacle.DeployObstacle(60, 0, StaticObstacle.ID.Bin, ref topY);
            }
            if (light != null && Math.Abs(truck.transform.position.x - light.transform.position.x) < 1.5f)
            {
                truck.gameObject.SendMessage("OnTriggerEnter2D", light.GetComponent<Collider2D>());
            }
            if (bin != null && bin.activeSelf && player.transform.position.x >= bin.transform.position.x - 1)
            {
                player.AnimationObjList[(int)Player.AnimId.Jet].SendMessage("OnTriggerEnter2D", bin.transform.Find("bin").GetComponent<Collider2D>());
            }
            EngineLoop.Step(0.02f);
            if (frame % 50 == 0)
            {
                Console.WriteLine(string.Format("[{0,4:F1}s] {1,-7} height {2,6:F2} distance {3,7:F2} coins {4,3} truck speed {6} sounds: {5}",
                    t, player.isRunning() ? "running" : "flying", player.transform.position.y, game.DistanceCovered, game.CoinsCollected,
                    string.Join(", ", sound.PostedEvents.GetRange(printed, sound.PostedEvents.Count - printed)), truck.GetSpeed()));
                printed = sound.PostedEvents.Count;
            }
        }
        // The age selector, dragged near the fourth label, snaps to it; Save keeps the age.
        ListAdapter ages = Scene.AgeSelector();
        EngineLoop.Step(0.02f);
        ages.Panel.anchoredPosition = new Vector2(0, 250);
        for (int frame = 0; frame < 100; frame++)
        {
            EngineLoop.Step(0.02f);
        }
        ages.SaveAge();
        Console.WriteLine("Age saved: " + Settings.Instance.Age + " (pref " + PlayerPrefs.GetInt("UserAge") + "), energy " + Settings.Instance.Energy
            + ", total coins " + Settings.Instance.TotalCoins + ", runs " + Settings.Instance.NumRunsSinceInstall());
        EngineLoop.Reset();
    }
}
