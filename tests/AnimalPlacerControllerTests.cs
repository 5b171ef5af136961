// What the controller does, one test each, through the controller in the example's scene, then the rules it rests on.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using GoogleARCore;
using GoogleARCore.Examples.Common;
using UnityEngine;
using Xunit;

// The engine's stand-in is one world: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AnimalPlacerControllerTests {
	/// <summary>
	/// xUnit builds a new instance of this class for every test, so each test starts with its own
	/// Host.
	/// </summary>
	readonly Host host = new Host();

	// Chooses the animal and taps the screen at height y; the screen's centre is on the floor, 2.4 m away.
	string Place(string animal, int y = 960) {
		// Choosing the animal must come first, because the tap is what places whichever animal was
		// chosen last; 540 is the middle of the 1080-pixel-wide screen that the screenshot test
		// checks.
		host.Run("ChangeAlphapet " + animal);
		return host.Run("touch 540 " + y);
	}

	[Fact]
	public void PlacesTheChosenAnimalOnTheTappedPlane() {
		string report = Place("BEAR");
		GameObject bear = host.Animal;
		Assert.Equal("bear(Clone)", bear.name);
		Assert.Equal(2.08f, bear.transform.position.z, 2);
		// The report counts calls to the Android side, so "x1" means the buttons were shown
		// exactly once for this placement.
		Assert.Contains("ShowButtons.ShowButtons(AnimalPlacerController) x1", report);
		Assert.Contains("turned 180;", report);
		Assert.NotNull(bear.transform.parent.GetComponent<Anchor>());

		// Sound is started before the second placement so the test can check that placing a new
		// animal stops it.
		host.Run("PlaySpeak audio_bear");
		Place("COW", 0);
		// The cow placed at y 0 leaves a single object tagged 3dobject, so a new placement
		// replaces the earlier animal.
		Assert.Equal("cow(Clone)", GameObject.FindGameObjectsWithTag("3dobject").Single().name);
		Assert.False(host.controller.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TurnsTheAnimalWithAOneFingerDrag() {
		Place("LION");
		// The bear test shows that an animal is placed turned 180; after a 40-pixel drag the lion
		// reports 160, which is 20 degrees or half a degree per pixel.
		Assert.Contains("turned 160;", host.Run("drag 40 0"));
	}

	[Fact]
	public void RemovesTheAnimal() {
		Place("DOG");
		host.Run("DeleteObject Yes");
		Assert.Null(host.Animal);
		Place("DOG");
		// Clearing the scene also hides the planes, which deleting the animal alone does not
		// report.
		Assert.Contains("animal none; planes hidden", host.Run("ClearScene Yes"));
	}

	[Fact]
	public void PlaysStopsPausesAndResumesTheAnimationWithItsSound() {
		Place("HORSE");
		// Each assertion depends on the state the previous command left, so reordering these steps
		// changes the expected time, speed and director values.
		Assert.Contains("speed 400 enabled True; director Paused", host.Run("StopAnimationAndAudio"));
		host.Run("PlaySpeak audio_horse");
		Assert.Contains("time 0.03 speed 1 enabled True; director Playing; planes shown; audio audio_horse stopped", host.Run("PlayAnimationAndAudio"));
		Assert.Contains("time 0.03 speed 1 enabled False; director Paused", host.Run("PauseAnimation"));
		Assert.Contains("time 0.07 speed 1 enabled True; director Playing", host.Run("ResumeAnimation"));
		Assert.Contains("enabled False; director Paused", host.Run("PauseTheAnimation"));
		Assert.Contains("enabled True; director Playing", host.Run("ResumeTheAnimation"));
		Assert.Contains("speed 200 enabled True", host.Run("StopAnimation"));
		Assert.Contains("time 0.03 speed 1 enabled True", host.Run("StartAnimation"));
	}

	[Fact]
	public void TellsTheAndroidSideEachFrameWhetherTheAnimationPlays() {
		// The report is sent while the clip runs; after 40 frames it says Stopped, and both
		// queries flip from true to false together.
		Assert.Contains("ShowButtons.ResumeAnimation(Playing) x1", Place("OWL"));
		Assert.True(host.controller.AnimatorIsPlaying());
		Assert.True(host.controller.CheckIfAnimatorFinished());
		Assert.Contains("ShowButtons.ResumeAnimation(Stopped)", host.Run("frame 40"));
		Assert.False(host.controller.AnimatorIsPlaying());
		Assert.False(host.controller.CheckIfAnimatorFinished());
	}

	[Fact]
	public void SpeaksTheAnimalStoppingItsRunningAnimation() {
		Place("TIGER");
		host.Run("PlayAnimationAndAudio");
		// Speaking while the animation runs puts the animation back into the same stopped state as
		// StopAnimationAndAudio, with speed 400 and the director Paused.
		Assert.Contains("speed 400 enabled True; director Paused; planes shown; audio audio_tiger playing", host.Run("PlaySpeak audio_tiger"));
		Assert.Contains("audio audio_tiger stopped", host.Run("StopPlayAudio Yes"));
	}

	[Fact]
	public void SavesAScreenshotToTheGallery() {
		// A random temporary folder keeps runs apart, and it is deleted at the end; the image is
		// written under its KidsAR subfolder.
		NativeGallery.galleryFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string report = host.Run("SaveImage shot.png");
		string file = Path.Combine(NativeGallery.galleryFolder, "KidsAR", "shot.png");
		Assert.Contains("saved: " + file, report);
		Assert.Contains("planes shown", report);
		byte[] png = File.ReadAllBytes(file);
		// Under the PNG standard the file starts with this signature, and the IHDR chunk stores
		// the width at byte 16 and the height at byte 20 as big-endian integers.
		Assert.Equal("\x89PNG", new string(png.Take(4).Select(b => (char)b).ToArray()));
		Assert.Equal(1080, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
		Assert.Equal(1920, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
		Directory.Delete(NativeGallery.galleryFolder, true);
	}

	[Fact]
	public void ShowsOrHidesThePlaneVisualisers() {
		// The scene is expected to hold exactly one plane, which Single enforces.
		GameObject plane = GameObject.FindGameObjectsWithTag("plane").Single();
		host.Run("DisablePlane Yes");
		Assert.False(plane.GetComponent<Renderer>().enabled);
		Assert.False(plane.GetComponent<DetectedPlaneVisualizer>().enabled);
		host.Run("DisablePlane No");
		Assert.True(plane.GetComponent<Renderer>().enabled);
		Assert.True(plane.GetComponent<DetectedPlaneVisualizer>().enabled);
	}

	[Fact]
	public void GoesToAnotherLearningScene() {
		Assert.Contains("scene loaded: AlphapetScene", host.Run("ChangeTheScene LEARN ALPHABETS"));
		Assert.Contains("scene loaded: FruitScene", host.Run("ChangeTheScene KNOW ABOUT FRUITS & VEGETABLES"));
		Assert.Contains("scene loaded: AnimalScene", host.Run("ChangeTheScene KNOW ABOUT ANIMALS"));
	}

	[Fact]
	public void QuitsWhenAskedOrOnTheBackKey() {
		host.Run("QuiteTheApplication Yes");
		Assert.True(Application.hasQuit);
		// A second Host is used for the back key.
		new Host().Run("back");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void FollowsTheARSession() {
		Assert.EndsWith("sleep timeout 15", host.Run("status LostTracking"));
		Assert.EndsWith("sleep timeout -1", host.Run("status Tracking"));
		Assert.Contains("Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, Camera permission is needed to run this application., 0) x1",
			host.Run("status ErrorPermissionNotGranted"));
		// Quitting is delayed after a permission error: the app still runs after 13 frames and has
		// quit after 3 more.
		host.Run("frame 13");
		Assert.False(Application.hasQuit);
		host.Run("frame 3");
		Assert.True(Application.hasQuit);
		Assert.Contains("ARCore encountered a problem connecting.  Please start the app again.", new Host().Run("status FatalError"));
	}

	[Fact]
	public void ShowsTheZoomToast() {
		Assert.Contains("android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, Zoom, 0) x1", host.Run("ZoomTheObject"));
	}

	// The alligator's scale is 0.03, widened by 1.5 for each band further away.
	[Theory]
	[InlineData(null, 960, 0.10125f)]
	[InlineData(null, 0, 0.0675f)]
	[InlineData("plane 0 0.8 0.5 1 1", 960, 0.045f)]
	[InlineData("plane 0 1.05 0.5 1 1", 960, 0.03f)]
	public void SizesTheAnimalByTheHitDistance(string nearerPlane, int y, float scale) {
		// The expected scales are worked from 0.03: 0.03 × 1.5³ = 0.10125 for the centre tap, 0.03
		// × 1.5² = 0.0675 at y 0, 0.045 for a nearer plane at 0.8, and 0.03 unchanged for one at
		// 1.05.
		if (nearerPlane != null) {
			host.Run(nearerPlane);
		}
		Place("ALLIGATOR", y);
		Assert.Equal(scale, host.Animal.transform.localScale.x, 5);
	}

	[Fact]
	public void TapsOffThePlanesOnTheBackOfOneOrOnTheAnimalPlaceNothing() {
		// A tap at y 1900 hits no plane, so nothing is placed.
		Place("ZEBRA", 1900);
		Assert.Null(host.Animal);

		// The plane is rotated 180 degrees about x, so the tap lands on its back and is refused.
		Session.planes.Add(new DetectedPlane {
			CenterPose = new Pose(new Vector3(0, 0.5f, 2), Quaternion.Euler(180, 0, 0)), ExtentX = 4, ExtentZ = 4, TrackingState = TrackingState.Tracking });
		Assert.Contains("log: Hit at back of the current DetectedPlane", Place("ZEBRA"));
		Assert.Null(host.Animal);

		// Index 1 is the plane added just above, so the original floor stays at index 0.
		Session.planes.RemoveAt(1);
		Place("ZEBRA");
		GameObject zebra = host.Animal;
		// A second tap lands on the zebra itself: it is logged and no buttons are shown, and the
		// same object stays in place.
		string report = host.Run("touch 540 960");
		Assert.Contains("log: Touched 3dobject", report);
		Assert.DoesNotContain("ShowButtons(", report);
		Assert.Same(zebra, host.Animal);
	}

	[Fact]
	public void TheUrchinHasItsOwnButtonsNoAnimationReportAndKeepsItsAnimationWhenSpoken() {
		string report = Place("URCHIN");
		Assert.Contains("ShowButtons.ShowButtons(URCHIN) x1", report);
		Assert.DoesNotContain("ResumeAnimation", report);
		// Unlike the tiger, speaking the urchin leaves its speed at 1 instead of setting it to
		// 400.
		Assert.Contains("speed 1 enabled True; director Paused; planes shown; audio audio_urchin playing", host.Run("PlaySpeak audio_urchin"));
	}

	[Fact]
	public void AnswersOtherThanYesKeepTheAnimalAndTheApp() {
		Place("WOLF");
		host.Run("DeleteObject No");
		host.Run("ClearScene No");
		host.Run("QuiteTheApplication No");
		Assert.Equal("wolf(Clone)", host.Animal.name);
		// The frame command reports the state after the No answers: the planes are still shown.
		Assert.Contains("planes shown", host.Run("frame"));
		Assert.False(Application.hasQuit);
	}
}
