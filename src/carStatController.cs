using UnityEngine;

/// <summary>
/// Stat panel that slides with the default UIItem timing.
/// </summary>
public class carStatController : UIItem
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
