/*
 * On Awake, gives the renderer, either the assigned one or this object's own, a randomly chosen
 * texture from the array.
 */
using UnityEngine;

public class RandomTexture : MonoBehaviour {
	public Texture[] texture;
	public Renderer renderer;
	Material material;

	void Awake () {
		if(renderer == null)
			renderer = GetComponent<Renderer>();

		material = renderer.material;

		SetRandomTexture();
	}

	void OnEnable () {
	}

	void Update () {
		
	}

	void SetRandomTexture () {
		// Integer Random.Range excludes its upper bound, so the index stays inside the array.
		material.SetTexture ("_MainTex", texture [Random.Range (0, texture.Length)]);
		renderer.material = material;
	}
}
