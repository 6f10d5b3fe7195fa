/*
 * Garage colour swatch: Awake finds its color_locked and color_selector children and hides the
 * selector, Start finds the Garage by object name, and setColor passes this swatch's id to it.
 */
using UnityEngine;

public class SetPartColor : MonoBehaviour
{
	public tk2dSprite sprite;
	[HideInInspector] public int id;
	
	private Garage garage;
	
	private Color spriteColor;
	
	private GameObject colorLocked, colorSelected;
	
	// Use this for initialization
	void Awake ()
	{
		colorLocked = transform.FindChild("color_locked").gameObject;
		colorSelected = transform.FindChild("color_selector").gameObject;
		colorSelected.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
		spriteColor = sprite.color;

		garage = GameObject.Find("Garage(Clone)").GetComponent<Garage>();
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void setColor()
	{
		garage.setColor(id);
	}
	
	/// <summary>
	/// Both states clear the lock marker; only Lock shows it again.
	/// </summary>
	public void Select(bool select)
	{
		if(select)
		{
			colorLocked.SetActive(false);
			colorSelected.SetActive(true);
		}
		else
		{
			colorLocked.SetActive(false);
			colorSelected.SetActive(false);
		}
	}
	
	public void Lock() {
		colorLocked.SetActive(true);
		colorSelected.SetActive(false);
	}
}
