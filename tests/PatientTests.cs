/*
 * Checks patients in scene 4. Finished treatments hide missions until the patient is happy and
 * offers a high five. A high five swaps the seated patients, and the buttons stay off until the
 * new one arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PatientTests : GameTest {

	static LevelManager Level => LevelManager.levelManager;

	static Patient Current => Level.patient.GetComponent<Patient>();

	[Fact]
	public void AVisitEndsWithTheNextPatientTreatedAndANewOneWaiting()
	{
		Load(4);
		GameObject leaving = Level.patient, arriving = Level.nextPatient;
		// Bunny has one mission, so one call finishes it and shows the hand.
		Level.FinishedUsingItem();
		Assert.False(Current.characterMissionItems.Count > 0);
		Assert.True(Current.highfiveHand.activeSelf);
		Assert.True(Logged("[anim] Mouth: MouthOpen"));

		Do("click HighFiveButton", "wait 2");
		// Still two seated children: the newcomer sits where the patient who left was.
		Assert.Equal(2, Find("PatientButton").transform.childCount);
		Assert.NotSame(leaving, Find("NextPatient"));
		Assert.Same(arriving, Level.patient);
		Assert.Equal("Patient", arriving.name);
		// The arriving patient ends at the current patient's x of -17.
		Assert.Equal(-17, arriving.transform.localPosition.x);
		Assert.True(Find<Button>("PatientButton").enabled && Level.playPatientButton1.enabled);

		Patient waiting = Find<Patient>("NextPatient");
		Assert.Same(waiting.gameObject, Level.nextPatient);
		Assert.Equal(853, waiting.transform.localPosition.x);
		Assert.True(waiting.characterMissionItems.Count > 0 && waiting.characterMissionItems.TrueForAll(item => item.activeSelf));
		Assert.False(waiting.highfiveHand.activeSelf);
	}

	[Fact]
	public void APatientWithTwoMissionsIsHappyOnlyAfterBoth()
	{
		Load(4);
		// Kitten, with two missions, is put in the current slot.
		Level.patient = Level.nextPatient;
		Level.FinishedUsingItem();
		Assert.Single(Current.characterMissionItems);
		Assert.False(Current.highfiveHand.activeSelf);
		Level.FinishedUsingItem();
		Assert.True(Current.highfiveHand.activeSelf);
	}

	[Fact]
	public void TheButtonsStayOffWhileThePatientsWalk()
	{
		Load(4);
		Level.FinishedUsingItem();
		// Half a second is before the walk ends, while the test above waits 2 seconds.
		Do("click HighFiveButton", "wait 0.5");
		Assert.False(Find<Button>("PatientButton").enabled || Level.playPatientButton1.enabled);
		Do("click PatientButton");
		// The disabled PatientButton ignores the click, so the doctor menu stays inactive.
		Assert.False(Level.doctorMenu.activeSelf);
	}
}
