// Plays the engine's part: builds in code the objects and fields that the game's scene and prefabs
// would hold (scenes are not written). Used by the example and by the tests.
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public static class Scene
{
    /// <summary>A new object at a local position; a root starts inactive, so that fields can be
    /// set before Awake, and a prefab stays inactive.</summary>
    public static GameObject New(string name, Transform parent, float x = 0, float y = 0, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
        }
        else
        {
            go.transform.parent = parent;
        }
        // Set after parenting, so x and y are relative to the parent; for a root they are world
        // coordinates.
        go.transform.localPosition = new Vector3(x, y);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>The whole game scene: camera, settings, managers, pools and the player with its
    /// dog. Returns the player.</summary>
    public static Player Build()
    {
        GameObject camera = New("Main Camera", null, 0, 0, typeof(Camera), typeof(MainCameraScript));
        // Camera.main looks for this tag, and GameManager's warning indicator and ObjectCleaner
        // reach the camera that way.
        camera.tag = "MainCamera";
        // Activated before the player exists; MainCameraScript finds the player in Start, which
        // runs after Build has returned and the first frame is stepped.
        camera.SetActive(true);
        New("Settings", null, 0, 0, typeof(Settings)).SetActive(true);
        New("WWise", null, 0, 0, typeof(WWisePlayer)).SetActive(true);
        New("Missions", null, 0, 0, typeof(MissionManager)).SetActive(true);
        New("Difficulty", null, 0, 0, typeof(DifficultyManager)).SetActive(true);
        New("Generator", null, 0, 0, typeof(StaticObstacleGenerator)).SetActive(true);
        // The popup is never activated, so AnyInGamePopUpScreenActive stays false and
        // IsMouseOnGameArea stays true.
        GameObject popup = New("PausePopUp", null);
        GameObject ui = New("InGameUI", null, 0, 0, typeof(InGameUIManager));
        ui.GetComponent<InGameUIManager>().PopUpScreens.Add(popup);
        ui.SetActive(true);

        GameObject manager = New("GameManager", null, 0, 0, typeof(GameManager));
        manager.GetComponent<GameManager>().ReviveParticleEffect = New("Feathers", null);
        // Both objects stay inactive roots; WarnUntilVisible instantiates a copy of the indicator
        // and activates the copy itself.
        manager.GetComponent<GameManager>().WarningIndicator = New("WarningIndicator", null, 0, 0, typeof(SpriteRenderer));
        manager.SetActive(true);

        GameObject pools = New("PoolManager", null, 0, 0, typeof(PoolManager));
        List<ObjectPool> list = pools.GetComponent<PoolManager>().Pools;
        list.Add(new ObjectPool { Type = ObjectPool.PoolType.FragmentSmoke, Prefab = New("Dust", null, 0, 0, typeof(TrailSmoke), typeof(SpriteRenderer)), Size = 3 });
        list.Add(new ObjectPool { Type = ObjectPool.PoolType.PowerUpFill, Prefab = PowerUpFillPrefab(), Size = 2 });
        // One pool of size 1 for every obstacle id, with its pool type taken from
        // StaticObstacle.GetPoolType.
        foreach (StaticObstacle.ID id in Enum.GetValues(typeof(StaticObstacle.ID)))
        {
            list.Add(new ObjectPool { Type = StaticObstacle.GetPoolType(id), Prefab = ObstaclePrefab(id), Size = 1 });
        }
        pools.SetActive(true);
        return BuildPlayer();
    }

    static GameObject PowerUpFillPrefab()
    {
        GameObject bar = New("PowerUpFill", null, 0, 0, typeof(PowerUpFill));
        New("PowerUpFillBar", bar.transform, 0, 0, typeof(SpriteRenderer)).transform.localScale = new Vector3(2, 1);
        New("PowerUpFillBG", bar.transform, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().bounds = new Bounds { size = new Vector3(2, 1) };
        foreach (string icon in new[] { "TwoX", "ThreeX", "Magnet", "Jet", "Car" })
        {
            bar.GetComponent<PowerUpFill>().IconObjectList.Add(New(icon, bar.transform));
        }
        return bar;
    }

    static Player BuildPlayer()
    {
        // The player's root stands at y -4.2, just above its shadows at -4.6.
        GameObject root = New("Player", null, 0, -4.2f, typeof(Player));
        Player player = root.GetComponent<Player>();
        // Enum.GetValues returns values in ascending order, so the list is filled in enum order;
        // Program relies on this when it indexes AnimationObjList with (int)Player.AnimId.
        foreach (Player.AnimId id in Enum.GetValues(typeof(Player.AnimId)))
        {
            if (id >= Player.AnimId.NumAnim) break;
            // Because && binds tighter than ||, the last term means any name starting with "Fly"
            // except Fly itself. One-shot clips last 1 s and do not loop, while the others last
            // 0.5 s and loop.
            bool oneShot = id == Player.AnimId.Hurt || id == Player.AnimId.Die || id == Player.AnimId.ReSpawn || id == Player.AnimId.TakeOff
                || id == Player.AnimId.Landing || id == Player.AnimId.SomerSault || id.ToString().StartsWith("Fly") && id != Player.AnimId.Fly;
            GameObject anim = New(id.ToString(), root.transform, 0, 0, typeof(SkeletonAnimation), typeof(MeshRenderer));
            // Each animation object is switched off on its own, so activating the root later does
            // not show it.
            anim.SetActive(false);
            SkeletonAnimation skel = anim.GetComponent<SkeletonAnimation>();
            // Die has no name set on the component and plays the skeleton's ground-crash animation.
            skel.SkeletonData = new SkeletonData(new Spine.Animation(id == Player.AnimId.Die ? "NH_fly colided on ground" : id.ToString(), oneShot ? 1f : 0.5f));
            skel.loop = !oneShot;
            GameObject bone = New("body", anim.transform, 0, 0.5f);
            CircleCollider2D circle = New("o", bone.transform, 0, 0, typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
            New("Cape", anim.transform, -0.3f, 0.5f, typeof(MeshRenderer));
            // Only the Jet object gets PlayerCar and a larger collider; Program sends the bin's
            // collider to this object.
            if (id == Player.AnimId.Jet)
            {
                anim.AddComponent<PlayerCar>();
                circle.radius = 1;
            }
            player.AnimationObjList.Add(anim);
        }
        New("FlyHeadTop", root.transform, 0, 1f);
        New("helmet", root.transform, 0, 1f);
        // Program finds this child by name and passes its collider to the pickups'
        // OnTriggerEnter2D.
        GameObject collider = New("PlayerCollider", root.transform, 0, 0.5f, typeof(CircleCollider2D), typeof(PlayerCollisionHandler));
        collider.tag = "Player";
        // The shadows are roots rather than children, so they do not follow the player's transform
        // by parenting.
        player.PlayerShadowT = New("PlayerShadow", null, 0, -4.6f).transform;
        player.JetShadowT = New("JetShadow", null, 0, -4.6f).transform;
        // The dog stays inactive until it is deployed; its shadow follows it.
        player.Dog = New("Dog", null, -1.5f, -4.4f, typeof(Dog), typeof(MeshRenderer));
        // The shadow's local -0.2 under the dog's -4.4 gives world -4.6, the same height as the
        // other shadows.
        player.dogShadow = New("DogShadow", player.Dog.transform, 0, -0.2f);
        // The root is activated last, so every field of Player is set before its Awake.
        foreach (GameObject go in new[] { player.PlayerShadowT.gameObject, player.JetShadowT.gameObject, root })
        {
            go.SetActive(true);
        }
        return player;
    }

    public static Coin Coin(float x, float y)
    {
        GameObject coin = New("Coin", null, x, y, typeof(Coin), typeof(SpriteRenderer));
        // Activation runs Coin.OnEnable, which adds the coin to the list that the player and the
        // dog scan.
        coin.SetActive(true);
        return coin.GetComponent<Coin>();
    }

    public static PickUp PickUp(PickUp.Type type, float x, float y)
    {
        // The object is named after the type, for example "PickUpJet".
        GameObject pickUp = New("PickUp" + type, null, x, y, typeof(PickUp), typeof(CircleCollider2D));
        // The type is set while the object is inactive, before the pickup wakes.
        pickUp.GetComponent<PickUp>().MyType = type;
        pickUp.SetActive(true);
        return pickUp.GetComponent<PickUp>();
    }

    /// <summary>An obstacle prefab: body part named as StaticObstacle looks it up, four
    /// fragments, and the parts that its kind uses.</summary>
    public static GameObject ObstaclePrefab(StaticObstacle.ID id)
    {
        GameObject root = New(id.ToString(), null, 0, 0, typeof(StaticObstacle), typeof(ObjectCleaner));
        StaticObstacle obstacle = root.GetComponent<StaticObstacle>();
        obstacle.MyID = id;
        // Bin, TrafficCone and Reel are Down obstacles; every other id is Up.
        obstacle.MyType = id == StaticObstacle.ID.Bin || id == StaticObstacle.ID.TrafficCone || id == StaticObstacle.ID.Reel ? StaticObstacle.Type.Down : StaticObstacle.Type.Up;
        New("minY", root.transform, 0, -1.2f);
        New("maxY", root.transform, 0, 1.5f);
        // Indexed by the numeric value of id; a null entry makes the body take the id's own name.
        string[] bodies = { "lights", "board", "crane", "beam", null, null, "bin", "reel", "cone", null };
        GameObject body = New(bodies[(int)id] ?? id.ToString(), root.transform, 0, 0, typeof(SpriteRenderer), typeof(ObstaclePart), typeof(BoxCollider2D));
        body.tag = "Obstacle";
        // The body, where there is one, is the piece that a hit moves; rocks fall, the others
        // stand until hit.
        obstacle.RB = (bodies[(int)id] == null ? root : body).AddComponent<Rigidbody2D>();
        obstacle.RB.isKinematic = id != StaticObstacle.ID.Rock;
        GameObject fragments = New("Fragments", root.transform);
        // Each of the four fragments has its own Rigidbody2D, so it can move apart from the body.
        for (int i = 0; i < 4; i++)
        {
            New("Fragment" + i, fragments.transform, 0, 0, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(ObstaclePart));
        }
        obstacle.FragmentGroupT = fragments.transform;
        switch (id)
        {
            case StaticObstacle.ID.TrafficLight:
                // The root gets a second Rigidbody2D as MainRB and its own BoxCollider2D. That
                // collider is the one Program finds with GetComponent and sends to the truck.
                root.AddComponent<TrafficLight>().MainRB = root.AddComponent<Rigidbody2D>();
                root.AddComponent<BoxCollider2D>();
                New("pole", root.transform, 0, -1f, typeof(BoxCollider2D)).tag = "Obstacle";
                break;
            case StaticObstacle.ID.DistanceBoard:
                New("board_broken", root.transform, 0, 0, typeof(SpriteRenderer));
                break;
            case StaticObstacle.ID.WreckBall:
            case StaticObstacle.ID.SlantUpBeam:
                // The body hangs by a hinge from a link under it, whose own hinge breaks.
                root.AddComponent<HangingBeam>();
                // Both hanging kinds share the hinge setup; only SlantUpBeam also gets a
                // WoodPlank. HangingBeam.OnEnable re-enables the hinge of the piece it recorded as
                // broken.
                if (id == StaticObstacle.ID.SlantUpBeam) body.AddComponent<WoodPlank>();
                GameObject link = New("link", body.transform, 0, 1f, typeof(Rigidbody2D), typeof(HingeJoint2D));
                body.AddComponent<HingeJoint2D>().connectedBody = link.GetComponent<Rigidbody2D>();
                break;
        }
        return root;
    }

    /// <summary>The age selector: a list panel under Center, labels made from a template.</summary>
    public static ListAdapter AgeSelector()
    {
        GameObject selector = New("AgeSelector", null);
        New("Center", selector.transform, 0, 0, typeof(RectTransform));
        GameObject panel = New("Panel", selector.transform, 0, 0, typeof(RectTransform), typeof(ListAdapter));
        // The label template is a separate root that is never activated here.
        GameObject label = New("Label", null, 0, 0, typeof(RectTransform), typeof(UnityEngine.UI.Text));
        ListAdapter list = panel.GetComponent<ListAdapter>();
        list.singleObject = label;
        list.AgeSelector = selector;
        list.Center = selector.transform.Find("Center").GetComponent<RectTransform>();
        list.Panel = panel.GetComponent<RectTransform>();
        // Activated only after singleObject, AgeSelector, Center and Panel are all set.
        selector.SetActive(true);
        return list;
    }

    /// <summary>A vehicle driving left: a body, a walk platform two levels down, and tyres.</summary>
    public static Vehichle Vehicle(float x, float speed)
    {
        GameObject root = New("Truck", null, x, -3.5f, typeof(Vehichle));
        // Speed is set before activation, so it is in place before the vehicle wakes.
        root.GetComponent<Vehichle>().Speed = speed;
        New("body", root.transform, 0, 0, typeof(BoxCollider2D)).tag = "Vehicle";
        GameObject top = New("top", root.transform, 0, 1f);
        // The tag string is matched exactly as written here.
        New("platform", top.transform, 0, 0, typeof(BoxCollider2D)).tag = "VehicleWalkPlatorm";
        GameObject wheels = New("wheels", root.transform, 0, -0.5f);
        // The two tyres sit 1 unit either side of the root, 0.5 below it.
        New("tyre", wheels.transform, -1f, 0, typeof(Tyre));
        New("tyre", wheels.transform, 1f, 0, typeof(Tyre));
        root.SetActive(true);
        return root.GetComponent<Vehichle>();
    }
}
