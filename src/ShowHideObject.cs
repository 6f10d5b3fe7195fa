/*
 * Slides a panel out and fades it in while a watched text keeps changing, and slides it back and
 * fades it out once the text has held still for hideTimeout seconds. Update resets the countdown
 * on each change and calls Show or Hide every frame. Both share animDuration and
 * animStartPosition, so switching direction restarts the slide from wherever the panel is.
 */
using UnityEngine;

public class ShowHideObject : MonoBehaviour {
	
	public tk2dTextMesh stringValue;
	
	string lastStringValue;
	
	public float hideTimeout = 3f;
	
	float lastChange;
	
	public Vector3 targetPosition;
	
	Vector3 startPosition;
	
	float initDelay = 1f;
	
	bool showing;
	float stepDuration = 1f;
	float showDuration = 0.3f;
	
	bool hiding;
	float hideDuration = 1f;
	
	tk2dAlphaControl alphaControl;
	
	float animDuration;
	Vector3 animStartPosition;
	
	// Use this for initialization
	void Awake () {
		startPosition = transform.localPosition;
		
		alphaControl = gameObject.AddComponent<tk2dAlphaControl>();
		alphaControl.initLists();
	}
	
	// Update is called once per frame
	void Update () {
		// For the first second, changes are only recorded, so the text present at startup doesn't
		// open the panel.
		if (initDelay < 0) {
			if (!stringValue.text.Equals(lastStringValue)) {
				// With hideTimeout 3, the panel stays out until 3 s pass without a change.
				lastChange = hideTimeout;
			}
			
			lastChange -= Time.deltaTime;
			
			if (lastChange <= 0) {
				Hide();
			} else {
				Show();
			}
			
			lastStringValue = stringValue.text;
		} else {
			initDelay -= Time.deltaTime;
			
			lastStringValue = stringValue.text;
		}
	}
	
	void Hide() {
		// The first call only arms the slide, and movement starts next frame; SmoothStep clamps
		// its fraction, so the panel lands exactly on the destination and this check then stops
		// further steps.
		if (transform.localPosition != startPosition) {
			
			if (hiding) {
				animDuration += Time.deltaTime;
				
				transform.localPosition = new Vector3(
										Mathf.SmoothStep(animStartPosition.x, startPosition.x, animDuration/ hideDuration),
										Mathf.SmoothStep(animStartPosition.y, startPosition.y, animDuration/ hideDuration),
										Mathf.SmoothStep(animStartPosition.z, startPosition.z, animDuration/ hideDuration)
										);
										
				alphaControl.setAlpha(1f - animDuration / hideDuration);
				
			} else {
				hiding = true;
				showing = false;
				
				animDuration = 0f;
				animStartPosition = transform.localPosition;
			}
		}
	}
	
	void Show() {
		if (transform.localPosition != targetPosition) {
			
			if (showing) {
				animDuration += Time.deltaTime;
				
				transform.localPosition = new Vector3(
										Mathf.SmoothStep(animStartPosition.x, targetPosition.x, animDuration/ showDuration),
										Mathf.SmoothStep(animStartPosition.y, targetPosition.y, animDuration/ showDuration),
										Mathf.SmoothStep(animStartPosition.z, targetPosition.z, animDuration/ showDuration)
										);
										
				alphaControl.setAlpha( animDuration / showDuration);
				
			} else {
				showing = true;
				hiding = false;
				
				animDuration = 0f;
				animStartPosition = transform.localPosition;
			}
		}
	}
}
