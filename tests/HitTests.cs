/*
 * Drives the player into obstacles, enemies and vehicle platforms through hand-sent trigger
 * messages and fixed 0.02 s frames, then checks hurt, death, respawn and what the run leaves in
 * PlayerPrefs and on shared singletons such as GameManager, Settings and WWisePlayer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HitTests : Frames
{
    [Theory]
    [InlineData(0, true)]
    [InlineData(100000, false)]
    public void HitHurtsFallsDiesAndEndsTheRunThenRespawnRuns(int bestDistance, bool submitted)
    {
        PlayerPrefs.SetInt("totalDistance", bestDistance);
        PlayerPrefs.SetInt("totalCoins", 40);
        Player player = Scene.Build();
        // This coin, taken during the run, is the one coin behind the totals of 41 and lifetime 1
        // checked after death.
        Scene.Coin(1, -3.7f);
        Run(1);
        float topY = 0;
        GameObject board = StaticObstacle.DeployObstacle(player.transform.position.x + 1, 0, StaticObstacle.ID.DistanceBoard, ref topY);
        // The hit comes from a child part, yet LastColliderName is the deployed root's name with
        // the (Clone) suffix that Instantiate adds.
        Touch(PlayerCollider(player), board.transform.Find("board"));
        Assert.True(player.IsHurtOrFallingOrDead());
        Assert.Equal("DistanceBoard(Clone)", player.LastColliderName);
        Assert.Equal(1, PlayerPrefs.GetInt("mission_CollideWithXBillBoards"));
        Assert.Contains("Rajucollision", WWisePlayer.Instance.PostedEvents);
        Assert.False(GameManager.Instance.IsGameOver);

        // Hurt plays for 1 s, HurtFall lands straight into Die, which plays for 1 s.
        Run(2.2f);
        Assert.True(GameManager.Instance.IsGameOver);
        Assert.False(player.Dog.GetComponent<MeshRenderer>().enabled);
        // 40 stored at the start plus the one coin taken; lifetime coins started at 0 and count
        // only that coin.
        Assert.Equal(41, Settings.Instance.TotalCoins);
        Assert.Equal(1, Settings.Instance.LifeTimeCoins);
        int distance = (int)GameManager.Instance.DistanceCovered;
        // Reset comes after reading the distance, so the checks below look at what survives it
        // rather than the live game.
        EngineLoop.Reset();
        Assert.Equal(41, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(submitted ? distance : bestDistance, PlayerPrefs.GetInt("totalDistance"));
        Assert.Equal(submitted, LeaderboardController.Instance.SubmittedScores.LastOrDefault() == distance && distance > 0);
    }

    [Fact]
    public void RespawnAfterDeathRunsOnBlinkingAndSavesNoCoinTwice()
    {
        Player player = Scene.Build();
        Scene.Coin(1, -3.7f);
        Run(1);
        Touch(PlayerCollider(player), Collider("Rock", "Obstacle", null).transform);
        Run(2.2f);
        Assert.True(GameManager.Instance.IsGameOver);
        // ReSpawn must undo the death: 1.1 s later IsGameOver is cleared and the dog's renderer,
        // hidden at death, is back on.
        player.ReSpawn();
        Run(1.1f);
        Assert.True(player.isRunning());
        Assert.False(GameManager.Instance.IsGameOver);
        Assert.True(player.Dog.GetComponent<MeshRenderer>().enabled);
        // Blinking after the respawn, the player is not hurt.
        Touch(PlayerCollider(player), Collider("Rock", "Obstacle", null).transform);
        Assert.True(player.isRunning());
        Run(5);
        Touch(PlayerCollider(player), Collider("Rock", "Obstacle", null).transform);
        Run(2.2f);
        // Coins start at 0 after DeleteAll; 1 after two deaths shows the coin from before the
        // first death is not added again at the second.
        Assert.Equal(1, Settings.Instance.TotalCoins);
    }

    [Fact]
    public void SpiderSneakCountsOnceAndJetPushesEnemiesAway()
    {
        Player player = Scene.Build();
        Run(0.5f);
        GameObject box = Collider("SneakBox", "SpiderSneakBox", null);
        Touch(PlayerCollider(player), box.transform);
        Assert.False(box.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("mission_Sneak3Spiders"));

        GameObject enemy = Scene.New("Spider", null, 5, -4, typeof(Animal));
        GameObject enemyCollider = Collider("body", "Enemy", enemy.transform);
        enemy.SetActive(true);
        player.SetPickUpPower(PickUp.Type.Jet);
        Touch(PlayerCollider(player), enemyCollider.transform);
        // The jet moves the enemy root, not the touched child, to x -100, instead of the contact
        // hurting the player.
        Assert.Equal(-100, enemy.transform.position.x);
        Assert.False(player.IsHurtOrFallingOrDead());
    }

    [Fact]
    public void PlayerRidesAVehiclePlatformDropsOffItAndDyingOnItHaltsIt()
    {
        Player player = Scene.Build();
        Vehichle truck = Scene.Vehicle(8, 2);
        Transform platform = truck.transform.Find("top").Find("platform");
        Input.SetMouseButton(0, true);
        Run(1);
        Input.SetMouseButton(0, false);
        // This touch goes to the player object itself, not its PlayerCollider child, as platform
        // contact is taken on the root.
        Touch(player, platform);
        Assert.True(player.isRunning());
        Assert.Equal(-2.5f, player.transform.position.y, 3);
        // 25 stay messages at 0.02 s keep the player on the platform at height -2.5 for 0.5 s.
        for (int i = 0; i < 25; i++)
        {
            player.gameObject.SendMessage("OnTriggerStay2D", platform.GetComponent<Collider2D>());
            EngineLoop.Step(0.02f);
        }
        Assert.True(player.TouchingGround());
        Assert.Equal(-2.5f, player.transform.position.y, 3);
        // Without stay messages the player leaves the platform within 0.2 s and then falls to the
        // ground at -4.2.
        Run(0.2f);
        Assert.False(player.isRunning());
        Run(2);
        Assert.Equal(-4.2f, player.transform.position.y, 3);

        Input.SetMouseButton(0, true);
        Run(0.5f);
        Input.SetMouseButton(0, false);
        Touch(player, platform);
        Touch(PlayerCollider(player), Collider("Rock", "Obstacle", null).transform);
        // 1.2 s of stay messages after the rock hit: through the hurt sequence the player stays
        // parented to the platform and the truck is halted.
        for (int i = 0; i < 60; i++)
        {
            player.gameObject.SendMessage("OnTriggerStay2D", platform.GetComponent<Collider2D>());
            EngineLoop.Step(0.02f);
        }
        Assert.Same(platform, player.transform.parent);
        Assert.Equal(0, truck.GetSpeed());
    }

    [Fact]
    public void JetTriggersBreakEnemiesVehiclesAndObstaclesAndOnlyLogMissingOnes()
    {
        Scene.Build();
        Component jet = GameManager.Instance.GetPlayerScript().AnimationObjList[(int)Player.AnimId.Jet].GetComponent<PlayerCar>();
        GameObject enemy = Scene.New("Cat", null, 5, -4, typeof(Animal));
        // The collider sits two levels under the enemy, below a bone child, yet the root carrying
        // Animal is the one switched off.
        GameObject enemyCollider = Collider("o", "Enemy", Scene.New("bone", enemy.transform).transform);
        enemy.SetActive(true);
        Vehichle truck = Scene.Vehicle(8, 2);
        float topY = 0;
        GameObject bin = StaticObstacle.DeployObstacle(10, 0, StaticObstacle.ID.Bin, ref topY);
        GameObject stray = Scene.New("Stray", null);
        // Tagged Vehicle but with no Vehichle component above it, so the jet touch leaves it
        // active.
        GameObject strayCollider = Collider("part", "Vehicle", stray.transform);
        stray.SetActive(true);

        Touch(jet, enemyCollider.transform);
        Touch(jet, truck.transform.Find("body"));
        Touch(jet, bin.transform.Find("bin"));
        Touch(jet, strayCollider.transform);
        Assert.False(enemy.activeSelf);
        Assert.False(truck.gameObject.activeSelf);
        Assert.Contains("Garbage_Hoardings_Crash", WWisePlayer.Instance.PostedEvents);
        Assert.True(stray.activeSelf);
    }
}
