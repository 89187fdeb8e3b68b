/*
 * Runs a pooled obstacle through reuse cycles and breaks it when hit. Awake caches the body
 * transform chosen by MyID, plus each fragment child of FragmentGroupT with its rest pose.
 * OnEnable measures height offsets from the minY/maxY markers and reads the camera's vertical
 * bounds. DeployObstacle takes an inactive pooled instance by ID and calls Deploy, which places
 * the obstacle, resets body, physics and fragments by kind, and starts auto-cleaning. HandleJetHit
 * then reacts only once per deployment: it plays a crash sound, knocks over, swaps or detaches
 * parts, and sprays the fragments in a fan.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaticObstacle : MonoBehaviour
{
    /// <summary>
    /// Snapshot of one fragment child's components and rest local position, taken in Awake so
    /// Deploy can restore the fragment after a hit has scattered it.
    /// </summary>
    private struct FragmentData
    {
        public Transform T;
        public GameObject Obj;
        public Rigidbody2D RB;
        public Vector3 LocalPos;
        public ObstaclePart PartScript;
        public FragmentData(Transform t)
        {
            T = t;
            Obj = t.gameObject;
            RB = t.GetComponent<Rigidbody2D>();
            LocalPos = t.localPosition;
            PartScript = t.GetComponent<ObstaclePart>();
        }
    };
    public enum ID
    {
        TrafficLight = 0,
        DistanceBoard,
        WreckBall,
        SlantUpBeam,
        SlantDownWood,
        IronBall,
        Bin,
        Reel,
        TrafficCone,
        Rock
    };

    public enum Type
    {
        Up = 0,
        Down,
        Full,
        None
    }
    /// <summary>
    /// A negative MinH means the heights are not measured yet. If there is no minY child, MinH
    /// stays -1 and OnEnable repeats the lookup on every enable.
    /// </summary>
    float MinH = -1.0f;
    float MaxH;
    float ScreenTopY;
    float ScreenBottomY;
    public Type MyType = Type.None;
    public ID MyID;
    Transform BodyT;
    Vector3 BodyLocalPos;
    Quaternion BodyLocalRotation;
    public Rigidbody2D RB;
    SpriteRenderer BodySR;
    public Transform FragmentGroupT;
    /// <summary>
    /// Set by the first HandleJetHit and cleared by Deploy, so later hits on the same deployment
    /// are ignored.
    /// </summary>
    bool IsDestructed = false;
    List<FragmentData> FragmentDataList = new List<FragmentData>();
    // Use this for initialization
    void Awake()
    {
        // IDs with no case here (IronBall, SlantDownWood, Rock) leave BodyT null.
        switch (MyID)
        {
            case ID.Bin:
                BodyT = transform.Find("bin");
                break;
            case ID.TrafficCone:
                BodyT = transform.Find("cone");
                break;
            case ID.SlantUpBeam:
                BodyT = transform.Find("beam");
                break;
            case ID.WreckBall:
                BodyT = transform.Find("crane");
                break;
            case ID.TrafficLight:
                BodyT = transform.Find("lights");
                break;
            case ID.DistanceBoard:
                BodyT = transform.Find("board");
                break;
            case ID.Reel:
                BodyT = transform.Find("reel");
                break;
        }
        // The body's rest pose is recorded here so Deploy can put a knocked or swung body back
        // where it started.
        if(BodyT)
        {
            BodySR = BodyT.GetComponent<SpriteRenderer>();
            BodyLocalPos = BodyT.localPosition;
            BodyLocalRotation = BodyT.localRotation;
        }
        // Only direct children are enumerated, and their order here sets the order of fan angles
        // in HandleJetHit.
        if (FragmentGroupT != null)
        {
            foreach (Transform t in FragmentGroupT)
            {
                FragmentDataList.Add(new FragmentData(t));
            }
        }
    }

    /// <summary>
    /// Maps each obstacle ID to its pool. Rock maps to a pool type without the SO_ prefix, and any
    /// other value gives None.
    /// </summary>
    public static ObjectPool.PoolType GetPoolType(ID id)
    {
        switch (id)
        {
            case ID.TrafficLight:
                return ObjectPool.PoolType.SO_TrafficLight;
            case ID.DistanceBoard:
                return ObjectPool.PoolType.SO_DistanceBoard;
            case ID.WreckBall:
                return ObjectPool.PoolType.SO_WreckBall;
            case ID.IronBall:
                return ObjectPool.PoolType.SO_IronBall;
            case ID.SlantUpBeam:
                return ObjectPool.PoolType.SO_SlantUpBeam;
            case ID.SlantDownWood:
                return ObjectPool.PoolType.SO_SlantDownWood;
            case ID.Bin:
                return ObjectPool.PoolType.SO_Bin;
            case ID.Reel:
                return ObjectPool.PoolType.SO_Reel;
            case ID.TrafficCone:
                return ObjectPool.PoolType.SO_TrafficCone;
            case ID.Rock:
                return ObjectPool.PoolType.Rock;
            default:
                return ObjectPool.PoolType.None;
        }
    }

    void OnEnable()
    {
        // Offsets use world positions at the first enable. For example, minY at y=-2 with the
        // obstacle at y=1 gives MinH=3.
        if (MinH < 0.0f)
        {
            Transform minY = transform.Find("minY");
            Transform maxY = transform.Find("maxY");
            if (minY)
            {
                MinH = Mathf.Abs(minY.position.y - transform.position.y);
            }
            if (maxY)
            {
                MaxH = Mathf.Abs(maxY.position.y - transform.position.y);
            }
            // Camera.main must exist and carry MainCameraScript when an obstacle is first enabled.
            MainCameraScript mainCam = Camera.main.GetComponent<MainCameraScript>();
            ScreenTopY = mainCam.MaxY;
            ScreenBottomY = mainCam.MinY;
        }
    }

    /// <summary>
    /// When a pooled instance is disabled, this halts its motion and stops the wrecking ball's
    /// dangling loop that Deploy started.
    /// </summary>
    void OnDisable()
    {
        if(RB)
        {
            RB.velocity = Vector2.zero;
        }
        if (MyID == ID.WreckBall && WWisePlayer.Instance)
        {
            WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_pulleydanglin");
        }
    }

    public float MinHeight()
    {
        return MinH;
    }
    public float MaxHeight()
    {
        return MaxH;
    }

    /// <summary>
    /// Places and resets the obstacle for reuse. Through topY it reports the y a Down obstacle
    /// occupies, and 9999 for every other type.
    /// </summary>
    public void Deploy(float x, float y, ref float topY)
    {
        // Down obstacles ignore the given y and sit MinH plus 0.3 above the screen bottom. For
        // example, bottom -5 and MinH 1.2 give y=-3.5.
        if (MyType == Type.Down)
        {
            y = ScreenBottomY + MinH + 0.3f;
        }
        transform.position = new Vector3(x, y);
        switch (MyID)
        {
            case ID.SlantUpBeam:
                BodyT.localPosition = BodyLocalPos;
                BodyT.localRotation = BodyLocalRotation;
                if (RB)
                {
                    RB.velocity = Vector2.zero;
                    RB.angularVelocity = 0.0f;
                }
                // Debris starts falling only once the covered distance reaches the difficulty
                // start setting.
                if (GameManager.Instance.DistanceCovered >= Settings.Instance.difficultyStart)
                {
                    StartCoroutine(StaticObstacleGenerator.Instance.StartDebrisFall(this));
                }
                BodyT.GetComponent<WoodPlank>().RefreshHingeJoints();
                break;
            case ID.WreckBall:
                // The crane body starts offset by (1,1) from its recorded rest position, so it is
                // not at rest when deployed.
                BodyT.localPosition = BodyLocalPos + new Vector3(1, 1);
                BodyT.localRotation = BodyLocalRotation;
                RB.velocity = Vector2.zero;
                WWisePlayer.Instance.PostSoundEvent(this, "Loop_pulleydanglin");
                break;
            case ID.TrafficLight:
            case ID.Bin:
            case ID.TrafficCone:
                BodyT.localPosition = BodyLocalPos;
                BodyT.localRotation = BodyLocalRotation;
                if (RB)
                {
                    // These bodies stay kinematic until hit. HandleJetHit makes them dynamic
                    // before applying impulses.
                    RB.isKinematic = true;
                    RB.velocity = Vector2.zero;
                }
                break;
            case ID.DistanceBoard:
                // Shows the intact board and hides the broken one, undoing a previous hit.
                BodyT.gameObject.SetActive(true);
                transform.Find("board_broken").gameObject.SetActive(false);
                break;
            case ID.Reel:
                BodySR.enabled = true;
                break;
        }
        if (MyType == Type.Down)
        {
            topY = y;
        }
        else
        {
            topY = 9999.0f;
        }
        // Fragments are hidden and returned to their recorded position, zero rotation and zero
        // velocity. HandleJetHit reactivates them.
        foreach (FragmentData fd in FragmentDataList)
        {
            fd.Obj.SetActive(false);
            fd.T.localPosition = fd.LocalPos;
            fd.T.localRotation = Quaternion.Euler(Vector3.zero);
            fd.RB.velocity = Vector2.zero;
        }
        IsDestructed = false;
        GetComponent<ObjectCleaner>().InitiateAutoClean();
    }

    /// <summary>
    /// Deploys an inactive instance from the pool for id's type and returns it; topY is filled by
    /// Deploy.
    /// </summary>
    public static GameObject DeployObstacle(float x, float y, ID id, ref float topY)
    {
        GameObject obj = PoolManager.Instance.FindInActiveObjectOfType(GetPoolType(id));
        obj.GetComponent<StaticObstacle>().Deploy(x, y, ref topY);
        if (id != ID.Rock)
        {
            // The indicator receives the obstacle's y, its transform, and whether it is an Up
            // type.
            GameManager.Instance.ShowWarningIndicator(obj.transform.position.y, obj.transform, obj.GetComponent<StaticObstacle>().MyType == Type.Up, true);
        }
        return obj;
    }

    /// <summary>
    /// obj is the part that was hit. For TrafficLight its name picks which body is pushed; for
    /// WreckBall and SlantUpBeam its hinge joint decides what breaks loose.
    /// </summary>
    public void HandleJetHit(GameObject obj)
    {
        if (IsDestructed)
        {
            return;
        }
        IsDestructed = true;
        // This switch only plays the crash sound, and the next one applies the physical reaction.
        // IronBall, SlantDownWood and Rock get no sound.
        switch (MyID)
        {
            case ID.TrafficLight:
            case ID.DistanceBoard:
            case ID.Bin:
                WWisePlayer.Instance.PostSoundEvent(this, "Garbage_Hoardings_Crash");
                break;
            case ID.TrafficCone:
                WWisePlayer.Instance.PostSoundEvent(this, "PlasticoneCrash");
                break;
            case ID.WreckBall:
                WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_pulleydanglin");
                WWisePlayer.Instance.PostSoundEvent(this, "PulleyCrash");
                break;
            case ID.Reel:
                WWisePlayer.Instance.PostSoundEvent(this, "BarrelCrash");
                break;
            case ID.SlantUpBeam:
                WWisePlayer.Instance.PostSoundEvent(this, "PulleyCrash");
                break;
        }
        switch (MyID)
        {
            case ID.Bin:
            case ID.TrafficCone:
                if (RB)
                {
                    RB.isKinematic = false;
                    // An impulse of 30 along (1, 0.25..0.5), that is (30, 7.5..15), knocks the
                    // body forward and up, with a spin impulse of 5.
                    RB.AddForce(30.0f * new Vector2(1.0f, Random.Range(0.25f, 0.5f)), ForceMode2D.Impulse);
                    RB.AddTorque(5.0f, ForceMode2D.Impulse);
                }
                StartCoroutine(CleanAfter(2.0f));
                break;
            case ID.TrafficLight:
                // Hitting the "lights" part pushes this RB. Any other part pushes the TrafficLight
                // component's MainRB.
                if (obj.name == "lights")
                {
                    if (RB)
                    {
                        RB.isKinematic = false;
                        RB.AddForce(30.0f * new Vector2(1.0f, Random.Range(0.0f, 0.1f)), ForceMode2D.Impulse);
                        RB.AddTorque(5.0f, ForceMode2D.Impulse);
                    }
                }
                else
                {
                    Rigidbody2D MainRB = GetComponent<TrafficLight>().MainRB;
                    if (MainRB)
                    {
                        MainRB.isKinematic = false;
                        MainRB.AddForce(30.0f * new Vector2(1.0f, Random.Range(0.0f, 0.1f)), ForceMode2D.Impulse);
                        MainRB.AddTorque(5.0f, ForceMode2D.Impulse);
                    }
                }
                StartCoroutine(CleanAfter(2.0f));
                break;
            case ID.WreckBall:
            case ID.SlantUpBeam:
                if (obj)
                {
                    // Disables the hinge on the body that the hit part is connected to, and
                    // records that body as BrokenObject on the parent HangingBeam.
                    HingeJoint2D joint = obj.GetComponent<HingeJoint2D>();
                    if (joint && joint.connectedBody)
                    {
                        if (joint.connectedBody.GetComponent<HingeJoint2D>())
                        {
                            joint.connectedBody.GetComponent<HingeJoint2D>().enabled = false;
                        }
                    }
                    if (obj.transform.parent && joint && joint.connectedBody)
                    {
                        obj.transform.parent.GetComponent<HangingBeam>().BrokenObject = joint.connectedBody.gameObject;
                    }
                    // SlantUpBeam always gets a large down-right impulse. WreckBall gets a smaller
                    // one only when the crane itself was hit.
                    if (MyID == ID.SlantUpBeam)
                    {
                        RB.AddForce(new Vector2(1000.0f, -1000.0f), ForceMode2D.Impulse);
                    }
                    else
                    {
                        if (obj.name == "crane")
                        {
                            RB.AddForce(new Vector2(200.0f, -200.0f), ForceMode2D.Impulse);
                        }
                    }
                }
                break;
            case ID.DistanceBoard:
                BodyT.gameObject.SetActive(false);
                transform.Find("board_broken").gameObject.SetActive(true);
                break;
            case ID.Reel:
                BodySR.enabled = false;
                break;
            // SlantDownWood, IronBall and Rock land here and are cleaned at once.
            default:
                GetComponent<ObjectCleaner>().Clean();
                break;
        }
        // IDs with no body transform skip this step, as do bodies without an ObstaclePart.
        ObstaclePart part = BodyT ? BodyT.GetComponent<ObstaclePart>() : null;
        if (part)
        {
            part.Deploy(5.0f);
        }

        // Fragments fan out between these angles in radians: from -10° to 80° for Reel, and from
        // -45° to 45° for the rest.
        float startAngle, endAngle;
        if (MyID == ID.Reel)
        {
            startAngle = -Mathf.PI / 18.0f;
            endAngle = 4.0f * Mathf.PI / 9.0f;
        }
        else
        {
            startAngle = -Mathf.PI / 4;
            endAngle = Mathf.PI / 4;
        }
        // The step splits the arc evenly. For example, 4 fragments over 90° start at -45, -22.5, 0
        // and 22.5 degrees. With no fragments the step is infinite, but the loop never runs.
        float angleStep = (endAngle - startAngle) / FragmentDataList.Count;
        float fX, fY;
        float angle = startAngle;
        foreach (FragmentData fd in FragmentDataList)
        {
            fX = Mathf.Cos(angle);
            fY = Mathf.Sin(angle);
            angle += angleStep;
            if (!fd.Obj.activeSelf)
            {
                fd.Obj.SetActive(true);
            }
            // Each fragment gets a random impulse of 10 to 30 along its direction and a spin of 1
            // to 4, and its ObstaclePart is then deployed with 1.0.
            fd.RB.AddForce(Random.Range(10.0f, 30.0f) * new Vector2(fX, fY), ForceMode2D.Impulse);
            fd.RB.AddTorque(Random.Range(1.0f, 4.0f), ForceMode2D.Impulse);
            fd.PartScript.Deploy(1.0f);
        }
    }

    /// <summary>
    /// Waits delay seconds of scaled time, then hands the object to ObjectCleaner. HandleJetHit
    /// uses this for the 2-second cleanup.
    /// </summary>
    IEnumerator CleanAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<ObjectCleaner>().Clean();
    }
}
