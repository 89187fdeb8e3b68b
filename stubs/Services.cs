// Stand-ins for the outside services the game talks to (sound engine, game backend, leaderboard,
// analytics, achievements, ads). None of them can run here: each logs what it was asked through
// Debug.Log and keeps it where a caller can read it back.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Sound engine stand-in: records the posted sound events.</summary>
public class WWisePlayer : MonoBehaviour
{
    static WWisePlayer _Instance;
    public static WWisePlayer Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(WWisePlayer)) as WWisePlayer;
            }
            return _Instance;
        }
    }

    public List<string> PostedEvents = new List<string>();

    public void PostSoundEvent(Object caller, string eventName, bool isLoop = false)
    {
        Debug.Log("WWise: " + caller.name + " posts " + eventName);
        PostedEvents.Add(eventName);
    }

    public void PauseLoopSounds()
    {
        Debug.Log("WWise: loop sounds paused");
        PostedEvents.Add("PauseLoopSounds");
    }
}

/// <summary>Game backend stand-in: keeps the user data it was sent.</summary>
public class PlayFabManager
{
    public static readonly PlayFabManager Instance = new PlayFabManager();
    public static readonly Dictionary<string, string> UserData = new Dictionary<string, string>();
    public string PlayerProfileName = "Player";

    public static void UpdateUserData(int age)
    {
        Debug.Log("PlayFab: user age " + age);
        UserData["Age"] = age.ToString();
    }
}

/// <summary>Leaderboard stand-in: keeps the submitted scores.</summary>
public class LeaderboardController
{
    public static readonly LeaderboardController Instance = new LeaderboardController();
    public readonly List<int> SubmittedScores = new List<int>();

    public void TrySubmitScore(int score)
    {
        Debug.Log("Leaderboard: score " + score);
        SubmittedScores.Add(score);
    }
}

/// <summary>Analytics stand-in: keeps the posted events with their parameters.</summary>
public class FlurryController
{
    public enum EventID { OutOfEnergy }

    public static readonly FlurryController Instance = new FlurryController();
    public readonly List<KeyValuePair<EventID, Dictionary<string, string>>> PostedEvents = new List<KeyValuePair<EventID, Dictionary<string, string>>>();

    public void PostEvent(EventID id, string name1, string value1, string name2, string value2, string name3, string value3, string name4, string value4, bool timed)
    {
        Debug.Log("Flurry: " + id);
        var parameters = new Dictionary<string, string> { { name1, value1 }, { name2, value2 }, { name3, value3 }, { name4, value4 } };
        PostedEvents.Add(new KeyValuePair<EventID, Dictionary<string, string>>(id, parameters));
    }
}

/// <summary>Achievements (sign-in service) stand-in: keeps the unlocked ids.</summary>
public class GooglePlayServicesManager
{
    public static readonly GooglePlayServicesManager Instance = new GooglePlayServicesManager();
    public readonly List<string> UnlockedAchievements = new List<string>();

    public void UnlockAchievement(string id)
    {
        Debug.Log("Achievement: " + id);
        UnlockedAchievements.Add(id);
    }
}

namespace StartApp
{
    /// <summary>Ads stand-in: the splash is shown once.</summary>
    public static class StartAppWrapper
    {
        public static bool Initialized { get; private set; }
        public static int SplashesShown { get; private set; }

        public static void init()
        {
            Initialized = true;
        }

        public static void showSplash()
        {
            if (SplashesShown > 0) return;
            Debug.Log("StartApp: splash");
            SplashesShown++;
        }
    }
}
