/*
 * Drives the player character of a side-scrolling runner. A per-frame coroutine reads mouse button
 * 0 and switches between run, fly and fall states. It integrates a simple vertical velocity from
 * thrust, gravity and air drag, moves the transform, and collects pooled coins with
 * circle-distance tests. Each animation request shows one Spine skeleton object from
 * AnimationObjList by AnimId index, and that object's circles, cached in Start, are the ones
 * tested against coins. Spine completion callbacks advance the hurt, death and respawn sequences,
 * while timed coroutines switch power-ups on and off and swap shadows, loop sounds and the dog
 * companion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Run, Fly and Fall are the controllable states. Hurt, HurtFall and Die form the knockout
	/// sequence. ReSpawn waits for its clip to complete before returning to Run.
	/// </summary>
	public enum PlayerState
	{
		Idle,
		Run,
		Fly,
		Fall,
		Hurt,
		HurtFall,
		Die,
		ReSpawn

	}
	/// <summary>
	/// A circle taken from a child named "o" of an animation object. OrgT supplies its live world
	/// position, and Rad is its radius already scaled to world units in Start.
	/// </summary>
	public struct ColliderCircleInfo
	{
		public Transform OrgT;
		public float Rad;

		public ColliderCircleInfo(Transform t, float r)
		{
			OrgT = t;
			Rad = r;
		}
	}
	/// <summary>
	/// Each value up to HeadStart is an index into AnimationObjList and CircleCollInfoList, so the
	/// inspector list order must match this enum. None means no animation and also serves as
	/// NumAnim, the count of real animations.
	/// </summary>
	public enum AnimId
	{
		Run				= 0,
		Fly,
		FlyExcited,
		FlyLookingAtDog,
		FlyWaving,
		TakeOff,
		Landing,
		SomerSault,
		Jet,
		Hurt,
		HurtFall,
		Die,
		Car,
		ReSpawn,
		HeadStart,
		None,
		NumAnim			= None
	}
	/// <summary>
	/// One list of coin-pickup circles per AnimId, filled in Start. ExecuteState only tests the
	/// list at ActiveObjectId.
	/// </summary>
	private List<List<ColliderCircleInfo>> CircleCollInfoList = new List<List<ColliderCircleInfo>>();
	private List<string> SkelAnimNameList = new List<string>();
	private PlayerState State;
	private bool IsGrounded;
	private Transform MyTransform;
	/// <summary>
	/// Speeds are steps per 0.02 s that are later divided by 0.02 and multiplied by deltaTime. For
	/// example, 0.216 means 10.8 units per second. LoadValuesFromPreferences replaces this initial
	/// value.
	/// </summary>
	private float MaxXSpeed = 0.2f;
	private float StartXSpeed;
	private float UpThrust; // N
	private float AirResistance; // Ns/m = kg/s
	/// <summary>
	/// Seconds of play over which Controller lerps xVel from StartXSpeed to MaxXSpeed. The
	/// preference value, 120 by default, replaces it in Start.
	/// </summary>
	private float TimeToReachMaxSpeed = 30f; // 30s
	private float Gravity; // m/(s*s)
	/// <summary>
	/// The screen's floor height, kept so ExitPlatform can restore BaseY after a platform has
	/// raised it.
	/// </summary>
	private float ScreenBaseY;
	/// <summary>
	/// Highest y the transform may reach, computed in Start from the camera limit.
	/// </summary>
	private float MaxY;
	/// <summary>
	/// ExecuteState only reads Accel.y. Fly sets it to UpThrust minus Gravity, and Fall and
	/// HurtFall set it to minus Gravity.
	/// </summary>
	public Vector3 Accel = new Vector3(0.1f,0);
	private Vector3 Velocity = Vector3.zero;
	/// <summary>
	/// Current floor y. A vehicle platform replaces it while the player stands there.
	/// </summary>
	private float BaseY = -4.2f;
	[HideInInspector]
	public bool IsJetPowerOn;
	public bool IsCarPowerOn;
	public bool IsHeadStartOn;
	private bool IsHelmetOn;
	private float PickUpTimer;
	public GameObject Dog;
	private Dog DogScript;
	private bool IsSpriteBlinkOn;
	public MeshRenderer PlayerSpriteRenderer;
	public MeshRenderer CapeSpriteRenderer;

	public Transform PlayerShadowT;
	public Transform JetShadowT;
	private Transform ShadowT;
	public GameObject dogShadow;
	/// <summary>
	/// Set by HandleCollision to the hit collider's name, or to its parent's name or "Rock" for
	/// grouped colliders.
	/// </summary>
	public string LastColliderName = string.Empty;

	public List<GameObject> AnimationObjList = new List<GameObject>();
	/// <summary>
	/// Starts at None, so the first SetAnimation call has no previous object to hide.
	/// </summary>
	private AnimId CurrAnimId = AnimId.None;
	/// <summary>
	/// Index of the last animation object that existed when shown. It selects the circle list used
	/// for coin pickup.
	/// </summary>
	private int ActiveObjectId = 0;

	/// <summary>
	/// Shared list of coin transforms taken from Coin in Start and scanned every moving frame.
	/// </summary>
	private static List<Transform> CoinCacheForPlayerColisionCheck;
	private float PlayerScale;
	[HideInInspector]
	public bool IsDeathDisabled;
	private GameManager MyGameManager;

	[HideInInspector]
	public bool FlyPaused;

	[HideInInspector]
	public bool CountFlyTime = true;
	[HideInInspector]
	public float FlyTime = 0;

	private bool IsPlayerGhost;

	public Material DefaultDressMat;
	public Material SpecialDressMat;

	public bool IsMoving
	{
		get
		{
			return State == PlayerState.Fly || State == PlayerState.Fall || State == PlayerState.Run;
		}
		
	}

	public float Speed
	{
		get
		{
			return Velocity.x;
		}
	}

	/// <summary>
	/// Speed in units per second. Steps are per 0.02 s, so dividing by 0.02 converts them to
	/// seconds. Head start reports six times MaxXSpeed, and jet or car twice, matching what
	/// Controller applies. With MaxXSpeed 0.216, head start reports 64.8.
	/// </summary>
	public float AbsSpeed
	{
		get
		{
			if (IsHeadStartOn)
			{
				return MaxXSpeed / 0.02f * 6; 
			}
			if (IsJetPowerOn || IsCarPowerOn)
			{
				return MaxXSpeed / 0.02f * 2;
			}
			return xVel / 0.02f;
		}
	}
	/// <summary>
	/// The vehicle platform the player stands on, or null on the ground. While it is set, landing
	/// on another platform is refused.
	/// </summary>
	private Transform TopWalkObjectT = null;
	private bool IsDogEnabled;
	/// <summary>
	/// Base run step per 0.02 s. Controller recomputes it from the speed ramp every frame.
	/// </summary>
	private float xVel = 0;
	private float PlatformStayTimer;

	// Use this for initialization
	void Start ()
	{
        // Order matters here. MyTransform must be cached before GroundPlayer uses it, and
        // preferences must load before Velocity reads StartXSpeed.
        MyTransform = transform;
        MyGameManager = GameManager.Instance;
		GroundPlayer();
        LoadValuesFromPreferences();
        Velocity = new Vector3(StartXSpeed, 0);
		// Subtracts the head child's height above the pivot plus a 0.2 margin so the head stays
		// under the camera's limit. For example, a camera MaxY of 5 with the head 1.3 above gives
		// 3.5.
		MaxY = Camera.main.GetComponent<MainCameraScript>().MaxY - (MyTransform.Find("FlyHeadTop").position.y - MyTransform.position.y) - 0.2f;
		// One empty list per AnimId, so CircleCollInfoList[i] exists even for null slots in
		// AnimationObjList.
		for (int i = 0; i < (int)AnimId.NumAnim; i++)
		{
			CircleCollInfoList.Add(new List<ColliderCircleInfo>());
		}
	
		for (int i = 0; i < AnimationObjList.Count; i++)
		{
			if (AnimationObjList[i] != null)
			{
				SkeletonAnimation skelAnim = AnimationObjList[i].GetComponent<SkeletonAnimation>();
				// Each object is activated while its components are read and hooked, then
				// deactivated at the end of the loop. SetAnimation later shows only the current
				// one.
				AnimationObjList[i].SetActive(true);
				if (skelAnim != null && skelAnim.state != null)
				{
					// Every new track entry resets the skeleton to its setup pose so bones from
					// the previous clip do not carry over. Completions go to SkelanimEndCBFunc.
					skelAnim.state.Start += delegate
					{
						skelAnim.skeleton.SetToSetupPose();
					};
					skelAnim.state.Complete += SkelanimEndCBFunc;
				}
				else
				{
					Debug.Log("null " + AnimationObjList[i].name);
				}
				// World scale for the radii is the object's x scale times the player's. A radius
				// of 0.5 with scales 0.8 and 1.5 becomes 0.6.
				float scale = AnimationObjList[i].transform.localScale.x * transform.localScale.x;

				foreach (Transform childTransform in AnimationObjList[i].transform)
				{
					// Only direct children that contain a child named "o" add a circle, and that
					// child must carry a CircleCollider2D.
					Transform colliderTransform = childTransform.Find("o");
					if (colliderTransform != null)
					{
						CircleCollInfoList[i].Add(new ColliderCircleInfo(colliderTransform, colliderTransform.GetComponent<CircleCollider2D>().radius * scale));
					}
				}
				AnimationObjList[i].SetActive(false);
			}
		}

		JetShadowT.gameObject.SetActive(false);
		PlayerShadowT.gameObject.SetActive(true);
		ShadowT = PlayerShadowT;
		ScreenBaseY = BaseY;
		// State defaults to Idle, so this is a real transition and posts the footstep loop.
		SetState(PlayerState.Run);
		// These three coroutines run for the component's lifetime. Controller waits for the game
		// to start before moving anything.
		StartCoroutine(Controller());
		StartCoroutine(MixAnimation());
		StartCoroutine(FootDustGenerator());
		CoinCacheForPlayerColisionCheck = Coin.CoinCacheForPlayerColisionCheck;
		// The dog is deployed only when both preference flags are nonzero. "mobi_utility_state"
		// reads as 0 when it is absent.
		if ((PlayerPrefs.GetInt("mobi_utility", 0) != 0) && PlayerPrefs.GetInt("mobi_utility_state") != 0)
		{
			DogScript = Dog.GetComponent<Dog>();
			DogScript.Deploy(MyTransform.position.x);
			IsDogEnabled = true;
		}
		
	}
    /// <summary>
    /// Reads tuning values from PlayerPrefs with built-in defaults. A later call changes the
    /// physics from the next frame on.
    /// </summary>
    public void LoadValuesFromPreferences()
    {
        AirResistance = PlayerPrefs.GetFloat("AirResistance", 0.759f);
        StartXSpeed = PlayerPrefs.GetFloat("PlayerStartSpeed", 0.09f);
        MaxXSpeed = PlayerPrefs.GetFloat("MaxXSpeed", 0.216f);
        TimeToReachMaxSpeed = PlayerPrefs.GetFloat("TimeToReachMaxSpeed", 120f);
        UpThrust = PlayerPrefs.GetFloat("UpThrust", 0.755f);
        Gravity = PlayerPrefs.GetFloat("Gravity", 0.346f);
    }
	public void StartRun()
	{
		SetState(PlayerState.Run);
	}
	/// <summary>
	/// Requests for the current state are ignored, so entry sounds and animations run once per
	/// transition. Otherwise ExitState runs for the old state, then the new state's entry effects
	/// apply, and only then is State stored, so entry code still sees the old value.
	/// </summary>
	private void SetState(PlayerState state)
	{
		if (state == State) { return; }

		PlayerState oldState = State;
		ExitState();

		switch (state)
		{
		case PlayerState.Idle:
			
			SetAnimation(AnimId.Run);
			break;

		case PlayerState.Run:			
			// Sounds change only on a real switch into running, and never while a power-up owns
			// the loop sounds.
			if (oldState != PlayerState.Run && !IsJetPowerOn && !IsCarPowerOn && !IsHeadStartOn)
			{
				WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Raju_Fly", false);
				WWisePlayer.Instance.PostSoundEvent(this, "Loop_Footsteps", false);
			}
			
			SetAnimation(AnimId.Run);
			// Landing zeroes vertical velocity, so the next flight starts from rest.
			Velocity = new Vector3(Velocity.x, 0);
			break;

		case PlayerState.Fly:
			// Going from Fall to Fly keeps the fly loop already playing, so these sounds post only
			// when leaving the ground.
			if (oldState != PlayerState.Fly && oldState != PlayerState.Fall && !IsJetPowerOn && !IsHeadStartOn)
			{
				WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Footsteps", false);
				WWisePlayer.Instance.PostSoundEvent(this, "Loop_Raju_Fly", false);
				WWisePlayer.Instance.PostSoundEvent(this, "Flyrobe", false);
			}
			
			SetAnimation(AnimId.Fly);
			// Net upward acceleration while the button is held. With the defaults it is 0.755 -
			// 0.346 = 0.409.
			Accel = new Vector3(Accel.x, UpThrust - Gravity);
			break;

		case PlayerState.Fall:
			// Fall keeps the current animation and only removes the thrust.
			Accel = new Vector3(Accel.x, -Gravity);
			break;

		case PlayerState.Hurt:
			SetAnimation(AnimId.Hurt);
			if (WWisePlayer.Instance != null)
			{
				WWisePlayer.Instance.PauseLoopSounds();
				WWisePlayer.Instance.PostSoundEvent(this, "Rajucollision", false);
			}
			// GameManager is told immediately. The move to HurtFall follows when the Hurt clip
			// completes.
			MyGameManager.NotifyPlayerKnockedOut();
			break;

		case PlayerState.HurtFall:
			Accel = new Vector3(Accel.x, -Gravity);
			SetAnimation(AnimId.HurtFall);
			break;

		case PlayerState.Die:
			// Dying on a platform parents the player to it so the body rides along. It also halts
			// the Vehichle found two levels up, if there is one.
			if (TopWalkObjectT != null)
			{
				MyTransform.parent = TopWalkObjectT;
				if (TopWalkObjectT.parent != null && TopWalkObjectT.parent.parent != null)
				{
					Vehichle vehicle = TopWalkObjectT.parent.parent.GetComponent<Vehichle>();
					if (vehicle != null)
					{
						vehicle.Halt();
					}

				}
			}
			SetAnimation(AnimId.Die);
			// The dog and its shadow stay hidden until ReSpawn shows them again.
			this.Dog.GetComponent<MeshRenderer>().enabled = false;
			dogShadow.SetActive(false);
			break;

		case PlayerState.ReSpawn:
			dogShadow.SetActive(true);
			this.Dog.GetComponent<MeshRenderer>().enabled = true;
			// Detaches the player from any platform that death parented it to.
			MyTransform.parent = null;
			SetAnimation(AnimId.ReSpawn);
			WWisePlayer.Instance.PostSoundEvent(this, "Whooshes", false);
            Settings.Instance.UpdateLifetimeRespawnCount();
            // Spawns a copy of the revive effect at the player. Nothing here destroys it.
            GameObject feather = (GameObject)Instantiate(GameManager.Instance.ReviveParticleEffect);
			feather.SetActive(true);
			feather.transform.position = MyTransform.position;
			break;
		}
		State = state;
	}
	private void ExitState()
	{
		// Only leaving Run has an exit effect, which stops the footstep loop.
		switch (State)
		{
		case PlayerState.Run:
			WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Footsteps", false);
			break;
		}
	}
	private void ExecuteState(float xVel)
	{
		// ExecuteState moves the player by one frame, where xVel is the horizontal step already
		// scaled by deltaTime. Run keeps vertical velocity at zero. Airborne states integrate
		// Accel.y minus drag, Hurt and Die freeze in place, and HurtFall drops straight down.
		if (GameManager.Instance.IsGamePaused) { return; }
		switch (State)
		{
		case PlayerState.Run:
			Velocity = new Vector3(xVel, 0);
			break;

		case PlayerState.Fly:
		case PlayerState.Fall:
		case PlayerState.Hurt:
		case PlayerState.HurtFall:
		case PlayerState.Die:
			if (State == PlayerState.HurtFall || State == PlayerState.Hurt)
			{
				xVel = 0;
			}
			float accY = Accel.y;
			// Drag is proportional to vertical velocity. With the fly acceleration 0.409, velocity
			// 0.1 and AirResistance 0.759, accY = 0.409 - 0.0759 = 0.3331.
			accY -= Velocity.y * AirResistance;
			if (State == PlayerState.Hurt || State == PlayerState.Die)
			{
				Velocity = Vector3.zero;
			}
			else
			{
				Velocity = new Vector3(xVel, Velocity.y + accY * Time.deltaTime);
			}
			// Descending to or below BaseY snaps the player onto the floor. A HurtFall landing
			// becomes Die, and any other landing becomes Run.
			if (Velocity.y < 0)
			{
				if (MyTransform.position.y <= BaseY)
				{
					MyTransform.position = new Vector3(MyTransform.position.x, BaseY);
					if (State == PlayerState.HurtFall)
					{
						SetState(PlayerState.Die);
					}
					else
					{
						SetState(PlayerState.Run);
					}
				}
			}
			// The jet lowers the ceiling by one unit.
			float maxY = IsJetPowerOn ? MaxY - 1f : MaxY;
			// Mathf.Min below clamps the position to exactly maxY, so equality detects a ceiling
			// reached last frame. Upward velocity is then dropped so it does not build up against
			// the cap.
			if (((MyTransform.position.y == maxY) && (Velocity.y > 0)) || Time.deltaTime == 0)
			{
				Velocity.y = 0;
			}
			FlyTime += Time.deltaTime;
			break;
		}
		// Every state except Idle moves the transform and reports the distance travelled. The
		// ceiling is capped here, but the floor is enforced only by the landing check above.
		if (State != PlayerState.Idle)
		{
			float maxypos = IsJetPowerOn ? MaxY - 1f : MaxY;
			MyTransform.position = new Vector3(MyTransform.position.x + Velocity.x, Mathf.Min(maxypos,MyTransform.position.y + Velocity.y));
			MyGameManager.NotifDistanceIncrement(Velocity.x);
			// Pickup compares squared distance from each circle of the active animation to each
			// cached coin. The radius gets 0.4 added and a 1.5 factor under jet or car: a circle
			// of 0.6 tests against 1.0, or 1.5 (squared 2.25) with a vehicle.
			if (!IsPlayerGhost && CoinCacheForPlayerColisionCheck != null && CoinCacheForPlayerColisionCheck.Count > 0)
			{
				Vector3 colliderPos;
				float rad;
				foreach (ColliderCircleInfo circleInfo in CircleCollInfoList[ActiveObjectId])
				{
					colliderPos = circleInfo.OrgT.position;
					rad = circleInfo.Rad + 0.4f;
					if (IsJetPowerOn || IsCarPowerOn)
					{
						rad *= 1.5f;
					}

					// Walks the list from the end, which keeps the remaining indices valid if
					// returning a coin to the pool removes it from this list.
					for (int i = CoinCacheForPlayerColisionCheck.Count - 1; i >= 0; i--)
					{
						Transform coinTransform = CoinCacheForPlayerColisionCheck[i];
						Vector3 coinPos = coinTransform.position;
						if ((coinPos - colliderPos).sqrMagnitude < rad * rad)
						{
							Coin coin = coinTransform.GetComponent<Coin>();
							MyGameManager.NotifCoinCollect(coin.Value());
							coin.ReturnCoinToPool();
							if (IsDogEnabled)
							{
								DogScript.NotifyCoinRemoval(coin.CoinTransform);
							}
							WWisePlayer.Instance.PostSoundEvent(this, "Pickupcoin", false);
						}
					}
				}
			}
			
		}
		// The shadow drifts with height, sitting 0.5 ahead of the player on the floor and 1.5
		// behind at MaxY. Its scale shrinks linearly from 1 on the floor to 0 at MaxY, and the jet
		// shadow is stretched 3.88 times wider.
		float doubleHeightFraction = ((MyTransform.position.y - BaseY) / (MaxY - BaseY)) * 2;
		ShadowT.position = new Vector3(MyTransform.position.x + (0.5f - doubleHeightFraction), ShadowT.position.y);
		float scale = 1 - (MyTransform.position.y - BaseY) / (MaxY - BaseY);
		if (ShadowT == JetShadowT)
		{
			ShadowT.localScale = new Vector3(3.88f * scale, scale);
		}
		else
		{
			ShadowT.localScale = new Vector3(scale, scale);
		}
		
	}
	private IEnumerator Controller()
	{
		// Controller is the per-frame driver that turns input into Fly and Fall transitions and
		// calls ExecuteState. Input is ignored while paused, after game over, and during knockout
		// or respawn, but ExecuteState still runs so falls and deaths play out.
		float t = 0;
		DifficultyManager diffMgr = DifficultyManager.Instance;
		while (!MyGameManager.IsGameStarted)
		{
			yield return null;
		}

		while (true)
		{
			if (!MyGameManager.IsGamePaused && !MyGameManager.IsGameOver && State != PlayerState.Hurt && State != PlayerState.HurtFall && State != PlayerState.Die && State != PlayerState.ReSpawn)
			{
				if (!FlyPaused && Input.GetMouseButton(0) && MyGameManager.IsMouseOnGameArea())
				{
					// Holding the button does not start flight while the SomerSault animation is
					// current.
					if (CurrAnimId != AnimId.SomerSault)
					{
						SetState(PlayerState.Fly);
					}
				}
				else if (Input.GetMouseButtonUp(0) && MyGameManager.IsMouseOnGameArea())
				{
					// Releasing the button only turns Fly into Fall. Releasing it while running
					// does nothing.
					if (State == PlayerState.Fly)
					{
						SetState(PlayerState.Fall);
					}
				}
			}
			// The run speeds up from the start speed to MaxXSpeed over TimeToReachMaxSpeed.
			xVel = Mathf.Lerp(StartXSpeed, MaxXSpeed, t / TimeToReachMaxSpeed);
			// Head start moves at six times MaxXSpeed and jet or car at twice, ignoring the ramp.
			// At 60 fps a base xVel of 0.09 steps 0.09 / 0.02 × 0.0167 ≈ 0.075 units.
			if (IsHeadStartOn)
			{
				ExecuteState(MaxXSpeed / 0.02f * 6f * Time.deltaTime);
			}
			else if (IsJetPowerOn || IsCarPowerOn)
			{
				ExecuteState(MaxXSpeed / 0.02f * 2f * Time.deltaTime);
			}
			else
			{
				ExecuteState(xVel / 0.02f * Time.deltaTime);
			}
			// t keeps advancing through knockouts, so the ramp continues toward MaxXSpeed.
			t += Time.deltaTime;
			yield return null;
		}
	}

	public void SetSpeed (float speed)
	{
		// Controller reassigns xVel before every ExecuteState call, so this value is seen only by
		// AbsSpeed until the next frame.
		xVel = speed;
	}


	private void GroundPlayer()
	{
		MyTransform.position = new Vector3(MyTransform.position.x, BaseY);
	}
	public void Pause()
	{
	}

	private void HandleScreenTouchEnd ()
	{
	}

	public bool SetPickUpPower(PickUp.Type type)
	{
        // Starts each power coroutine by name, stopping the same name first so a repeat pickup
        // restarts its timer. TwoX and ThreeX exclude each other: the other one is stopped and
        // reported deactivated. Types not listed are ignored, and the method returns true
        // regardless.
        switch (type)
        {
            case PickUp.Type.TwoX:
                StopCoroutine("ThreeXPower");
                GameManager.Instance.NotifyPowerDeactivation(PickUp.Type.ThreeX);
                StopCoroutine("TwoXPower");
                StartCoroutine("TwoXPower");
                break;

            case PickUp.Type.ThreeX:
                StopCoroutine("TwoXPower");
                GameManager.Instance.NotifyPowerDeactivation(PickUp.Type.TwoX);
                StopCoroutine("ThreeXPower");
                StartCoroutine("ThreeXPower");
                break;

            case PickUp.Type.GenerickPickUpStart:
                StopCoroutine("MagnetPower");
                StartCoroutine("MagnetPower");
                break;

            case PickUp.Type.Jet:
                StopCoroutine("JetPower");
                StartCoroutine("JetPower");
                break;

            case PickUp.Type.Car:
                StopCoroutine("CarPower");
                StartCoroutine("CarPower");
                break;
        }
        return true;
    }

    #region AnimationControl =============================================================================================
	/*
	 * @return True if the aninid is current sub aninim and thus does not requires state change
	 * */
	private bool IsSubAnimPlaying(AnimId animId)
	{
		if (animId == CurrAnimId)
		{
			return true;
		}
		// Fly counts as already playing while one of its three variants is shown.
		if (animId == AnimId.Fly)
		{
			return CurrAnimId == AnimId.FlyExcited || CurrAnimId == AnimId.FlyLookingAtDog || CurrAnimId == AnimId.FlyWaving;
		}
		return false;
	}
	private void SetAnimation(AnimId animId)
	{

		// While jet, car or head start is active, any other request is dropped so the power clip
		// stays. Otherwise the method sets the coin half-width, hides the previous object, shows
		// this one, records ActiveObjectId and restarts the clip from setup pose. A null slot
		// leaves ActiveObjectId on the previous object.
		if ((IsJetPowerOn && animId != AnimId.Jet) || (IsCarPowerOn && animId != AnimId.Car) || (IsHeadStartOn && animId != AnimId.HeadStart))
		{
			return;
		}
		ExitAnimation();
		switch (animId)
		{
			case AnimId.Fly:
				// Coin.PlayerColliderWBy2 is static on Coin. Animations not listed keep the last
				// value set.
				Coin.PlayerColliderWBy2 = 1.5f;
				break;

			case AnimId.Jet:
			case AnimId.Car:
				Coin.PlayerColliderWBy2 = 2f;
				break;

			case AnimId.Run:
				Coin.PlayerColliderWBy2 = 1.5f;
				break;
		}
		// On the first call CurrAnimId is None, and this range check skips it.
		if (CurrAnimId >= 0 && CurrAnimId < AnimId.NumAnim && AnimationObjList[(int)CurrAnimId] != null && AnimationObjList[(int)CurrAnimId].activeSelf)
		{
			AnimationObjList[(int)CurrAnimId].SetActive(false);
		}
		CurrAnimId = animId;
		if (AnimationObjList[(int)CurrAnimId] != null)
		{
			ActiveObjectId = (int)CurrAnimId;
			if (!AnimationObjList[(int)CurrAnimId].activeSelf)
			{
				AnimationObjList[(int)CurrAnimId].SetActive(true);
			}
			SkeletonAnimation skelAnim = AnimationObjList[(int)CurrAnimId].GetComponent<SkeletonAnimation>();
			string animName = string.Empty;
			// Die falls back to a named clip when the component has none set. Others fall back to
			// the skeleton data's first animation.
			if (animId == AnimId.Die)
			{
				animName = skelAnim.AnimationName == null ? "NH_fly colided on ground" : skelAnim.AnimationName;
			}
			else
			{
				animName = skelAnim.AnimationName == null ? skelAnim.Skeleton.Data.Animations.Items[0].Name : skelAnim.AnimationName;
			}
			
			skelAnim.state.SetAnimation(0, animName, skelAnim.loop);
			skelAnim.Skeleton.SetToSetupPose();
		}
		// During a blink, the renderers BlinkSprite toggles are repointed to the newly shown
		// object so the flicker follows it.
		if (IsSpriteBlinkOn)
		{
			foreach (GameObject animationObj in AnimationObjList)
			{
				if (animationObj && animationObj.activeSelf)
				{
					PlayerSpriteRenderer = animationObj.GetComponent<MeshRenderer>();
					Transform capeT = animationObj.transform.Find("Cape");
					if (capeT)
					{
						CapeSpriteRenderer = capeT.GetComponent<MeshRenderer>();
					}
					break;
				}
			}
		}
		
	}
	private void ExitAnimation()
	{
		switch (CurrAnimId)
		{
		}
	}
	IEnumerator MixAnimation()
	{
		// Every 5 to 10 seconds, if plain Fly is showing, swaps in a variant with equal odds.
		// Random.Range(0, 9) gives 0 to 8: 0 to 2 waves, 3 to 5 is excited, and 6 to 8 looks at
		// the dog. Completion of the variant returns it to Fly.
		while (true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));
			switch (CurrAnimId)
			{
				case AnimId.Fly:
					 int rand = UnityEngine.Random.Range(0, 9);
					 if (rand < 3)
					 {
						 SetAnimation(AnimId.FlyWaving);
					 }
					 else if (rand < 6)
					 {
						SetAnimation(AnimId.FlyExcited);
					 }
					 else
					 {
						SetAnimation(AnimId.FlyLookingAtDog);
					 }
					 WWisePlayer.Instance.PostSoundEvent(this, "RajuLaugh", false);
					 break;
				 case AnimId.Run:
					 break;
			}
		}

	
		
	}
	void SkelanimEndCBFunc(Spine.TrackEntry trackEntry)
	{
		// Spine Complete handler shared by all animation objects. It is keyed by CurrAnimId, not
		// by the entry that finished. Completion also fires on each pass of a looping clip, and
		// unlisted animations such as Run and Fly do nothing here.
		bool isLoop = trackEntry.loop;
		// None matches no case below, so looping or not, a completion under None does nothing.
		if (CurrAnimId == AnimId.None)
		{
			if (isLoop)
			{
				return;
			}
		}
		bool shouldSetAnimation = false;
		switch (CurrAnimId)
		{

		case AnimId.FlyExcited:
		case AnimId.FlyLookingAtDog:
		case AnimId.FlyWaving:
		case AnimId.TakeOff:
		case AnimId.Landing:
		case AnimId.SomerSault:
			shouldSetAnimation = true;
			break;

		case AnimId.Hurt:
			SetState(PlayerState.HurtFall);
			break;

		case AnimId.Die:
			MyGameManager.NotifyGameOver();
			break;

		case AnimId.ReSpawn:
			BlinkPlayer();
			MyGameManager.NotifyPlayerRespawn();
			SetState(PlayerState.Run);
			this.Dog.GetComponent<Dog>().Revive();
			break;
		}
		
		// Fall sets no animation of its own, so it returns to the Fly visuals.
		if (shouldSetAnimation)
		{
			switch (State)
			{
				case PlayerState.Run:
					SetAnimation(AnimId.Run);
					break;

				case PlayerState.Fly:
				case PlayerState.Fall:
					SetAnimation(AnimId.Fly);
					break;
			}
		}


	}


    IEnumerator BlinkSprite()
    {
		// Flickers the visible object and its "Cape" child for 40 cycles of 0.05 s off and 0.05 s
		// on, about 4 s. While IsSpriteBlinkOn is set, HandleCollision ignores hits and platforms
		// are not boarded. At the end all renderers are re-enabled in case the shown object
		// changed mid-blink.
		IsSpriteBlinkOn = true;
		foreach (GameObject animationObj in AnimationObjList)
		{
			if (animationObj && animationObj.activeSelf)
			{
				PlayerSpriteRenderer = animationObj.GetComponent<MeshRenderer>();
				Transform capeT = animationObj.transform.Find("Cape");
				if (capeT)
				{
					CapeSpriteRenderer = capeT.GetComponent<MeshRenderer>();
				}
				break;
			}
		}

		for (int i = 0; i < 40; i++)
		{
			if (PlayerSpriteRenderer)
			{
				PlayerSpriteRenderer.enabled = false;
			}
			if (CapeSpriteRenderer)
			{
				CapeSpriteRenderer.enabled = false;
			}
			yield return new WaitForSeconds(0.05f);
			if (PlayerSpriteRenderer)
			{
				PlayerSpriteRenderer.enabled = true;
			}
			if (CapeSpriteRenderer)
			{
				CapeSpriteRenderer.enabled = true;
			}
			yield return new WaitForSeconds(0.05f);
		}
		EnableAllSpriteRenderers();
		IsSpriteBlinkOn = false;
	}
	void EnableAllSpriteRenderers()
	{
		// Turns on the MeshRenderer of every animation object and its cape, including inactive
		// objects.
		foreach (GameObject animationObj in AnimationObjList)
		{
			if (animationObj != null)
			{
				animationObj.GetComponent<MeshRenderer>().enabled = true;
				Transform capeT = animationObj.transform.Find("Cape");
				if (capeT)
				{
					MeshRenderer capeMeshRenderer = capeT.GetComponent<MeshRenderer>();
					if(capeMeshRenderer)
						capeMeshRenderer.enabled = true;
				}

			}
		}
	}
    #region Power up
    IEnumerator MagnetPower()
    {
        // Waits out the duration given by GameManager, then reports the power ended.
        // SetPickUpPower restarts this coroutine on a repeat pickup.
        yield return new WaitForSeconds(GameManager.Instance.GetPowerUpDuration(PickUp.Type.GenerickPickUpStart));
        GameManager.Instance.NotifyPowerDeactivation(PickUp.Type.GenerickPickUpStart);
    }
    IEnumerator TwoXPower()
    {
        yield return new WaitForSeconds(GameManager.Instance.GetPowerUpDuration(PickUp.Type.TwoX));
        GameManager.Instance.NotifyPowerDeactivation(PickUp.Type.TwoX);
    }

    IEnumerator ThreeXPower()
    {
        yield return new WaitForSeconds(GameManager.Instance.GetPowerUpDuration(PickUp.Type.ThreeX));
        GameManager.Instance.NotifyPowerDeactivation(PickUp.Type.ThreeX);
    }

    IEnumerator JetPower()
    {
		// Clears the blink flag and shows every renderer before the jet clip appears. After the
		// duration it restores the state's animation and blinks, which gives a window in which
		// HandleCollision ignores hits.
		EnableAllSpriteRenderers();
		IsSpriteBlinkOn = false;
        SetJetPower(true);
        yield return new WaitForSeconds(GameManager.Instance.GetPowerUpDuration(PickUp.Type.Jet));
        SetJetPower(false);
        GameManager.Instance.NotifyPowerDeactivation(PickUp.Type.Jet);
        // SetJetPower(false) has cleared IsJetPowerOn, so SetAnimation accepts these requests
        // again.
        switch (State) 
        {
            case PlayerState.Run:
            SetAnimation(AnimId.Run);
            break;

        case PlayerState.Fly:
        case PlayerState.Fall:
            SetAnimation(AnimId.Fly);
            break;
        }
		BlinkPlayer();
    }

    IEnumerator CarPower()
    {
        // Grounds the player and forces Run before SetCarPower, because once the car is on
        // SetAnimation would drop the Run clip. FlyPaused blocks flight input for the whole
        // duration.
        MyTransform.position = new Vector3(MyTransform.position.x, BaseY);
        SetState(PlayerState.Run);
        FlyPaused = true;
		EnableAllSpriteRenderers();
		IsSpriteBlinkOn = false;
        SetCarPower(true);
        yield return new WaitForSeconds(GameManager.Instance.GetPowerUpDuration(PickUp.Type.Car));
        SetCarPower(false);
        GameManager.Instance.NotifyPowerDeactivation(PickUp.Type.Car);
        FlyPaused = false;
        SetAnimation(AnimId.Run);
		BlinkPlayer();
    }
	#endregion
	private void BlinkPlayer ()
	{
		StartCoroutine(BlinkSprite());
	}
	public void MakeGhost()
	{
		// A ghost skips coin pickup and collisions. Nothing here clears the flag.
		IsPlayerGhost = true;
	}
	
	public void SetHeadStart(bool isOn)
	{
		// IsHeadStartOn is set first so SetAnimation accepts the HeadStart clip. Switching off
		// brings the dog back after 0.5 s through ActivateDog, restarts the loop sound and
		// animation for State, and blinks. GameManager is notified either way.
		IsHeadStartOn = isOn;
		if (isOn)
		{
			SetAnimation(AnimId.HeadStart);
			Dog.SetActive(false);
			WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Raju_Fly", false);
			WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Footsteps", false);
		}
		else
		{
			Dog.SetActive(true);
			Invoke("ActivateDog", 0.5f);

			switch (State)
			{
				case PlayerState.Run:
					WWisePlayer.Instance.PostSoundEvent(this, "Loop_Footsteps", false);
					break;

				case PlayerState.Fly:
				case PlayerState.Fall:
					WWisePlayer.Instance.PostSoundEvent(this, "Loop_Raju_Fly", false);
					break;

			}
			switch (State)
			{
				case PlayerState.Run:
					SetAnimation(AnimId.Run);
					break;
		
				case PlayerState.Fly:
				case PlayerState.Fall:
					SetAnimation(AnimId.Fly);
					break;
			}
			BlinkPlayer();
		}
        MyGameManager.NotifyHeadStart(isOn);
    }
	private void ActivateDog()
	{
		if ((PlayerPrefs.GetInt("mobi_utility", 0) != 0) && PlayerPrefs.GetInt("mobi_utility_state") != 0)
		{
			this.Dog.GetComponent<Dog>().Deploy(MyTransform.position.x);
		}
	}
	private void SetJetPower(bool isJetOn)
	{
		// Does nothing when the value is unchanged, so enter and exit sounds post once. On, it
		// swaps to the wide jet shadow, hides the dog and shows the Jet clip. Off, it restores the
		// player shadow, redeploys the dog under the preference flags and resumes the loop sound
		// matching State.
		if ((IsJetPowerOn && isJetOn) || (!IsJetPowerOn && !isJetOn)) { return; }
		IsJetPowerOn = isJetOn;
		if (isJetOn)
		{
			JetShadowT.gameObject.SetActive(true);
			PlayerShadowT.gameObject.SetActive(false);
			ShadowT = JetShadowT;
			Dog.SetActive(false);
			SetAnimation(AnimId.Jet);
			WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Raju_Fly", false);
			WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Footsteps", false);
			WWisePlayer.Instance.PostSoundEvent(this, "Loop_Airplane", false);
			WWisePlayer.Instance.PostSoundEvent(this, "Vehicle_Appear", false);
		}
		else
		{
			JetShadowT.gameObject.SetActive(false);
			PlayerShadowT.gameObject.SetActive(true);
			ShadowT = PlayerShadowT;
			if ((PlayerPrefs.GetInt("mobi_utility", 0) != 0) && PlayerPrefs.GetInt("mobi_utility_state") != 0)
			{
				Dog.SetActive(true);
				Dog.GetComponent<Dog>().Deploy(MyTransform.position.x);
			}
			WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Airplane", false);
			WWisePlayer.Instance.PostSoundEvent(this, "Vehicle_Disappear", false);

			switch (State)
			{
				case PlayerState.Run:
					WWisePlayer.Instance.PostSoundEvent(this, "Loop_Footsteps", false);
					break;

				case PlayerState.Fly:
				case PlayerState.Fall:
					WWisePlayer.Instance.PostSoundEvent(this, "Loop_Raju_Fly", false);
					break;
			}
		}
	}

	private void SetCarPower(bool isCarPowerOn)
	{
		// Follows the pattern of SetJetPower, except that the player shadow is simply hidden while
		// the car is on.
		if ((IsCarPowerOn && isCarPowerOn) || (!IsCarPowerOn && !isCarPowerOn)) { return; }
		IsCarPowerOn = isCarPowerOn;
		if (IsCarPowerOn)
		{
			PlayerShadowT.gameObject.SetActive(false);
			Dog.SetActive(false);
			SetAnimation(AnimId.Car);
			WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Raju_Fly", false);
			WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_Footsteps", false);
			WWisePlayer.Instance.PostSoundEvent(this, "Loop_RajuCar", false);
			WWisePlayer.Instance.PostSoundEvent(this, "Vehicle_Appear", false);
		}
		else
		{
			PlayerShadowT.gameObject.SetActive(true);
			ShadowT = PlayerShadowT;
			if ((PlayerPrefs.GetInt("mobi_utility", 0) != 0) && PlayerPrefs.GetInt("mobi_utility_state") != 0)
			{
				Dog.SetActive(true);
				Dog.GetComponent<Dog>().Deploy(MyTransform.position.x);
			}
			WWisePlayer.Instance.PostSoundEvent(this, "Stop_Loop_RajuCar", false);
			WWisePlayer.Instance.PostSoundEvent(this, "Vehicle_Disappear", false);
			switch (State)
			{
				case PlayerState.Run:
					WWisePlayer.Instance.PostSoundEvent(this, "Loop_Footsteps", false);
					break;

				case PlayerState.Fly:
				case PlayerState.Fall:
					WWisePlayer.Instance.PostSoundEvent(this, "Loop_Raju_Fly", false);
					break;
			}
		}
	}
	#endregion
	public void ReSpawn()
	{
		// The ReSpawn clip's completion, handled in SkelanimEndCBFunc, finishes the sequence and
		// resumes running.
		SetState(PlayerState.ReSpawn);
	}
	public void Resume()
	{
	}
	#region Collision handling
	void OnTriggerEnter2D(Collider2D collider)
	{
		// Lands the player only while flying or falling, with no power-up, no blink and no current
		// platform. BaseY rises to the platform's y so ExecuteState treats it as the floor.
		// PlatformStay then counts down 0.1 s, and OnTriggerStay2D keeps resetting that timer.
		if (collider.tag == "VehicleWalkPlatorm")
		{
			if (!IsHeadStartOn && !IsJetPowerOn && !IsCarPowerOn && !IsSpriteBlinkOn && TopWalkObjectT == null)
			{
				if (State == PlayerState.Fly || State == PlayerState.Fall)
				{
					SetState(PlayerState.Run);
					BaseY = collider.gameObject.transform.position.y;
					MyTransform.position = new Vector3(MyTransform.position.x, BaseY);
					TopWalkObjectT = collider.gameObject.transform;
					PlatformStayTimer = 0.1f;
					StopCoroutine("PlatformStay");
					StartCoroutine("PlatformStay");
				}
			}
		}
	}
	void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.tag == "VehicleWalkPlatorm")
		{
			ExitPlatform();
		}
	}
	private void ExitPlatform()
	{
		// Does nothing off a platform, so OnTriggerExit2D and PlatformStay may both call it.
		// Passing through Fly switches to the fly animation and sounds, which Fall alone does not
		// set, before Fall replaces thrust with gravity.
		if (TopWalkObjectT != null)
		{
			BaseY = ScreenBaseY;

			SetState(PlayerState.Fly);
			SetState(PlayerState.Fall);
			TopWalkObjectT = null;
		}

	}
	void OnTriggerStay2D(Collider2D collider)
	{
		if (collider.tag == "VehicleWalkPlatorm")
		{
			PlatformStayTimer = 0.1f;
		}
	}
	IEnumerator PlatformStay()
	{
		// Ends platform contact once no stay callback has refreshed the timer for 0.1 s.
		while (PlatformStayTimer > 0)
		{
			PlatformStayTimer -= Time.deltaTime;
			yield return null;
		}
		ExitPlatform();
	}
	public void HandleCollision(Collider2D collider)
    {
        // Hits are ignored during a blink or as a ghost. Without jet or car, and in a controllable
        // state, a helmet absorbs the hit; without a helmet the player is knocked out, and head
        // start is immune. Unless knocked out, the struck vehicle, obstacle or animal receives
        // HandleJetHit. With jet or car on, or while paused, enemies are moved to x -100 and
        // beetles hidden instead.
        if (IsSpriteBlinkOn || IsPlayerGhost) { return; }
		if (!IsJetPowerOn && !IsCarPowerOn && !MyGameManager.IsGamePaused)
        {
            if (State != PlayerState.Hurt && State != PlayerState.HurtFall && State != PlayerState.Die && State != PlayerState.ReSpawn)
            {
				bool obstacleDanger = true;
				if (!IsHeadStartOn)
				{
					if (IsHelmetOn)
					{
						// The helmet is removed and the state's animation reissued, and the blink
						// gives a short window free of further hits.
						SetHelmetForAllAnimations(false);
						switch (State)
						{
							case PlayerState.Run:
								SetAnimation(AnimId.Run);
								break;

							case PlayerState.Fly:
							case PlayerState.Fall:
								SetAnimation(AnimId.Fly);
								break;
						}
						obstacleDanger = true;

						BlinkPlayer();
					}
					else
					{
						SetState(PlayerState.Hurt);
						obstacleDanger = false;
					}
				}
				else
				{
					obstacleDanger = true;
				}
				string colliderName = collider.name;
				if (collider.tag == "Vehicle")
				{
					

					if (collider.transform.parent != null)
					{
						colliderName = collider.transform.parent.name;
					}
					if (obstacleDanger)
					{
						if (collider.transform.parent != null)
						{
							Vehichle vehichle = collider.transform.parent.GetComponent<Vehichle>();
							if (vehichle != null)
							{
								vehichle.HandleJetHit();
							}
						}
					}
				}
				else if (collider.tag == "Obstacle" || collider.tag == "ChainLink")
				{
					// Any collider whose name contains "Rock" is recorded simply as "Rock".
					if (collider.name.Contains("Rock"))
					{
						colliderName = "Rock";
					}
					else if (collider.transform.parent != null)
					{
						colliderName = collider.transform.parent.name;
					}
					if (obstacleDanger)
					{
						if (collider.transform.parent != null)
						{
							StaticObstacle obstacle = collider.transform.parent.GetComponent<StaticObstacle>();
							if (obstacle != null)
							{
								obstacle.HandleJetHit(collider.gameObject);
							}
						}
					}
				}
				else if (collider.tag == "Enemy")
				{
					// Enemy sub-colliders named "o" sit two levels below the enemy root, so the
					// name comes from the grandparent. Animal is searched on the parent, then on
					// the grandparent.
					if (collider.name == "o")
					{
						if (collider.transform.parent != null && collider.transform.parent.parent != null)
						{
							colliderName = collider.transform.parent.parent.name;
						}
					}
					else if (collider.transform.parent != null)
					{
						colliderName = collider.transform.parent.name;
					}

					if (obstacleDanger)
					{
						Animal animal = null;
						if (collider.transform.parent != null)
						{
							animal = collider.transform.parent.GetComponent<Animal>();
							if (animal == null && collider.transform.parent.parent != null)
							{
								animal = collider.transform.parent.parent.GetComponent<Animal>();
							}
						}
						if (animal != null)
						{
							animal.HandleJetHit();
						}
					}
				}
				LastColliderName = colliderName;
				// A hit on a distance board counts toward the mission whatever the outcome of the
				// hit.
				if (collider.transform.parent != null)
				{
					StaticObstacle obstacle = collider.transform.parent.GetComponent<StaticObstacle>();
					if (obstacle != null && obstacle.MyID == StaticObstacle.ID.DistanceBoard)
					{
						MissionManager.Instance.UpdateMissionStatus(MissionID.CollideWithXBillBoards, 1);
					}
				}
				

            }
        }
        else if (collider.tag == "Enemy")
        {
            collider.transform.parent.position = new Vector3(-100, collider.transform.parent.position.y);
        }
        else if(collider.tag == "Beetle")
        {
			collider.transform.parent.gameObject.SetActive(false);
        }
    }

	public void NotifySpiderSneak()
	{
		// Counts a sneak only while controllable and with no power-up active.
		if (!IsHeadStartOn && !IsJetPowerOn && !IsCarPowerOn)
		{
			if (State == PlayerState.Run || State == PlayerState.Fly || State == PlayerState.Fall)
			{
				MissionManager.Instance.UpdateMissionStatus(MissionID.Sneak3Spiders, 1);
			}
		}
	}
    #endregion
    #region Miscellaneous
    public bool TouchingGround()
    {
        // Exact equality works because landings and grounding set y to BaseY exactly. Any height
        // above it does not count.
        return MyTransform.position.y == BaseY;
    }

	public bool IsHurtOrFallingOrDead()
	{
		return State == PlayerState.Hurt || State == PlayerState.HurtFall || State == PlayerState.Die;
	}

	public bool IsRunningOrFlying()
	{
		return State == PlayerState.Run || State == PlayerState.Fly || State == PlayerState.Fall;
	}

	public bool isRunning()
	{
		return State == Player.PlayerState.Run;
	}

	private IEnumerator FootDustGenerator()
	{
		while(true)
		{
			// Every 0.5 s while plainly running, takes a pooled smoke object and deploys it at a
			// fixed offset from the player's pivot.
			if (State == PlayerState.Run && !IsJetPowerOn && !IsCarPowerOn && !IsHeadStartOn)
			{
				GameObject dust = PoolManager.Instance.FindInActiveObjectOfType(ObjectPool.PoolType.FragmentSmoke);
				dust.GetComponent<TrailSmoke>().Deploy(MyTransform.position + new Vector3(0.5f, 0.1f, -0.1f), 0.5f, true);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	public void SetHelmetForAllAnimations(bool isOn)
	{
        // The helmet is a single child of the player, shown over every animation. IsHelmetOn lets
        // HandleCollision absorb one hit.
        transform.Find("helmet").gameObject.SetActive(isOn);
        IsHelmetOn = isOn;
    }

	public void SetDressForAllAnimation(bool isOn)
	{
		// Every non-null skeleton gets the "red" skin when on and "blue" when off.
		for (int iIndex = 0; iIndex < AnimationObjList.Count; iIndex++)
		{
			if (AnimationObjList[iIndex] != null)
			{
				SkeletonAnimation skelAnim = AnimationObjList[iIndex].GetComponent<SkeletonAnimation>();
				if (isOn)
				{
					skelAnim.skeleton.SetSkin("red");
				}
				else
				{
					skelAnim.skeleton.SetSkin("blue");
				}
			}
		}
	}

	void OnDestroy()
	{
		if (WWisePlayer.Instance)
		{
		}
	}

	#endregion
}
