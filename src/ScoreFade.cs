/*
 * Fades a score popup out over targetDuration seconds while moving it upward, then deactivates it;
 * OnEnable resets alpha and timer, so each re-enable restarts the fade.
 */
using UnityEngine;

public class ScoreFade : MonoBehaviour
{
	public tk2dTextMesh _txt;

	private tk2dAlphaControl alpha;

	private float duration;

	private float targetDuration = 1f;

	private float speed = 2f;

	private void Awake()
	{
		alpha = GetComponent<tk2dAlphaControl>();
		alpha.initLists();
	}

	private void OnEnable()
	{
		alpha.setAlpha(1f);
		duration = 0f;
	}

	private void Update()
	{
		if (duration > targetDuration)
		{
			gameObject.SetActive(false);
		}
		// At half the duration, SmoothStep gives alpha 0.5.
		alpha.setAlpha(Mathf.SmoothStep(1f, 0f, duration / targetDuration));
		transform.Translate(0f, speed * Time.deltaTime, 0f);
		duration += Time.deltaTime;
	}
}
