/*
 * Finds a car model's renderers by child-name substrings, switches their shaders for the low
 * quality modes, and handles rim sets and part colors. Awake takes the first "body_" child and the
 * first "matte_" child. It then visits every "glass_" child, where lit glass only gets a shader.
 * Last, InitWheelSets hides every wheel set and shows the one saved for the selected car.
 * SetPartColor tints one part and, unless it is a preview, stores the color on the selected car's
 * data and saves. Awake needs X.i.garageScript set, because InitWheelSets indexes by its
 * carSelected.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerCar : MonoBehaviour {
	[HideInInspector]
	public int price;
	public int defaultSpeed;
	public int defaultHandling;
	public int defaultNitro;
	public int maxSpeed;
	public int maxHandling;
	public int maxNitro;

	[HideInInspector]
	public Renderer carBody;
	[HideInInspector]
	public Renderer carBody2;
	[HideInInspector]
	public Renderer carGlass;
	[HideInInspector]
	public Renderer[] carRims;
	[HideInInspector]
	public List<Transform> wheelSet;
	private Color bodyColor;
	private Color body2Color;
	private Color glassColor;
	[HideInInspector]
	public Color rimsColor;
	private int rimSetId;

	// Use this for initialization
	void Awake () {
		// Names are lowercased first, so "Body_Main" matches, and the break keeps only the first
		// match.
		foreach(Transform child in transform){
			if(child.name.ToLower().Contains("body_")){
				carBody = child.gameObject.GetComponent<Renderer>();

				if(X.i.quality == QualityMode.LOW){
					carBody.material.shader = Shader.Find("Legacy Shaders/Reflective/Specular");
				}else if(X.i.quality == QualityMode.LOW_NO_CUBE){
					carBody.material.shader = Shader.Find("Legacy Shaders/Specular");
				}

				break;
			}
		}

		foreach(Transform child in transform){
			if(child.name.ToLower().Contains("matte_")){
				carBody2 = child.gameObject.GetComponent<Renderer>();
				break;
			}
		}
			
		// There is no break here, so when several non-light glass children exist, carGlass ends up
		// as the last one.
		foreach(Transform child in transform){
			if(child.name.ToLower().Contains("glass_")){
				if(child.name.ToLower().Contains("light")){
					if(X.i.quality == QualityMode.LOW || X.i.quality == QualityMode.LOW_NO_CUBE){
						child.gameObject.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
					}
				}else{
					carGlass = child.gameObject.GetComponent<Renderer>();

					if(X.i.quality == QualityMode.LOW || X.i.quality == QualityMode.LOW_NO_CUBE){
						carGlass.material.shader = Shader.Find("Transparent/Diffuse");
					}
				}
			}
		}

		InitWheelSets ();
	}

	public void ChangeGlassColor (Color col) {
		foreach(Transform child in transform){
			if(child.name.ToLower().Contains("glass_")){
			}
		}
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
	}

	void InitWheelSets () {
		wheelSet = new List<Transform>();
		carRims = new Renderer[4];

		foreach(Transform child in transform){
			// This match is case-sensitive, unlike the searches in Awake.
			if(child.name.Contains("wheel_set")){
				wheelSet.Add(child);
				child.gameObject.SetActive(false);
			}
		}

		if(X.i.garageScript == null)
			Debug.Log ("script " + X.i.garageScript);
		else
			Debug.Log ("gulkyyyy ");
			
		SetRims(X.i.playerCars[X.i.garageScript.carSelected].rimsSelected);
	}

	/// <summary>
	/// Hides every set, then shows the first child named exactly "wheel_set_" + id, so id 2 shows
	/// "wheel_set_2". If no child matches, all sets stay hidden.
	/// </summary>
	public void SetRims (int id) {
		rimSetId = id;

		for(int i = 0;i < wheelSet.Count;i++){
			wheelSet[i].gameObject.SetActive(false);
		}

		for(int i = 0;i < wheelSet.Count;i++){
			if(wheelSet[i].name.Equals("wheel_set_" + id)){
				wheelSet[i].gameObject.SetActive(true);

				break;
			}
		}
	}

	public void SetPartColor (CarPart part, Color _color, bool preview) {
		if(part == CarPart.BODY){
			bodyColor = _color;
			Material mat = carBody.material;
			// In HIGH quality the color is used as given. Other modes scale it by 1.5, so
			// (0.4,0.2,0.2) becomes (0.6,0.3,0.3).
			mat.color = _color * (X.i.quality == QualityMode.HIGH ? 1 : 1.5f);
			carBody.material = mat;

			if(!preview)
				X.i.playerCars[X.i.garageScript.carSelected].colorBody = _color;
		}else if(part == CarPart.BODY2){
			body2Color = _color;
			Material mat = carBody2.material;
			mat.color = _color;
			carBody2.material = mat;

			if(!preview)
				X.i.playerCars[X.i.garageScript.carSelected].colorBody2 = _color;
		}else if(part == CarPart.GLASS){
			glassColor = _color;
			Material mat = carGlass.material;
			mat.color = _color;
			carGlass.material = mat;

			if(!preview)
				X.i.playerCars[X.i.garageScript.carSelected].colorGlass = _color;
		}else if(part == CarPart.RIMS){
			rimsColor = _color;
			UpdateRimsColor ();
			if(!preview)
				X.i.playerCars[X.i.garageScript.carSelected].colorRims = _color;
		}

		// Only committed changes are saved, so a preview shows a color without storing it.
		if(!preview){
			X.i.SaveGame();
		}
	}

	/// <summary>
	/// Tints every child of every set, hidden ones included, so switching rims keeps the color.
	/// Each child must have a Renderer.
	/// </summary>
	public void UpdateRimsColor () {
		for(int i = 0;i < wheelSet.Count;i++){
			foreach(Transform child in wheelSet[i]){
				Renderer rend = child.gameObject.GetComponent<Renderer>();

				Material mat = rend.material;

				// In LOW_NO_CUBE the shader is swapped before the tint is applied.
				if(X.i.quality == QualityMode.LOW_NO_CUBE){
					mat.shader = Shader.Find("Legacy Shaders/Specular");
				}

				mat.color = rimsColor;

				child.gameObject.GetComponent <Renderer>().material = mat;
			}
		}
	}
}
