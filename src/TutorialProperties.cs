/*
 * Value bundle for one tutorial step: its text, object, clickability, target time scale and
 * whether it advances the step; the constructor copies each argument into the field of the same
 * name.
 */
using UnityEngine;

public struct TutorialProperties {
	public string TEXT;
	public GameObject tutorialObj;
	public bool clickable;
	public float targetTimeScale;
	public bool incrementTutorialStep;
	
	
	public TutorialProperties(string TEXT, GameObject tutorialObj, bool clickable, float targetTimeScale, bool incrementTutorialStep) {
		this.TEXT = TEXT;
		this.tutorialObj = tutorialObj;
		this.clickable = clickable;
		this.targetTimeScale = targetTimeScale;
		this.incrementTutorialStep = incrementTutorialStep;
	}
}
