/*
 * Tests the Settings singleton, which reads its state from PlayerPrefs whenever a "Settings"
 * object is activated. EngineLoop.Reset acts as an app restart, so the next NewSettings call shows
 * what was really saved. The tests cover the age selector, coins and daily counters, the energy
 * timer, revive prices, levels and achievements, upgrade suggestions, back-key and pause handling,
 * and startup.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : Frames
{
    static Settings NewSettings()
    {
        // Activating the object lets Settings set Settings.Instance, which is then returned.
        Scene.New("Settings", null, 0, 0, typeof(Settings)).SetActive(true);
        return Settings.Instance;
    }

    [Fact]
    public void AgeSelectorSnapsTheCentredLabelAndSavesItsNumber()
    {
        NewSettings();
        ListAdapter list = Scene.AgeSelector();
        list.AgeSelector.transform.position = new Vector3(0, 100, 0);
        // One step lays out the labels.
        EngineLoop.Step(0.02f);
        Text[] labels = list.transform.Cast<Transform>().Select(t => t.GetComponent<Text>()).ToArray();
        // The list holds 99 labels, "1" to "99" in order.
        Assert.Equal(Enumerable.Range(1, 99).Select(i => i.ToString()), labels.Select(l => l.text));
        // Labels are spaced 80 units downward, so index 98 sits at -7840.
        Assert.Equal(-80 * 98, labels[98].transform.localPosition.y);

        // Dragged to 250: the fourth label, at 240, is nearest the centre.
        list.Panel.anchoredPosition = new Vector2(0, 250);
        Run(2);
        // After two seconds the panel has snapped to 240 = 3 × 80. That centres index 3, the label
        // "4", which turns green while its neighbour stays white.
        Assert.Equal(240, list.Panel.anchoredPosition.y, 0);
        Assert.Equal(Color.green, labels[3].color);
        Assert.Equal(Color.white, labels[4].color);
        // SaveAge stores the number both in Settings and, as a string, in PlayFab user data, and
        // it hides the selector. NotifyClickedOnShow shows the selector again.
        list.SaveAge();
        Assert.Equal(4, Settings.Instance.Age);
        Assert.Equal("4", PlayFabManager.UserData["Age"]);
        Assert.False(list.AgeSelector.activeSelf);
        list.NotifyClickedOnShow();
        Assert.True(list.AgeSelector.activeSelf);
        // After a restart the age is read back as 4.
        EngineLoop.Reset();
        Assert.Equal(4, NewSettings().Age);
    }

    [Fact]
    public void ProgressComesBackFromThePrefsFileAndDaysCountOncePerDay()
    {
        Settings settings = NewSettings();
        settings.AddADailyBonusCoins(2);
        settings.RewardBonus(50);
        // 2 daily bonus coins and a 50 reward give a total of 250.
        Assert.Equal(250, settings.TotalCoins);
        Assert.Equal(1, PlayerPrefs.GetInt("days_since_install"));
        EngineLoop.Reset();
        settings = NewSettings();
        // After the restart only 200 of the 250 come back, and the day counter stays at 1 within
        // the same day.
        Assert.Equal(200, settings.TotalCoins);
        Assert.Equal(1, PlayerPrefs.GetInt("days_since_install"));

        // Saving yesterday as "dateToday" makes the next load see a new day. The stored counter
        // then becomes 2 while DaysSinceInstall reads 1.
        NHUtils.SaveLongValueToPref("dateToday", DateTime.Today.AddDays(-1).Ticks);
        PlayerPrefs.SetInt("maxReviveCount", 5);
        // The revive limit and the "yes" flag are read on load.
        PlayerPrefs.SetString("disableReviveByCoins", "yes");
        EngineLoop.Reset();
        settings = NewSettings();
        Assert.Equal(1, settings.DaysSinceInstall);
        Assert.Equal(2, PlayerPrefs.GetInt("days_since_install"));
        Assert.Equal(5, settings.maxNumberOfRevive);
        Assert.True(settings.isReviveByCoinsDisabled);
        PlayerPrefs.SetString("disableReviveByCoins", "false");
        // Titledata reads the flag again, so "false" turns the restriction back off.
        settings.Titledata();
        Assert.False(settings.isReviveByCoinsDisabled);
    }

    [Fact]
    public void EnergyRunsOutAndRefillsAfterTheRegainTimeAlsoAcrossARestart()
    {
        PlayerPrefs.SetInt("energy", 2);
        // The decrement from 2 is saved, so after the restart the energy is 1.
        NewSettings().DecrementEnergy();
        EngineLoop.Reset();
        Settings settings = NewSettings();
        Assert.Equal(1, settings.Energy);
        settings.DecrementEnergy();
        Assert.Equal(0, settings.Energy);
        Assert.False(settings.CanPlay());
        // At zero energy an OutOfEnergy event is posted and a regain start time is saved.
        Assert.Equal(FlurryController.EventID.OutOfEnergy, FlurryController.Instance.PostedEvents.Last().Key);
        Assert.True(NHUtils.LoadLongValueFromPref("energyRegainStartTS", 0) > 0);
        Run(119);
        Assert.False(settings.CanPlay());
        // The refill comes between 119 s and 120.1 s. It resets energy to 100 and clears the saved
        // timestamp to 0.
        Run(1.1f);
        Assert.True(settings.CanPlay());
        Assert.Equal(100, settings.Energy);
        Assert.Equal(0, NHUtils.LoadLongValueFromPref("energyRegainStartTS", 0));

        // Restarted out of energy 30 s into the wait: 90 s remain.
        PlayerPrefs.SetInt("energy", 0);
        NHUtils.SaveLongValueToPref("energyRegainStartTS", DateTime.Now.AddSeconds(-30).Ticks);
        EngineLoop.Reset();
        settings = NewSettings();
        // With 90 s left, 85 s are not enough.
        Run(85);
        Assert.False(settings.CanPlay());
        // A video revive refills energy on the next frame, and the refill survives a restart.
        settings.NotifyEnergyReviveByVideo();
        EngineLoop.Step(0.02f);
        Assert.True(settings.CanPlay());
        EngineLoop.Reset();
        Assert.Equal(100, NewSettings().Energy);
    }

    [Fact]
    public void RevivePricesRiseAndResetAndCoinsShortAreReturned()
    {
        Settings settings = NewSettings();
        int[] prices = new int[6];
        for (int i = 0; i < 6; i++)
        {
            prices[i] = settings.NumCoinsToRevive();
            settings.IncrementReviveCount();
        }
        // The price rises with each revive until the fifth, then stays at 20000.
        Assert.Equal(new[] { 1000, 2500, 5000, 10000, 20000, 20000 }, prices);
        // PreGameOperations resets the count, so one revive brings the price back to 2500.
        settings.PreGameOperations();
        settings.IncrementReviveCount();
        settings.TotalCoins = 1000;
        // With 1000 coins, the shortfall of 1500 is returned and the coins drop to 0.
        Assert.Equal(1500, settings.SubtractReviveCoins());
        Assert.Equal(0, settings.TotalCoins);
        settings.TotalCoins = 3000;
        // With 3000 coins the whole 2500 is paid, leaving 500 and returning 0.
        Assert.Equal(0, settings.SubtractReviveCoins());
        Assert.Equal(500, settings.TotalCoins);
    }

    [Fact]
    public void LevelsAchievementsAndCountersProgress()
    {
        Settings settings = NewSettings();
        var unlocked = GooglePlayServicesManager.Instance.UnlockedAchievements;
        // The list is cleared so only the unlocks from this test, in their order, are compared.
        unlocked.Clear();
        for (int i = 0; i < 12; i++)
        {
            // Twelve level-ups reach the "Super Hero" title.
            settings.LevelUp();
        }
        Assert.Equal("Super Hero", settings.CurrentLevelString());
        settings.UpdateLifeTimeCoins(9999);
        settings.UpdateLifeTimeCoins(1);
        settings.UpdateLifeTimeCoins(5000);
        settings.IncrementBonusDaySum(6);
        settings.IncrementBonusDaySum(7);
        settings.IncrementBonusDaySum(1);
        Assert.Equal(new[] { "MRR.achievement_level_up", "MRR.achievement_tycoon_raju", "MRR.achievement_the_real_raju" }, unlocked);
        settings.IncrementNumRunsSinceInstall();
        settings.IncrementNumSessionsSinceInstall();
        settings.IncrementNumSessionsSinceInstall();
        Assert.Equal(1, settings.NumRunsSinceInstall());
        Assert.Equal(2, settings.NumSessionsSinceInstall());
    }

    [Theory]
    [InlineData(0, false, 1, 1, 6)]
    [InlineData(3000, false, 5, 5, 6)]
    [InlineData(20000, false, 6, 5, 6)]
    [InlineData(0, true, 0, 0, 0)]
    public void UpgradeSuggestion(int coins, bool allOwned, int suggested, int powerUp, int utility)
    {
        foreach (string key in new[] { "MagnetLevel", "TwoxCoinsLevel", "ThreexCoinsLevel", "SpeedRunLevel", "SpeedFlyLevel" })
        {
            // Each row sets all five power-up levels to 5 or 0 and all four utility flags to 1 or
            // 0.
            PlayerPrefs.SetInt(key, allOwned ? 5 : 0);
        }
        foreach (string key in new[] { "headstart_utility", "helmet_utility", "mobi_utility", "dress_utility" })
        {
            PlayerPrefs.SetInt(key, allOwned ? 1 : 0);
        }
        Settings settings = NewSettings();
        settings.TotalCoins = coins;
        // With nothing owned, 0 coins suggest 1, 3000 coins suggest 5 and 20000 coins suggest 6.
        // When everything is owned, every result is 0.
        Assert.Equal(powerUp, settings.NearestPowerUptoUnlock().Powerup);
        Assert.Equal(utility, settings.NearestUtilitytoUnlock().Powerup);
        Assert.Equal(suggested, settings.CheckForUtilityOrPowerUP().Powerup);
    }

    [Fact]
    public void BackKeyClosesAPopupElsePausesAndResumesAndInTheMenuQuits()
    {
        Scene.Build();
        GameObject popup = InGameUIManager.Instance.PopUpScreens[0];
        Run(0.5f);
        popup.SetActive(true);
        // Escape closes an open popup rather than pausing the game.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step(0.02f);
        Assert.False(popup.activeSelf);
        Assert.False(GameManager.Instance.IsGamePaused);

        // Paused, nothing in the run moves or counts down until it resumes.
        Vehichle truck = Scene.Vehicle(30, 2);
        GameManager.Instance.NotifyPowerActivation(PickUp.Type.TwoX);
        Transform bar = PoolManager.Instance.Pools.Single(p => p.Type == ObjectPool.PoolType.PowerUpFill).Objects[0].transform.Find("PowerUpFillBar");
        // The bar draws the time counted in the frame of the pause one frame later.
        Input.PressKey(KeyCode.Escape);
        Run(0.04f);
        Assert.True(GameManager.Instance.IsGamePaused);
        // The state is captured once paused and must not change over the next half second.
        float[] state = { GameManager.Instance.DistanceCovered, truck.transform.position.x, bar.localScale.x };
        Run(0.5f);
        Assert.Equal(state, new[] { GameManager.Instance.DistanceCovered, truck.transform.position.x, bar.localScale.x });
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step(0.02f);
        Assert.False(GameManager.Instance.IsGamePaused);
        Run(0.1f);
        // After resuming, the truck moves left and the bar drains again.
        Assert.True(truck.transform.position.x < state[1] && bar.localScale.x < state[2]);

        popup.SetActive(true);
        // An app pause does not pause the game while a popup is open. Once the popup closes, it
        // does.
        Settings.Instance.gameObject.SendMessage("OnApplicationPause", true);
        Assert.False(GameManager.Instance.IsGamePaused);
        popup.SetActive(false);
        Settings.Instance.gameObject.SendMessage("OnApplicationPause", true);
        Assert.True(GameManager.Instance.IsGamePaused);

        EngineLoop.Reset();
        NewSettings();
        Scene.New("Menu", null, 0, 0, typeof(ButtonResponder)).SetActive(true);
        // In the menu, Escape quits the application.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step(0.02f);
        Assert.True(Application.IsQuitting);
    }

    [Fact]
    public void StartUpShowsTheSplashOnceWaitsForTheNetworkAndReadsTheApiLevel()
    {
        Settings settings = NewSettings();
        Run(1);
        // Within a second, the ad wrapper is initialized and exactly one splash has been shown.
        Assert.True(StartApp.StartAppWrapper.Initialized);
        Assert.Equal(1, StartApp.StartAppWrapper.SplashesShown);
        bool connected = false;
        System.Collections.IEnumerator Connect()
        {
            // The flag is set only after InitializeConnection finishes.
            yield return settings.StartCoroutine(settings.InitializeConnection());
            connected = true;
        }
        settings.StartCoroutine(Connect());
        Run(0.1f);
        // Within 0.1 s the connection finishes only when the network is reachable.
        Assert.Equal(Application.internetReachability != NetworkReachability.NotReachable, connected);
        AndroidJavaClass.StaticFields["android.os.Build$VERSION.SDK_INT"] = 30;
        // AndroidAPILevel returns the SDK_INT value set in AndroidJavaClass.StaticFields.
        Assert.Equal(30, settings.AndroidAPILevel());
    }
}
