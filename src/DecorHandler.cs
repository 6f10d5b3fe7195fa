/*
 * On Awake, collects the direct children that carry a RandomDecor, switches each one on and calls
 * its RandomSpawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorHandler : MonoBehaviour
{
	private bool init;

	private List<RandomDecor> decorList = new List<RandomDecor>();

	private void Awake()
	{
		// Runs only once, from Awake, so re-enabling the object does not reroll the decor.
		ActivateRandomDecor();
	}

	private void InitComponents()
	{
		foreach (Transform child in transform)
		{
			// Children without RandomDecor are skipped and keep their current state.
			if (child.gameObject.GetComponent<RandomDecor>())
			{
				decorList.Add(child.gameObject.GetComponent<RandomDecor>());
			}
		}
	}

	private void OnEnable()
	{
	}

	private void ActivateRandomDecor()
	{
		if (!init)
		{
			InitComponents();
		}
		if (decorList == null)
		{
			return;
		}
		for (int i = 0; i < decorList.Count; i++)
		{
			decorList[i].gameObject.SetActive(true);
			decorList[i].RandomSpawn();
		}
	}
}
