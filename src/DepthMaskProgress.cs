/*
 * Each frame, eases the z rotation toward the angle that lies at fraction progress between
 * minAngle and maxAngle. LerpAngle takes the shorter way around the circle.
 */
using UnityEngine;

public class DepthMaskProgress : MonoBehaviour
{
	public float minAngle;

	public float maxAngle;

	public float progress;

	private void Awake()
	{
	}

	private void Update()
	{
		float targetAngle = Mathf.LerpAngle(minAngle, maxAngle, progress);
		// At a rate of 10 per second and 60 fps, each frame closes about a sixth of the remaining
		// gap.
		transform.eulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(transform.eulerAngles.z, targetAngle, Time.deltaTime * 10f));
	}
}
