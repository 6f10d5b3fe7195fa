/*
 * Shows and raises a car's speed, handling and nitro levels in the garage. Awake collects the
 * segment sprites under three progress children, and each frame UpdateProgressBars paints every
 * segment against the current level and the selected car's maximum. Each Upgrade method works only
 * while its level is below MAX_UPGRADE. It asks the garage script to upgrade, reads the level back
 * as default plus upgrades, stores the upgrade count in PlayerPrefs and refreshes prices.
 * SetUpgradeValues sets the levels directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeController : UIItem
{
	private Garage garage;
	private int speed;
	private int handling;
	private int nitro;
	public tk2dSprite upgradeBg;
	public tk2dSprite speedProgress;
	public tk2dSprite handlingProgress;
	public tk2dSprite brakingProgress;
	/// <summary>
	/// Checked before every upgrade. It is compared with the level, which includes the car's
	/// default value, not with the upgrade count alone.
	/// </summary>
	private int MAX_UPGRADE = 20;
	
	private List<tk2dSprite> sprProgressSpeed;
	private List<tk2dSprite> sprProgressHandling;
	/// <summary>
	/// Filled from the children of braking/progress and drawn against nitro and maxNitro.
	/// </summary>
	private List<tk2dSprite> sprProgressNitro;
	
	private float animSpeed = 5.0f;
	
	void Awake()
	{
		garage = GameObject.Find("Garage(Clone)").GetComponent<Garage>();
		Init();
		InitProgressBars();
	}
	
	void InitProgressBars()
	{
		sprProgressSpeed = new List<tk2dSprite>();
		// FindChild returns null when the path is missing, and iterating over null throws, so all
		// three paths must exist under this object. The segments keep the child order of the
		// hierarchy.
		foreach(Transform child in transform.FindChild("speed/progress"))
		{	
			sprProgressSpeed.Add(child.gameObject.GetComponent<tk2dSprite>());
		}
	
		sprProgressHandling = new List<tk2dSprite>();
		foreach(Transform child in transform.FindChild("handling/progress"))
		{	
			sprProgressHandling.Add(child.gameObject.GetComponent<tk2dSprite>());
		}
		
		sprProgressNitro = new List<tk2dSprite>();
		foreach(Transform child in transform.FindChild("braking/progress"))
		{	
			sprProgressNitro.Add(child.gameObject.GetComponent<tk2dSprite>());
		}
	}
	
	void UpdateProgressBars()
	{
		// Segment i gets upgr_1 when i is below the level and upgr_2 when i is below only the
		// car's maximum. Otherwise it gets upgr_3 at 75% alpha. For example, level 3 with maximum
		// 5 over ten segments gives three upgr_1, two upgr_2 and five faded upgr_3.
		for(int i = 0 ; i < sprProgressSpeed.Count ; i++)
		{
			if(i < speed)
			{
				sprProgressSpeed[i].SetSprite("upgr_1");
				sprProgressSpeed[i].color = new Color(1, 1, 1, 1);
			}
			else if(i < X.i.playerPrefabCars[X.i.garageScript.carSelected].maxSpeed)
			{
				sprProgressSpeed[i].SetSprite("upgr_2");
				sprProgressSpeed[i].color = new Color(1, 1, 1, 1);
			}
			else
			{
				sprProgressSpeed[i].SetSprite("upgr_3");	
				sprProgressSpeed[i].color = new Color(1, 1, 1, 0.75f);
			}
		}
		
		for(int i = 0 ; i < sprProgressHandling.Count ; i++)
		{
			if(i < handling)
			{
				sprProgressHandling[i].SetSprite("upgr_1");	
				sprProgressHandling[i].color = new Color(1, 1, 1, 1);
			}
			else if(i < X.i.playerPrefabCars[X.i.garageScript.carSelected].maxHandling)
			{
				sprProgressHandling[i].SetSprite("upgr_2");	
				sprProgressHandling[i].color = new Color(1, 1, 1, 1);
			}
			else
			{
				sprProgressHandling[i].SetSprite("upgr_3");
				sprProgressHandling[i].color = new Color(1, 1, 1, 0.75f);
			}
		}
		
		for(int i = 0 ; i < sprProgressNitro.Count ; i++)
		{
			if(i < nitro)
			{
				sprProgressNitro[i].SetSprite("upgr_1");	
				sprProgressNitro[i].color = new Color(1, 1, 1, 1);
			}
			else if(i < X.i.playerPrefabCars[X.i.garageScript.carSelected].maxNitro)
			{
				sprProgressNitro[i].SetSprite("upgr_2");	
				sprProgressNitro[i].color = new Color(1, 1, 1, 1);
			}
			else
			{
				sprProgressNitro[i].SetSprite("upgr_3");
	
				sprProgressNitro[i].color = new Color(1, 1, 1, 0.75f);
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		UpdateProgressBars();
	}
	
	/// <summary>
	/// Only stores the levels; the bars show them on the next Update.
	/// </summary>
	public void SetUpgradeValues(int _speed, int _handling, int _nitro)
	{
		speed = _speed;
		handling = _handling;
		nitro = _nitro;
	}
	
	void UpdateProgressScales()
	{
		// Each bar's target width is the background's x scale divided into MAX_UPGRADE steps,
		// times the level. For example, a background of 4 at level 5 gives 4/20*5 = 1.0. Each call
		// grows a bar by animSpeed times the frame time and clamps it to the target once it passes
		// it, so a bar already wider than its target snaps to it in one call.
		float _speed = upgradeBg.scale.x/(MAX_UPGRADE)*speed;
		float _handling = upgradeBg.scale.x/(MAX_UPGRADE)*handling;
		float _nitro = upgradeBg.scale.x/(MAX_UPGRADE)*nitro;
		
		if(speedProgress.scale.x != _speed)
		{
			speedProgress.scale = new Vector2(speedProgress.scale.x+Time.deltaTime*animSpeed, speedProgress.scale.y);
			if(speedProgress.scale.x > _speed)
			{
				speedProgress.scale = new Vector2(_speed, speedProgress.scale.y);
			}
		}
		if(handlingProgress.scale.x != _handling)
		{
			handlingProgress.scale = new Vector2(handlingProgress.scale.x+Time.deltaTime*animSpeed, handlingProgress.scale.y);
			if(handlingProgress.scale.x > _handling)
			{
				handlingProgress.scale = new Vector2(_handling, handlingProgress.scale.y);
			}
		}
		if(brakingProgress.scale.x != _nitro)
		{
			brakingProgress.scale = new Vector2(brakingProgress.scale.x+Time.deltaTime*animSpeed, brakingProgress.scale.y);
			if(brakingProgress.scale.x > _nitro)
			{
				brakingProgress.scale = new Vector2(_nitro, brakingProgress.scale.y);
			}
		}
	}
	
	public override void StartHiding()
	{
	}
	
	public override void StartShowing()
	{
	}
	
	public void UpgradeSpeed()
	{
		if(speed < MAX_UPGRADE)
		{
			X.i.garageScript.Upgrade(0);
			
			// The level is read back after Upgrade(0) as the car's default speed plus its upgrade
			// count, not incremented here.
			speed = X.i.playerPrefabCars[X.i.garageScript.carSelected].defaultSpeed + X.i.playerCars[X.i.garageScript.carSelected].upgradeSpeed;
			// The key includes the selected car's index; for example, car 2 writes
			// playerCars[2].upgradeSpeed.
			PlayerPrefs.SetInt("playerCars["+X.i.garageScript.carSelected+"].upgradeSpeed", X.i.playerCars[X.i.garageScript.carSelected].upgradeSpeed);			
			
			X.i.garageScript.UpdatePrices();
		}
		Debug.Log("UpgradeSpeed() " + speed);
	}
	
	public void UpgradeHandling()
	{
		if(handling < MAX_UPGRADE)
		{
			X.i.garageScript.Upgrade(1);
			
			handling = X.i.playerPrefabCars[X.i.garageScript.carSelected].defaultHandling
			                                                   + X.i.playerCars[X.i.garageScript.carSelected].upgradeHandling;
			
			PlayerPrefs.SetInt("playerCars["+X.i.garageScript.carSelected+"].upgradeHandling", X.i.playerCars[X.i.garageScript.carSelected].upgradeHandling);
			X.i.garageScript.UpdatePrices();
		}
	}
	
	public void UpgradeBraking()
	{
		if(nitro < MAX_UPGRADE)
		{
			X.i.garageScript.Upgrade(2);
			
			nitro = X.i.playerPrefabCars[X.i.garageScript.carSelected].defaultNitro + X.i.playerCars[X.i.garageScript.carSelected].upgradeNitro;	
			
			PlayerPrefs.SetInt("playerCars["+X.i.garageScript.carSelected+"].upgradeNitro", X.i.playerCars[X.i.garageScript.carSelected].upgradeNitro);			
			
			X.i.garageScript.UpdatePrices();
		}
	}
}
