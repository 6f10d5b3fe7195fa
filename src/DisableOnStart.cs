/*
 * Switches its own GameObject off as soon as it awakes. Awake runs only once, so enabling the
 * object later leaves it on.
 */
using UnityEngine;

public class DisableOnStart : MonoBehaviour
{
	private void Awake()
	{
		gameObject.SetActive(false);
	}

	private void Update()
	{
	}
}
