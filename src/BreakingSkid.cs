/*
 * Sets activeTrail false after the object has stayed in exactly one place for more than 0.3
 * seconds. When activeTrail turns true again, it clears the TrailRenderer so the new trail starts
 * empty.
 */
using UnityEngine;

public class BreakingSkid : MonoBehaviour
{
	private TrailRenderer trailRenderer;

	[HideInInspector]
	public bool activeTrail;

	private bool lastActivity;

	private Vector3 lastPosition;

	private float inactiveDuration;

	private void Awake()
	{
		trailRenderer = GetComponent<TrailRenderer>();
	}

	private void OnEnable()
	{
		// Taking the position on enable means movement while disabled is not counted on the first
		// frame.
		lastPosition = transform.position;
	}

	private void Update()
	{
		if (transform.position == lastPosition)
		{
			inactiveDuration += Time.deltaTime;
		}
		else
		{
			inactiveDuration = 0f;
		}
		if (inactiveDuration > 0.3f)
		{
			activeTrail = false;
		}
		else
		{
			activeTrail = true;
		}
		// Clears only on the frame activity turns from false to true.
		if (!lastActivity && activeTrail)
		{
			ResetTrail();
		}
		lastPosition = transform.position;
		lastActivity = activeTrail;
	}

	public void Activate()
	{
		// Zeroing the still timer makes the following Updates report activeTrail true for about
		// 0.3 seconds even without movement, and clears the trail if it was inactive.
		inactiveDuration = 0f;
	}

	private void ResetTrail()
	{
		trailRenderer.Clear();
	}
}
