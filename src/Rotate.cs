using UnityEngine;

public class Rotate : MonoBehaviour {
	public Vector3 rotation;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Speeds are in degrees per second, and smoothed delta time evens out frame-time spikes.
		transform.Rotate(rotation.x * Time.smoothDeltaTime, rotation.y * Time.smoothDeltaTime, rotation.z * Time.smoothDeltaTime);
	}
}
