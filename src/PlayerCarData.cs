using UnityEngine;

/// <summary>
/// What is saved for one car: whether it is owned, its upgrades, rims, the selected palette colours
/// and the colours they give.
/// </summary>
public class PlayerCarData {
	public bool owned;
	public int upgradeSpeed, upgradeHandling, upgradeNitro;
	public int rimsSelected = 1;
	public int palette1Selected, palette2Selected, palette3Selected, palette4Selected;
	public Color colorBody = Color.white, colorBody2 = Color.white, colorGlass = Color.white, colorRims = Color.white;
}
