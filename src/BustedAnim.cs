/*
 * Over about a third of a second of unscaled time, shrinks the text from ten times to normal scale
 * while fading its red from transparent to opaque, then plays the busted sound once.
 */
using UnityEngine;

public class BustedAnim : MonoBehaviour
{
	public tk2dTextMesh txtBusted;

	private Color startColor = new Color(0.6745f, 0f, 0f, 0f);

	private Color targetColor = new Color(0.6745f, 0f, 0f, 1f);

	private float animTime;

	private void Awake()
	{
		txtBusted.color = startColor;
		txtBusted.transform.localScale = Vector3.one * 10f;
	}

	private void Update()
	{
		// Fires only on the frame animTime crosses 1, because it checks the value before and after
		// this frame's step.
		if (animTime < 1f && animTime + Time.unscaledDeltaTime * 3f >= 1f)
		{
			X.i.PlaySND(X.i.gameScript.sndBusted, 1f);
		}
		animTime += Time.unscaledDeltaTime * 3f;
		// Lerp clamps at 1, so once animTime passes 1 the scale and colour hold their final
		// values.
		txtBusted.transform.localScale = Vector3.Lerp(Vector3.one * 10f, Vector3.one, animTime);
		txtBusted.color = Color.Lerp(startColor, targetColor, animTime);
	}
}
