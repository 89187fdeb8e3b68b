/*
 * Each test builds a scene, advances time with Run or EngineLoop.Step, and asserts on player
 * motion, coin pickup and the foot-dust pool. Holding mouse button 0 switches the player from
 * running to flying, and releasing it lets the player fall back and land.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : Frames
{
    [Fact]
    public void PlayerRunsFliesUnderTheCeilingFallsAndLands()
    {
        Player player = Scene.Build();
        Transform shadow = player.PlayerShadowT;
        Run(1);
        Assert.True(player.isRunning());
        // Running, the player stays on the ground at y = -4.2.
        Assert.Equal(-4.2f, player.transform.position.y);
        float distance = GameManager.Instance.DistanceCovered;
        Assert.True(distance > 3, "distance " + distance);
        // The shadow trails half a unit ahead of the player's x, checked to three decimals.
        Assert.Equal(player.transform.position.x + 0.5f, shadow.position.x, 3);
        // No pet was bought.
        Assert.False(player.Dog.activeSelf);

        // 150 steps of 0.02 s give three seconds of held flight, long enough to reach the ceiling,
        // while the peak height is tracked.
        Input.SetMouseButton(0, true);
        float highest = -10;
        for (int i = 0; i < 150; i++)
        {
            EngineLoop.Step(0.02f);
            highest = Mathf.Max(highest, player.transform.position.y);
        }
        Assert.False(player.isRunning());
        // Ceiling: the camera's top 5 less the head's 1 and the 0.2 margin.
        Assert.Equal(3.8f, highest, 3);
        // High above the ground, the shadow shrinks to almost nothing.
        Assert.True(shadow.localScale.x < 0.01f);

        Input.SetMouseButton(0, false);
        Run(0.5f);
        Assert.True(player.transform.position.y < 3.8f);
        Run(3);
        Assert.True(player.isRunning());
        Assert.True(player.TouchingGround());
        // Distance keeps growing through flight and fall, by more than 15 over the 6.5 s after the
        // first reading.
        Assert.True(GameManager.Instance.DistanceCovered > distance + 15);
    }

    [Fact]
    public void CoinsInReachAreCollectedOnceAndTheDogDropsThem()
    {
        // The pet is bought before the scene is built, so the dog is present.
        BuyPet();
        Player player = Scene.Build();
        Coin near = Scene.Coin(0.8f, -3.7f);
        Coin far = Scene.Coin(3f, 3.8f);
        // A value of 5 makes the total prove this coin was counted exactly once.
        near.CoinValue = 5;
        Run(1);
        // The dog was heading for the near coin, but the player took it first.
        Assert.Equal(5, GameManager.Instance.CoinsCollected);
        Assert.False(near.gameObject.activeSelf);
        // A collected coin leaves the static cache the player checks for collisions, while the far
        // coin stays in it.
        Assert.False(Coin.CoinCacheForPlayerColisionCheck.Contains(near.transform));
        Assert.True(far.gameObject.activeSelf);
        Assert.True(Coin.CoinCacheForPlayerColisionCheck.Contains(far.transform));
        Assert.Contains("Pickupcoin", WWisePlayer.Instance.PostedEvents);
    }

    [Fact]
    public void FootDustPuffsWhileRunningShrinkAndGoBack()
    {
        Player player = Scene.Build();
        // The first pool holds the dust puffs.
        var dust = PoolManager.Instance.Pools[0].Objects;
        Run(1.1f);
        // Puffs shrink over time, so the largest active one is the newest.
        GameObject puff = dust.Where(d => d.activeSelf).OrderBy(d => d.transform.localScale.x).Last();
        // A precision of 0 allows about half a unit either way around the point half a unit ahead
        // of the player.
        Assert.Equal(player.transform.position.x + 0.5f, puff.transform.position.x, 0);
        Assert.Equal(-4.1f, puff.transform.position.y, 3);
        Assert.True(puff.transform.localScale.x < 0.5f);
        Run(0.6f);
        // After another 0.6 s the puff has gone back to the pool.
        Assert.False(puff.activeSelf);

        Input.SetMouseButton(0, true);
        Run(1.5f);
        // While flying, no new puffs appear and the old ones have all returned.
        Assert.DoesNotContain(dust, d => d.activeSelf);
    }
}
