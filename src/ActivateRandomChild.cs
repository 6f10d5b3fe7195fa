/*
 * On Awake, gathers the direct children and switches them all off, then either turns on one child
 * picked at random or, when activateOne is false, turns each child on or off by its own roll
 * against spawnChance. The roll happens once per component, because OnEnable does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateRandomChild : MonoBehaviour
{
	public bool activateOne = true;

	/// <summary>
	/// Compared with &lt;= against a roll from 0 to 1 inclusive, so 1 turns every child on.
	/// </summary>
	public float spawnChance = 1f;

	private List<Transform> childList;

	private int randomChild;

	private void Awake()
	{
		childList = new List<Transform>();
		foreach (Transform child in transform)
		{
			childList.Add(child);
			child.gameObject.SetActive(false);
		}
		ActivateRandom();
	}

	private void OnEnable()
	{
	}

	private void ActivateRandom()
	{
		if (activateOne)
		{
			// The integer Range leaves out the upper bound, so with 4 children the index is 0 to
			// 3. At least one child is needed here.
			randomChild = Random.Range(0, childList.Count);
			childList[randomChild].gameObject.SetActive(true);
			return;
		}
		foreach (Transform child in childList)
		{
			if (Random.Range(0f, 1f) <= spawnChance)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
	}
}
