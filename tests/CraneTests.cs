/*
 * Plays the crane mini-game in scene 4 through typed commands and checks catches, misses, the
 * swing's range, ignored taps and holding one candy at a time. Each test opens the doctor menu and
 * the crane game, then waits 60 frames. ClawReach gives the claw's angle and each free candy's
 * bearing, so a test can step frames until the claw lines up with a candy, or stays clear of all
 * of them, before tapping.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CraneTests : GameTest {

	static Transform Crane => CraneGameManager.gameManager.craneObject.transform;

	/// <summary>
	/// Free means the candy is still a direct child of CraneGame.
	/// </summary>
	static Transform[] FreeCandies => CraneGameManager.gameManager.transform.Cast<Transform>().Where(t => t.tag == "Candy").ToArray();

	static void StartCraneGame()
	{
		Load(4);
		Do("click DoctorButton", "click CraneGameButton", "wait 1.2");
	}

	/// <summary>Runs frames, five seconds at most, until the claw is where it is wanted.</summary>
	static void WaitForClaw(Func<float, bool> wanted)
	{
		for (int frame = 0; !wanted(ClawReach.Angle(Crane)); frame++)
		{
			// 250 frames of 0.02 seconds make the five seconds.
			Assert.True(frame < 250, "the claw never got there");
			Engine.Frame();
		}
	}

	static bool NearCandy(float angle, float degrees) => FreeCandies.Any(c => Math.Abs(ClawReach.Bearing(Crane, c) - angle) <= degrees);

	[Fact]
	public void FiveCatchesFillTheBarAndFinishTheGame()
	{
		StartCraneGame();
		for (int caught = 1; caught <= 5; caught++)
		{
			// Within one degree, well inside the 3 degrees Reach accepts.
			WaitForClaw(angle => NearCandy(angle, 1));
			Do("tap", "wait 1.6");
			Assert.Equal(caught, CraneGameManager.points);
			// Each catch adds 0.2, checked within a tolerance of 0.015.
			Assert.Equal(caught * 0.2f, CraneGameManager.gameManager.progressBar.fillAmount, 0.015f);
		}
		Do("wait 2");
		Assert.Equal(5, Count("[sound] BacteriaKillSound"));
		Assert.True(Logged("[particles] SuccessParticle"));
		Assert.True(Logged("[log] Game finished!"));
		Assert.True(LevelManager.levelManager.doctorMenu.GetComponent<Menu>().IsOpen);
		Assert.True(LevelManager.levelManager.patient.GetComponent<Patient>().highfiveHand.activeSelf);
	}

	[Fact]
	public void AMissResumesTheSwingAndScoresNothing()
	{
		StartCraneGame();
		// More than 6 degrees from every candy, so Reach finds none.
		WaitForClaw(angle => !NearCandy(angle, 6));
		Do("tap", "wait 1.2");
		float angle = ClawReach.Angle(Crane);
		Do("wait 0.1");
		Assert.NotEqual(angle, ClawReach.Angle(Crane));
		// One swing, not two: a step a frame all the way to both sides and back.
		for (int frame = 0; frame < 150; frame++)
		{
			angle = ClawReach.Angle(Crane);
			Engine.Frame();
			// Each frame moves exactly 2 degrees, with no pause and no doubled step.
			Assert.Equal(2, Math.Abs(ClawReach.Angle(Crane) - angle));
		}
		Assert.Equal(0, CraneGameManager.points);
		Assert.Equal(5, FreeCandies.Length);
	}

	[Fact]
	public void TheClawReachesBothSides()
	{
		StartCraneGame();
		float least = 0, most = 0;
		for (int frame = 0; frame < 150; frame++)
		{
			Engine.Frame();
			least = Math.Min(least, ClawReach.Angle(Crane));
			most = Math.Max(most, ClawReach.Angle(Crane));
		}
		Assert.True(least <= -30 && most >= 30, $"swung from {least} to {most}");
	}

	[Fact]
	public void TapsAreIgnoredDuringAGrabWithAPopupAndAfterTheEnd()
	{
		StartCraneGame();
		// The second tap comes during the grab started by the first, so CraneSound plays once.
		Do("tap", "wait 0.1", "tap");
		Assert.Equal(1, Count("[sound] CraneSound"));

		// The shop popup sets popupOpened, so this tap is also ignored.
		Do("wait 2", "click ShopButton", "tap");
		Assert.Equal(1, Count("[sound] CraneSound"));

		// The popup flag is cleared by hand so that only gameFinished can explain the ignored tap.
		LevelManager.levelManager.menuManager.popupOpened = false;
		CraneGameManager.gameManager.gameFinished = true;
		Do("tap");
		Assert.Equal(1, Count("[sound] CraneSound"));
	}

	[Fact]
	public void OnlyOneCandyIsHeldAtATime()
	{
		// Two candies stand about 8 degrees to the side.
		StartCraneGame();
		// Two candies sit about 8 degrees out, so both can pass Reach's 3-degree check.
		WaitForClaw(angle => angle == 8);
		Do("tap", "wait 0.4");
		Assert.Equal(1, CraneGameManager.gameManager.craneCollider.transform.childCount);
		Assert.Equal(4, FreeCandies.Length);
	}
}
