/*
 * Counts overtakes of traffic vehicles from trigger events. OnTriggerEnter records the vehicle's
 * instance ID and its entry position. OnTriggerExit finds that record and reports an overtake only
 * if the vehicle moved mostly along +z between entry and exit. Police and barrier contacts, along
 * with the first entry of traffic, can also open tutorial screens at set tutorial steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class OvertakeObject {
	public int ID;
	public Vector3 position;

	public OvertakeObject(int ID, Vector3 position){
		this.ID = ID;
		this.position = position;
	}
}

public class OvertakingCollider : MonoBehaviour {
	/// <summary>
	/// Records waiting for an exit event, with at most one per instance ID because StartOvertake
	/// skips IDs already listed.
	/// </summary>
	private List<OvertakeObject> enteringCollision;

	void Awake () {
		enteringCollision = new List<OvertakeObject> ();
	}

	void Update () {
		
	}

	void OnTriggerEnter (Collider other) {
		// Assumes every object on the traffic layer has a Wehicle component.
		if(other.gameObject.layer == LayerMask.NameToLayer("traffic")){
			if(other.gameObject.GetComponent<Wehicle>().wehicleType == WehicleType.TRAFFIC){
				StartOvertake(other.gameObject.GetInstanceID(), other.transform.position);
			}else if(other.gameObject.GetComponent<Wehicle>().wehicleType == WehicleType.POLICE){
				if(X.i.tutorialStep == 6){
					X.i.gameScript.btnTurnRight.SetActive(true);
					X.i.AddTutorialScreen(new TutorialProperties("TUTORIAL_5", X.i.gameScript.btnTurnRight, true, 0, true));
				}
			}
		}else if(other.gameObject.layer == LayerMask.NameToLayer("barrier")){
			if(X.i.tutorialStep == 7){
				X.i.AddTutorialScreen (new TutorialProperties("TUTORIAL_6", null, true, 0, true));
			}
		}
	}

	void OnTriggerExit (Collider other) {
		if(other.gameObject.layer == LayerMask.NameToLayer("traffic") && other.gameObject.GetComponent<Wehicle>().wehicleType == WehicleType.TRAFFIC){
			Overtake(other.gameObject.GetInstanceID(), other.transform.position);
		}
	}

	void Overtake(int overtakeID, Vector3 overtakePosition){
		int removeID = -1;
		for(int i = 0;i < enteringCollision.Count;i++){
			if(enteringCollision[i].ID == overtakeID){
				float dX = enteringCollision[i].position.x - overtakePosition.x;
				float dY = enteringCollision[i].position.y - overtakePosition.y;
				float dZ = enteringCollision[i].position.z - overtakePosition.z;

				// Check if the object has actually passed the player and he wasn't just at another lane
				if(dZ < 0 && Mathf.Abs(dX) + Mathf.Abs(dY) < Mathf.Abs(dZ)){
					X.i.gameScript.Overtake();
				}

				removeID = i;
				// Pushing i to Count ends the loop after the first match.
				i = enteringCollision.Count;
			}
		}

		// The record is dropped whether or not the overtake counted. An exit with no record does
		// nothing.
		if(removeID != -1){
			enteringCollision.RemoveAt(removeID);
		}
	}

	void StartOvertake(int overtakeID, Vector3 overtakePosition){
		int removeID = -1;
		for(int i = 0;i < enteringCollision.Count;i++){
			if(enteringCollision[i].ID == overtakeID){
				removeID = i;
			}
		}

		// A re-entry while a record is pending keeps the first entry position, and tutorial
		// screens open only on a fresh entry.
		if(removeID == -1){
			enteringCollision.Add(new OvertakeObject(overtakeID, overtakePosition));

			if(X.i.tutorialStep == 2){
				X.i.gameScript.btnTurnRight.SetActive(true);
				X.i.AddTutorialScreen (new TutorialProperties("TUTORIAL_2", X.i.gameScript.btnTurnRight, true, 0, true));
			}else if(X.i.tutorialStep == 3){
				X.i.gameScript.btnTurnRight.SetActive(true);
				X.i.AddTutorialScreen (new TutorialProperties("TUTORIAL_3", X.i.gameScript.btnTurnRight, true, 0, true));
			}else if(X.i.tutorialStep == 4){
				X.i.gameScript.btnTurnLeft.SetActive(true);
				X.i.AddTutorialScreen (new TutorialProperties("NULL", X.i.gameScript.btnTurnLeft, true, 0, true));
			}
		}
	}

	/// <summary>
	/// After clearing, exits of vehicles that were inside the trigger are ignored.
	/// </summary>
	public void StopOvertaking () {
		enteringCollision.Clear ();
	}
}
