using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one game: starts the run with the bought utilities, counts distance and coins, starts and
/// ends power-ups, pauses, and ends the run when the player dies.
/// </summary>
public class GameManager : MonoBehaviour
{
    static GameManager _Instance = null;
    public static GameManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(GameManager)) as GameManager;
            }
            return _Instance;
        }
    }

    [HideInInspector]
    public bool IsGameStarted;
    [HideInInspector]
    public bool IsGamePaused;
    [HideInInspector]
    public bool IsGameOver;
    [HideInInspector]
    public float DistanceCovered;
    [HideInInspector]
    public int CoinsCollected;
    [HideInInspector]
    public bool IsMagnetOn;

    public GameObject ReviveParticleEffect;
    public GameObject WarningIndicator;
    public float HeadStartDuration = 5f;

    Player PlayerScript;
    int CoinMultiplier = 1;
    int CoinsSaved;

    IEnumerator Start()
    {
        PowerUpFill.Init();
        // The player's own Start runs in the first frame; the utilities are applied after it.
        yield return null;
        Player player = GetPlayerScript();
        player.SetHelmetForAllAnimations(PlayerPrefs.GetInt("helmet_utility", 0) != 0);
        player.SetDressForAllAnimation(PlayerPrefs.GetInt("dress_utility", 0) != 0);
        if (PlayerPrefs.GetInt("headstart_utility", 0) != 0)
        {
            player.SetHeadStart(true);
        }
        Settings.Instance.PreGameOperations();
        Settings.Instance.DecrementEnergy();
        Settings.Instance.IncrementNumRunsSinceInstall();
        IsGameStarted = true;
    }

    public Player GetPlayerScript()
    {
        if (PlayerScript == null)
        {
            PlayerScript = FindObjectOfType(typeof(Player)) as Player;
        }
        return PlayerScript;
    }

    public bool IsMouseOnGameArea()
    {
        return InGameUIManager.Instance == null || !InGameUIManager.Instance.AnyInGamePopUpScreenActive();
    }

    public void NotifDistanceIncrement(float distance)
    {
        DistanceCovered += distance;
    }

    public void NotifCoinCollect(int value)
    {
        CoinsCollected += value * CoinMultiplier;
    }

    /// <summary>
    /// Minimum duration plus the bought level times the increment; Jet is the speed-fly upgrade
    /// and Car the speed-run one.
    /// </summary>
    public float GetPowerUpDuration(PickUp.Type type)
    {
        string levelKey = "MagnetLevel";
        switch (type)
        {
            case PickUp.Type.TwoX:
                levelKey = "TwoxCoinsLevel";
                break;
            case PickUp.Type.ThreeX:
                levelKey = "ThreexCoinsLevel";
                break;
            case PickUp.Type.Car:
                levelKey = "SpeedRunLevel";
                break;
            case PickUp.Type.Jet:
                levelKey = "SpeedFlyLevel";
                break;
        }
        return Settings.Instance.minimumPowerupDuration + PlayerPrefs.GetInt(levelKey, 0) * Settings.Instance.powerupDurationIncrementer;
    }

    public void NotifyPowerActivation(PickUp.Type type)
    {
        if (!GetPlayerScript().SetPickUpPower(type))
        {
            return;
        }
        switch (type)
        {
            case PickUp.Type.TwoX:
                CoinMultiplier = 2;
                break;
            case PickUp.Type.ThreeX:
                CoinMultiplier = 3;
                break;
            case PickUp.Type.GenerickPickUpStart:
                IsMagnetOn = true;
                break;
        }
        GameObject bar = PoolManager.Instance.FindInActiveObjectOfType(ObjectPool.PoolType.PowerUpFill);
        // A bar of the same type only restarts, so the one taken from the pool goes back unused.
        if (!bar.GetComponent<PowerUpFill>().Deploy(GetPowerUpDuration(type), type))
        {
            PoolManager.Instance.ReturnObjectToPool(ObjectPool.PoolType.PowerUpFill, bar);
        }
    }

    public void NotifyPowerDeactivation(PickUp.Type type)
    {
        switch (type)
        {
            case PickUp.Type.TwoX:
                if (CoinMultiplier == 2) CoinMultiplier = 1;
                break;
            case PickUp.Type.ThreeX:
                if (CoinMultiplier == 3) CoinMultiplier = 1;
                break;
            case PickUp.Type.GenerickPickUpStart:
                IsMagnetOn = false;
                break;
        }
    }

    public void NotifyHeadStart(bool isOn)
    {
        if (isOn)
        {
            Invoke("EndHeadStart", HeadStartDuration);
        }
    }

    void EndHeadStart()
    {
        GetPlayerScript().SetHeadStart(false);
    }

    public void NotifyPlayerKnockedOut()
    {
        LogManager.Log("Player knocked out at " + DistanceCovered);
    }

    /// <summary>
    /// Ends the run once: the coins not yet saved go to the lifetime and total counts, the
    /// distance to the best distance.
    /// </summary>
    public void NotifyGameOver()
    {
        if (IsGameOver)
        {
            return;
        }
        IsGameOver = true;
        int coins = CoinsCollected - CoinsSaved;
        CoinsSaved = CoinsCollected;
        Settings.Instance.UpdateLifeTimeCoins(coins);
        Settings.Instance.PostGameOperations(coins);
        Settings.Instance.PostGameOver((int)DistanceCovered);
    }

    public void NotifyPlayerRespawn()
    {
        IsGameOver = false;
    }

    /// <summary>
    /// Shows an indicator at the screen's right edge at height y until the target comes on screen.
    /// </summary>
    public void ShowWarningIndicator(float y, Transform target, bool isUp, bool isObstacle)
    {
        StartCoroutine(WarnUntilVisible(y, target, isUp));
    }

    IEnumerator WarnUntilVisible(float y, Transform target, bool isUp)
    {
        MainCameraScript cam = Camera.main.GetComponent<MainCameraScript>();
        GameObject indicator = (GameObject)Instantiate(WarningIndicator);
        indicator.SetActive(true);
        indicator.transform.parent = cam.transform;
        indicator.transform.localPosition = new Vector3(cam.ScreenW / 2 - 0.5f, y - cam.transform.position.y);
        indicator.transform.localScale = new Vector3(1, isUp ? 1 : -1);
        while (target.gameObject.activeInHierarchy && target.position.x > cam.transform.position.x + cam.ScreenW / 2)
        {
            yield return null;
        }
        Destroy(indicator);
    }

    public void HandleBackKeyPress()
    {
        if (IsGamePaused)
        {
            IsGamePaused = false;
            Time.timeScale = 1;
        }
        else
        {
            PauseFromHUD();
        }
    }

    public void PauseFromHUD()
    {
        if (IsGameStarted && !IsGameOver)
        {
            IsGamePaused = true;
            Time.timeScale = 0;
        }
    }
}
