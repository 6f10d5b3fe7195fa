/*
 * Runs one driving session in which the player car moves forward along z across a few fixed lanes.
 * Awake spawns the chosen car, fills pools of road segments, traffic, police, barriers, skid
 * trails and score popups, then sets the HUD and traffic spacing for the selected RaceMode. Each
 * Update follows the car with the camera, lays a new segment when the camera has gone far enough,
 * spawns traffic, runs the police chase in endless mode or race standings in race mode, applies
 * steering and refreshes HUD text. Pooled objects are reused by toggling active state, and any
 * inactive object counts as free. GameOver saves results once and starts the result animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {
	/// <summary>
	/// playerCar is indexed by X.i.carSelected. Each traffic and police pool slot takes a random
	/// prefab from its array. opponentCar is read in blocks of two per league by
	/// CreateOpponentPool.
	/// </summary>
	public GameObject[] playerCar, trafficCar, policeCar, opponentCar;
	/// <summary>
	/// Indexed by X.i.gameLocation, so every pooled segment is a copy of the one prefab for the
	/// current location.
	/// </summary>
	public GameObject[] theme1Segments;
	public GameObject barrierPrefab;
	public GameObject txtBusted;
	public tk2dTextMesh fps;
	public tk2dTextMesh accTxt;
	public tk2dTextMesh speedTxt;
	public tk2dTextMesh distanceTxt;
	public tk2dTextMesh racePositionTxt;
	public tk2dSlicedSprite raceProgressSprite;
	public Transform finishLine;
	public Transform startLine;
	public Transform cameraTransform;
	private Camera gameCamera;
	/// <summary>
	/// Indexed by X.i.gameLocation in Awake and applied to both border sprites, so it needs one
	/// colour per location.
	/// </summary>
	public Color[] borderColor;
	public tk2dSprite[] borderSprite;
	public ResultScreen resultScreen;
	/// <summary>
	/// Slots 0 to 3 mirror opponentPool by index and slot 4 is the player's marker;
	/// InitRaceProgress fills them from the bar's first five children.
	/// </summary>
	[HideInInspector ]public tk2dSprite[] raceProgressCarPositions = new tk2dSprite[5];

	/// <summary>
	/// Ten road segments are shared. AddSegment picks one at random from those that are inactive
	/// and needs at least one to be free.
	/// </summary>
	int poolSize = 10;
	int trafficPoolSize = 60;
	int policePoolSize = 30;
	/// <summary>
	/// Four matches the four hard-coded slots in CreateOpponentPool and the four AddOpponent calls
	/// per league.
	/// </summary>
	int opponentPoolSize = 4;
	int barrierPoolSize = 10;
	int iFps;
	float fpsTimer;

	GameObject[] poolSegments;
	Segment[] segmentsScript;
	[HideInInspector ]public Wehicle[] trafficPool;
	GameObject[] policePool;
	[HideInInspector ]public Wehicle[] opponentPool;
	[HideInInspector ]public Barrier[] barrierPool;

	/// <summary>
	/// Decays in UpdateInput only when neither pedal is held and it is above 0.3, so the starting
	/// value of 0.2 is left alone there.
	/// </summary>
	[HideInInspector ]public float playerSpeed = 0.2f;
	/// <summary>
	/// The player's z movement over the last frame, taken against lastPlayerZ. UpdateTraffic adds
	/// it up to space out spawns by distance rather than by time.
	/// </summary>
	[HideInInspector ]public float environmentSmoothStep;
	float moveZ;
	[HideInInspector ]public GameObject player;

	/// <summary>
	/// Also sets the spawn distance ahead (three segments, 96 units) and the "in front" threshold
	/// for traffic (two segments, 64 units).
	/// </summary>
	public float segmentLength = 32f;
	int startingSegments = 5;

	bool throttle, brake;

	[HideInInspector ]public float distanceTraveledUI;
	[HideInInspector ]public float highSpeedUI;
	[HideInInspector ]public float opositLine;

	/// <summary>
	/// Copied from the camera's z each frame, so it trails the player by cameraZOffset.
	/// </summary>
	float distanceTraveled;
	/// <summary>
	/// Spawn threshold for distanceBuffer. It starts at 0, so the first frame with forward movement
	/// spawns something.
	/// </summary>
	float nexTrafficDistance;
	float distanceBuffer;

	[HideInInspector ]public PlayerCarLow carScript;

	/// <summary>
	/// cameraOffset is the camera's z read in Awake before UpdateCameraPos moves it. Spawn points
	/// use 96 - cameraOffset + distanceTraveled. For example, with cameraOffset -10 and the camera
	/// at z 190, that gives 296.
	/// </summary>
	float PI2, cameraOffset;

	/// <summary>
	/// Counts the segments placed so far. It gives the next segment's z (segmentsGenerated × 32)
	/// and is the index into leftBiome and rightBiome.
	/// </summary>
	int segmentsGenerated;

	float lastPlayerZ;

	/// <summary>
	/// One biome per segment index for each roadside. Both start with a single MEADOW and are
	/// extended ahead by GenerateBiomeIfNeeded.
	/// </summary>
	List<Biome> leftBiome = new List<Biome>();
	List<Biome> rightBiome = new List<Biome>();

	public Transform nitroCameraTransform, normalCameraTransform;

	[HideInInspector ]public int iOvertakes;
	public float fHighSpeed;

	public GameObject skidPrefab;
	public Transform UICameraT;
	[HideInInspector ]public BreakingSkid[] skids;


	public GameObject scoreFadePrefab;
	[HideInInspector ]public ScoreFade[] scoreFade;

	public GameObject settings;
	public tk2dAlphaControl darkBG;
	public GameObject btnPause;

	[HideInInspector ]public float timeLeft;

	string fabricEventName;
	[HideInInspector ]public AudioSource skidAudio;
	public AudioClip carHit1;
	public AudioClip carHit2;
	public AudioClip sndResult;
	public AudioClip sndPullOver;
	public AudioClip sndBusted;
	public AudioClip sndSiren;
	public tk2dTextMesh sprComboCount;
	public tk2dClippedSprite sprPoliceBar;
	public GameObject btnTurnLeft, btnTurnRight;
	public GameObject timeLeftObj;
	public tk2dTextMesh timeLeftTxt;
	public tk2dTextMesh checkpointCounterTxt;
	[HideInInspector ]public int checkpointCounter;
	public GameObject checkpoint;

	public DepthMaskProgress nitroDepthProgress, multyDepthProgress;
	public GameObject btnNitro;
	public Animation nitroAnimation;
	public Transform rpmIndicator;

	public GameObject policeBarrier;
	public tk2dAlphaControl sirenLeft, sirenRight;

	[HideInInspector ]public float resultDistanceTraveled;
	[HideInInspector ]public int resultCheckpoints;
	[HideInInspector ]public int resultNitroCollected;
	[HideInInspector ]public int wantedMeter;

	System.Random random = new System.Random ();

	//Game modes
	float raceDistance = 3000;
	/// <summary>
	/// Base run lengths. A run adds Random.Range(0, len) more, so meadows last 3 to 5 segments and
	/// hills 4 to 7.
	/// </summary>
	int meadowLen = 3;
	int hillLen = 4;

	/// <summary>
	/// Remaining shake time in seconds, lowered by decreaseFactor per second in UpdateScreenShake.
	/// </summary>
	[HideInInspector ]public float screenShake;
	float gameDuration;
	[HideInInspector ]public float raceDuration;
	[HideInInspector ]public float shakeAmount = 0.1f;
	float decreaseFactor = 1;
	bool soundsOn = true;
	Animation timeAnimation;
	/// <summary>
	/// Camera distance behind the player. UpdateCameraPos eases it toward 7 under nitro and toward
	/// 10 otherwise.
	/// </summary>
	float cameraZOffset = 10f;
	float camShake = 0.05f;
	float shake;

	/// <summary>
	/// Start replaces this with a value scaled by the car's steering.
	/// </summary>
	float baseForce = 3000000;
	float policeSpeed = 0.8f;
	/// <summary>
	/// A chase may begin once distanceTraveled passes policeDistance + policeStartOffset. Starting
	/// at -100, the first try comes at 400.
	/// </summary>
	float policeDistance = -100;
	float policeStartOffset = 500;
	/// <summary>
	/// bustedMeter counts seconds with a police car active. When it reaches bustedDelay (10 s), the
	/// player is busted.
	/// </summary>
	float bustedMeter;
	float bustedDelay = 10;
	float minimalSpeed = 10;
	float maxSteer = 2;
	/// <summary>
	/// Average gap between spawns, in units of player travel. It shrinks by 0.5 per second until it
	/// reaches minTrafficDistance.
	/// </summary>
	float addTrafficDistance = 30f;
	float minTrafficDistance = 30f;
	[HideInInspector ]public bool busted;
	[HideInInspector ]public bool chaseActive;

	List<int> randomSegments;

	float steeringLeft, steeringRight;
	float touchDelta;
	float previousTouch;
	bool swiped;
	bool turnLeft;
	bool turnRight;

	bool addBarrier;

	/// <summary>
	/// The lane of the last regular traffic spawn. AddTraffic refuses to use it twice in a row.
	/// </summary>
	int lastLane;

	List<int> usableTraffic;
	bool gameOver;

	/// <summary>
	/// comboMeter drains 1 per second. Each overtake outside nitro refills it to comboDuration, and
	/// comboCount resets once it empties.
	/// </summary>
	[HideInInspector ]public float comboMeter;
	[HideInInspector ]public int comboCount;
	[HideInInspector ]public float comboDuration = 1.5f;

	public GameObject calibratingWindow;
	public tk2dTextMesh calibratingText;

	void Awake(){
		wantedMeter = 0;
		SetQuality ();
		resultCheckpoints =0;
		resultNitroCollected =0;
		sirenLeft.initLists();
		sirenRight.initLists();
		busted = false;
		checkpointCounter = 0;
		checkpointCounterTxt.text = string.Empty;
		RenderSettings.ambientIntensity = 2.2f;
		RenderSettings.ambientLight = new Color (0.3921569f, 0.509804f, 0.5803922f, 1);
		timeAnimation = timeLeftTxt.gameObject.GetComponent<Animation> ();
		gameCamera = cameraTransform.gameObject.GetComponent<Camera>();
		skidAudio = GetComponent<AudioSource>();
		skidAudio.volume = 0;
		// theme1Segments is indexed by the same gameLocation below, so both arrays must cover
		// every location.
		borderSprite [0].color = borderColor [X.i.gameLocation];
		borderSprite [1].color = borderColor [X.i.gameLocation];
		leftBiome.Add (Biome.MEADOW);
		rightBiome.Add (Biome.MEADOW);
		Application.targetFrameRate = 60;
		PI2 = Mathf.PI / 2;
		moveZ = 0;
		player = Instantiate (playerCar [X.i.carSelected], Vector3.zero, Quaternion.identity) as GameObject;
		player.transform.parent = transform;
		carScript = player.GetComponent<PlayerCarLow> ();
		playerSpeed = 0.2f;

		poolSegments = new GameObject[poolSize];
		segmentsScript = new Segment[poolSize];
		// Each slot is placed at i × 32 with placeholder biomes and then hidden. AddSegment later
		// gives it its real place and biomes.
		for (int i = 0; i < poolSize; i++) {
			poolSegments [i] = Instantiate (theme1Segments [X.i.gameLocation], Vector3.forward * segmentLength * i, Quaternion.identity) as GameObject;
			poolSegments [i].transform.parent = transform;
			segmentsScript [i] = poolSegments [i].GetComponent<Segment> ();
			segmentsScript [i].game = this;
			segmentsScript [i].SetBiome (Biome.HILL, Biome.HILL_TO_MEADOW);
			poolSegments [i].SetActive (false);
		}
		// Lays segments at z 0, 32, 64, 96 and 128, leaving segmentsGenerated at 5 to match
		// startingSegments for the spawn check in Update.
		for (int i = 0; i < startingSegments; i++) {
			AddSegment ();
		}
		trafficPool = new Wehicle[trafficPoolSize];
		for (int i = 0; i < trafficPoolSize; i++) {
			// A prefab is picked at random per slot, so the mix of traffic models is fixed for the
			// whole session.
			trafficPool [i] = (Instantiate (trafficCar [UnityEngine.Random.Range (0, trafficCar.Length)], Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Wehicle> ();
			trafficPool [i].transform.parent = transform;
			trafficPool [i].gameObject.SetActive (false);
		}
		policePool = new GameObject[policePoolSize];
		for (int i = 0; i < policePoolSize; i++) {
			policePool [i] = Instantiate (policeCar [UnityEngine.Random.Range (0, policeCar.Length)], Vector3.zero, Quaternion.identity) as GameObject;
			policePool [i].transform.parent = transform;
			policePool [i].SetActive (false);
		}

		barrierPool = new Barrier[barrierPoolSize];
		for (int i = 0; i < barrierPoolSize; i++) {
			barrierPool [i] = (Instantiate (barrierPrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Barrier> ();
			barrierPool [i].transform.parent = transform;
			barrierPool[i].gameObject.SetActive(false);
		}

		distanceTraveled = 0;
		// Read before UpdateCameraPos runs at the end of Awake, so it holds the scene's placed
		// camera z.
		cameraOffset = cameraTransform.position.z;
		lastPlayerZ = player.transform.position.z;
		InitSkids ();

		scoreFade = new ScoreFade[10];
		for (int i = 0; i < scoreFade.Length; i++) {
			scoreFade [i]= (Instantiate (scoreFadePrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<ScoreFade> () ;
			scoreFade [i].transform.parent = UICameraT;
		}
		darkBG.initLists ();
		darkBG.setAlpha (0.8f);

		X.i.PlayMusic (X.i.gameLocation +1);
		// Car indices 0 to 3 use the tier 1 engine event, 4 to 6 use tier 2, and all higher
		// indices use tier 3. The same name is used later to set RPM and to stop the sound.
		if (X.i.carSelected <= 3) {
			fabricEventName = "Level_Tier1_Engine";
		} else if (X.i.carSelected <= 6) {
			fabricEventName = "Level_Tier2_Engine";
		} else {
			fabricEventName = "Level_Tier3_Engine";
		}
		Fabric.EventManager.Instance.PostEvent (fabricEventName);
		if (X.i.sounds) {
			Fabric.EventManager.Instance.SetParameter (fabricEventName, "RPM", 700);
		}

		if (X.i.tutorialStep == -1) {
			carScript.SetWehicleProperties (WehicleType.PLAYER, 2, Direction.NORMAL, carScript.acceleration, this);
			carScript.SetNitroLevel(X.i.playerPrefabCars[X.i.carSelected].defaultNitro + X.i.playerCars [X.i.carSelected].upgradeNitro);
			// Handling maps to steering as 1 + (total - 3) × 0.2. A total of 3 gives 1.0, 5 gives
			// 1.4 and 1 gives 0.6.
			carScript.SetSteering (1 + (X.i.playerPrefabCars [X.i.carSelected].defaultHandling + X.i.playerCars [X.i.carSelected].upgradeHandling -3) * (20/100f));
		} else {
			Debug.Log ("seting tutorial car");
			carScript.SetWehicleProperties (WehicleType.PLAYER, 2, Direction.NORMAL, carScript.acceleration, this);
			// Outside the tutorial (tutorialStep -1), nitro comes from the default plus the
			// upgrade. Inside the tutorial it is fixed at 1.
			carScript.SetNitroLevel(1);
			carScript.SetSteering (1 + (X.i.playerPrefabCars [X.i.carSelected].defaultHandling + X.i.playerCars [X.i.carSelected].upgradeHandling -3) * (20/100f));
		}

		if(X.i.swipe){
			btnTurnLeft.SetActive(false);
			btnTurnRight.SetActive(false);
		}
		X.i.acc = 1;

		// Endless mode gets a 35 s timer and gaps shrinking from 60 to 20. Its tutorial variant
		// adds one opponent at 1.2× the player's target speed and runs the scripted sequence.
		// Chase mode uses gaps from 50 to 30. Race mode keeps gaps at 50, adds four opponents and
		// moves the finish line raceDistance forward.
		if (X.i.gameMode == RaceMode.ENDLESS) {
			if (X.i.tutorialStep > -1) {
				CreateOpponentPool();
				btnTurnLeft.SetActive(false);
				btnTurnRight.SetActive(false);
				AddOpponent(1, carScript.GetTargetSpeed()*1.2f);
				StartCoroutine(Tutorial());
			}
			addTrafficDistance = 60f;
			minTrafficDistance = 20f;
			sprPoliceBar.transform.parent.gameObject.SetActive(false);
			timeLeftObj.SetActive(true);
			timeLeft = 35f;
			racePositionTxt.transform.parent.gameObject.SetActive(false);
		}else if(X.i.gameMode == RaceMode.CHASE){
			addTrafficDistance = 50f;
			minTrafficDistance = 30f;
		}else if(X.i.gameMode == RaceMode.RACE){
			sprPoliceBar.transform.parent.gameObject.SetActive(false);
			AddOpponents();
			addTrafficDistance = 50f;
			minTrafficDistance = 50f;
			racePositionTxt.gameObject.SetActive(true);
			finishLine.transform.Translate(0f, 0f, raceDistance);
			finishLine.gameObject.SetActive(true);
			startLine.gameObject.SetActive(true);
			raceProgressSprite.gameObject.SetActive(true);
			InitRaceProgress();
		}
		// Places the camera behind the car before the first frame is drawn.
		UpdateCameraPos();
	}

	void OnDisable() {
		Fabric.EventManager.Instance.PostEvent (fabricEventName, Fabric.EventAction.StopSound);
	}

	void SetQuality(){
		if (X.i.quality == QualityMode.LOW ||X.i.quality == QualityMode.LOW_NO_CUBE) {
			Camera.main.renderingPath = RenderingPath.VertexLit;
		}
	}

	/// <summary>
	/// League L picks a block starting at (L - 1) × 2. Slots 0 and 1 pick from the two prefabs at
	/// that start, and slots 2 and 3 from the next two. For league 2, slots 0 and 1 come from
	/// indices 2 to 3 and slots 2 and 3 from indices 4 to 5, so opponentCar needs 2L + 2 entries.
	/// </summary>
	void CreateOpponentPool(){
		opponentPool = new Wehicle[opponentPoolSize];
		int segment = (X.i.league-1) * 2;
		Debug.Log ("league " + X.i.league);
		opponentPool [0] = (Instantiate (opponentCar [UnityEngine.Random.Range (0 +segment, 2 +segment)], Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Wehicle> ();
		opponentPool [0].transform.parent = transform;
		opponentPool [0].gameObject.SetActive (false);
		opponentPool [1] = (Instantiate (opponentCar [UnityEngine.Random.Range (0 + segment, 2 + segment)], Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Wehicle> ();
		opponentPool [1].transform.parent = transform;
		opponentPool [1].gameObject.SetActive (false);
		opponentPool [2] = (Instantiate (opponentCar [UnityEngine.Random.Range (0 + segment + 2, 2 + segment + 2)], Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Wehicle> ();
		opponentPool [2].transform.parent = transform;
		opponentPool [2].gameObject.SetActive (false);
		opponentPool [3] = (Instantiate (opponentCar [UnityEngine.Random.Range (0 + segment + 2, 2 + segment + 2)], Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Wehicle> ();
		opponentPool [3].transform.parent = transform;
		opponentPool [3].gameObject.SetActive (false);
	}

	/// <summary>
	/// Opponents take lanes 3, 1, 0 and 4 around the player's lane 2, with speeds rising by league
	/// and AddOpponent adding ±1. A league outside 1 to 4 adds nobody.
	/// </summary>
	void AddOpponents(){
		CreateOpponentPool ();
		Debug.Log ("player target speed " + carScript.GetTargetSpeed ());
		if (X.i.league == 1) {
			AddOpponent (3, 44f);
			AddOpponent (1, 47f);
			AddOpponent (0, 44f);
			AddOpponent (4, 53f);
		}
		else if (X.i.league == 2) {
			AddOpponent (3, 47f);
			AddOpponent (1, 53f);
			AddOpponent (0, 59f);
			AddOpponent (4, 62f);
		}
		else if (X.i.league == 3) {
			AddOpponent(3, 59f);
			AddOpponent(1, 62f);
			AddOpponent(0, 65f);
			AddOpponent(4, 68f);
		}else if(X.i.league == 4) {
			AddOpponent(3, 65f);
			AddOpponent(1, 68f);
			AddOpponent(0, 71f);
			AddOpponent(4, 71f);
		}
	}

	/// <summary>
	/// Takes the sprites of the bar's first five children in hierarchy order. Further children are
	/// logged but ignored.
	/// </summary>
	void InitRaceProgress(){
		int i = 0;
		raceProgressCarPositions = new tk2dSprite[5];
		foreach(Transform t in raceProgressSprite.transform){
			Debug.Log(t.name);
			if(i < 5){
				raceProgressCarPositions[i] = t.gameObject.GetComponent<tk2dSprite>();
				i++;
			}
		}
	}

	/// <summary>
	/// Bar width goes from sprite pixels to world units (÷100), and a marker sits at -width/2 +
	/// width × z / raceDistance. With a 400 px bar and the player at z 1500, width is 4 and x = -2
	/// + 4 × 0.5 = 0. localPosition is reset before each Translate, so the depth nudge does not
	/// build up. A marker stays where it is once its car passes the finish.
	/// </summary>
	void UpdateRaceProgress(){
		float width = raceProgressSprite.dimensions.x /100;
		float center = width / 2;
		if (carScript.transform.position.z < raceDistance) {
			raceProgressCarPositions [4].transform.localPosition = Vector3.left * center + 
											Vector3.right * (width * (carScript.transform.position.z / raceDistance));
			// The player's marker goes 0.001 further in z than the opponents' markers, so the two
			// never share a depth.
			raceProgressCarPositions [4].transform.Translate (0f, 0f, -0.051f);
		}
		for (int i = 0; i < opponentPoolSize; i++) {
			if (opponentPool [i].transform.position.z < raceDistance) {
				raceProgressCarPositions [i].transform.localPosition = Vector3.left * center + 
					Vector3.right * (width * (opponentPool [i].transform.position.z / raceDistance));
				raceProgressCarPositions [i].transform.Translate (0f, 0f, - 0.05f);
			}
		}
	}

	/// <summary>
	/// Scaling by Time.timeScale stops the jitter while time is frozen. The z part is overwritten
	/// later in the frame by UpdateCameraPos.
	/// </summary>
	void UpdateScreenShake(){
		if (screenShake>0) {
			cameraTransform.localPosition = cameraTransform.localPosition + Random.insideUnitSphere * shakeAmount * Time.timeScale;
			screenShake -= Time.deltaTime * decreaseFactor;
		}else{
			screenShake = 0;
		}
	}

	/// <summary>
	/// Stores the choice in X.i.swipe and shows the turn buttons only when swiping is off.
	/// </summary>
	public void SetSwipe(bool value){
		X.i.swipe = value;
		if (X.i.swipe) {
			btnTurnLeft.SetActive(false);
			btnTurnRight.SetActive(false);
		}else{
			btnTurnLeft.SetActive(true);
			btnTurnRight.SetActive(true);
		}
	}
	void Start(){
		// Raises the sideways force by steering/30. A steering of 1.4 gives about 3,140,000.
		baseForce = 3000000 * (1f + (carScript.steering/30));
	}

	void OnApplicationPause(bool pauseStatus) {
		// Calls PauseGame for either value of pauseStatus. PauseGame itself does nothing after
		// game over or during the tutorial.
		PauseGame ();
	}

	/// <summary>
	/// Four skid trails are created without a parent. GetInactiveSkid hands them out.
	/// </summary>
	void InitSkids(){
		skids = new BreakingSkid[4];
		for (int i = 0; i < skids.Length; i++) {
			GameObject skid = Instantiate(skidPrefab, Vector3.zero, Quaternion.identity) as GameObject;

			skids [i] = skid.GetComponent<BreakingSkid> ();
		}
	}

	/// <summary>
	/// Returns the first skid with no active trail, or null when all four are in use, so callers
	/// must allow for null.
	/// </summary>
	public BreakingSkid GetInactiveSkid(){
		for (int i = 0; i < skids.Length; i++) {
			if (!skids [i].activeTrail) {
				return skids [i];
			}
		}
		return null;
	}

	void Update(){
		UpdateCombo ();
		UpdateScreenShake ();
		// The nitro button and its animation appear only when the tank is full, and hide as soon
		// as the level drops below capacity.
		nitroDepthProgress.progress = carScript.nitroLevel / carScript.nitroCapacity;

		if (carScript.nitroLevel >= carScript.nitroCapacity) {
			if (!btnNitro.activeInHierarchy) {
				btnNitro.SetActive (true);
				if (!nitroAnimation.isPlaying) {
					nitroAnimation.Play ();
				}
			}
		} else if (carScript.nitroLevel < carScript.nitroCapacity) {
			if (btnNitro.activeInHierarchy) {
				btnNitro.SetActive (false);
				if (nitroAnimation.isPlaying) {
					nitroAnimation.Stop ();
				}
			}
		}


		// soundsOn holds last frame's setting. When sound is turned back on, the engine event is
		// posted again before RPM follows speed as 700 + 80 × forward velocity: 30 units/s gives
		// 3100.
		if (!soundsOn && X.i.sounds) {
			Fabric.EventManager.Instance.PostEvent (fabricEventName);
			Fabric.EventManager.Instance.SetParameter (fabricEventName, "RPM", 700);
		}
		if (X.i.sounds) {
			Fabric.EventManager.Instance.SetParameter (fabricEventName, "RPM", 700 + (carScript.RB.velocity.z *80));
		}
		soundsOn = X.i.sounds;

		// While paused, the dark overlay fades in once and the rest of the frame is skipped. Once
		// play resumes it is hidden, unless the car reports game over.
		if (X.i.gamePaused) {
			if (!darkBG.gameObject.activeInHierarchy) {
				darkBG.gameObject.SetActive (true);
				StartCoroutine (darkBG.Fade (0, 0.8f, 0.3f));
			}
			return;
		} else if (darkBG.gameObject.activeInHierarchy && !carScript.gameOver) {
			darkBG.gameObject.SetActive (false);
		}
		gameDuration += Time.deltaTime;

		UpdateCameraPos ();

		// lastPlayerZ is updated at the end of Update, so this is exactly the z distance covered
		// since the previous frame.
		environmentSmoothStep = player.transform.position.z - lastPlayerZ;
		moveZ -= environmentSmoothStep;
		distanceTraveled = cameraTransform.position.z;

		// Adds a segment when segments placed minus 5 falls below whole segments travelled. With
		// the camera at z 70, floor(70 / 32) = 2, so up to 7 segments are allowed. At most one
		// segment is added per frame.
		if (segmentsGenerated - startingSegments < (int)(distanceTraveled / segmentLength)) {
			AddSegment ();
		}
		UpdateTraffic ();
		if (X.i.gameMode == RaceMode.ENDLESS) {
			UpdatePolice();
		}
		if (X.i.gameMode == RaceMode.RACE) {
			UpdateRace();
		}
		UpdateInput ();

		UpdateFPS ();

		if (Input.GetKeyDown (KeyCode.Space)) {
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!carScript.gameOver) {
				PauseGame ();
			}
		}
		lastPlayerZ = player.transform.position.z;

		// The endless timer counts down and clamps at 0. Running out only ends the game once
		// forward speed falls under 3. In the last 10 s the text shifts from white to red: at 4 s
		// left the blend is (10 - 4) / 10 = 0.6.
		if (X.i.gameMode == RaceMode.ENDLESS) {
			if (timeLeft > 0) {
				timeLeft -= Time.deltaTime;
			}
			if (timeLeft <= 0) {
				timeLeft = 0;
				if (carScript.RB.velocity.z < 3 && !gameOver) {
					GameOver ();
				}
			}
			if (timeLeft <= 10) {
				if (!timeAnimation.isPlaying) {
					timeAnimation.Play ();
				}
				timeLeftTxt.color = Color.Lerp (Color.white, Color.red, (10 - timeLeft) / 10);
			} else if (timeLeft > 10 && timeAnimation.isPlaying) {
				timeAnimation.Stop ();
				timeLeftTxt.color = Color.white;
			}
			timeLeftTxt.text = string.Empty + Mathf.RoundToInt (timeLeft);
		}
		if (X.i.gameMode == RaceMode.RACE) {
			UpdateRaceProgress();
		}
	}

	/// <summary>
	/// Each property eases toward its target by about deltaTime of the gap per frame. z is always
	/// pinned to player z minus cameraZOffset. Under nitro, x and y jitter with amplitude camShake
	/// × the tank fraction, scaled by deltaTime × 60 so the jitter is alike at any frame rate, and
	/// the view widens toward 77° instead of 45°.
	/// </summary>
	void UpdateCameraPos(){
		if (carScript.nitroActive) {
			shake = camShake * (carScript.nitroLevel / carScript.nitroCapacity);
			cameraZOffset = Mathf.Lerp (cameraZOffset, 7f, Time.deltaTime);
			cameraTransform.position = new Vector3 (
				cameraTransform.position.x + UnityEngine.Random.Range (-shake, shake) * (Time.deltaTime*60f) , 
				Mathf.Lerp(cameraTransform.position.y, nitroCameraTransform.position.y, Time.deltaTime) + UnityEngine.Random.Range (-shake, shake) * (Time.deltaTime*60f),
				player.transform.position.z - cameraZOffset
			);
			cameraTransform.rotation = Quaternion.Lerp (cameraTransform.rotation, nitroCameraTransform.rotation, Time.deltaTime);
			gameCamera.fieldOfView = Mathf.Lerp (gameCamera.fieldOfView, 77f, Time.deltaTime);
		} else {
			cameraZOffset = Mathf.Lerp (cameraZOffset, 10f, Time.deltaTime);
			cameraTransform.position = new Vector3 (
				cameraTransform.position.x, 
				Mathf.Lerp(cameraTransform.position.y, normalCameraTransform.position.y, Time.deltaTime),
				player.transform.position.z - cameraZOffset
			);
			cameraTransform.rotation = Quaternion.Lerp (cameraTransform.rotation, normalCameraTransform.rotation, Time.deltaTime);
			gameCamera.fieldOfView = Mathf.Lerp (gameCamera.fieldOfView, 45f, Time.deltaTime);
		}
	}

	/// <summary>
	/// Drains the combo timer every frame and writes the bar fill as comboMeter / comboDuration and
	/// the "Nx" label.
	/// </summary>
	void UpdateCombo(){
		comboMeter -= Time.deltaTime;
		if (comboMeter <= 0) {
			comboCount = 0;
		}
		multyDepthProgress.progress = comboMeter/ comboDuration;
		sprComboCount.text = comboCount + "x";
	}

	/// <summary>
	/// Does nothing during the tutorial, after game over or once busted. While any police car is
	/// active, bustedMeter rises and clips the bar. Once none is active, the sirens, bar and meter
	/// are reset. Ten seconds of pursuit sets busted and ends the game.
	/// </summary>
	void UpdatePolice(){
		if (gameOver || busted || X.i.tutorialStep > -1) {
			return;
		}
		if (IsPoliceActive ()) {
			if (!sprPoliceBar.gameObject.activeInHierarchy) {
				sprPoliceBar.transform.parent.gameObject.SetActive (true);
			}
			bustedMeter += Time.deltaTime;
			sprPoliceBar.ClipRect = new Rect (0, 0, bustedMeter / bustedDelay, 1f);
		} else {
			if (sprPoliceBar.gameObject.activeInHierarchy) {
				StopCoroutine(AnimateSirens());
				// Turning sirenLeft off also ends the AnimateSirens loop, which checks that object
				// each cycle.
				sirenLeft.gameObject.SetActive(false);
				sirenRight.gameObject.SetActive(false);
				chaseActive = false;
				sprPoliceBar.transform.parent.gameObject.SetActive (false);
				bustedMeter = 0;
			}
			// One chase at a time, the next a stretch after the last one started or its police car
			// crashed.
			if (!chaseActive && distanceTraveled > policeDistance + policeStartOffset) {
				// AddPolice returns without doing anything while the player is under z 1000, and
				// chaseActive then stays false. The check repeats every 500 units, at 400, 900 and
				// then 1400, where the sirens and the police car come.
				policeDistance = distanceTraveled;
				StartCoroutine (AddPolice (3f));
			}
		}
		if (bustedMeter >= bustedDelay && !gameOver) {
			busted = true;
			GameOver ();
		}
	}

	/// <summary>
	/// Cross-fades the two siren lights in 0.5 s steps: left in while right fades out, then the
	/// reverse. It repeats while the left light is active.
	/// </summary>
	IEnumerator AnimateSirens(){
		while (sirenLeft.gameObject.activeInHierarchy) {
			StartCoroutine (sirenLeft.Fade (0, 1, 0.5f));
			yield return StartCoroutine (sirenRight.Fade (1, 0, 0.5f));
			StartCoroutine (sirenLeft.Fade (1, 0, 0.5f));
			yield return StartCoroutine (sirenRight.Fade (0, 1, 0.5f));
		}
	}

	/// <summary>
	/// Passing raceDistance ends the game. The position label stops updating after that, so it
	/// keeps the finishing place.
	/// </summary>
	void UpdateRace(){
		if (carScript.transform.position.z > raceDistance) {
			GameOver();
		}
		if(!gameOver){
			racePositionTxt.text = GetPosText ();
		}
	}
	/// <summary>
	/// Maps the place to an ordinal label, and to an empty string outside 1 to 5.
	/// </summary>
	string GetPosText(){
		int position = GetPlayerRacePosition ();
		switch (position) {
		case 1:
			return "1st";
		case 2:
			return "2nd";
		case 3:
			return "3rd";
		case 4:
			return "4th";
		case 5:
			return "5th";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Starts at 1 and adds one for each active opponent strictly ahead in z, so a tie goes to the
	/// player. Two opponents ahead gives 3.
	/// </summary>
	public int GetPlayerRacePosition(){
		int position = 1;
		for (int i = 0; i < opponentPool.Length; i++) {
			if (opponentPool [i].gameObject.activeInHierarchy) {
				if (opponentPool [i].transform.position.z > carScript.transform.position.z) {
					position++;
				}
			}
		}
		return position;
	}

	public void PoliceDestroyed(){
		// Sets the next chase to start 480 units from here, instead of 500 from when the last
		// chase began.
		policeDistance = distanceTraveled - 20;
	}

	public void ModeGarage(){
		// PauseGame leaves time scale at 0, so it is restored before leaving the session.
		X.SetTimeScale(1);
		X.i.StartGarage ();
	}
	public void RestartGame(){
		X.i.StartGame ();
	}

	void LateUpdate(){
	}

	/// <summary>
	/// Counts frames over each half second and doubles the count: 31 frames gives "FPS 62".
	/// </summary>
	void UpdateFPS(){
		fpsTimer += Time.deltaTime;
		iFps++;
		if (fpsTimer > 0.5f) {
			fps.text = "FPS " + iFps *2;
			iFps = 0;
			fpsTimer = 0;
		}

	}

	/// <summary>
	/// Picks a random free segment. The biome lists are extended first so that index
	/// segmentsGenerated exists. For example, the sixth segment (segmentsGenerated 5) goes to z
	/// 160.
	/// </summary>
	void AddSegment(){
		randomSegments = new List<int>();
		for (int i = 0; i < poolSize; i++) {
			if (!poolSegments [i].activeInHierarchy) {
				randomSegments.Add (i);
			}
		}
		int index = randomSegments [UnityEngine.Random.Range (0, randomSegments.Count)];
		GenerateBiomeIfNeeded ();
		poolSegments [index].transform.position = Vector3.forward * (segmentsGenerated * segmentLength);
		poolSegments [index].SetActive (true);
		segmentsScript [index].SetBiome (leftBiome [segmentsGenerated], rightBiome [segmentsGenerated]);

		moveZ += segmentLength;
		segmentsGenerated ++;
	}

	/// <summary>
	/// One time in five, when both lists are the same length and the left side did not end in
	/// RIVER, a single MEADOW is added to both sides together. Otherwise, each side whose list has
	/// no entry past index segmentsGenerated gets a whole new run.
	/// </summary>
	void GenerateBiomeIfNeeded(){
		int newMeadow = 5;
		if (leftBiome.Count == rightBiome.Count && UnityEngine.Random.Range (0, newMeadow) == 0 && leftBiome[leftBiome.Count -1] != Biome.RIVER) {
			leftBiome.Add (Biome.MEADOW);
			rightBiome.Add (Biome.MEADOW);
		} else {
			if (leftBiome.Count <= segmentsGenerated + 1) {
				leftBiome.AddRange (GetNewBiomeList(leftBiome [leftBiome.Count - 1]));
			}
			if (rightBiome.Count <= segmentsGenerated + 1) {
				rightBiome.AddRange (GetNewBiomeList(rightBiome [rightBiome.Count - 1]));
			}
		}
	}

	/// <summary>
	/// newBiome starts as MEADOW and the location checks only map other values back to MEADOW, so
	/// locations 0 to 3 take the meadow branch. It gives HILL_TO_MEADOW after a HILL (except
	/// location 1), then 3 to 5 MEADOW entries. Other locations yield an empty list.
	/// </summary>
	List<Biome> GetNewBiomeList(Biome lastBiome){
		List<Biome> res = new List<Biome>();
		Biome newBiome = Biome.MEADOW;
		if (X.i.gameLocation == 0) {
			if (newBiome == Biome.MEADOW) {
				if (lastBiome == Biome.HILL) {
					res.Add (Biome.HILL_TO_MEADOW);
				}
				for (int i = 0; i < meadowLen + UnityEngine.Random.Range(0,meadowLen); i++) {
					res.Add (newBiome);
				}
			} else if (newBiome == Biome.HILL) {
				if (lastBiome != Biome.HILL) {
					res.Add (Biome.MEADOW_TO_HILL);
				}
				for (int i = 0; i < hillLen + UnityEngine.Random.Range(0,hillLen); i++) {
					res.Add (newBiome);
				}
			} else if (newBiome == Biome.HOUSE) {
				if (lastBiome == Biome.HILL) {
					res.Add (Biome.HILL_TO_MEADOW);
				}
				res.Add (newBiome);
			} else if (newBiome == Biome.CROSSING) {
				if (lastBiome == Biome.HILL) {
					res.Add (Biome.HILL_TO_MEADOW);
				}
				res.Add (newBiome);
			} else if (newBiome == Biome.RIVER) {
				if (lastBiome == Biome.HILL) {
					res.Add (Biome.HILL_TO_MEADOW);
				}
				res.Add (newBiome);
			}
		} else if (X.i.gameLocation == 1) {
			if (newBiome == Biome.HILL || newBiome == Biome.HOUSE) {
				newBiome = Biome.MEADOW;
			}
			if (newBiome == Biome.MEADOW) {
				for (int i = 0; i < meadowLen + UnityEngine.Random.Range(0,meadowLen); i++) {
					res.Add (newBiome);
				}
			} else if (newBiome == Biome.CROSSING) {
				res.Add (newBiome);
			} else if (newBiome == Biome.RIVER) {
				res.Add (newBiome);
			}
		} else if (X.i.gameLocation == 2) {
			if (newBiome == Biome.HOUSE || newBiome == Biome.CROSSING) {
				newBiome = Biome.MEADOW;
			}
			if (newBiome == Biome.MEADOW) {
				if (lastBiome == Biome.HILL) {
					res.Add (Biome.HILL_TO_MEADOW);
				}
				for (int i = 0; i < meadowLen + UnityEngine.Random.Range(0,meadowLen); i++) {
					res.Add (newBiome);
				}
			} else if (newBiome == Biome.HILL) {
				if (lastBiome != Biome.HILL) {
					res.Add (Biome.MEADOW_TO_HILL);
				}
				for (int i = 0; i < hillLen + UnityEngine.Random.Range(0,hillLen); i++) {
					res.Add (newBiome);
				}
			} else if (newBiome == Biome.HOUSE) {
				if (lastBiome == Biome.HILL) {
					res.Add (Biome.HILL_TO_MEADOW);
				}
				res.Add (newBiome);
			} else if (newBiome == Biome.RIVER) {
				if (lastBiome == Biome.HILL) {
					res.Add (Biome.HILL_TO_MEADOW);
				}
				res.Add (newBiome);
			}
		} else if (X.i.gameLocation == 3) {
			if (newBiome == Biome.HOUSE || newBiome == Biome.CROSSING) {
				newBiome = Biome.MEADOW;
			}
			if (newBiome == Biome.MEADOW) {
				if (lastBiome == Biome.HILL) {
					res.Add (Biome.HILL_TO_MEADOW);
				}
				for (int i = 0; i < meadowLen + UnityEngine.Random.Range(0,meadowLen); i++) {
					res.Add (newBiome);
				}
			} else if (newBiome == Biome.HILL) {
				if (lastBiome != Biome.HILL) {
					res.Add (Biome.MEADOW_TO_HILL);
				}
				for (int i = 0; i < hillLen + UnityEngine.Random.Range(0,hillLen); i++) {
					res.Add (newBiome);
				}
			} else if (newBiome == Biome.RIVER) {
				if (lastBiome == Biome.HILL) {
					res.Add (Biome.HILL_TO_MEADOW);
				}
				res.Add (newBiome);
			}
		}

		return res;
	}

	/// <summary>
	/// Picks one of four biomes with equal chance.
	/// </summary>
	Biome GetRandomBiome(){
		Biome[] biomes =  {Biome.HILL, Biome.MEADOW, Biome.HOUSE, Biome.CROSSING } ;
		return biomes [UnityEngine.Random.Range (0, biomes.Length)];
	}

	/// <summary>
	/// Stops after the car reports game over. A held turn flag pushes the car sideways by baseForce
	/// × deltaTime × GetSteerCoef, so the push grows with frame time and is the same per second.
	/// </summary>
	void UpdateInput(){
		accTxt.text = "ACC: " + Input.acceleration.x;
		if (carScript.gameOver) {
			return;
		}
		if (X.i.swipe) {
			UpdateTouch ();
		}

		if (turnLeft) {
			carScript.RB.AddForce (-baseForce * Time.deltaTime * GetSteerCoef(), 0f, 0f);
		} else if (turnRight) {
			carScript.RB.AddForce (baseForce * Time.deltaTime * GetSteerCoef(), 0f, 0f);
		}

		// With X.i.acc at 1, as Awake sets it, throttle turns on by itself after the first second
		// unless the brake is held.
		if (X.i.acc == 1 && !brake && gameDuration > 1) {
			throttle = true;
		}
		if (!brake &&!throttle && playerSpeed > 0.3f) {
			playerSpeed -= Time.deltaTime * playerSpeed *0.1f;
		}
		// distanceTraveledUI adds up forward travel. highSpeedUI counts only the distance covered
		// while faster than 50.
		distanceTraveledUI += carScript.RB.velocity.z * Time.deltaTime;
		if (carScript.RB.velocity.z > 50) {
			highSpeedUI += carScript.RB.velocity.z * Time.deltaTime;
		}

		// The needle angle is 135 - 2 × speed, so 40 gives 55°. LerpAngle takes the short way
		// across the 0/360 wrap.
		rpmIndicator.transform.eulerAngles = new Vector3(0f,0f, Mathf.LerpAngle (rpmIndicator.transform.eulerAngles.z, 135 - (carScript.RB.velocity.z *2), Time.deltaTime *10));

		// Race mode shows the distance left, or "---" past the finish. Other modes show the
		// player's z, which freezes after game over.
		if (X.i.gameMode == RaceMode.RACE) {
			if (carScript.transform.position.z > raceDistance) {
				distanceTxt.text = "---";
			} else {
				distanceTxt.text = string.Empty + Mathf.RoundToInt (raceDistance - carScript.transform.position.z);
			}
		} else {
			if (!gameOver){
				distanceTxt.text = string.Empty + Mathf.RoundToInt (carScript.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Adds up the first finger's horizontal motion. Any non-zero sum makes one lane change in its
	/// direction, and swiped then blocks further changes until every finger lifts. Lifting also
	/// clears the sum.
	/// </summary>
	void UpdateTouch(){
		if (Input.touches.Length > 0) {
			touchDelta += Input.touches [0].deltaPosition.x;
			if (Mathf.Abs (touchDelta) > 0 && !swiped) {
				if (touchDelta > 0) {
					SwipeRight ();
				} else {
					SwipeLeft ();
				}
				touchDelta = 0;
			}
		} else {
			previousTouch = -1;
			touchDelta = 0;
			swiped = false;
		}
	}

	public void TurnLeftClicked(){
		carScript.MoveLeft ();
	}
	public void TurnLeftReleased(){
	}
	public void TurnRightClicked(){
		carScript.MoveRight ();
	}
	public void TurnRightReleased(){
	}
	public void SwipeLeft(){
		carScript.MoveLeft ();
		swiped = true;
	}
	public void SwipeRight(){
		carScript.MoveRight ();
		swiped = true;
	}

	/// <summary>
	/// Forward speed × 3, capped at maxSteer (2), so full strength is reached from about 0.67
	/// units/s. There is no lower clamp, so a negative forward speed gives a negative factor.
	/// </summary>
	public float GetSteerCoef(){
		float result = carScript.RB.velocity.z *3;
		if (result > maxSteer) {
			result = maxSteer;
		}
		return result;
	}

	/// <summary>
	/// distanceBuffer adds up player travel. Once it passes nexTrafficDistance (five times that for
	/// a pending barrier in BARRIER_1), it places a pending barrier, or a car if at most four are
	/// already well ahead. It then may queue a barrier (1 in 10 for BARRIER_1, 1 in 5 for
	/// BARRIER_2) and draws the next gap within ±10% of addTrafficDistance: 50 gives 45 to 55. In
	/// endless mode the base gap takes 80 s to shrink from 60 to 20.
	/// </summary>
	void UpdateTraffic(){
		if (X.i.tutorialStep > -1) {
			return;
		}
		distanceBuffer += environmentSmoothStep;
		if(distanceBuffer > nexTrafficDistance * (addBarrier && X.i.gameMode == RaceMode.BARRIER_1 ? 5 : 1)){
			if (addBarrier) {
				AddBarrier();
				addBarrier = false;
			} else if (GetNumOfFrontTraffic() <= 4) {
				AddTraffic ();
			}
			if (X.i.gameMode == RaceMode.BARRIER_1) {
				if (UnityEngine.Random.Range(0, 10) == 0) {
					addBarrier = true;
				}
			} else if (X.i.gameMode == RaceMode.BARRIER_2) {
				if (UnityEngine.Random.Range(0, 5) == 0) {
					addBarrier = true;
				}
			}
			distanceBuffer = 0;
			nexTrafficDistance = UnityEngine.Random.Range(addTrafficDistance*0.9f, addTrafficDistance*1.1f);
		}
		if (addTrafficDistance > minTrafficDistance) {
			addTrafficDistance -= Time.deltaTime * 0.5f;
		}
	}

	/// <summary>
	/// Counts active traffic more than two segments (64 units) ahead of the player.
	/// </summary>
	int GetNumOfFrontTraffic(){
		int res = 0;
		for (int i=0; i < trafficPoolSize; i++){
			if (trafficPool [i].gameObject.activeInHierarchy) {
				if (trafficPool [i].transform.position.z > carScript.transform.position.z + segmentLength * 2) {
					res++;
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Needs a free traffic slot and at least two lanes. It redraws the lane until it differs from
	/// the last spawn and has no opponent within 5 units of the spawn z. The car gets half the
	/// player's target speed.
	/// </summary>
	void AddTraffic(){
		usableTraffic = new List<int>();
		for (int i = 0; i < trafficPoolSize; i++) {
			if (!trafficPool [i].gameObject.activeInHierarchy) {
				usableTraffic.Add (i);
			}
		}
		int index = usableTraffic [UnityEngine.Random.Range (0, usableTraffic.Count)];

		int newLine = UnityEngine.Random.Range (0, carScript.laneX.Length);
		float z = (segmentLength * 3) - cameraOffset + distanceTraveled;
		while (newLine == lastLane || IsOpponentInSpawnZone (newLine)) {
			newLine = UnityEngine.Random.Range (0, carScript.laneX.Length);
		}
		trafficPool [index].GetComponent<Wehicle> ().SetWehicleProperties (WehicleType.TRAFFIC, newLine, Direction.NORMAL, carScript.GetTargetSpeed() * 0.5f, this);
		trafficPool [index].transform.position = new Vector3 (carScript.laneX [newLine], trafficPool [index].transform.position.y, z);
		lastLane = newLine;
	}

	/// <summary>
	/// Lane and distance ahead of the camera are given directly. Unlike AddTraffic, there are no
	/// lane checks and lastLane is not updated.
	/// </summary>
	void AddTutorialTraffic(int lane, float dist){
		usableTraffic = new List<int>();
		for (int i = 0; i < trafficPoolSize; i++) {
			if (!trafficPool [i].gameObject.activeInHierarchy) {
				usableTraffic.Add (i);
			}
		}
		int index = usableTraffic [UnityEngine.Random.Range (0, usableTraffic.Count)];

		float z = distanceTraveled + dist;
		trafficPool [index].GetComponent<Wehicle> ().SetWehicleProperties (WehicleType.TRAFFIC, lane, Direction.NORMAL, carScript.GetTargetSpeed() * 0.5f, this);
		trafficPool [index].transform.position = new Vector3 (carScript.laneX [lane], trafficPool [index].transform.position.y, z);
	}

	/// <summary>
	/// A free barrier is placed at x 0 and the same spawn z as traffic, three segments ahead of the
	/// camera.
	/// </summary>
	void AddBarrier(){
		List<int> usableBarrier = new List<int>();
		for (int i = 0; i < barrierPoolSize; i++) {
			if (!barrierPool [i].gameObject.activeInHierarchy) {
				usableBarrier.Add (i);
			}
		}
		int index = usableBarrier[UnityEngine.Random.Range (0, usableBarrier.Count)];

		float z = (segmentLength * 3) - cameraOffset + distanceTraveled;
		barrierPool [index].transform.position = new Vector3 (0, 0, z);
		barrierPool [index].gameObject.SetActive (true);
	}

	bool IsOpponentActive(){
		for (int i = 0; i < opponentPool.Length; i++) {
			if (opponentPool [i].gameObject.activeInHierarchy) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when an active opponent is in spawnLane within 5 units of the z where AddTraffic places
	/// cars.
	/// </summary>
	bool IsOpponentInSpawnZone(int spawnLane){
		for (int i = 0; i < opponentPool.Length; i++) {
			if (opponentPool [i].gameObject.activeInHierarchy) {
				if (opponentPool [i].GetLane() == spawnLane) {
					if(Mathf.Abs( opponentPool[i].transform.position.z - ((segmentLength * 3) - cameraOffset + distanceTraveled)) < 5){
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only past z 1000: siren sound, then after 0.5 s the pull-over sound, then the lights turn on
	/// and chaseActive is set. The police car itself appears after delay seconds. Every wait uses
	/// scaled time, so a pause stretches them.
	/// </summary>
	public IEnumerator AddPolice(float delay){
		if (carScript.transform.position.z > 1000f) {
			X.i.PlaySND (sndSiren, 1);
			yield return new WaitForSeconds (0.5f);
			X.i.PlaySND (sndPullOver, 1);
			sirenLeft.gameObject.SetActive (true);
			sirenRight.gameObject.SetActive (true);
			StartCoroutine (AnimateSirens ());
			chaseActive = true;
			yield return new WaitForSeconds (delay);
			AddPolice ();
		} else {
			yield return null;
		}
	}

	/// <summary>
	/// Places a free police car at the camera's z, behind the player, at 1.1× the player's target
	/// speed so it closes the gap.
	/// </summary>
	public void AddPolice(){
		usableTraffic = new List<int>();
		for (int i = 0; i < policePoolSize; i++) {
			if (!policePool [i].activeInHierarchy) {
				usableTraffic.Add (i);
			}
		}
		int index = usableTraffic [UnityEngine.Random.Range (0, usableTraffic.Count)];

		int randomLane = GetLaneForPolice();
		policePool [index].GetComponent<Wehicle> ().SetWehicleProperties (WehicleType.POLICE, randomLane, Direction.NORMAL, carScript.GetTargetSpeed () * 1.1f, this);
		policePool [index].transform.position = new Vector3 (carScript.laneX [randomLane], policePool [index].transform.position.y, distanceTraveled);
	}

	/// <summary>
	/// For each lane it records the lowest z among the player (in the player's lane) and active
	/// traffic, using -1 for an empty lane. Scanning from lane 1, it returns the first empty lane.
	/// Otherwise it returns the lane whose rearmost vehicle is furthest ahead. The array holds five
	/// lanes.
	/// </summary>
	int GetLaneForPolice(){
		float[] allLanes = {-1,-1,-1,-1,-1};
		allLanes [carScript.lane] = carScript.transform.position.z;
		for (int i = 0; i < trafficPool.Length; i++) {
			if (trafficPool [i].gameObject.activeInHierarchy) {
				if (allLanes [trafficPool [i].lane] > trafficPool [i].transform.position.z || allLanes [trafficPool [i].lane] == -1) {
					allLanes [trafficPool [i].lane] = trafficPool [i].transform.position.z;
				}
			}
		}
		int pos = 0;
		for (int i = 1; i < carScript.laneX.Length; i++) {
			if (allLanes [i] == -1) {
				return i;
			} else {
				if (allLanes [i] > allLanes[pos]) {
					pos = i;
				}
			}
		}
		return pos;
	}

	/// <summary>
	/// Uses the lowest-index free slot and adds ±1 to the speed. The car starts level with the
	/// player in z, or a third of a segment (about 10.7 units) ahead during the tutorial.
	/// </summary>
	void AddOpponent(int lane, float speed){
		usableTraffic = new List<int>();
		for (int i = 0; i < opponentPoolSize; i++) {
			if (!opponentPool [i].gameObject.activeInHierarchy) {
				usableTraffic.Add (i);
			}
		}
		opponentPool [usableTraffic[0]].SetWehicleProperties (WehicleType.OPPONENT, lane, Direction.NORMAL, speed + UnityEngine.Random.Range (-1f,1f), this);
		opponentPool [usableTraffic[0]].transform.position = new Vector3 (carScript.laneX[lane], opponentPool [usableTraffic [0]].transform.position.y+0.1f, carScript.transform.position.z + (X.i.tutorialStep > -1 ? segmentLength / 3f : 0));
	}

	int GetActivePoliceCount(){
		int count = 0;
		for (int i = 0; i < policePoolSize; i++) {
			if (policePool [i].activeInHierarchy) {
				count++;
			}
		}
		return count;
	}
	public bool IsPoliceActive(){
		for (int i = 0; i < policePoolSize; i++) {
			if (policePool [i].activeInHierarchy) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Called by the pedal UI. In UpdateInput a held brake stops the automatic throttle.
	/// </summary>
	public void throttlePress(){
		throttle = true;
	}
	public void throttlerelease(){
		throttle = false;
	}
	public void brakePress(){
		brake = true;
	}
	public void brakeRelease(){
		brake = false;
	}

	/// <summary>
	/// Tilt plus the calibration offset, times 2 × (1 + X.i.steering), clamped to ±0.5. Tilt 0.1,
	/// offset -0.02 and steering 0.5 give 0.08 × 2 × 1.5 = 0.24.
	/// </summary>
	float GetAcc(){

		float result = (Input.acceleration.x + X.i.accCalibarationVal) * 2 * (1 + X.i.steering);
		if ( result>0.5f) {
			result =0.5f;
		} else if ( result<-0.5f) {
			result =-0.5f;
		}
		return result;
	}

	public void GameOver(){
		// The gameOver flag makes this run only once, even though the race, police and timer
		// checks may all call it.
		if (!gameOver) {
			resultDistanceTraveled = carScript.transform.position.z;
			if (X.i.gameMode == RaceMode.RACE) {
				raceDuration = gameDuration;
				// A league not raced yet counts as sixth, so that its first race saves a place.
				if (PlayerPrefs.GetInt ("league_" + X.i.league, 6) > GetPlayerRacePosition ()) {
					PlayerPrefs.SetInt ("league_" + X.i.league, GetPlayerRacePosition ());
				}
				if (PlayerPrefs.GetFloat ("league_time_" + X.i.league) > raceDuration) {
					PlayerPrefs.SetFloat ("league_time_" + X.i.league, raceDuration);
				}
			} else if(PlayerPrefs.GetInt("bestScoreEndless") < Mathf.RoundToInt (resultDistanceTraveled)) {
				PlayerPrefs.SetInt ("bestScoreEndless", Mathf.RoundToInt (resultDistanceTraveled));
			}
			
			gameOver = true;
			btnPause.SetActive(false);
			StartCoroutine(GameOverAnimation());
		}
	}

	/// <summary>
	/// When busted, the busted text shows for one second first. Results are read again here because
	/// the car may have moved since GameOver. resultNitroCollected is taken from the overtake
	/// count.
	/// </summary>
	IEnumerator GameOverAnimation(){
		if (busted) {
			txtBusted.SetActive (true);
			yield return StartCoroutine (X.WaitForUnscaledSeconds (1f));
		}
		resultDistanceTraveled = carScript.transform.position.z;
		resultCheckpoints = checkpointCounter;
		resultNitroCollected = iOvertakes;
		resultScreen.transform.parent.gameObject.SetActive (true);
		yield return StartCoroutine (X.WaitForUnscaledSeconds (0.5f));
		X.i.PlaySND (sndResult, 1);
	}

	/// <summary>
	/// Outside the tutorial, nothing happens when the car has no nitro. Otherwise a chained
	/// overtake grows the gain: with nitroStep 10, the third in a combo adds 30, capped at
	/// capacity. The tutorial gives 35% of capacity instead. With nitro already active, half a step
	/// is added and a "=BOOST=" popup shows. A popup is skipped when all ten are visible.
	/// </summary>
	public void Overtake(){
		if (carScript.nitro == 0 && X.i.tutorialStep == -1) {
			return;
		}
		if (!carScript.nitroActive) {
			iOvertakes ++;	
			comboCount ++;
			comboMeter = comboDuration;
			if (X.i.tutorialStep > -1) {
				carScript.nitroLevel += carScript.nitroCapacity * 0.35f;
			} else {
				carScript.nitroLevel += carScript.nitroStep * comboCount;
			}
			if (carScript.nitroLevel > carScript.nitroCapacity) {
				carScript.nitroLevel = carScript.nitroCapacity;
			}
			for (int i = 0; i < scoreFade.Length; i++) {
				if (!scoreFade [i].gameObject.activeInHierarchy) {
					Vector2 pos = Camera.main.WorldToScreenPoint(carScript.transform.position);
					// Converts screen pixels to UI units centred on the screen (pixels ÷ 100 minus
					// half the screen size). A car at the centre of a 1920×1080 screen lands at
					// (0, 0).
					scoreFade[i].transform.localPosition = new Vector3(pos.x / 100 - (Screen.width/200f), pos.y / 100 - (Screen.height/200f), 7.13f);
					scoreFade [i]._txt.text = "NITRO +" + carScript.nitroStep * comboCount;
					scoreFade [i].gameObject.SetActive (true);
					break;
				}
			}
		} else {
			carScript.nitroLevel += carScript.nitroStep * 0.5f;
			for (int i = 0; i < scoreFade.Length; i++) {
				if (!scoreFade [i].gameObject.activeInHierarchy) {
					Vector2 pos = Camera.main.WorldToScreenPoint(carScript.transform.position);
					scoreFade[i].transform.localPosition = new Vector3(pos.x / 100 - (Screen.width/200f), pos.y / 100 - (Screen.height/200f), 2f);
					scoreFade [i]._txt.text = "=BOOST=";
					scoreFade [i].gameObject.SetActive (true);
					break;
				}
			}
		}

	}

	/// <summary>
	/// Refused after game over and during the tutorial. Otherwise it opens the settings panel and
	/// sets time scale to 0.
	/// </summary>
	public void PauseGame(){
		if (carScript.gameOver || gameOver || X.i.tutorialStep > -1) {
			return;
		}
		settings.SetActive (true);
		X.SetTimeScale (0);
	}

	public void Calibrate(){
		StartCoroutine (Calibrating ());
	}
	/// <summary>
	/// Blocks input and samples sideways tilt every 0.03 s for 3 s, about 100 readings. It stores
	/// the negated mean, so GetAcc reads a resting tilt of 0.12 as zero. It shows the result for 2
	/// s before unblocking.
	/// </summary>
	IEnumerator Calibrating(){
		X.i.blockedInput = true;
		calibratingText.text = LocalizationManager.i.GetText ("CALIBRATING");
		calibratingWindow.SetActive (true);
		float calibrationTime = 3;
		float time = 0;
		float acc = 0;
		int count = 0;
		while (time < calibrationTime) {
			yield return new WaitForSeconds (0.03f);
			time += 0.03f;
			acc += Input.acceleration.x;
			count ++;
		}
		X.i.accCalibarationVal = -(acc/count);
		calibratingText.text = LocalizationManager.i.GetText ("CALIBRATED");
		yield return new WaitForSeconds(2);
		calibratingWindow.SetActive(false);
		X.i.blockedInput = false;
	}

	/// <summary>
	/// Scripted tutorial. It places three cars in lanes 2 to 4 at 60, 70 and 80 ahead, waits for
	/// tutorialStep 5 before allowing nitro, waits for step 6 and then centres the car and spawns
	/// police. After step 7 it restores the turn buttons and drops a police barrier 65 units ahead.
	/// </summary>
	IEnumerator Tutorial(){
		yield return new WaitForSeconds (2);
		X.i.AddTutorialScreen(new TutorialProperties("TUTORIAL_1", null, false, 0f, true));
		AddTutorialTraffic (2, 60);
		yield return new WaitForSeconds (1);
		AddTutorialTraffic (3,70);
		yield return new WaitForSeconds (1);
		AddTutorialTraffic (4,80);
		while (X.i.tutorialStep < 5) {
			yield return null;
		}
		yield return new WaitForSeconds (1);
		X.i.AddTutorialScreen(new TutorialProperties("TUTORIAL_4", btnNitro, true, 0f, true));
		tutorialNitro = true;
		while (X.i.tutorialStep < 6) {
			yield return null;
		}
		yield return new WaitForSeconds (7);
		carScript.MoveToLane (2);
		btnTurnLeft.SetActive(false);
		btnTurnRight.SetActive(false);
		AddPolice ();
		while (X.i.tutorialStep < 7) {
			yield return null;
		}
		yield return new WaitForSeconds (1);
		btnTurnLeft.SetActive(true);
		btnTurnRight.SetActive(true);
		yield return new WaitForSeconds (2);

		GameObject p = Instantiate (policeBarrier, new Vector3(0,carScript.transform.position.y,carScript.transform.position.z + 65), Quaternion.identity) as GameObject;
		p.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// Allows the nitro button during the tutorial only after the nitro screen has been shown.
	/// </summary>
	bool tutorialNitro;
	public void NitroClicked(){
		if (X.i.tutorialStep == -1 || tutorialNitro) {
			carScript.ActivateNitro ();
		}
	}
}
