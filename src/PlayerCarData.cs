using UnityEngine;

/// <summary>
/// What is saved for one car: whether it is owned, its upgrades, rims, the selected palette colours
/// and the colours they give.
/// </summary>
public class PlayerCarData {
	public bool owned;
	public int upgradeSpeed, upgradeHandling, upgradeNitro;
	public int rimsSelected;
	public int palette1Selected, palette2Selected, palette3Selected, palette4Selected;
	public Color colorBody, colorBody2, colorGlass, colorRims;
}
