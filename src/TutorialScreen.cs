/*
 * Shows one tutorial step over the game and removes it again. SetTutorialScreen fills the text box
 * and moves the screen under the 2D camera. If the step has a target object, it also lifts that
 * object in front of the background by reparenting it under the action button. Update eases the
 * time scale and keeps the selector on the target. Closing undoes the lift, queues the next
 * chained step, runs effects keyed on the step counter, may advance the counter and destroys the
 * screen.
 */
using UnityEngine;

public class TutorialScreen : MonoBehaviour
{
	private TutorialProperties myProps;
	public GameObject btnConfirm;
	public GameObject btnTutorialAction;
	public GameObject bg;
	private float originalObjZ;
	private TutorialProperties[] chainTutorials;
	public tk2dTextMesh tutorialText;
	public tk2dSprite sprCaja;
	public GameObject objText;
	public GameObject selector;
	public tk2dAlphaControl alphaControl;
	
	void Awake()
	{
		X.i.tutorialActive = true;
		
		alphaControl.initLists();
		
		Transform transf = this.transform.FindChild("Anchor (LowerLeft)");
		
		Transform transfCam = X.i.obj2DCam.transform.FindChild("Anchor (LowerLeft)");
		
		Debug.Log("tut anch " + transf.position);
		Debug.Log("cam anch " + transfCam.position);
		
		// Copies only the camera anchor's x and y and keeps this anchor's own z, so the screen's
		// lower-left corner lines up with the camera's.
		transf.localPosition = new Vector3(transfCam.localPosition.x, transfCam.localPosition.y, transf.localPosition.z);
	}
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
		if(myProps.tutorialObj != null)
		{
			myProps.tutorialObj.transform.position = new Vector3(myProps.tutorialObj.transform.position.x, myProps.tutorialObj.transform.position.y, originalObjZ);
		}
	}
	
	void Update()
	{	
		// The lerp factor is the unscaled frame time times 10, so each frame closes a fixed
		// fraction of the gap to the target scale. For example, at 60 fps the factor is about
		// 0.167, so going from 1 toward 0 the scale drops to roughly 0.83 on the first frame.
		X.SetTimeScale(Mathf.Lerp(Time.timeScale, myProps.targetTimeScale, Time.unscaledDeltaTime*10));

		if(myProps.clickable && myProps.tutorialObj != null) 
		{
			selector.transform.position = new Vector3(myProps.tutorialObj.transform.position.x, myProps.tutorialObj.transform.position.y, selector.transform.position.z);
		}
	} 
	
	public void SetTutorialScreen(TutorialProperties props)
	{
		myProps = props;
		
		if(myProps.TEXT.Equals("NULL"))
		{
			sprCaja.gameObject.SetActive(false);
			objText.SetActive(false);
		}
		else
		{
			tutorialText.text = LocalizationManager.i.GetText(props.TEXT);
			
			if(myProps.TEXT.Equals("TUTORIAL_1") || myProps.TEXT.Equals("TUTORIAL_2") || myProps.TEXT.Equals("TUTORIAL_4") || myProps.TEXT.Equals("TUTORIAL_5"))
			{	
				sprCaja.SetSprite("caja3");
			}
			else if(myProps.TEXT.Equals("TUTORIAL_3"))
			{
				sprCaja.SetSprite("caja2");
			}
		}
		
		this.transform.parent = X.i.obj2DCam.transform;
		this.transform.localPosition = Vector3.zero;
		
		if(myProps.tutorialObj == null)
		{	
			btnConfirm.SetActive(true);
		}
		else
		{
			originalObjZ = myProps.tutorialObj.transform.position.z;
			
			// The action button is placed between the target and the target's old parent.
			// CloseTutorialScreen undoes this by moving the target back to the button's parent and
			// the button back under this screen.
			btnTutorialAction.transform.parent = myProps.tutorialObj.transform.parent;
			myProps.tutorialObj.transform.parent = btnTutorialAction.transform;
			// Sets the target's z to two units less than the background's z. The saved
			// originalObjZ is written back on close and on disable.
			myProps.tutorialObj.transform.position = new Vector3(myProps.tutorialObj.transform.position.x, myProps.tutorialObj.transform.position.y, bg.transform.position.z - 2);

			if(myProps.clickable)
			{
				btnConfirm.SetActive(false);
				
				UpdateUIParent(myProps.tutorialObj.transform);
				
				selector.transform.position = new Vector3(myProps.tutorialObj.transform.position.x, myProps.tutorialObj.transform.position.y, selector.transform.position.z);
				selector.SetActive(true);
				
			}
			else
			{
				btnConfirm.SetActive(true);
			}
		}
	}
	
	void UpdateUIParent(Transform _t)
	{
		if(_t.gameObject.GetComponent<tk2dUIItem>())
		{				
			_t.gameObject.GetComponent<tk2dUIItem>().UpdateParent();
		}
		
		foreach(Transform child in _t)
		{
			if(child.gameObject.GetComponent<tk2dUIItem>())
			{				
				child.gameObject.GetComponent<tk2dUIItem>().UpdateParent();
			}
			
			UpdateUIParent(child);
		}
	}
	
	public void SetTutorialScreen(TutorialProperties props, TutorialProperties[] chainTutorials)
	{
		SetTutorialScreen(props);
		this.chainTutorials = chainTutorials;
	}
	
	public void Confirm()
	{
		CloseTutorialScreen();
	}
	
	public void TutorialActionPressed()
	{	
		CloseTutorialScreen();
	}
		
	private void CloseTutorialScreen()
	{
		X.i.tutorialActive = false;
		if(myProps.tutorialObj != null)
		{
			myProps.tutorialObj.transform.position = new Vector3(myProps.tutorialObj.transform.position.x, myProps.tutorialObj.transform.position.y, originalObjZ);
			myProps.tutorialObj.transform.parent = btnTutorialAction.transform.parent;
			btnTutorialAction.transform.parent = this.transform;
		}
		
		if(chainTutorials != null)
		{
			if(chainTutorials.Length > 1)
			{
				// The first element of the chain becomes the next screen and the rest are passed
				// along with it. For example, the chain [A, B, C] queues A with [B, C], and a
				// chain holding only A queues A alone.
				TutorialProperties[] chainTuts = new TutorialProperties[chainTutorials.Length-1];
				
				for(int i = 0 ; i < chainTuts.Length ; i++)
				{
					chainTuts[i] = chainTutorials[i+1];
				}
				
				X.i.AddTutorialScreen(chainTutorials[0], chainTuts);
			}
			else
			{
				X.i.AddTutorialScreen(chainTutorials[0]);
			}
		}
		
		X.SetTimeScale(1);
		
		// These branches read the step counter before the increment below. Step 7 and step 29 also
		// store save flags. Step 29 sets the counter to -1, which the increment turns into 0 when
		// this step increments.
		if(X.i.tutorialStep == 1)
		{
		}
		else if(X.i.tutorialStep == 2 || X.i.tutorialStep == 3)
		{
			myProps.tutorialObj.SetActive(false);
		}
		else if(X.i.tutorialStep == 4)
		{
			X.i.gameScript.btnTurnRight.SetActive(true);			
		}
		else if(X.i.tutorialStep == 6)
		{
			X.i.gameScript.btnTurnRight.SetActive(false);
		}
		else if(X.i.tutorialStep == 7)
		{
			X.SaveSetBool("T_1", true);
			
			X.i.StartGarage();
		}
		else if(X.i.tutorialStep == 29)
		{
			X.SaveSetBool("T_2", true);
			X.i.tutorialStep = -1;
		}
		
		if(myProps.incrementTutorialStep)
		{
			X.i.tutorialStep++;
			
			Debug.Log("actual step " + X.i.tutorialStep);
		}
		
		Destroy(this.gameObject);
	}
}
