using UnityEngine;

public class ScoreFade : MonoBehaviour
{
	public tk2dTextMesh _txt;

	private tk2dAlphaControl alpha;

	private float duration;

	private float targetDuration = 1f;

	private float speed = 2f;

	public ScoreFade()
	{
	}

	private void Awake()
	{
		this.alpha = base.GetComponent<tk2dAlphaControl>();
		this.alpha.initLists();
	}

	private void OnEnable()
	{
		this.alpha.setAlpha(1f);
		this.duration = 0f;
	}

	private void Update()
	{
		// Deactivating does not end this call; the lines below still run once more this frame.
		if (this.duration > this.targetDuration)
		{
			base.gameObject.SetActive(false);
		}
		// SmoothStep clamps t to 0..1, so alpha stays 0 once duration passes targetDuration.
		this.alpha.setAlpha(Mathf.SmoothStep(1f, 0f, this.duration / this.targetDuration));
		base.transform.Translate(0f, this.speed * Time.deltaTime, 0f);
		this.duration += Time.deltaTime;
	}
}
