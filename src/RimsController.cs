using UnityEngine;

/// <summary>
/// Panel with no hide behaviour of its own.
/// </summary>
public class RimsController : UIItem
{
	private Garage garage;
	
	void Awake()
	{
		garage = GameObject.Find("Garage(Clone)").GetComponent<Garage>();
		Init();
	}

	// Update is called once per frame
	void Update()
	{
		
	}
	
	public override void StartHiding()
	{
	}
}
