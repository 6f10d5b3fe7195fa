/*
 * Rim choice in the garage; id is 1-based, so rimsOwned is read at [carSelected, id - 1] for the
 * car currently selected.
 */
using UnityEngine;

public class SetRims : MonoBehaviour
{
	public int id;
	
	private Garage garage;
	
	private tk2dSprite sprite;
	private tk2dSprite spriteLock;

	// Use this for initialization
	void Awake ()
	{
		// Child 0 must be the rim sprite and child 1 the lock sprite.
		sprite = transform.GetChild(0).gameObject.GetComponent<tk2dSprite>();
		spriteLock = transform.GetChild(1).gameObject.GetComponent<tk2dSprite>();
		
		spriteLock.transform.Translate(0.25f, -0.25f, -0.1f);
	}

	// Use this for initialization
	void Start ()
	{
		garage = GameObject.Find("Garage(Clone)").GetComponent<Garage>();
	}

	/// <summary>
	/// Both branches apply the rims; rims not yet owned also go through BuyRims.
	/// </summary>
	public void setColor()
	{
		if (X.i.rimsOwned[X.i.garageScript.carSelected, id-1 ])
			garage.setRims(id);
		else
		{
			garage.setRims(id);
			X.i.garageScript.BuyRims(id);
		}
	}
	
	public void Select(bool select)
	{
		// Selected rims show full alpha at scale 1 and others half alpha at 0.9; the lock shows
		// while the rims are unowned.
		Color newColor = sprite.color;
		if(select)
		{
			newColor.a = 1f;
			sprite.scale = Vector3.one * 1f;
		}
		else
		{
			newColor.a = 0.5f;
			sprite.scale = Vector3.one * 0.9f;
		}
		sprite.color = newColor;
		
		if (X.i.rimsOwned[X.i.garageScript.carSelected, id - 1 ])
			spriteLock.gameObject.SetActive(false);
		else
			spriteLock.gameObject.SetActive(true);
	}
}
