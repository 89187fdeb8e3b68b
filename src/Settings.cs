/*
 * Keeps the persistent player profile and tunable game values in one scene-surviving singleton
 * backed by PlayerPrefs. Awake loads saved counters and resumes any energy countdown from a saved
 * wall-clock timestamp. It then advances the install-day counter and calls Titledata, whose
 * defaults replace some values it loaded just before. During play, callers use it for coins,
 * energy, revive pricing, level and achievement milestones, and for choosing which power-up or
 * utility upgrade to suggest next. It also routes the Android back key and app pause to whichever
 * UI manager is present.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Result of the suggestion methods below: Powerup holds the numeric code they list, Utype the
/// category and CoinsRequired the price of that step.
/// </summary>
public struct TargetPowerUp
{
    public int Powerup;
    public int Utype;
    public int CoinsRequired;

    public TargetPowerUp(int powerup, int utype, int coinsRequired)
    {
        Powerup = powerup;
        Utype = utype;
        CoinsRequired = coinsRequired;
    }
}

public class Settings : MonoBehaviour
{
    static Settings _Instance = null;
    public static Settings Instance
    {
        get
        {
            // Looked up with FindObjectOfType on first use and cached. Under Unity's null overload
            // a destroyed cached instance compares equal to null and is searched for again; the
            // getter returns null when no Settings exists.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(Settings)) as Settings;
            }
            return _Instance;
        }
    }

    // Tutorial
    public bool IsTutorialOn = false;
    [HideInInspector]
    public int TotalCoins = 0;
    [HideInInspector]
    public int TotalDistance = 0;
    [HideInInspector]
    public bool FirstTimeLoading = true;
    [HideInInspector]
    public int DailyBonus = 100;
    [HideInInspector]
    public int LevelUpNum = 0;
    [HideInInspector]
    public int Energy = 0;
    /// <summary>
    /// Seconds left in the energy countdown; zero or below means none is pending, which is what
    /// CanPlay checks.
    /// </summary>
    [HideInInspector]
    public float EnergyRegainCounter = 0;
    public float EnergyRegainDuration = 120;
    public bool IsMusicOn = true;
    [HideInInspector]
    public int ReviveCount = 0;
    [HideInInspector]
    public int CompletedVideoReviveCount = 0;
    [HideInInspector]
    public int VideoReviveCount = 0;
    // LifeTime Statistics
    [HideInInspector]
    public int LifeTimeCoins = 0;
    int LifeTimeRespawnCount = 0;
    int BonusDaySum = 0;

    /// <summary>
    /// Value restored when a countdown finishes, and Energy's value when nothing is saved.
    /// </summary>
    const int FullEnergy = 100;

    /// <summary>
    /// Amount DecrementEnergy removes per call; loaded from PlayerPrefs, so it can differ from 1.
    /// </summary>
    int EnergyDecrPerGame = 1;

    public int DaysSinceInstall = 0;
    public int SessionsSinceInstall = 0;

    [HideInInspector]
    public int maxNumberOfRevive = 2;
    [HideInInspector]
    public bool freeReviveAvailable = true;
    [HideInInspector]
    public int freeReviveDistance = 250;

    [HideInInspector]
    public bool FirstTimeMenuAppearence = true;

    /// <summary>
    /// When set, CheckForUtilityOrPowerUP prefers a utility over a power-up.
    /// </summary>
    public bool isUpgradeShownLastTime = false;
    [HideInInspector]
    public bool isReviveByCoinsDisabled = false;
    [HideInInspector]
    public bool instantRevivebyVideo = false;

    [HideInInspector]
    public bool isPokktEnabled = true;
    [HideInInspector]
    public bool isRewardVideoEnabled = true;

    // Backup Revive timer. In case values local to Monobehavior dont get carried and the timer resets causing hick ups
    [HideInInspector]
    public float LastRunDistance = 0;

    [HideInInspector]
    public string admobInterstitalAdId = "ca-app-pub-0000000000000000/0000000000";
    [HideInInspector]
    public string admobVideoAdId = "ca-app-pub-0000000000000000/1111111111";

    [HideInInspector]
    public string ads = String.Empty;
    [HideInInspector]
    public int challenge1Reward = 200;
    [HideInInspector]
    public int challenge2Reward = 500;
    [HideInInspector]
    public int challenge3Reward = 700;
    [HideInInspector]
    public int minDistanceForRevive = 300;
    [HideInInspector]
    public int difficultyStart = 200;
    [HideInInspector]
    public int minimumPowerupDuration = 2;
    [HideInInspector]
    public int powerupDurationIncrementer = 11;
    // CP variables-----
    [HideInInspector]
    public string CrossPromoImage = String.Empty;
    [HideInInspector]
    public string CrossPromoURL = String.Empty;

    [Serializable]
    public struct CoinColorData
    {
        public Color MinColor;
        public Color MaxColor;
    }
    public List<CoinColorData> ColorDataMatrix;
    [HideInInspector]
    public bool DailyBonusRewardShown = false;

    [HideInInspector]
    public int headstartUtilityRequiredCoins = 0;
    [HideInInspector]
    public int helmetUtilityRequiredCoins = 0;
    [HideInInspector]
    public int mobiUtilityRequiredCoins = 0;
    [HideInInspector]
    public int dressUtilityRequiredCoins = 0;

    [HideInInspector]
    public int scoreToBeat = 0;
    [HideInInspector]
    public int challengeReward = 0;

    [HideInInspector]
    public int Age = 0;

    [HideInInspector]
    public bool isUnlockableUtility;

    [HideInInspector]
    public bool usertriggeredPowerup = false;
    [HideInInspector]
    public bool enableCrossPromoBubble = false;

    [HideInInspector]
    public int CrossPromoTotal;

    /// <summary>
    /// Coin cost of each successive revive in one run, indexed by ReviveCount. The fifth and any
    /// later revive all cost 20000, because the count stops at the last index.
    /// </summary>
    int[] ReviveCoinArray = new int[] { 1000, 2500, 5000, 10000, 20000 };
    /// <summary>
    /// Guard that lets only one RegainEnergy loop count down at a time.
    /// </summary>
    bool EnergyRegainCoroutineRunning = false;

    void Awake()
    {
        // In noat destroy game object
        DontDestroyOnLoad(gameObject);

        TotalCoins = PlayerPrefs.GetInt("totalCoins", 0);
        TotalDistance = PlayerPrefs.GetInt("totalDistance", 0);

        // A profile with no saved energy starts full.
        Energy = PlayerPrefs.GetInt("energy", FullEnergy);

        LevelUpNum = PlayerPrefs.GetInt("levelupnum", 0);

        LifeTimeCoins = PlayerPrefs.GetInt("lifetimecoins", 0);
        LifeTimeRespawnCount = PlayerPrefs.GetInt("lifetimerespawncount", 0);
        BonusDaySum = PlayerPrefs.GetInt("bonusdaysum", 0);
        Age = PlayerPrefs.GetInt("UserAge", 0);
        headstartUtilityRequiredCoins = PlayerPrefs.GetInt("headstart_utility_required_coins", 10000);
        helmetUtilityRequiredCoins = PlayerPrefs.GetInt("helmet_utility_required_coins", 30000);
        mobiUtilityRequiredCoins = PlayerPrefs.GetInt("mobi_utility_required_coins", 50000);
        dressUtilityRequiredCoins = PlayerPrefs.GetInt("dress_utility_required_coins", 100000);

        EnergyDecrPerGame = PlayerPrefs.GetInt("EnergyDecrPerGame",1);

        // Adverts stats
        VideoReviveCount = PlayerPrefs.GetInt("VideoReviveCount", 0);
        CompletedVideoReviveCount = PlayerPrefs.GetInt("CompletedVideoReviveCount", 0);

        // Any saved value other than 1 turns the tutorial off; with no saved value it is on.
        if (PlayerPrefs.GetInt("IsTutorial", 1) == 1)
        {
            IsTutorialOn = true;
        }
        else
        {
            IsTutorialOn = false;
        }

        // Energy Coroutine
        long eStartTS = NHUtils.LoadLongValueFromPref("energyRegainStartTS", 0);
        // A nonzero saved timestamp means a countdown was running when the app last closed. The
        // remaining time is the full duration minus the wall-clock seconds since it began, e.g.
        // 120 − 50 = 70. After more than 120 seconds the counter is negative and the coroutine
        // refills energy on its first step. Passing false keeps the original timestamp.
        if (eStartTS > 0)
        {
            long curTS = System.DateTime.Now.Ticks;
            float TimeSpent = (float)(new System.TimeSpan(curTS - eStartTS)).TotalSeconds;
            EnergyRegainCounter = EnergyRegainDuration - TimeSpent;

            LogManager.Log(gameObject.name + ": " + Time.time + " Setting EnergyRegainCounter... eStartTS: " + eStartTS + " curTS: " + curTS + " EnergyRegainCounter: " + EnergyRegainCounter + " TimeSpent: " + TimeSpent);
            StartCoroutine(RegainEnergy(false));
        }

        // The saved date is compared with today's midnight ticks. On the first launch of a new
        // calendar day the stored count rises by one, while DaysSinceInstall keeps the value from
        // before that increment: 0 on install day, with 1 stored.
        if (NHUtils.LoadLongValueFromPref("dateToday", 0) != System.DateTime.Today.Ticks)
        {
            DaysSinceInstall = PlayerPrefs.GetInt("days_since_install", 0);
            PlayerPrefs.SetInt("days_since_install", DaysSinceInstall+1);
            NHUtils.SaveLongValueToPref("dateToday", System.DateTime.Today.Ticks);
        }
        else
        {
            // Later launches on the same day give the same count as the first one.
            DaysSinceInstall = PlayerPrefs.GetInt("days_since_install", 0) - 1;
        }

        // Runs last, so its defaults win: with no saved key the dress cost ends up 60000, not the
        // 100000 set above.
        Titledata();
    }

    void Start()
    {
        // Initializes the third-party wrapper once, after every Awake has run.
        StartApp.StartAppWrapper.init();
    }

    void OnGUI()
    {
        // OnGUI can run several times per frame, so showSplash is called on each GUI event for as
        // long as this object exists.
        StartApp.StartAppWrapper.showSplash();
    }

    /// <summary>
    /// Reads tunable values from PlayerPrefs, with a default for each missing key. Without saved
    /// keys, minimumPowerupDuration becomes 11 and powerupDurationIncrementer 2, the reverse of the
    /// field initializers.
    /// </summary>
    public void Titledata()
    {

        maxNumberOfRevive = PlayerPrefs.GetInt("maxReviveCount", 2);
        admobInterstitalAdId = PlayerPrefs.GetString("admobInterstitalAdId", "ca-app-pub-0000000000000000/0000000000");
        admobVideoAdId = PlayerPrefs.GetString("admobVideoAdId", "ca-app-pub-0000000000000000/1111111111");
        ads = PlayerPrefs.GetString("ads", "true");

        challenge1Reward = PlayerPrefs.GetInt("challenge1Reward", 200);
        challenge2Reward = PlayerPrefs.GetInt("challenge2Reward", 500);
        challenge3Reward = PlayerPrefs.GetInt("challenge3Reward", 700);
        minimumPowerupDuration = PlayerPrefs.GetInt("minimumPowerupDuration", 11);
        powerupDurationIncrementer = PlayerPrefs.GetInt("powerupDurationIncrementer", 2);

        // String flags are matched exactly and case-sensitively. These two become false only for a
        // stored "false", and nothing here sets them back to true, so a later call cannot switch
        // them on again.
        if ((PlayerPrefs.GetString("isPokktEnabled", "true")).Equals("false"))
        {
            isPokktEnabled = false;
        }
        if ((PlayerPrefs.GetString("isRewardVideoEnabled", "true")).Equals("false"))
        {
            isRewardVideoEnabled = false;
        }
        // For the two revive flags below, any stored string other than exactly "false" counts as
        // on.
        if ((PlayerPrefs.GetString("disableReviveByCoins", "false")).Equals("false"))
        {
            isReviveByCoinsDisabled = false;
        }
        else
        {
            isReviveByCoinsDisabled = true;
        }
           
        if ((PlayerPrefs.GetString("instantRevivebyVideo", "false")).Equals("false"))
        {
            instantRevivebyVideo = false;
        }
        else {
            instantRevivebyVideo = true;
        }

        minDistanceForRevive = PlayerPrefs.GetInt("minDistanceForRevive", 300);
        difficultyStart = PlayerPrefs.GetInt("difficultyStart", 200);
        headstartUtilityRequiredCoins = PlayerPrefs.GetInt("headstart_utility_required_coins", 10000);
        helmetUtilityRequiredCoins = PlayerPrefs.GetInt("helmet_utility_required_coins", 30000);
        mobiUtilityRequiredCoins = PlayerPrefs.GetInt("mobi_utility_required_coins", 50000);
        dressUtilityRequiredCoins = PlayerPrefs.GetInt("dress_utility_required_coins", 60000);

        EnergyDecrPerGame = PlayerPrefs.GetInt("EnergyDecrPerGame",1);

        if ((PlayerPrefs.GetString("freeReviveAvailable", "true")).Equals("false"))
        {
            freeReviveAvailable = false;
        }
        else
        {
            freeReviveAvailable = true;
        }
        freeReviveDistance = PlayerPrefs.GetInt("freeReviveDistance", 200);
        // The cross-promo bubble, by contrast, is on only for an exact "true".
        if ((PlayerPrefs.GetString("enableCrossPromoBubble", "false")).Equals("true"))
        {
            enableCrossPromoBubble = true;
        }
        else
        {
            enableCrossPromoBubble = false;
        }
        CrossPromoTotal = PlayerPrefs.GetInt("CrossPromoTotal", 0);
    }
    void HandleBackKey()
    {
        // An existing GameManager means gameplay is loaded, and an open in-game popup gets the
        // back key before the game does. Without a GameManager the key goes to ButtonResponder if
        // there is one, and is dropped otherwise.
        if (GameManager.Instance != null)
        {
            Debug.Log("GameManager  ");
            if (InGameUIManager.Instance != null && InGameUIManager.Instance.AnyInGamePopUpScreenActive())
            {
                InGameUIManager.Instance.HandleBackKeyPress();
            }
            else
            {
                GameManager.Instance.HandleBackKeyPress();
            }
        }
        else
        {
            if (ButtonResponder.Instance != null)
            {
                Debug.Log("GameManager  ");
                ButtonResponder.Instance.OnBackButtonPress();
            }
        }
    }
    // Android back button event
    void Update()
    {
        // Unity reports the Android back button as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            print("Reaching here");
            Debug.Log("Escape +++++++++++ Escape ");
            HandleBackKey();
            return;
        }
    }
    public bool IsEnergyLeft()
    {
        // Zero and negative energy both count as empty.
        return Energy > 0;
    }

    public void PreGameOperations()
    {
        // Each run starts revive pricing again at the first entry of ReviveCoinArray.
        ResetReviveCount();
    }

    public void PostGameOperations(int coinCollected)
    {
        TotalCoins += coinCollected;
        // Saving TotalCoins here will save on drop of app (unloaded).
        PlayerPrefs.SetInt("totalCoins", TotalCoins);
        // SaveData then flushes the lifetime stats and writes PlayerPrefs to disk.
        PlayerPrefs.SetInt("levelupnum", LevelUpNum);

        SaveData();
    }

    /// <summary>
    /// Changes TotalCoins only in memory; the next PostGameOperations or AddADailyBonusCoins writes
    /// it to PlayerPrefs.
    /// </summary>
    public void RewardBonus(int coins)
    {
        // This does not show GameOver screen so need not add coins to game stats.
        TotalCoins += coins;
    }

    public void PostGameOver(int Distance)
    {
        // Only a new best distance is stored and sent to the leaderboard; equal or lower distances
        // change nothing.
        if (Distance > TotalDistance)
        {
            // Update Pref, its downloader to server on App load Next time.
            Instance.TotalDistance = Distance;
            PlayerPrefs.SetInt("totalDistance", Distance);

            // Submit <score, id> to server.
            LeaderboardController.Instance.TrySubmitScore(Distance);
        }
    }

    public void DecrementEnergy()
    {
        // A decrement larger than the remaining energy leaves it negative. Any value at or below
        // zero starts a countdown with a fresh timestamp and posts an out-of-energy event carrying
        // the run, day and session counts.
        Energy -= EnergyDecrPerGame;
        PlayerPrefs.SetInt("energy", Energy);

        if (Energy <= 0)
        {
            StartCoroutine(RegainEnergy(true));
            FlurryController.Instance.PostEvent(FlurryController.EventID.OutOfEnergy,
                                                    "name", PlayFabManager.Instance.PlayerProfileName,
                                                    "Total Runs", NumRunsSinceInstall().ToString(),
                                                    "Day since installation", DaysSinceInstall.ToString(),
                                                    "Session since installation", NumSessionsSinceInstall().ToString(), false);
        }
    }

    public void AddADailyBonusCoins(int multiplier)
    {
        // Example: DailyBonus 100 with multiplier 3 adds 300 coins, saved at once.
        TotalCoins += DailyBonus * multiplier;
        // Saving TotalCoins here will save on drop of app (unloaded).
        PlayerPrefs.SetInt("totalCoins", TotalCoins);
    }

    IEnumerator RegainEnergy(bool reset)
    {
        // A call while a countdown is running ends at once, so repeated DecrementEnergy calls do
        // not stack timers.
        if (!EnergyRegainCoroutineRunning)
        {
            EnergyRegainCoroutineRunning = true;

            // With reset, the start time is saved so Awake can resume by wall-clock time after a
            // restart. Without it, Awake has already set the counter from the saved time.
            if (reset)
            {
                long startTS = System.DateTime.Now.Ticks;
                NHUtils.SaveLongValueToPref("energyRegainStartTS", startTS);
                EnergyRegainCounter = EnergyRegainDuration;
            }

            // Time.deltaTime is scaled game time, so while the app runs the countdown slows or
            // stops with Time.timeScale.
            while (EnergyRegainCounter > 0)
            {
                EnergyRegainCounter -= Time.deltaTime;
                yield return null;
            }

            // Energy is refilled to FullEnergy, and the timestamp is cleared to 0, which tells
            // Awake that no countdown is pending.
            Energy = FullEnergy;
            PlayerPrefs.SetInt("energy", Energy);
            NHUtils.SaveLongValueToPref("energyRegainStartTS", 0);
            EnergyRegainCoroutineRunning = false;
        }
    }

    public void NotifyEnergyReviveByVideo()
    {
        // Zeroing the counter ends a running countdown on its next frame, which refills energy and
        // clears the saved timestamp.
        EnergyRegainCounter = 0;
    }

    public bool CanPlay()
    {
        // Play is gated on the countdown, not on Energy: this is true whenever the counter is at
        // or below zero, whatever Energy holds.
        return EnergyRegainCounter <= 0;
    }

    public int SubtractReviveCoins()
    {
        // Returns the shortfall and takes what it can. Needing 2500 with 1000 coins returns 1500
        // and leaves 0; with 3000 coins it returns 0 and leaves 500.
        int remCoins = Math.Max(0, NumCoinsToRevive() - TotalCoins);
        TotalCoins = Math.Max(0, TotalCoins - NumCoinsToRevive());
        return remCoins;
    }

    public int NumCoinsToRevive()
    {
        // ReviveCount must stay within 0–4, which IncrementReviveCount and ResetReviveCount
        // ensure.
        return ReviveCoinArray[ReviveCount];
    }

    public void IncrementReviveCount()
    {
        if (ReviveCount < ReviveCoinArray.Length) // Total number revive coins Array length
        {
            // The count rises to the last index and stays there: 0, 1, 2, 3, 4, 4, …
            ReviveCount = Math.Min(ReviveCount + 1, ReviveCoinArray.Length - 1); // Total count of revives .. since none of coin... minum length - 1
        }
    }

    public void ResetReviveCount()
    {
        ReviveCount = 0;
    }

    public void UpdateLifeTimeCoins(int count)
    {
        int oldCoinCount = LifeTimeCoins;
        // The achievement is requested only on the call that moves the total from below 10000 to
        // 10000 or more, e.g. 9800 plus 300.
        LifeTimeCoins += count;

        // Update achievements
        if (LifeTimeCoins >= 10000 && oldCoinCount < 10000)
        {
            GooglePlayServicesManager.Instance.UnlockAchievement("MRR.achievement_tycoon_raju");
        }
    }

    public void UpdateLifetimeRespawnCount()
    {
        LifeTimeRespawnCount++;
    }

    // checks if endless run is done and then sets based on it
    public void LevelUp()
    {
        // LevelUpNum runs 0–9, matching the ten names in CurrentLevelString; the achievement is
        // requested on the step that reaches 9, and later calls change nothing.
        int maxNumLevels = 9;
        if (LevelUpNum < maxNumLevels)
        {
            LevelUpNum = Mathf.Min(maxNumLevels, LevelUpNum + 1); // Prevent overflow
            if (LevelUpNum == maxNumLevels)
            {
                GooglePlayServicesManager.Instance.UnlockAchievement("MRR.achievement_level_up");
            }
        }
    }

    public void IncrementBonusDaySum(int day)
    {
        BonusDaySum += day;
        // Triggers only when the running sum equals exactly 13; a sum that jumps past 13 never
        // does.
        if (BonusDaySum == 13)
        {
            GooglePlayServicesManager.Instance.UnlockAchievement("MRR.achievement_the_real_raju");
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("lifetimecoins", LifeTimeCoins);
        PlayerPrefs.SetInt("lifetimerespawncount", LifeTimeRespawnCount);
        PlayerPrefs.SetInt("bonusdaysum", BonusDaySum);
        // PlayerPrefs.Save writes every pending PlayerPrefs change, including coin and energy
        // values set elsewhere, not only these three.
        PlayerPrefs.Save();

    }

    void OnDestroy()
    {
        // Unity calls OnDestroy when the application quits, so lifetime stats are also saved then.
        SaveData();
    }

    void OnApplicationPause(bool isPause)
    {
        // Only the transition into pause is handled: during gameplay the game pauses through the
        // HUD unless an in-game popup is already open, and resuming does nothing here.
        if (isPause)
        {
            // Do not queue pause if any popup screent active in inGameUIManager
            if (GameManager.Instance != null && (InGameUIManager.Instance == null || !InGameUIManager.Instance.AnyInGamePopUpScreenActive()))
            {
                LogManager.Log("OnApplicationPause");
                GameManager.Instance.PauseFromHUD();
            }
        }
    }

    public string CurrentLevelString()
    {
        string[] Levels = { "Beginner", "Intermediate", "Expert", "Professional", "Master", "Grand Master", "Perfectionist", "Invincible", "Hero", "Super Hero" };
        // Indexed by LevelUpNum, which LevelUp caps at 9, the last of the ten names.
        return Levels[LevelUpNum];
    }

    public int NumRunsSinceInstall()
    {
        // The run and session counters live only in PlayerPrefs and are read fresh on each call.
        return PlayerPrefs.GetInt("Num_runs_since_install", 0);
    }

    public void IncrementNumRunsSinceInstall()
    {
        int num = PlayerPrefs.GetInt("Num_runs_since_install", 0);
        PlayerPrefs.SetInt("Num_runs_since_install", num + 1);
    }

    public int NumSessionsSinceInstall()
    {
        return PlayerPrefs.GetInt("Num_sessions_since_install", 0);
    }

    public void IncrementNumSessionsSinceInstall()
    {
        int num = PlayerPrefs.GetInt("Num_sessions_since_install", 0);
        PlayerPrefs.SetInt("Num_sessions_since_install", num + 1);
    }

    public int AndroidAPILevel()
    {
        // Reads android.os.Build.VERSION.SDK_INT through a JNI class handle that the using block
        // disposes; this works only on an Android player.
        using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
        {
            return version.GetStatic<int>("SDK_INT");
        }
    }

    public bool IsConnectedToNetwork()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public IEnumerator InitializeConnection()
    {
        // Yields one frame at a time until the device reports any reachability, with no time
        // limit.
        do
        {
            if (IsConnectedToNetwork())
                break;

            yield return null;
        } while (true);
    }

    /// <summary>
    /// Suggests the next power-up upgrade in two passes. The first takes the first one already
    /// affordable, checking speed fly, speed run, three-x, two-x, then magnet. If none is
    /// affordable, the second takes the first unaffordable one, starting with magnet. A type at
    /// level 5 is skipped, and each saved level must be 0–5 to index the six-entry arrays. Example:
    /// all levels 0 with 2600 coins gives code 5 at 2500; with 500 coins magnet is chosen at 1000.
    /// With every type at level 5 the code stays 0.
    /// </summary>
    public TargetPowerUp NearestPowerUptoUnlock()
    {
        //powerup 0 -none
        //powerup 1 - magnet
        //powerup 2 - twox
        //powerup 3 - thrx
        //powerup 4 - speed run
        //powerup 5 - speed fly

        //Utype 1 -Powerup
        //Utype 2 -Utility

        int[] MagnetLevelCoins = new int[] { 1000, 3000, 8000, 11000, 15000, 9999999 };
        int[] TwoxCoinsLevelCoins = new int[] { 2000, 5000, 8000, 12000, 16000, 9999999 };
        int[] ThreexCoinsLevelCoins = new int[] { 2500, 5000, 9000, 14000, 18000, 9999999 };
        int[] SpeedRunLevelCoins = new int[] { 2500, 5000, 9000, 14000, 18000, 9999999 };
        int[] SpeedFlyLevelCoins = new int[] { 2500, 5000, 9000, 14000, 18000, 9999999 };

        int MagnetLevel = PlayerPrefs.GetInt("MagnetLevel", 0);
        int TwoxCoinsLevel = PlayerPrefs.GetInt("TwoxCoinsLevel", 0);
        int ThreexCoinsLevel = PlayerPrefs.GetInt("ThreexCoinsLevel", 0);
        int SpeedRunLevel = PlayerPrefs.GetInt("SpeedRunLevel", 0);
        int SpeedFlyLevel = PlayerPrefs.GetInt("SpeedFlyLevel", 0);
        // The local shadows the field and reads the singleton's value.
        int TotalCoins = Settings.Instance.TotalCoins;

        TargetPowerUp powerToUnlock = new TargetPowerUp(0, 0, 0);
        // Every result from this method has Utype 1, including one with no upgrade found.
        powerToUnlock.Utype = 1;

        if (SpeedFlyLevelCoins[SpeedFlyLevel] <= TotalCoins && SpeedFlyLevel < 5)
        {
            powerToUnlock.CoinsRequired = SpeedFlyLevelCoins[SpeedFlyLevel];
            powerToUnlock.Powerup = 5;
        }
        else if (SpeedRunLevelCoins[SpeedRunLevel] <= TotalCoins && SpeedRunLevel < 5)
        {
            powerToUnlock.CoinsRequired = SpeedRunLevelCoins[SpeedRunLevel];
            powerToUnlock.Powerup = 4;
        }
        else if (ThreexCoinsLevelCoins[ThreexCoinsLevel] <= TotalCoins && ThreexCoinsLevel < 5)
        {
            powerToUnlock.CoinsRequired = ThreexCoinsLevelCoins[ThreexCoinsLevel];
            powerToUnlock.Powerup = 3;
        }
        else if (TwoxCoinsLevelCoins[TwoxCoinsLevel] <= TotalCoins && TwoxCoinsLevel < 5)
        {
            powerToUnlock.CoinsRequired = TwoxCoinsLevelCoins[TwoxCoinsLevel];
            powerToUnlock.Powerup = 2;
        }
        else if (MagnetLevelCoins[MagnetLevel] <= TotalCoins && MagnetLevel < 5)
        {
            powerToUnlock.CoinsRequired = MagnetLevelCoins[MagnetLevel];
            powerToUnlock.Powerup = 1;
        }
        if (powerToUnlock.Powerup > 5 || powerToUnlock.Powerup == 0)
        {
            if (TotalCoins < MagnetLevelCoins[MagnetLevel] && MagnetLevel < 5)
            {
                powerToUnlock.CoinsRequired = MagnetLevelCoins[MagnetLevel];
                powerToUnlock.Powerup = 1;
            }
            else if (TwoxCoinsLevelCoins[TwoxCoinsLevel] > TotalCoins && TwoxCoinsLevel < 5)
            {
                powerToUnlock.CoinsRequired = TwoxCoinsLevelCoins[TwoxCoinsLevel];
                powerToUnlock.Powerup = 2;
            }
            else if (ThreexCoinsLevelCoins[ThreexCoinsLevel] > TotalCoins && ThreexCoinsLevel < 5)
            {
                powerToUnlock.CoinsRequired = ThreexCoinsLevelCoins[ThreexCoinsLevel];
                powerToUnlock.Powerup = 3;
            }
            else if (SpeedRunLevelCoins[SpeedRunLevel] > TotalCoins && SpeedRunLevel < 5)
            {
                powerToUnlock.CoinsRequired = SpeedRunLevelCoins[SpeedRunLevel];
                powerToUnlock.Powerup = 4;
            }
            else if (SpeedFlyLevelCoins[SpeedFlyLevel] > TotalCoins && SpeedFlyLevel < 5)
            {
                powerToUnlock.CoinsRequired = SpeedFlyLevelCoins[SpeedFlyLevel];
                powerToUnlock.Powerup = 5;
            }
        }
        return powerToUnlock;
    }

    /// <summary>
    /// Chooses between the utility and power-up suggestions, and an affordable utility is returned
    /// at once. Otherwise, with no power-up found the utility result is returned, possibly code 0,
    /// and with no utility the power-up is returned. With both, the utility wins when
    /// isUpgradeShownLastTime is set, and otherwise the cheaper one wins, ties going to the
    /// utility. TotalCoins is subtracted from both sides, so only the prices matter: a 30000
    /// utility against a 2500 power-up returns the power-up.
    /// </summary>
    public TargetPowerUp CheckForUtilityOrPowerUP()
    {
        TargetPowerUp NearestUtility = NearestUtilitytoUnlock();
        //The nearest utility is finding whether or not the utility is turned on.
        if (NearestUtility.CoinsRequired > TotalCoins || NearestUtility.Powerup == 0)
        {
            //it has trawled through the utilities and could not find an unlocked one
            //call the next function to find the next powerup, and assign that to NearestUtility.
            TargetPowerUp NearestPowerUp = NearestPowerUptoUnlock();
            if (NearestPowerUp.Powerup != 0)
            {
                //if there is a valid Powerup to unlock when there is no utility to unlock.
                if (NearestUtility.Powerup != 0)
                {
                    //if there is a utility to unlock
                    if (isUpgradeShownLastTime)
                    {
                        return NearestUtility;
                    }
                    else
                    {
                        if (NearestUtility.CoinsRequired - TotalCoins > NearestPowerUp.CoinsRequired - TotalCoins)
                        {
                            return NearestPowerUp;
                        }
                        else
                        {
                            return NearestUtility;
                        }
                    }
                }
                else
                {
                    return NearestPowerUp;
                }
            }
        }
        return NearestUtility;
    }
    /// <summary>
    /// A utility counts as owned when its PlayerPrefs flag is nonzero. The first pass takes the
    /// first affordable unowned one, in the order dress, mobi, helmet, headstart; if none, the
    /// second pass takes the first unowned one, going from headstart to dress. Utype is left 0 in
    /// every case. Example with default prices and nothing owned: 20000 coins gives code 6 at
    /// 10000, and 5000 coins also gives code 6, still out of reach. With all four owned the code is
    /// 0.
    /// </summary>
    public TargetPowerUp NearestUtilitytoUnlock()
    {
        int headstart_utility = PlayerPrefs.GetInt("headstart_utility", 0);
        int helmet_utility = PlayerPrefs.GetInt("helmet_utility", 0);
        int mobi_utility = PlayerPrefs.GetInt("mobi_utility", 0);
        int dress_utility = PlayerPrefs.GetInt("dress_utility", 0);
        //powerup 6 - Headstart
        //powerup 7 - helmet
        //powerup 8 - mobi
        //powerup 9 - dress
        //powerup 0 - none

        //utype 1 = Powerups
        //utype 2 = utilities

        //find check if utility can be unlocked, find how much coins need to be unlocked else find power up that can be unlocked
        TargetPowerUp smallest_utility_remaining = new TargetPowerUp(0,0,0);
        if (TotalCoins >= dressUtilityRequiredCoins && dress_utility == 0)
        {
            smallest_utility_remaining.CoinsRequired = dressUtilityRequiredCoins;
            smallest_utility_remaining.Utype = 0;
            smallest_utility_remaining.Powerup = 9;
        }
        else if (TotalCoins >= mobiUtilityRequiredCoins && mobi_utility == 0)
        {
            smallest_utility_remaining.CoinsRequired = mobiUtilityRequiredCoins;
            smallest_utility_remaining.Utype = 0;
            smallest_utility_remaining.Powerup = 8;
        }
        else if (TotalCoins >= helmetUtilityRequiredCoins && helmet_utility == 0)
        {
            smallest_utility_remaining.CoinsRequired = helmetUtilityRequiredCoins;
            smallest_utility_remaining.Utype = 0;
            smallest_utility_remaining.Powerup = 7;
        }
        else if (TotalCoins >= headstartUtilityRequiredCoins && headstart_utility == 0)
        {
            smallest_utility_remaining.CoinsRequired = headstartUtilityRequiredCoins;
            smallest_utility_remaining.Utype = 0;
            smallest_utility_remaining.Powerup = 6;
        } 
        
        //when utilities not unlockable, find the nearest one to unlock.
        if (smallest_utility_remaining.Powerup < 6)
        {
            if (TotalCoins < headstartUtilityRequiredCoins && headstart_utility == 0)
            {
                smallest_utility_remaining.CoinsRequired = headstartUtilityRequiredCoins;
                smallest_utility_remaining.Utype = 0;
                smallest_utility_remaining.Powerup = 6;
            }
            else if (TotalCoins < helmetUtilityRequiredCoins && helmet_utility == 0)
            {
                smallest_utility_remaining.CoinsRequired = helmetUtilityRequiredCoins;
                smallest_utility_remaining.Utype = 0;
                smallest_utility_remaining.Powerup = 7;
            }
            else if (TotalCoins < mobiUtilityRequiredCoins && mobi_utility == 0)
            {
                smallest_utility_remaining.CoinsRequired = mobiUtilityRequiredCoins;
                smallest_utility_remaining.Utype = 0;
                smallest_utility_remaining.Powerup = 8;
            }
            else if (TotalCoins < dressUtilityRequiredCoins && dress_utility == 0)
            {
                smallest_utility_remaining.CoinsRequired = dressUtilityRequiredCoins;
                smallest_utility_remaining.Utype = 0;
                smallest_utility_remaining.Powerup = 9;
            }
        }
        return smallest_utility_remaining;
    }
}
