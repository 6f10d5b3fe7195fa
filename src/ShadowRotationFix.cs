using UnityEngine;

public class ShadowRotationFix : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps the shadow flat, at 270 degrees on X, while following only the parent's yaw.
		transform.eulerAngles = new Vector3(270, transform.parent.transform.eulerAngles.y, 0);
	}
}
