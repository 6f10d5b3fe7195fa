using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fades the tk2d sprites and text meshes of its object and its children together.
/// </summary>
public class tk2dAlphaControl : MonoBehaviour {
	List<tk2dBaseSprite> sprites;
	List<tk2dTextMesh> texts;
	float alpha = 1;

	public void initLists(){
		sprites = new List<tk2dBaseSprite> ();
		texts = new List<tk2dTextMesh> ();
		AddToLists (transform);
	}

	void AddToLists(Transform t){
		if (t.gameObject.GetComponent<tk2dBaseSprite> ()) {
			sprites.Add (t.gameObject.GetComponent<tk2dBaseSprite> ());
		}
		if (t.gameObject.GetComponent<tk2dTextMesh> ()) {
			texts.Add (t.gameObject.GetComponent<tk2dTextMesh> ());
		}
		foreach (Transform child in t) {
			AddToLists (child);
		}
	}

	public void setAlpha(float a){
		alpha = a;
		foreach (tk2dBaseSprite sprite in sprites) {
			Color c = sprite.color;
			c.a = a;
			sprite.color = c;
		}
		foreach (tk2dTextMesh text in texts) {
			Color c = text.color;
			c.a = a;
			text.color = c;
		}
	}

	public float GetAlpha(){
		return alpha;
	}

	/// <summary>
	/// Runs on unscaled time, since the pause window and the result screen fade while time stands
	/// still.
	/// </summary>
	public IEnumerator Fade(float from, float to, float duration){
		float time = 0;
		while (time < duration) {
			setAlpha (Mathf.Lerp (from, to, time / duration));
			yield return null;
			time += Time.unscaledDeltaTime;
		}
		setAlpha (to);
	}
}
