/*
 * Shows the end-of-run results: on start it reads the finished run from X.i and X.i.gameScript,
 * pays the coin reward, stores a new endless best distance and plays a staged reveal. Endless mode
 * counts up the distance, checkpoint and nitro values, then pulses and shakes the total. Race mode
 * fills in league, place, time and prize and reveals them. Awake hides the table, value and button
 * fade groups and the unused mode's panel. Start runs InitValues before AddReward because the
 * endless reward reads what InitValues computes, and Update keeps slowing game time toward zero.
 */
using UnityEngine;
using System.Collections;

public class ResultScreen : MonoBehaviour {
	
	public tk2dTextMesh totalDistance;
	public tk2dTextMesh totalCoins;
	public tk2dTextMesh totalCheckpoints;

	public tk2dSprite resultIcon;
	
	public GameObject endlessValues, raceValues;
	
	[HideInInspector] public int iTotalDistance;
	[HideInInspector] public int iObjective;
	[HideInInspector] public int iNitroCollected;
	
	public tk2dAlphaControl bgAlpha;
	
	/// <summary>
	/// txtAnimatedValues[i] displays iAnimatedValues[i]; in endless mode InitValues replaces the
	/// array with distance, checkpoint reward, nitro reward and total, in that order.
	/// </summary>
	public tk2dTextMesh[] txtAnimatedValues;
	public int[] iAnimatedValues;
	
	public tk2dAlphaControl[] resultTableAlpha;
	
	public tk2dAlphaControl[] resultValuesAlpha;
	
	public tk2dAlphaControl btnRetryAlpha, btnGarageAlpha;
	
	public Transform tTotal;
	
	/// <summary>
	/// Resting position taken in Awake; the total's shake jitters around it and restores it
	/// afterwards.
	/// </summary>
	Vector3 originalPos;
	
	bool showRecord;
	
	// INIT STUFF
	void Awake () {
		originalPos = transform.position;
		
		// Each alpha control gets initLists before any setAlpha or Fade on it; the table, values
		// and buttons start at zero alpha so the coroutines can fade them in.
		bgAlpha.initLists();
			
		btnRetryAlpha.initLists();
		btnGarageAlpha.initLists();
			
		btnRetryAlpha.setAlpha(0f);
		btnGarageAlpha.setAlpha(0f);
		
		for (int i = 0; i < resultTableAlpha.Length; i++) {
			resultTableAlpha[i].initLists();
			resultTableAlpha[i].setAlpha(0f);
		}
		
		for (int i = 0; i < resultValuesAlpha.Length; i++) {
			resultValuesAlpha[i].initLists();
			resultValuesAlpha[i].setAlpha(0f);
		}
		
		// Endless keeps its panel and the retry button; any other mode hides the retry button and
		// both panels, and AnimateRace turns raceValues back on later.
		if (X.i.gameMode == RaceMode.ENDLESS) {
			raceValues.SetActive(false);
		} else {
			btnRetryAlpha.gameObject.SetActive(false);
			raceValues.SetActive(false);
			endlessValues.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () {
		InitValues();
		ResetTextMeshValues();
		StartAnimations();
	}
	
	void InitValues() {
		if (X.i.gameMode == RaceMode.RACE) {
			// GET POSITION
			int playerPosition = X.i.gameScript.GetPlayerRacePosition();
			
			string leagueName = string.Empty;
			string positionSuffix = string.Empty;
			
			// Ordinal suffix for the place, e.g. 2 gives "nd" and 4 or above gives "th".
			if (playerPosition == 1) {
				positionSuffix = "st";
			} else if (playerPosition == 2) {
				positionSuffix = "nd";
			} else if (playerPosition == 3) {
				positionSuffix = "rd";
			} else {
				positionSuffix = "th";
			}
			
			// Leagues 1 to 4 pick the icon and title; any other value leaves the title empty and
			// the icon unchanged.
			if (X.i.league == 1) {
				resultIcon.SetSprite("race_bronze");
				
				leagueName = LocalizationManager.i.GetText("BRONZE_RACE");
			} else if (X.i.league == 2) {
				resultIcon.SetSprite("race_silver");
				
				leagueName = LocalizationManager.i.GetText("SILVER_RACE");
			} else if (X.i.league == 3) {
				resultIcon.SetSprite("race_gold");
				
				leagueName = LocalizationManager.i.GetText("GOLD_RACE");
			} else if (X.i.league == 4) {
				resultIcon.SetSprite("race_platinum");
				
				leagueName = LocalizationManager.i.GetText("PLATINUM_RACE");
			}
			raceValues.transform.FindChild("league/title").gameObject.GetComponent<tk2dTextMesh>().text = leagueName;
			raceValues.transform.FindChild("position/value").gameObject.GetComponent<tk2dTextMesh>().text = string.Concat("",playerPosition);
			raceValues.transform.FindChild("position/value2").gameObject.GetComponent<tk2dTextMesh>().text = positionSuffix;
			raceValues.transform.FindChild("time/value").gameObject.GetComponent<tk2dTextMesh>().text = X.i.FormatFloatToRaceTime(X.i.gameScript.raceDuration);
			// The prize table is indexed from zero, so league 2 and 3rd place read racePrize[1,
			// 2].
			raceValues.transform.FindChild("total/value").gameObject.GetComponent<tk2dTextMesh>().text = string.Concat(X.i.racePrize[X.i.league - 1, playerPosition - 1], "");
		} else {
			iAnimatedValues = new int[4];
			// GET AND SAVE ENDLESS VALUES
			iAnimatedValues[0] = Mathf.RoundToInt( X.i.gameScript.resultDistanceTraveled );
			// The total pays checkpoints plus 5 per nitro, while distance is only displayed; 3
			// checkpoints and 4 nitro give 330 + 20 = 350.
			iAnimatedValues[1] = GetCheckpointsValue();
			iAnimatedValues[2] = X.i.gameScript.resultNitroCollected * 5;
			iAnimatedValues[3] = GetCheckpointsValue() + X.i.gameScript.resultNitroCollected * 5;
		}
	}
	
	/// <summary>
	/// Each checkpoint is worth 10 more than the one before, starting at 100: 3 checkpoints give
	/// 100 + 110 + 120 = 330, and none gives 0.
	/// </summary>
	int GetCheckpointsValue() {
		int tempMultiplier = 100;
		
		int result = 0;
		
		for (int i = 0; i < X.i.gameScript.resultCheckpoints; i++) {
			result += tempMultiplier;
			tempMultiplier += 10;
		}
		
		return result;
	}
	
	void ResetTextMeshValues() {
		totalCoins.text = "0";
		totalDistance.text = "0";
	}
	
	void StartAnimations() {
		
		AddReward();
		UpdateRecord();
		
		// START ANIMATING STUFF
		if (X.i.gameMode == RaceMode.ENDLESS) {
			StartCoroutine(AnimateEndless());
		} else {
			StartCoroutine(AnimateRace());
		}
	}
	
	void AddReward() {
		if (X.i.gameMode == RaceMode.ENDLESS) {
			// Relies on InitValues having already filled iAnimatedValues in this mode.
			X.i.coins += iAnimatedValues[3];
		} else {
			// The prize is added before UpdateRacePrize runs on a win, so this race pays from the
			// table as it stood.
			X.i.coins += X.i.racePrize[X.i.league - 1, X.i.gameScript.GetPlayerRacePosition() - 1];
			
			if (X.i.gameScript.GetPlayerRacePosition() == 1) {
				X.SaveSetBool("LEAGUE_" + X.i.league + "_WIN", true);
				X.i.UpdateRacePrize();
			}
		}
		
		PlayerPrefs.SetInt("coins", X.i.coins);
	}
	
	IEnumerator AnimateEndless() {
		// background fade
		StartCoroutine( bgAlpha.Fade(0f, 1f, 0.3f));
		
		yield return StartCoroutine(X.WaitForUnscaledSeconds(0.2f));
		
		// end of race table fade
		for (int i = 0; i < resultTableAlpha.Length; i++) {
			StartCoroutine(resultTableAlpha[i].Fade(0f, 1f, 0.3f));
		}
		
		yield return StartCoroutine(X.WaitForUnscaledSeconds(0.2f));
		
		// fade icons/texts and animate  distance/objective/nitro/total reward
		for (int i = 0; i < resultValuesAlpha.Length - 1; i++) {
			
			yield return StartCoroutine(X.WaitForUnscaledSeconds(0.1f));
			
			StartCoroutine(resultValuesAlpha[i].Fade(0f, 1f, 0.3f));
		
			StartCoroutine(AnimateText(txtAnimatedValues[i], 0f, iAnimatedValues[i], (i+1) * 0.15f, 0.3f));
		}
		
		yield return StartCoroutine(X.WaitForUnscaledSeconds(0.1f));
		
		StartCoroutine(resultValuesAlpha[3].Fade(0f, 1f, 0.3f));
		
		yield return StartCoroutine(X.WaitForUnscaledSeconds(0.88f));
		
		// The final total shows at once, then AnimateText resets it to 0 and recounts over 0.2 s
		// with no delay.
		txtAnimatedValues[3].text = "" + iAnimatedValues[3];
		
		float shakeStep = 0.02f;
		
		StartCoroutine(AnimateText(txtAnimatedValues[3], 0f, iAnimatedValues[3], 0f, 0.2f));
		
		Color col = new Color(1.0f, 0.666666666f, 0.0f, 1.0f);
		
		// Pulse: every 0.02 s the scale grows by 0.05 (1.05, 1.10, up to 1.2), the screen jitters
		// within ±0.02 of originalPos, and the total shifts from white toward orange with t =
		// (scale - 1) / 0.2.
		while (tTotal.localScale.x < 1.2f) {
			yield return StartCoroutine(X.WaitForUnscaledSeconds(0.02f));
			
			tTotal.localScale = Vector3.one * (tTotal.localScale.x + 0.05f);
			
			transform.position = new Vector3(originalPos.x + Random.Range(-shakeStep, shakeStep),
												originalPos.y + Random.Range(-shakeStep, shakeStep),
												originalPos.z);
			
			
			txtAnimatedValues[3].color = Color.Lerp(Color.white, col, ((tTotal.localScale.x - 1f) / 0.2f));
		}
		
		// Shrinks back in 0.05 steps with the same jitter; the colour stays orange.
		while (tTotal.localScale.x > 1f) {
			yield return StartCoroutine(X.WaitForUnscaledSeconds(0.02f));
			
			tTotal.localScale = Vector3.one * (tTotal.localScale.x - 0.05f);
			
			transform.position = new Vector3(originalPos.x + Random.Range(-shakeStep, shakeStep),
												originalPos.y + Random.Range(-shakeStep, shakeStep),
												originalPos.z);
		}
		
		// Removes the last jitter offset.
		transform.position = originalPos;
		
		yield return StartCoroutine(X.WaitForUnscaledSeconds(0.8f));
		
		StartCoroutine(btnRetryAlpha.Fade(0f, 1f, 0.3f));
		
		yield return StartCoroutine(X.WaitForUnscaledSeconds(0.2f));
		
		StartCoroutine(btnGarageAlpha.Fade(0f, 1f, 0.3f));
		
		yield return null;
	}
	
	IEnumerator AnimateRace() {
		for (int i = 0; i < resultTableAlpha.Length; i++) {
			StartCoroutine(resultTableAlpha[i].Fade(0f, 1f, 0.3f));
		}
		
		yield return StartCoroutine(X.WaitForUnscaledSeconds(0.5f));
		
		raceValues.SetActive(true);
		
		yield return StartCoroutine(X.WaitForUnscaledSeconds(0.2f));
		
		// menu button fade
		StartCoroutine(btnGarageAlpha.Fade(0f, 1f, 0.3f));
		
		yield return null;
	}
	
	IEnumerator AnimateBestScore(float delay) {
		yield return StartCoroutine(X.WaitForUnscaledSeconds(delay));
	}
	
	// Update is called once per frame
	void Update () {
		// Eases timeScale toward zero each frame by a share of unscaledDeltaTime * 3, about 5% per
		// frame at 60 fps; every wait in this screen goes through X.WaitForUnscaledSeconds.
		X.SetTimeScale(Mathf.Lerp(Time.timeScale, 0f, Time.unscaledDeltaTime * 3f));
	}
	
	void UpdateRecord() {
		// Only a strictly greater rounded distance replaces the endless best, which is then saved
		// to PlayerPrefs.
		if ( X.i.gameMode == RaceMode.ENDLESS && Mathf.RoundToInt( X.i.gameScript.resultDistanceTraveled ) > X.i.bestScoreMode0 ) {
			X.i.bestScoreMode0 = Mathf.RoundToInt( X.i.gameScript.resultDistanceTraveled );
			
			PlayerPrefs.SetInt("bestScoreEndless", X.i.bestScoreMode0);
			
			showRecord = true;
		}
	}
	
	public IEnumerator AnimateText(tk2dTextMesh textMesh, float startValue, float targetValue, float startDelay, float duration)
	{
		float time = 0f;
		
		textMesh.text = "" + Mathf.FloorToInt(startValue);
		
		yield return StartCoroutine(X.WaitForUnscaledSeconds(startDelay));
		
		// Each 0.02 s tick adds 1% of the target, capped at it, and shows floor(Lerp(startValue,
		// target, time / duration)); Lerp clamps its fraction, so the tick that carries time past
		// duration lands the text on the target.
		float step = targetValue * 0.01f;

		while (time <= duration)
		{
			startValue += step;
			
			if (startValue > targetValue) {
				startValue = targetValue;
			}
			
			time += 0.02f;
			
			yield return StartCoroutine(X.WaitForUnscaledSeconds(0.02f));
			
			textMesh.text = "" + Mathf.FloorToInt(Mathf.Lerp(startValue, targetValue, time / duration));
		}
	}
}
