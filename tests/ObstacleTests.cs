/*
 * Deploys each kind of static obstacle from its pool, breaks them with direct HandleJetHit calls
 * or jet trigger touches, and checks fragment directions, sounds counted in WWisePlayer's posted
 * events, cleanup after frames run, and that redeploying a pooled object undoes the break. Further
 * tests cover the traffic light's hold on vehicles and the movement and colouring of vehicles, a
 * bike and a wreck.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObstacleTests : Frames
{
    /// <summary>
    /// Counts repeats, so a test can tell one crash sound from two.
    /// </summary>
    static int Count(string sound)
    {
        return WWisePlayer.Instance.PostedEvents.Count(e => e == sound);
    }

    /// <summary>
    /// Gives each fragment's velocity direction in degrees via atan2, in child order under
    /// Fragments; callers round to absorb float noise.
    /// </summary>
    static float[] FragmentAngles(GameObject obstacle)
    {
        return obstacle.transform.Find("Fragments").Cast<Transform>()
            .Select(f => f.GetComponent<Rigidbody2D>().velocity)
            .Select(v => (float)System.Math.Atan2(v.y, v.x) * 180 / Mathf.PI).ToArray();
    }

    [Fact]
    public void EachKindDeploysFromItsPoolPinnedAndWarnedExceptRocks()
    {
        Scene.Build();
        EngineLoop.Step(0.02f);
        Transform camera = Camera.main.transform;
        foreach (StaticObstacle.ID id in System.Enum.GetValues(typeof(StaticObstacle.ID)))
        {
            float topY = 0;
            // Taken fresh before each deploy, so each kind is checked for adding exactly one
            // warning under the camera, or none for Rock.
            int warnings = camera.Cast<Transform>().Count();
            GameObject obj = StaticObstacle.DeployObstacle(20, 1, id, ref topY);
            StaticObstacle obstacle = obj.GetComponent<StaticObstacle>();
            // Single needs exactly one pool of the kind's pool type, and Same shows the deploy
            // hands back that pool's first object itself.
            Assert.Same(PoolManager.Instance.Pools.Single(p => p.Type == StaticObstacle.GetPoolType(id)).Objects[0], obj);
            Assert.True(obj.activeSelf);
            bool down = obstacle.MyType == StaticObstacle.Type.Down;
            // Down ones: the screen bottom -5 plus the 1.2 below the origin plus 0.3.
            Assert.Equal(down ? -3.5f : 1, obj.transform.position.y, 3);
            // The ref value passed in is replaced either way: -3.5, the same as the obstacle's y,
            // for down kinds and 9999 for the rest.
            Assert.Equal(down ? -3.5f : 9999, topY, 3);
            Assert.Equal(id == StaticObstacle.ID.Rock ? warnings : warnings + 1, camera.Cast<Transform>().Count());
        }
        Run(4);
        Assert.DoesNotContain(camera.Cast<Transform>(), t => t.gameObject.activeSelf);
    }

    [Fact]
    public void HitBreaksOnceSpreadsFragmentsHidesThemAndCleansThenRedeployResets()
    {
        Scene.Build();
        EngineLoop.Step(0.02f);
        float topY = 0;
        GameObject bin = StaticObstacle.DeployObstacle(10, 0, StaticObstacle.ID.Bin, ref topY);
        StaticObstacle obstacle = bin.GetComponent<StaticObstacle>();
        obstacle.HandleJetHit(bin.transform.Find("bin").gameObject);
        obstacle.HandleJetHit(bin.transform.Find("bin").gameObject);
        Assert.Equal(1, Count("Garbage_Hoardings_Crash"));
        // The break frees the body from kinematic control and throws it forward at 30 on x.
        Assert.False(obstacle.RB.isKinematic);
        Assert.Equal(30, obstacle.RB.velocity.x, 3);
        // Four fragments over -45 to 45 degrees, a quarter of the span apart.
        Assert.Equal(new[] { -45f, -22.5f, 0f, 22.5f }, FragmentAngles(bin).Select(a => (float)System.Math.Round(a, 2)));
        Transform fragment = bin.transform.Find("Fragments").Find("Fragment0");
        Assert.True(fragment.gameObject.activeSelf);
        // At 1.1 s the fragments are hidden while the bin is still active; by 2.1 s the whole bin
        // is switched off.
        Run(1.1f);
        Assert.False(fragment.GetComponent<SpriteRenderer>().enabled);
        Run(1);
        Assert.False(bin.activeSelf);

        // The pool hands back the same bin, and each check after this looks at something the break
        // changed: rotations, fragment state and velocity, the kinematic body and the crash sound
        // playing again.
        Assert.Same(bin, StaticObstacle.DeployObstacle(10, 0, StaticObstacle.ID.Bin, ref topY));
        Assert.Equal(0, bin.transform.localRotation.eulerAngles.z);
        Assert.Equal(0, bin.transform.Find("bin").localRotation.eulerAngles.z);
        Assert.False(fragment.gameObject.activeSelf);
        Assert.Equal(Vector2.zero.sqrMagnitude, fragment.GetComponent<Rigidbody2D>().velocity.sqrMagnitude);
        Assert.True(obstacle.RB.isKinematic);
        obstacle.HandleJetHit(bin.transform.Find("bin").gameObject);
        Assert.Equal(2, Count("Garbage_Hoardings_Crash"));
    }

    [Fact]
    public void BodilessKindsBreakWithoutThrowingAndReelSpreadsUpward()
    {
        Scene.Build();
        EngineLoop.Step(0.02f);
        // For these kinds the hit switches the whole object off at once, yet the fragments still
        // start from -45 degrees.
        foreach (StaticObstacle.ID id in new[] { StaticObstacle.ID.Rock, StaticObstacle.ID.IronBall, StaticObstacle.ID.SlantDownWood })
        {
            float topY = 0;
            GameObject obj = StaticObstacle.DeployObstacle(10, 0, id, ref topY);
            obj.GetComponent<StaticObstacle>().HandleJetHit(obj.transform.Find(id.ToString()).gameObject);
            Assert.False(obj.activeSelf);
            Assert.Equal(-45f, FragmentAngles(obj)[0], 2);
        }
        float y = 0;
        GameObject reel = StaticObstacle.DeployObstacle(10, 0, StaticObstacle.ID.Reel, ref y);
        reel.GetComponent<StaticObstacle>().HandleJetHit(reel.transform.Find("reel").gameObject);
        Assert.False(reel.transform.Find("reel").GetComponent<SpriteRenderer>().enabled);
        // The reel's spread starts at -10 instead of -45 with the same 22.5-degree step: -10,
        // 12.5, 35, 57.5, mostly upward.
        Assert.Equal(new[] { -10f, 12.5f, 35f, 57.5f }, FragmentAngles(reel).Select(a => (float)System.Math.Round(a, 2)));
    }

    [Fact]
    public void BeamDropsDebrisPastTheDifficultyStartAndHangingKindsBreakAtTheirHingeUntilReused()
    {
        Component jet = Scene.Build().AnimationObjList[(int)Player.AnimId.Jet].GetComponent<PlayerCar>();
        EngineLoop.Step(0.02f);
        // Distance 300 is set before deploying; 1.1 s later the first Rock-pool object is active,
        // below y 5 and falling.
        GameManager.Instance.DistanceCovered = 300;
        float topY = 0;
        GameObject beam = StaticObstacle.DeployObstacle(10, 0, StaticObstacle.ID.SlantUpBeam, ref topY);
        Run(1.1f);
        GameObject rock = PoolManager.Instance.Pools.Single(p => p.Type == ObjectPool.PoolType.Rock).Objects[0];
        Assert.True(rock.activeSelf);
        Assert.True(rock.transform.position.y < 5 && rock.GetComponent<Rigidbody2D>().velocity.y < 0);

        foreach (StaticObstacle.ID id in new[] { StaticObstacle.ID.SlantUpBeam, StaticObstacle.ID.WreckBall })
        {
            GameObject obj = StaticObstacle.DeployObstacle(10, 0, id, ref topY);
            StaticObstacle obstacle = obj.GetComponent<StaticObstacle>();
            // The link child of the body holds the hinge; the jet touch on the body disables it,
            // records it as BrokenObject and throws the body at 200 or more on x.
            Transform link = obstacle.RB.transform.Find("link");
            int crashes = Count("PulleyCrash");
            Touch(jet, obstacle.RB);
            Assert.False(link.GetComponent<HingeJoint2D>().enabled);
            Assert.Same(link.gameObject, obj.GetComponent<HangingBeam>().BrokenObject);
            Assert.True(obstacle.RB.velocity.x >= 200 && obj.transform.Find("Fragments").Find("Fragment0").gameObject.activeSelf);
            Assert.Equal(crashes + 1, Count("PulleyCrash"));
            // Clean followed by a new deploy of the same kind leaves this link's hinge enabled
            // again.
            obj.GetComponent<ObjectCleaner>().Clean();
            StaticObstacle.DeployObstacle(10, 0, id, ref topY);
            Assert.True(link.GetComponent<HingeJoint2D>().enabled);
        }

        // A part with no hinge breaks nothing but still throws the fragments.
        GameObject ball = StaticObstacle.DeployObstacle(10, 0, StaticObstacle.ID.WreckBall, ref topY);
        Touch(jet, Collider("hook", "Obstacle", ball.transform).transform);
        Assert.True(ball.GetComponent<StaticObstacle>().RB.transform.Find("link").GetComponent<HingeJoint2D>().enabled);
        Assert.True(ball.transform.Find("Fragments").Find("Fragment0").gameObject.activeSelf);
    }

    [Fact]
    public void TrafficLightCyclesAndHoldsOneVehicleUntilItRuns()
    {
        Scene.Build();
        EngineLoop.Step(0.02f);
        float topY = 0;
        TrafficLight light = StaticObstacle.DeployObstacle(40, 0, StaticObstacle.ID.TrafficLight, ref topY).GetComponent<TrafficLight>();
        Vehichle first = Scene.Vehicle(42, 2), second = Scene.Vehicle(44, 2);
        light.SetState(TrafficLight.State.Stopped);
        Assert.True(light.IsStopped());
        // The light holds a single vehicle: the first to touch is stopped and the second keeps its
        // speed of 2.
        Touch(first, light);
        Touch(second, light);
        Assert.Equal(0, first.GetSpeed());
        Assert.Equal(2, second.GetSpeed());
        // Each 3.1 s wait crosses one stage: the light leaves Stopped while the vehicle stays
        // held, then the vehicle gets its speed back and the light forgets it, then the light
        // stops again.
        Run(3.1f);
        Assert.False(light.IsStopped());
        Assert.Equal(0, first.GetSpeed());
        Run(3.1f);
        Assert.Equal(2, first.GetSpeed());
        Assert.False(light.IsRegistered());
        Run(3.1f);
        Assert.True(light.IsStopped());
    }

    [Fact]
    public void TyresTurnWithSpeedBikeRidesLeftAndWrecksTakeAListedColour()
    {
        // Runs without Scene.Build, since the vehicles, bike and wreck need no player.
        Vehichle truck = Scene.Vehicle(0, 2);
        Transform tyre = truck.transform.Find("wheels").Find("tyre");
        GameObject bike = Scene.New("Bike", null, 0, 0, typeof(Bike), typeof(Rigidbody2D));
        bike.SetActive(true);
        GameObject wreck = Scene.New("Wreck", null);
        GameObject paint = Scene.New("wreck", wreck.transform, 0, 0, typeof(SpriteRenderer), typeof(ColorSetter));
        Scene.New("base_wreck", wreck.transform, 0, 0, typeof(SpriteRenderer));
        Color[] colours = { new Color(1, 0, 0), new Color(0, 0, 1) };
        paint.GetComponent<ColorSetter>().ColorList.AddRange(colours);
        wreck.SetActive(true);
        Run(1);
        // 2 units a second for 1 s, plus the turn made when the tyre was enabled.
        Assert.InRange(tyre.localRotation.eulerAngles.z, 119.9f, 122.5f);
        // From x 0 in 1 s the bike moves 9 units left and the truck 2, its speed.
        Assert.Equal(-9, bike.transform.position.x, 2);
        Assert.Equal(-2, truck.transform.position.x, 2);
        Color colour = paint.GetComponent<SpriteRenderer>().color;
        // The wreck's colour is one of the two listed, and its base_wreck sibling is given the
        // same one.
        Assert.Contains(colour, colours);
        Assert.Equal(colour, wreck.transform.Find("base_wreck").GetComponent<SpriteRenderer>().color);
    }
}
