/*
 * Keeps four paint panels mutually exclusive. Each of the four toggle buttons is paired with one
 * palette and one garage selection call. Switching a toggle on hides the other three palettes,
 * clears their toggles and slides its own palette in. Every click first checks the palettes'
 * animating flags and is undone while any slide runs. StartHiding closes all four panels at once.
 */
using UnityEngine;

public class PaintController : UIItem
{
	public tk2dUIToggleButton btnBody;
	public tk2dUIToggleButton btnFacility;
	public tk2dUIToggleButton btnWidow;	
	public tk2dUIToggleButton btnRims;
	public UIItem palette1;
	public UIItem palette2;
	public UIItem palette3;
	public UIItem palette4;
	private Garage garage;
	
	void Awake()
	{
		// Find returns null when no object has that name, and the GetComponent call then throws,
		// so the garage must exist before this panel wakes.
		garage = GameObject.Find("Garage(Clone)").GetComponent<Garage>();
		Init();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public void BodyClick()
	{
		// While any palette is sliding, the toggle is flipped back and nothing else runs, so a new
		// slide never starts on top of a running one.
		if(isUIAnimating())
		{
			btnBody.IsOn = !btnBody.IsOn;
			return;
		}
		
		if(btnBody.IsOn)
		{
			// The other three panels are closed before this one opens. Closing a palette that is
			// already hidden still calls its StartHiding, but its slide loop ends at once because
			// the palette already sits at its start position.
			DeactivateFacility();
			DeactivateWindow();
			DeactivateRims();
			ActivateBody();
		}
		else
		{
			DeactivateBody();
		}
	}
	
	public void FacilityClick()
	{
		if(isUIAnimating())
		{
			btnFacility.IsOn = !btnFacility.IsOn;
			return;
		}
		
		if(btnFacility.IsOn)
		{
			DeactivateBody();
			DeactivateWindow();
			DeactivateRims();
			ActivateFacility();
		}
		else
		{
			DeactivateFacility();
		}
	}
	
	public void WindowClick()
	{
		if(isUIAnimating())
		{
			btnWidow.IsOn = !btnWidow.IsOn;
			return;
		}
		
		if(btnWidow.IsOn)
		{
			DeactivateBody();
			DeactivateFacility();
			DeactivateRims();
			ActivateWindow();
		}
		else
		{
			DeactivateWindow();
		}
	}
	
	public void RimsClick()
	{
		if(isUIAnimating())
		{
			btnRims.IsOn = !btnRims.IsOn;
			return;
		}
		
		if(btnRims.IsOn)
		{
			DeactivateBody();
			DeactivateFacility();
			DeactivateWindow();
			ActivateRims();
		}
		else
		{
			DeactivateRims();
		}
	}

	private void ActivateBody()
	{
		garage.SelectBody();
			
		StartCoroutine(palette1.Show());
	}
	
	private void DeactivateBody()
	{
		garage.buyColor.gameObject.SetActive(false);
		
		StartCoroutine(palette1.Hide());
		
		btnBody.IsOn = false;
	}

	private void ActivateFacility()
	{
		garage.SelectBody2();
			
		StartCoroutine(palette2.Show());
	}
	
	private void DeactivateFacility()
	{
		garage.buyColor.gameObject.SetActive(false);
		
		StartCoroutine(palette2.Hide());
		
		btnFacility.IsOn = false;
	}
	
	private void ActivateWindow()
	{
		garage.SelectGlass();
			
		StartCoroutine(palette3.Show());
	}
	
	private void DeactivateWindow()
	{
		garage.buyColor.gameObject.SetActive(false);
		
		StartCoroutine(palette3.Hide());
		
		btnWidow.IsOn = false;
	}
	
	private void ActivateRims()
	{
		garage.SelectRims();
			
		StartCoroutine(palette4.Show());
	}
	
	private void DeactivateRims()
	{
		garage.buyColor.gameObject.SetActive(false);
		
		StartCoroutine(palette4.Hide());
		
		btnRims.IsOn = false;
	}
	
	private bool isUIAnimating()
	{
		if(palette1.animating || palette2.animating || palette3.animating || palette4.animating)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Hides all palettes and clears all toggles, even during a slide, since ForceHide does not wait
	/// for a running one.
	/// </summary>
	public override void StartHiding()
	{
		StartCoroutine(palette1.ForceHide());
		StartCoroutine(palette2.ForceHide());
		StartCoroutine(palette3.ForceHide());
		StartCoroutine(palette4.ForceHide());
		
		btnBody.IsOn = false;
		btnFacility.IsOn = false;
		btnWidow.IsOn = false;
		btnRims.IsOn = false;
	}
}
