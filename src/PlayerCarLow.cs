/*
 * Player car used during a run, built on Wehicle. Awake lifts the car by groundOffset, applies the
 * saved colors, finds the trail children and derives acceleration, steering and nitro from the
 * car's upgrades. Start moves the sibling "overtakeCollider" onto this car at its origin. Update
 * mirrors the global pause onto the rigidbody and, in HIGH quality, scrolls the body and glass
 * textures with position. CollisionGameOver ends the run once, through the GameOver coroutine.
 */
using UnityEngine;
using System.Collections;

public class PlayerCarLow : Wehicle {
	public float groundOffset;
	public Renderer body;
	public Renderer body2;
	public Renderer glass;

	private OvertakingCollider overtakingCollider;

	private Transform trailLeftT;
	private Transform trailRightT;
	private Transform trailLeftFrontT;
	private Transform trailRightFrontT;

	[HideInInspector]
	public int acceleration;
	[HideInInspector]
	public int steering;
	[HideInInspector]
	public int nitro;


	private AudioSource audioSource;

	private float lastCollisionID;
	public float offsetSpeed = 0.02f;

	public bool gameOver = false;

	protected override void Awake () {
		base.Awake();

		audioSource = gameObject.AddComponent<AudioSource>();

		transform.Translate(Vector3.up * groundOffset);

		SetMaterials ();

		trailLeftT = transform.FindChild ("trail_left");
		trailRightT = transform.FindChild ("trail_right");
		trailLeftFrontT = transform.FindChild ("trail_left (1)");
		trailRightFrontT = transform.FindChild ("trail_right (1)");

		paused = false;

		// Example: with defaultCarSpeed 10, defaultSpeed 2, upgradeSpeed 3 and step 4, the result
		// is 10 + (5-3)*4 = 18. A combined level of 3 gives exactly defaultCarSpeed.
		acceleration = X.i.defaultCarSpeed + ((X.i.playerPrefabCars[X.i.carSelected].defaultSpeed+X.i.playerCars[X.i.carSelected].upgradeSpeed) - 3) * X.i.upgradeSpeedStep;
		steering = X.i.playerCars[X.i.carSelected].upgradeHandling;
		nitro = X.i.playerPrefabCars[X.i.carSelected].defaultNitro + X.i.playerCars[X.i.carSelected].upgradeNitro;
	}

	/// <summary>
	/// Tints every child whose lowercased name contains "heel" to 0.7 of the saved rim color.
	/// </summary>
	void SetRimsColor () {
		foreach (Transform ar in transform) {
			if (ar.name.ToLower ().Contains ("heel")) {
				Material newMat = ar.gameObject.GetComponent<MeshRenderer> ().material;
				newMat.color = X.i.playerCars [X.i.garageScript.carSelected].colorRims * 0.7f;

				ar.gameObject.GetComponent <MeshRenderer> ().material = newMat;
			}
		}
	}

	void Start () {
		// The parent must have a child named "overtakeCollider". Once reparented, it moves with
		// this car.
		overtakingCollider = transform.parent.FindChild("overtakeCollider").gameObject.GetComponent<OvertakingCollider>();
		overtakingCollider.transform.parent = transform;

		overtakingCollider.transform.localPosition = Vector3.zero;
	}

	override protected void CollisionGameOver(){
		// StartCoroutine runs GameOver up to its first yield, which sets gameOver at once, so
		// later collisions return here.
		if(gameOver)
			return;
		
		X.i.gameScript.btnPause.SetActive(false);

		if(X.i.sounds)
			audioSource.PlayOneShot(X.i.gameScript.carHit2, 1f);

		StartCoroutine(GameOver());
	}

	override protected void Update () {
		base.Update();

		// Mutes the skid sound on every frame.
		X.i.gameScript.skidAudio.volume = 0;

		// PauseRB and WakeUpRB run only on a change, tracked by the inherited paused flag.
		if (X.i.gamePaused){
			if (!paused){
				PauseRB();
			}
			return;
		}else{
			if (paused){
				WakeUpRB();
			}
		}

		if (X.i.quality == QualityMode.HIGH) {
			// Example: with x=5, z=100 and offsetSpeed 0.02, the offset is (-0.06, -2).
			body.material.SetTextureOffset ("_MainTex", new Vector2 (-0.06f * (transform.position.x / 5), -transform.position.z * offsetSpeed));
			glass.material.SetTextureOffset ("_MainTex", new Vector2 (-0.06f * (transform.position.x / 5), -transform.position.z * offsetSpeed));
		}

		if(gameOver)
			return;
	}

	public IEnumerator GameOver () {
		gameOver = true;
		yield return new WaitForSeconds(0.5f);

		X.i.gameScript.GameOver();
	}

	private void SetMaterials () {
		// The body gets 0.8 of the saved color, or 1.2 net in the non-HIGH modes, while glass is
		// darkened to 0.06.
		body.material.color = X.i.playerCars[X.i.carSelected].colorBody * 0.8f * (X.i.quality == QualityMode.HIGH ? 1 : 1.5f);
		body2.material.color = X.i.playerCars[X.i.carSelected].colorBody2;
		glass.material.color = X.i.playerCars[X.i.carSelected].colorGlass * 0.06f;

		if (X.i.quality == QualityMode.LOW || X.i.quality == QualityMode.LOW_NO_CUBE) {
			Mesh mesh = body.gameObject.GetComponent<MeshFilter> ().mesh;
			// The low modes swap in the second UV set and the detail albedo map as the main
			// texture, with its offset reset.
			mesh.uv = mesh.uv2;
			mesh.RecalculateNormals ();

			body.material.SetTextureOffset ("_MainTex", Vector2.zero);
			body.material.SetTexture("_MainTex", body.material.GetTexture("_DetailAlbedoMap"));
		}
	}
}
