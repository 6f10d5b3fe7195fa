using UnityEngine;

/// <summary>
/// Palette panel that slides with the default UIItem timing.
/// </summary>
public class Palette : UIItem
{
	void Awake()
	{
		Init();
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
