/*
 * Each time it is enabled, picks one child at random. In BARRIER_1 mode every child is shown
 * except that one, in BARRIER_2 mode only that one is shown, and in other modes the children keep
 * their state. Every frame it also switches itself off once it has fallen behind the camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class Barrier : MonoBehaviour
{
	private List<GameObject> children;

	private void Awake()
	{
		children = new List<GameObject>();
		foreach (Transform child in transform)
		{
			children.Add(child.gameObject);
		}
	}

	private void OnEnable()
	{
		DisableRandomBlock();
	}

	private void DisableRandomBlock()
	{
		// Drawn once, before the mode check, so both modes use the same index.
		int index = Random.Range(0, children.Count);
		if (X.i.gameMode == RaceMode.BARRIER_1)
		{
			for (int i = 0; i < children.Count; i++)
			{
				children[i].SetActive(true);
			}
			children[index].SetActive(false);
		}
		else if (X.i.gameMode == RaceMode.BARRIER_2)
		{
			for (int j = 0; j < children.Count; j++)
			{
				children[j].SetActive(false);
			}
			children[index].SetActive(true);
		}
	}

	private void Update()
	{
		CheckForDisable();
	}

	private void CheckForDisable()
	{
		// Hides the barrier once its z is more than a tenth of segmentLength behind the camera.
		// With segmentLength 100 and camera z 500, that is below 490.
		if (transform.position.z < X.i.gameScript.cameraTransform.position.z - X.i.gameScript.segmentLength * 0.1f)
		{
			gameObject.SetActive(false);
		}
	}
}
