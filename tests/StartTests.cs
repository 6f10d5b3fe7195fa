/*
 * A run with no save opens the race tutorial at step 1, while a run past both tutorials opens the
 * garage and no race.
 */
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void FirstRunOpensTheRaceTutorialAndLaterRunsTheGarage () {
		Play.Start ();
		Play.Frames (130);
		Assert.Equal (1, X.i.tutorialStep);
		Assert.Equal (LocalizationManager.i.GetText ("TUTORIAL_1"), Play.Text ("TutorialScreen(Clone)/Anchor (LowerLeft)/text"));

		Play.StartInGarage ();
		Play.Frames (2);
		Assert.NotNull (GameObject.Find ("Garage(Clone)"));
		Assert.Null (GameObject.Find ("Game(Clone)"));
	}
}
