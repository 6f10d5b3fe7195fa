/*
 * Base for panels that slide between the local position they had at Init and showPosition. Show
 * and Hide are coroutines that run only when no slide is active; they set the animating flag while
 * they run and update isShowed when they finish. ForceHide always runs. Subclasses can hook
 * StartShowing and StartHiding, which are called when a slide begins.
 */
using UnityEngine;
using System.Collections;

public abstract class UIItem : MonoBehaviour
{
	public Vector3 showPosition;
	[HideInInspector]
	public Vector3 startPosition;
	[HideInInspector]
	public Vector3 targetPosition;
	[HideInInspector]
	public bool animating = false;
	[HideInInspector]
	public bool isShowed = false;
	[HideInInspector]
	public float showDuration = 0.3f;
	[HideInInspector]
	public float hideDuration = 0.3f;
	
	
	public void Init()
	{
		startPosition = transform.localPosition;
		// Only x and y of showPosition come from the inspector. Its z is set to the current z, and
		// the slide loops also keep z unchanged.
		showPosition.z = transform.localPosition.z;
		showDuration = 0.3f;
		hideDuration = 0.3f;
	}
	
	public void Init(float showDur, float hideDur)
	{
		startPosition = transform.localPosition;
		showPosition.z = transform.localPosition.z;
		showDuration = showDur;
		hideDuration = hideDur;
	}
	
	public IEnumerator Show()
	{
		if(!animating)
		{
			StartShowing();
			animating = true;			
			float duration = 0;
			// Each step applies SmoothStep from the current position rather than a fixed start,
			// with t equal to elapsed time divided by showDuration and elapsed time growing by
			// 0.017 per step. With 0.3 s, t reaches 1 after about 18 steps, the position lands
			// exactly on the target and the loop exits. Clearing animating from elsewhere also
			// ends the loop.
			while(animating && transform.localPosition != showPosition)
			{
				transform.localPosition = new Vector3(
					Mathf.SmoothStep(transform.localPosition.x, showPosition.x, duration/showDuration),
					Mathf.SmoothStep(transform.localPosition.y, showPosition.y, duration/showDuration),
					transform.localPosition.z);
				
				yield return new WaitForSeconds(0.017f);
				duration = duration + 0.017f;
			}
			animating = false;
			isShowed = true;
		}
	}
	
	public IEnumerator Hide()
	{
		if(!animating)
		{
			StartHiding();
			animating = true;
			float duration = 0;
			while(animating && transform.localPosition != startPosition)
			{
				transform.localPosition = new Vector3(
					Mathf.SmoothStep(transform.localPosition.x, startPosition.x, duration/hideDuration),
					Mathf.SmoothStep(transform.localPosition.y, startPosition.y, duration/hideDuration),
					transform.localPosition.z);
				yield return new WaitForSeconds(0.017f);
				duration = duration + 0.017f;
			}
			animating = false;	
			isShowed = false;	
		}
	}
	
	public IEnumerator ForceHide()
	{
		// StopCoroutine cannot reach a slide that another script started, so clearing animating
		// ends a running Show or Hide at its next step, and a Show or Hide started later ends this one.
		StopCoroutine(Show());
		StopCoroutine(Hide());
		animating = false;
		
		StartHiding();
		float duration = 0;
		while(!animating && transform.localPosition != startPosition)
		{
			transform.localPosition = new Vector3(
				Mathf.SmoothStep(transform.localPosition.x, startPosition.x, duration/hideDuration),
				Mathf.SmoothStep(transform.localPosition.y, startPosition.y, duration/hideDuration),
				transform.localPosition.z);
							
			yield return new WaitForSeconds(0.03f);
			duration = duration + 0.03f;
		}
		isShowed = false;	
	}
	
	public virtual void StartHiding()
	{
		
	}
	
	public virtual void StartShowing()
	{
		
	}
}
