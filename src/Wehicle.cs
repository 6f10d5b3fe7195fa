using UnityEngine;

/// <summary>
/// A car on the road: the player's race car, traffic, police and race opponents. It eases to its
/// speed and its lane, burns nitro, and reacts to crashes.
/// </summary>
public class Wehicle : MonoBehaviour {
	[HideInInspector ]public WehicleType wehicleType;
	[HideInInspector ]public int lane;
	public float[] laneX = {-6f, -3f, 0f, 3f, 6f};
	[HideInInspector ]public Rigidbody RB;
	[HideInInspector ]public float nitroLevel;
	public float nitroCapacity = 100f;
	[HideInInspector ]public float nitroStep;
	[HideInInspector ]public bool nitroActive;
	protected bool paused;

	float speed;
	Game game;
	float steeringFactor = 1f;
	Vector3 storedVelocity;
	float accelerationRate = 0.7f;
	float laneChangeSpeed = 10f;
	float nitroBoost = 1.4f;
	float nitroDuration = 3f;

	protected virtual void Awake(){
		RB = GetComponent<Rigidbody> ();
	}

	protected virtual void Update(){
		if (paused) {
			return;
		}
		if (wehicleType == WehicleType.POLICE && transform.position.z >= game.carScript.transform.position.z) {
			// Level with the player's car, the police keep its pace rather than pass it.
			RB.velocity = new Vector3 (0f, 0f, game.carScript.RB.velocity.z);
		} else {
			RB.velocity = new Vector3 (0f, 0f, Mathf.Lerp (RB.velocity.z, GetCurrentSpeed (), Time.deltaTime * accelerationRate));
		}
		transform.position = new Vector3 (Mathf.Lerp (transform.position.x, laneX [lane], Time.deltaTime * laneChangeSpeed * steeringFactor), transform.position.y, transform.position.z);

		if (nitroActive) {
			nitroLevel -= nitroCapacity / nitroDuration * Time.deltaTime;
			if (nitroLevel <= 0) {
				nitroLevel = 0;
				nitroActive = false;
			}
		}

		// Traffic and police left behind go back to their pools, as segments and barriers do.
		if ((wehicleType == WehicleType.TRAFFIC || wehicleType == WehicleType.POLICE) && transform.position.z < game.cameraTransform.position.z - game.segmentLength) {
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Once an endless run's time is out, outside the tutorial, the player's car slows to a stop.
	/// </summary>
	float GetCurrentSpeed(){
		if (wehicleType == WehicleType.PLAYER && X.i.gameMode == RaceMode.ENDLESS && X.i.tutorialStep == -1 && game.timeLeft <= 0) {
			return 0;
		}
		return nitroActive ? speed * nitroBoost : speed;
	}

	void OnCollisionEnter(Collision collision){
		if (wehicleType == WehicleType.PLAYER) {
			CollisionGameOver ();
		} else if (wehicleType == WehicleType.POLICE) {
			// A police car that crashes is out of the chase.
			game.PoliceDestroyed ();
			gameObject.SetActive (false);
		}
	}

	protected virtual void CollisionGameOver(){
	}

	protected void PauseRB(){
		storedVelocity = RB.velocity;
		RB.velocity = Vector3.zero;
		RB.isKinematic = true;
		paused = true;
	}

	protected void WakeUpRB(){
		RB.isKinematic = false;
		RB.velocity = storedVelocity;
		paused = false;
	}

	/// <summary>
	/// Puts the car on its lane and switches it on. Traffic and police join the road at their speed,
	/// the player and the opponents start from a standstill.
	/// </summary>
	public void SetWehicleProperties(WehicleType type, int lane, Direction direction, float speed, Game game){
		wehicleType = type;
		this.lane = lane;
		this.speed = speed;
		this.game = game;
		transform.position = new Vector3 (laneX [lane], transform.position.y, transform.position.z);
		RB.velocity = type == WehicleType.TRAFFIC || type == WehicleType.POLICE ? Vector3.forward * speed : Vector3.zero;
		gameObject.SetActive (true);
	}

	/// <summary>
	/// The nitro one overtake gives grows with the car's nitro level.
	/// </summary>
	public void SetNitroLevel(int level){
		nitroStep = level * 5f;
	}

	/// <summary>
	/// 1 is the normal lane change; more is quicker.
	/// </summary>
	public void SetSteering(float steering){
		steeringFactor = steering;
	}

	public float GetTargetSpeed(){
		return speed;
	}

	public int GetLane(){
		return lane;
	}

	public void MoveLeft(){
		if (lane > 0) {
			lane--;
		}
	}

	public void MoveRight(){
		if (lane < laneX.Length - 1) {
			lane++;
		}
	}

	public void MoveToLane(int lane){
		this.lane = lane;
	}

	/// <summary>
	/// Burns only a full tank, which then drains until it is empty.
	/// </summary>
	public void ActivateNitro(){
		if (nitroLevel >= nitroCapacity) {
			nitroActive = true;
		}
	}
}
