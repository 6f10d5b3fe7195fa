/*
 * Traffic car body: only Awake does work, caching the Rigidbody and giving the renderer a material
 * of its own.
 */
using UnityEngine;

public class TrafficCar : MonoBehaviour {

	[HideInInspector] public float speed;
	
	[HideInInspector] public Rigidbody RB;
	
	bool crashed;
	
	[HideInInspector] public Game game;

	public float groundOffset;
	
	public Transform[] wheels;
	
	public GameObject brakeLights;
	public GameObject blinkerLeft, blinkerRight;

	[HideInInspector] public int direction;
	
    bool paused;

	Vector3 storedVelocity;
	
	Material bodyMaterial;
	
	public int type = 1;
	
	float movementTreshold = 0.1f;
	
	// Use this for initialization
	void Awake () {
		RB = GetComponent<Rigidbody>();
		
		// bodyMaterial is a copy assigned back to this renderer, so changes made through it show
		// on this car only.
		bodyMaterial = new Material( GetComponent<MeshRenderer>().material);
		
		GetComponent<MeshRenderer>().material = bodyMaterial;
	}
	
	void OnEnable () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
