/*
 * Checks pickups and bought utilities by touching pickups against the player's collider or setting
 * PlayerPrefs before Scene.Build, then running frames and reading speed, shadows, power-up bars
 * from the pool at index 1, coins collected, skins and the pet dog.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class PowerUpTests : Frames
{
    static GameObject[] ActiveBars()
    {
        // Only active bars, highest first, so index 0 is the top bar.
        return PoolManager.Instance.Pools[1].Objects.Where(b => b.activeSelf).OrderByDescending(b => b.transform.localPosition.y).ToArray();
    }

    [Fact]
    public void JetPickUpFliesFastWithItsShadowForTheBoughtDuration()
    {
        PlayerPrefs.SetInt("SpeedFlyLevel", 1);
        Player player = Scene.Build();
        PickUp jet = Scene.PickUp(PickUp.Type.Jet, 2, -3.6f);
        Run(1);
        // Per second, as under the jet: between the start and the top running speed.
        float runSpeed = player.AbsSpeed;
        // At 0.02 s a frame, 0.09 and 0.216 per frame are 4.5 and 10.8 units a second.
        Assert.InRange(runSpeed, 0.09f / 0.02f, 0.216f / 0.02f);
        Touch(jet, PlayerCollider(player));
        Assert.False(jet.gameObject.activeSelf);
        // Under the jet the speed is twice the top: 10.8 × 2 = 21.6 units a second.
        Assert.Equal(0.216f / 0.02f * 2, player.AbsSpeed, 3);
        Assert.True(player.JetShadowT.gameObject.activeSelf);
        Assert.False(player.PlayerShadowT.gameObject.activeSelf);
        Assert.Contains("Loop_Airplane", WWisePlayer.Instance.PostedEvents);

        // The jet's own circles take the coins: the plane's is larger than the runner's.
        Run(2);
        Transform circle = player.AnimationObjList[(int)Player.AnimId.Jet].transform.Find("body").Find("o");
        Coin high = Scene.Coin(circle.position.x + 3, circle.position.y + 1.8f);
        Run(0.3f);
        Assert.False(high.gameObject.activeSelf);

        // 11 s at least, plus 2 s for the bought level.
        Run(10.6f);
        // The jet was taken at 1 s, so these checks fall 12.9 s and 13.1 s after it, either side
        // of 11 + 2 = 13 s.
        Assert.True(player.IsJetPowerOn);
        Run(0.2f);
        Assert.False(player.IsJetPowerOn);
        Assert.True(player.AbsSpeed < 0.216f / 0.02f && player.AbsSpeed >= runSpeed);
        Assert.True(player.PlayerShadowT.gameObject.activeSelf);
        Assert.False(player.JetShadowT.gameObject.activeSelf);
        Assert.Empty(ActiveBars());
    }

    [Fact]
    public void CoinMultipliersReplaceEachOtherAndBarsStackAndDrain()
    {
        Player player = Scene.Build();
        // The pool stands above the camera, so a bar's place counts only under the camera.
        PoolManager.Instance.transform.position = new Vector3(0, 5);
        Run(0.5f);
        Transform by = PlayerCollider(player);
        Touch(Scene.PickUp(PickUp.Type.TwoX, 0, 0), by);
        Touch(Scene.PickUp(PickUp.Type.GenerickPickUpStart, 0, 0), by);
        GameObject[] bars = ActiveBars();
        // ScreenH 10: the first bar at 10/2 - 0.5 - 1.5, the next one bar height and a gap lower.
        Assert.Equal(new[] { 3f, 1.5f }, bars.Select(b => b.transform.localPosition.y));
        GameObject magnetBar = bars[1];

        Touch(Scene.PickUp(PickUp.Type.ThreeX, 0, 0), by);
        bars = ActiveBars();
        Assert.Equal(2, bars.Length);
        // ThreeX replaces TwoX rather than adding a bar: the magnet's bar moves up to the top
        // place at 3 and the new lower bar shows ThreeX.
        Assert.Same(magnetBar, bars[0]);
        Assert.Equal(3f, magnetBar.transform.localPosition.y);
        Assert.True(bars[1].transform.Find("ThreeX").gameObject.activeSelf);

        // A second ThreeX only restarts its bar.
        Run(2);
        Touch(Scene.PickUp(PickUp.Type.ThreeX, 0, 0), by);
        Assert.Equal(2, ActiveBars().Length);
        Run(5.5f);
        Assert.Equal(1f, bars[1].transform.Find("PowerUpFillBar").localScale.x, 1);

        Scene.Coin(player.transform.position.x + 0.3f, -3.7f);
        Run(0.1f);
        // One coin counts 3 under the ThreeX multiplier.
        Assert.Equal(3, GameManager.Instance.CoinsCollected);
    }

    [Fact]
    public void MagnetPullsNearbyCoinsOnlyWhileOn()
    {
        Player player = Scene.Build();
        Run(0.5f);
        Touch(Scene.PickUp(PickUp.Type.GenerickPickUpStart, 0, 0), PlayerCollider(player));
        Coin pulled = Scene.Coin(player.transform.position.x + 3, 0);
        Run(0.5f);
        // While the magnet is on, a coin 3 ahead at height 0 is taken within 0.5 s; 11.5 s later
        // one placed the same way stays.
        Assert.False(pulled.gameObject.activeSelf);
        Assert.Equal(1, GameManager.Instance.CoinsCollected);
        Run(11);
        Coin left = Scene.Coin(player.transform.position.x + 3, 0);
        Run(0.5f);
        Assert.True(left.gameObject.activeSelf);
    }

    [Fact]
    public void BoughtHelmetTakesOneHitThenThePlayerBlinks()
    {
        PlayerPrefs.SetInt("helmet_utility", 1);
        Player player = Scene.Build();
        GameObject rock = Collider("Rock", "Obstacle", null);
        Component handler = PlayerCollider(player);
        Run(0.5f);
        Assert.True(player.transform.Find("helmet").gameObject.activeSelf);
        Touch(handler, rock.transform);
        Assert.True(player.isRunning());
        Assert.False(player.transform.Find("helmet").gameObject.activeSelf);
        // One frame after the helmet takes the hit the sprite renderer is off, the start of
        // blinking.
        EngineLoop.Step(0.02f);
        Assert.False(player.PlayerSpriteRenderer.enabled);
        // Blinking makes the player immune; afterwards a hit knocks it out.
        Touch(handler, rock.transform);
        Assert.True(player.isRunning());
        Run(5);
        Touch(handler, rock.transform);
        Assert.True(player.IsHurtOrFallingOrDead());
    }

    [Theory]
    [InlineData(1, "red")]
    [InlineData(0, "blue")]
    public void DressSwitchesTheSkinOfEveryAnimation(int bought, string skin)
    {
        PlayerPrefs.SetInt("dress_utility", bought);
        Player player = Scene.Build();
        Run(0.1f);
        Assert.All(player.AnimationObjList, a => Assert.Equal(skin, a.GetComponent<SkeletonAnimation>().skeleton.Skin.Name));
    }

    [Fact]
    public void HeadStartRunsFastAndUnhurtThenHandsBackWithTheDog()
    {
        PlayerPrefs.SetInt("headstart_utility", 1);
        BuyPet();
        Player player = Scene.Build();
        GameObject rock = Collider("Rock", "Obstacle", null);
        Run(0.5f);
        Assert.True(player.IsHeadStartOn);
        // Head start runs at six times the top speed, 10.8 × 6 = 64.8 units a second, with the dog
        // hidden.
        Assert.Equal(0.216f / 0.02f * 6, player.AbsSpeed, 3);
        Assert.False(player.Dog.activeSelf);
        Touch(PlayerCollider(player), rock.transform);
        Assert.False(player.IsHurtOrFallingOrDead());
        Assert.True(GameManager.Instance.DistanceCovered > 20);

        Run(5);
        Assert.False(player.IsHeadStartOn);
        Assert.True(player.Dog.activeSelf);
        Assert.True(player.AbsSpeed < 0.216f / 0.02f);
    }

    [Fact]
    public void PetDogFetchesACoinAheadOutOfThePlayersReach()
    {
        BuyPet();
        Player player = Scene.Build();
        // The coin sits 6 ahead and above the running line at -3.7 used elsewhere; the dog
        // collects it within 2 s and ends behind the player.
        Coin coin = Scene.Coin(6, -2.5f);
        Run(2);
        Assert.False(coin.gameObject.activeSelf);
        Assert.Equal(1, GameManager.Instance.CoinsCollected);
        Assert.True(player.Dog.transform.position.x < player.transform.position.x);
        // Back at its running height, with its shadow under it.
        Assert.Equal(-4.4f, player.Dog.transform.position.y, 3);
        Assert.Equal(player.Dog.transform.position.x, player.dogShadow.transform.position.x, 3);
    }
}
