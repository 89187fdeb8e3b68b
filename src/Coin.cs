using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A coin on the track. Active coins are listed for the player's collision check; while the magnet
/// is on, coins near the player fly to it.
/// </summary>
public class Coin : MonoBehaviour
{
    public static List<Transform> CoinCacheForPlayerColisionCheck = new List<Transform>();
    public static float PlayerColliderWBy2 = 1.5f;

    public int CoinValue = 1;
    public float MagnetRange = 6f;
    public float MagnetSpeed = 20f;

    public Transform CoinTransform
    {
        get { return transform; }
    }

    public int Value()
    {
        return CoinValue;
    }

    public void ReturnCoinToPool()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        CoinCacheForPlayerColisionCheck.Add(CoinTransform);
    }

    void OnDisable()
    {
        CoinCacheForPlayerColisionCheck.Remove(CoinTransform);
    }

    void Update()
    {
        GameManager gameManager = GameManager.Instance;
        if (gameManager == null || !gameManager.IsMagnetOn)
        {
            return;
        }
        Vector3 playerPos = gameManager.GetPlayerScript().transform.position;
        if ((playerPos - CoinTransform.position).sqrMagnitude < MagnetRange * MagnetRange)
        {
            CoinTransform.position = Vector3.MoveTowards(CoinTransform.position, playerPos, MagnetSpeed * Time.deltaTime);
        }
    }
}
