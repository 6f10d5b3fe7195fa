using UnityEngine;

/// <summary>
/// Panel that slides with the default UIItem timing.
/// </summary>
public class DefaultUIController : UIItem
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
