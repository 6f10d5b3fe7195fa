using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void FirstRunOpensTheRaceTutorialAndLaterRunsTheGarage () {
		Play.Start ();
		Play.Frames (130);
		Assert.Equal (1, X.i.tutorialStep);
		Assert.Contains ("first race", Play.Text ("TutorialScreen(Clone)/Anchor (LowerLeft)/text"));

		Play.StartInGarage ();
		Play.Frames (2);
		Assert.NotNull (GameObject.Find ("Garage(Clone)"));
		Assert.Null (GameObject.Find ("Game(Clone)"));
	}

	[Fact]
	public void RaceTimesShowMinutesSecondsAndHundredths () {
		Play.StartInGarage ();
		Assert.Equal ("1:05.30", X.i.FormatFloatToRaceTime (65.3f));
		Assert.Equal ("0:09.05", X.i.FormatFloatToRaceTime (9.049f));
	}
}
