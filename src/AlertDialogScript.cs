using UnityEngine;

/// <summary>
/// A garage dialog; alertText[0] is its price line.
/// </summary>
public class AlertDialogScript : MonoBehaviour {
	public tk2dTextMesh[] alertText;

	public void CloseWindow(){
		gameObject.SetActive (false);
	}
}
