/*
 * Hides this object at random when RandomSpawn is called, where spawnChance is a percentage.
 */
using UnityEngine;

public class RandomDecor : MonoBehaviour {
	public int randomRotation;
	public int spawnChance = 100;

	void Awake () {
		
	}

	void OnEnable () {
		
	}

	public void RandomSpawn () {
		// The roll is 0 to 100, so a spawnChance of 100 always keeps the object.
		if(Random.Range(0, 101) > spawnChance){
			gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
