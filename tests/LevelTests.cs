/*
 * Drives the game's levels with text commands given to Commands.Execute and checks visibility, UI
 * text, positions, time scale, audio pause, PlayerPrefs and printed output. Each test starts from
 * the start scene the base class loads. Level, ChooseArrows and Drive wrap the usual command
 * sequences. Timers, fades, spins and traffic are checked against the seconds that the wait
 * commands have advanced, so the order and length of the waits matter.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest {

	/// <summary>
	/// The playLevel field on MAIN must be set before the Play button is sent.
	/// </summary>
	static void Level(string level) {
		Play("set MAIN MainMenuController.playLevel " + level, "send MAIN OnBtnPlay");
	}

	/// <summary>
	/// Control choice 1 is the one whose layout the pause test sees as ControlGUI2.
	/// </summary>
	static void ChooseArrows() {
		Play("send SelectControl OnSelectControls 1", "send SelectControl OnBtnOkSelectedControls");
	}

	/// <summary>
	/// Sends one enter per name, in the given order, so a race's start, checkpoints and finish are
	/// reached as listed.
	/// </summary>
	static void Drive(params string[] objects) {
		foreach (string o in objects) {
			Play("enter " + o);
		}
	}

	static Vector3 Position(string name) {
		return Obj(name).transform.position;
	}

	[Fact]
	public void TheCarChosenInTheGarageStartsAtTheSpawnWithTheCameraOnIt() {
		Play("send MAIN OnBtnGarage", "send MAIN OnBtnShowRewardedVideo", "send MAIN OnBtnNext", "send MAIN PlayerBuyCar", "send MAIN OnBtnSelect", "send MAIN OnBtnExit");
		Level("level1");
		Assert.True(Shown("Car1") && !Shown("Car0") && !Shown("Car2"));
		Assert.Equal(Position("Spawn"), Position("Car1"));
		Assert.Equal(new Vector3(0, 3, -8), Position("Camera"));
		// Two ChangeCamera calls reach the view at (0, 25, -5) and a third returns to (0, 3, -8),
		// so the views cycle in threes.
		Play("send MAIN ChangeCamera", "send MAIN ChangeCamera");
		Assert.Equal(new Vector3(0, 25, -5), Position("Camera"));
		Play("send MAIN ChangeCamera");
		Assert.Equal(new Vector3(0, 3, -8), Position("Camera"));

		ChooseArrows();
		Drive("Track0Enter");
		// ResetCar is expected to bring the car back from (7, 0, 7) to Track0Enter after the
		// cancel, with time at scale 1 and no briefing.
		Play("send MAIN CancelRace", "move Car1 7 0 7", "send MAIN ResetCar");
		Assert.True(Time.timeScale == 1 && !Shown("Briefing"));
		Assert.Equal(Position("Track0Enter"), Position("Car1"));
		Play("send MAIN AddMoney 50");
		Assert.Equal("50", TextOf("Money"));
	}

	[Fact]
	public void TheControlChoiceIsRememberedAndOkShowsItsLayout() {
		Level("level1");
		Play("send SelectControl OnSelectControls 2", "send SelectControl OnBtnOkSelectedControls");
		Assert.True(Shown("ControlGUI3") && !Shown("SelectControl"));
		Play("send MAIN DisableWheel");
		Assert.False(Shown("ControlGUI3"));
		Play("send MAIN SetControlType -1");
		Assert.True(Shown("SelectControl"));

		Play("send MAIN OnBtnRestart");
		// The wheel toggle is on after the restart, which shows that choice 2 was remembered.
		// Choice 7 is then expected to bring up ControlGUI1.
		Assert.True(Obj("ToggleWheel").GetComponent<Toggle>().isOn);
		Play("send SelectControl OnSelectControls 7", "send SelectControl OnBtnOkSelectedControls");
		Assert.True(Shown("ControlGUI1"));
	}

	[Fact]
	public void EscapePausesWithTheAdAndResumesButNotAfterGameOver() {
		Level("freeride");
		ChooseArrows();
		// Clears earlier output so that the Contains below sees only what the pause printed.
		Printed();
		Play("key Escape");
		Assert.True(Shown("PauseGUI") && !Shown("HudGUI") && !Shown("ControlGUI2") && AudioListener.pause);
		Assert.True(Time.timeScale < 0.001f);
		Assert.Contains("Chartboost shows an interstitial", Printed());
		Play("key Escape");
		Assert.True(!Shown("PauseGUI") && Shown("HudGUI") && Shown("ControlGUI2") && !AudioListener.pause);
		Assert.Equal(1, Time.timeScale);

		// After GameOver, Escape must not open the pause screen, and time and audio stay paused.
		Play("send MAIN GameOver", "key Escape");
		Assert.True(Shown("GameOverGUI") && !Shown("PauseGUI"));
		Assert.Equal("YOU LOSE", TextOf("Messages"));
		Assert.True(Time.timeScale < 0.001f && AudioListener.pause);
		Play("send MAIN OnBtnRestart");
		Assert.Equal("freeride", Application.loadedLevelName);
		Assert.Equal("freeride", PlayerPrefs.GetString("playerLevel"));
		Assert.False(Shown("GameOverGUI"));
		Play("send MAIN OnBtnMenu");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void ARaceWonInTimePaysAndSavesTheTrackAndLevel() {
		Level("level1");
		ChooseArrows();
		Drive("Track0Enter");
		Assert.True(Shown("Briefing") && !Shown("HudGUI"));
		Assert.Equal("Track0Picture", Obj("Image").GetComponent<Image>().sprite.name);
		Assert.True(Time.timeScale < 0.001f);
		Play("send MAIN StartRace");
		Assert.True(!Shown("Briefing") && !Shown("Track0Enter") && Shown("Track0Finish"));
		Drive("Track0Start");
		Assert.Equal("GO", TextOf("ExpandingMessage(Clone)"));
		Assert.False(Shown("Track0Finish"));
		Play("wait 1");
		Assert.Equal(0, Obj("HudRace").transform.localPosition.y);
		// One second after GO the countdown reads 58 and a fraction, and the wait 60 in the next
		// test runs it out to ENDED.
		Assert.StartsWith("Time: 58.", TextOf("Timer"));
		// Track0CP1 is entered twice but counted and paid once, so the counter reads 1 /3 and
		// money 100.
		Drive("Track0CP1", "Track0CP1");
		Assert.Equal("1 /3", TextOf("CpCounter"));
		Assert.Equal("100", TextOf("Money"));
		Assert.False(Shown("Track0Finish"));
		Drive("Track0CP2", "Track0Finish");
		Assert.Equal("3 /3", TextOf("CpCounter"));
		Assert.Equal("YOU WIN", TextOf("Messages"));
		Assert.Equal("700", TextOf("Money"));
		Assert.True(Shown("Track0Enter") && !Shown("Track0Checkpoints"));
		Assert.True(Obj("Track0Done").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("Track0"));
		Assert.Equal(1, PlayerPrefs.GetInt("level1Complete"));
		Printed();
		Play("wait 1");
		// Split yields one more piece than there are matches, so Length - 1 counts the
		// interstitials, which is two within a second of the win.
		Assert.Equal(2, Printed().Split("Chartboost shows an interstitial").Length - 1);
		Play("wait 2");
		// Three seconds after the win the race HUD sits at y 100, against 0 during the race.
		// Precision 0 compares whole units.
		Assert.Equal(100, Obj("HudRace").transform.localPosition.y, 0);
	}

	[Fact]
	public void RunningOutOfTimeLosesAndReopensTheStartPoint() {
		Level("level1");
		ChooseArrows();
		Drive("Track0Enter");
		Play("send MAIN StartRace");
		Drive("Track0Start", "Track0CP1");
		Play("wait 60");
		Assert.Equal("ENDED", TextOf("Timer"));
		Assert.Equal("YOU LOSE", TextOf("Messages"));
		Assert.True(Shown("Track0Enter") && !Shown("Track0Checkpoints"));
		Assert.False(PlayerPrefs.HasKey("Track0"));
	}

	[Fact]
	public void ADoneTrackThatHidesStaysHiddenUntilAllTracksAreDone() {
		Level("level2");
		ChooseArrows();
		Drive("Track0Enter");
		Play("send MAIN StartRace");
		Drive("Track0Start");
		// In level2 the other track's start hides during a race, and a finished track's start
		// stays hidden, across a restart too, until both tracks are done.
		Assert.False(Shown("Track1Enter"));
		Drive("Track0CP1", "Track0CP2", "Track0Finish");
		Assert.True(Shown("Track1Enter") && !Shown("Track0Enter"));
		Play("send MAIN OnBtnRestart");
		Assert.True(Shown("Track1Enter") && !Shown("Track0Enter"));
		Assert.True(Obj("Track0Done").GetComponent<SpriteRenderer>().enabled && !Obj("Track1Done").GetComponent<SpriteRenderer>().enabled);

		ChooseArrows();
		Drive("Track1Enter");
		Play("send MAIN StartRace");
		Drive("Track1Start", "Track1CP1", "Track1CP2", "Track1Finish");
		Assert.True(Shown("Track0Enter") && Shown("Track1Enter"));
		Assert.Equal(1, PlayerPrefs.GetInt("AllTrack"));
	}

	[Fact]
	public void MessagesRiseFadeAndGoAndFreeRideCountsUp() {
		Level("freeride");
		Play("wait 1.5");
		Assert.Equal("Time: 01.52", TextOf("Timer"));
		GUIController gui = Obj("MAIN").GetComponent<GUIController>();
		gui.ShowFloatingMessage("+5");
		gui.ShowExpandingMessage("GO");
		Play("wait 0.5");
		Transform floating = Obj("FloatingMessage(Clone)").transform;
		Transform expanding = Obj("ExpandingMessage(Clone)").transform;
		// Half a second in, each message is near the middle of its change: the floating one has
		// risen to about 50 at about half alpha, and the expanding one is scaled to about 50. Both
		// are gone 2.1 seconds after being shown.
		Assert.InRange(floating.localPosition.y, 40, 60);
		Assert.InRange(Obj("FloatingMessage(Clone)").GetComponent<Text>().color.a, 0.4f, 0.6f);
		Assert.InRange(expanding.localScale.x, 40, 60);
		Assert.InRange(Obj("ExpandingMessage(Clone)").GetComponent<Text>().color.a, 0.7f, 0.8f);
		Play("wait 1.6");
		Assert.Null(Obj("FloatingMessage(Clone)"));
		Assert.Null(Obj("ExpandingMessage(Clone)"));
	}

	[Fact]
	public void ArrowTreesMarkersAndTrafficFollowTheCar() {
		Level("level1");
		Play("move Car0 10 0 10", "wait 0.1");
		// With Car0 at (10, 0, 10) the arrow is expected 20 units straight above it.
		Assert.Equal(new Vector3(10, 20, 10), Position("Arrow"));
		Transform tree = Obj("Tree1").transform;
		Assert.InRange(tree.localScale.y, 4, 5);
		Assert.Equal(Quaternion.LookRotation(new Vector3(30, 0, -5)).eulerAngles, tree.eulerAngles);

		ChooseArrows();
		Drive("Track0Enter");
		Play("send MAIN StartRace", "wait 0.5");
		Transform marker = Obj("Track0StartMarker").transform;
		// The start marker turns once the race starts, and entering Track0Start stops it.
		Assert.NotEqual(Vector3.zero, marker.localRotation.eulerAngles);
		Drive("Track0Start");
		Quaternion stopped = marker.localRotation;
		Play("wait 0.5");
		Assert.Equal(stopped.eulerAngles, marker.localRotation.eulerAngles);

		// Any colour passes as long as its alpha prints as 1.000.
		Assert.Matches(@"^_CarColor RGBA\(.*, 1\.000\)$", Obj("TrafficAuto1").GetComponent<Renderer>().material.ToString());
		// With Car0 200 units out the traffic car is hidden and parked, and at 60 units it shows
		// and moves again.
		Play("move Car0 0 0 200", "wait 1");
		Vector3 parked = Position("Traffic1");
		Play("wait 1");
		Assert.True(!Shown("TrafficAuto1") && Position("Traffic1") == parked);
		Play("move Car0 0 0 60", "wait 1");
		Assert.True(Shown("TrafficAuto1") && Position("Traffic1") != parked);

		// After the hit the traffic car stays put. After the leave it is still parked at 0.9
		// seconds and has moved by 1.1 seconds, a pause of about one second.
		Play("hit TrafficAuto1");
		parked = Position("Traffic1");
		Play("wait 2");
		Assert.Equal(parked, Position("Traffic1"));
		Play("leave TrafficAuto1", "wait 0.9");
		Assert.Equal(parked, Position("Traffic1"));
		Play("wait 0.2");
		Assert.NotEqual(parked, Position("Traffic1"));
	}

	[Fact]
	public void TheOrbitCameraSpinsTurnsZoomsAndSpinsAgainAfterFiveSeconds() {
		Transform camera = Obj("Camera").transform;
		MouseOrbitImproved orbit = camera.GetComponent<MouseOrbitImproved>();
		float yaw = camera.eulerAngles.y;
		Play("wait 0.2");
		// A spin of 3.5 degrees in 0.2 seconds is 17.5 degrees a second.
		Assert.Equal(yaw + 3.5f, camera.eulerAngles.y, 2);

		Play("touch 100 100 10 0");
		yaw = camera.eulerAngles.y;
		Play("wait 1");
		Assert.Equal(yaw, camera.eulerAngles.y, 2);
		Play("touch 100 100 0 -100");
		Assert.Equal(80, camera.eulerAngles.x, 2);
		Play("touch 0 0 -5 0 100 0 5 0");
		// Pinch gestures set the distance to 1.5, then 1.4 for an equal gesture the other way, and
		// 0.5 for one with ten times the deltas. The camera keeps that distance from the target.
		Assert.Equal(1.5f, orbit.distance, 4);
		Play("touch 0 0 5 0 90 0 -5 0");
		Assert.Equal(1.4f, orbit.distance, 4);
		Assert.Equal(1.4f, Vector3.Distance(camera.position, orbit.target.position), 4);
		Play("touch 0 0 50 0 40 0 -50 0");
		Assert.Equal(0.5f, orbit.distance, 4);

		// The spin resumes only after five seconds without a touch: yaw is unchanged at 4.9
		// seconds and has moved by 5.1.
		Play("wait 4.9");
		Assert.Equal(yaw, camera.eulerAngles.y, 2);
		Play("wait 0.2");
		Assert.NotEqual(yaw, camera.eulerAngles.y, 2);
	}
}
