/*
 * Moves a pet alongside the player once Deploy activates it. Each frame it picks the nearest coin
 * ahead within FetchRange from Coin's list of active coins, runs straight at it, and on arrival
 * credits the coin through GameManager and disables it. With no target it heads to the player's x
 * plus OffsetX at its running height. NotifyCoinRemoval drops a target taken elsewhere, and Revive
 * puts a deployed dog back beside the player.
 */
using UnityEngine;

/// <summary>
/// The pet: runs beside the player and fetches the nearest coin ahead of it.
/// </summary>
public class Dog : MonoBehaviour
{
    public float OffsetX = -1.5f;
    public float Speed = 10f;
    public float FetchRange = 3f;

    bool IsDeployed;
    Transform Target;
    float RunY;

    void Awake()
    {
        // Awake first runs when Deploy activates the dog, so RunY is the height it stood at then;
        // in Scene that is -4.4.
        RunY = transform.position.y;
    }

    public void Deploy(float x)
    {
        gameObject.SetActive(true);
        // Only x is reset; the dog keeps its current height and drops any old target.
        transform.position = new Vector3(x + OffsetX, transform.position.y, transform.position.z);
        Target = null;
        IsDeployed = true;
    }

    public void NotifyCoinRemoval(Transform coinT)
    {
        if (Target == coinT)
        {
            Target = null;
        }
    }

    public void Revive()
    {
        if (IsDeployed)
        {
            Deploy(GameManager.Instance.GetPlayerScript().transform.position.x);
        }
    }

    void Update()
    {
        // While the player is hurt, falling or dead, the dog freezes where it is and keeps its
        // target.
        if (!IsDeployed || GameManager.Instance.GetPlayerScript().IsHurtOrFallingOrDead())
        {
            return;
        }
        Vector3 playerPos = GameManager.Instance.GetPlayerScript().transform.position;
        if (Target == null)
        {
            Target = NearestCoinAhead();
        }
        Vector3 goal = Target != null ? Target.position : new Vector3(playerPos.x + OffsetX, RunY, transform.position.z);
        transform.position = Vector3.MoveTowards(transform.position, goal, Speed * Time.deltaTime);
        // Exact equality works because MoveTowards lands on the goal once it is within one step;
        // with Speed 10 and a 0.02 s frame, a step is 0.2 units.
        if (Target != null && (goal - transform.position).sqrMagnitude == 0)
        {
            Coin coin = Target.GetComponent<Coin>();
            // GameManager multiplies the value by its current coin multiplier.
            GameManager.Instance.NotifCoinCollect(coin.Value());
            // Disabling the coin removes it from the cache through Coin.OnDisable.
            coin.ReturnCoinToPool();
            Target = null;
        }
    }

    Transform NearestCoinAhead()
    {
        Transform nearest = null;
        // Starts at FetchRange squared (9), so only coins closer than 3 units can win.
        float best = FetchRange * FetchRange;
        foreach (Transform coinT in Coin.CoinCacheForPlayerColisionCheck)
        {
            float d = (coinT.position - transform.position).sqrMagnitude;
            // Only coins strictly to the right of the dog count.
            if (coinT.position.x > transform.position.x && d < best)
            {
                best = d;
                nearest = coinT;
            }
        }
        return nearest;
    }
}
