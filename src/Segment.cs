using UnityEngine;

public class Segment : MonoBehaviour {
	
	[HideInInspector] public Game game;
	
	Biome leftBiome;
	Biome rightBiome;

	// ROAD
	public GameObject objRoadLeft;
	public GameObject objRoadRight;
	
	// ROAD CROSSING
	public GameObject objRoadCrossingLeft;
	public GameObject objRoadCrossingRight;
	
	// HILL
	public GameObject objHillLeft;
	public GameObject objHillRight;
	
	// MEADOW
	public GameObject objMeadowLeft;
	public GameObject objMeadowRight;
	
	// MEADOW TO HILL
	public GameObject objMeadowToHillLeft;
	public GameObject objMeadowToHillRight;
	
	// HILL TO MEADOW
	public GameObject objHillToMeadowLeft;
	public GameObject objHillToMeadowRight;
	
	// HOUSE
	public GameObject objHouseLeft;
	public GameObject objHouseRight;
	
	// CROSSING
	public GameObject objCrossingLeft;
	public GameObject objCrossingRight;
	
	// RIVER
	public GameObject objRiverLeft;
	public GameObject objRiverRight;
	
	// Use this for initialization
	void Awake () {
	
	}
	
	void OnEnable () {
		
	}
	
	void OnDisable() {
		DeactivateBiomes();
	}
	
	// Update is called once per frame
	void Update () {
		// Disables itself once it is one segment length behind the camera, which also clears its
		// scenery through OnDisable.
		if (transform.position.z < game.cameraTransform.position.z - game.segmentLength) {
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The chosen biomes are stored, but only the meadow objects are turned on here.
	/// </summary>
	public void SetBiome(Biome left, Biome right) {
		leftBiome = left;
		rightBiome = right;
		
		// LEFT
		objMeadowLeft.SetActive(true);
		
		// RIGHT
		objMeadowRight.SetActive(true);
	}
	
	void DeactivateBiomes() {
		// LEFT
		objMeadowLeft.SetActive(false);
		
		// RIGHT
		objMeadowRight.SetActive(false);
	}
}
