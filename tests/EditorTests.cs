/*
 * Tests that drive the Save_Worm editor in the worm3, penguin8 and robo8 levels the way a user
 * would: clicks, drags, key presses and timed waits go through Host and Play. The tests then check
 * the editor's fields, PlayerPrefs keys, the loaded level and snapshots of the figure. Open resets
 * the engine, stores sceneNo, loads the level chosen by Level and returns the level's Save_Worm.
 * Pose flattens the figure into a float array, and Same or Differs compares two such arrays value
 * by value. Every test ends with Play.NoErrors, so any logged error fails it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RootMotion.FinalIK;
using Xunit;

// Jobs 15 to 31: the editor (Save_Worm) in worm3, penguin8 and robo8, driven as a user drives it.
public class EditorTests
{
	// Runs a check in every frame's Update, after the game's own behaviours.
	class Probe : MonoBehaviour
	{
		/// <summary>
		/// Watch sets this right after AddComponent, and Update calls it with no null check, so it
		/// must be set before the probe's first frame.
		/// </summary>
		public Action each;
		void Update() { each(); }
	}

	/// <summary>
	/// Nothing here removes a probe, and each call adds another one.
	/// </summary>
	static void Watch(Action each) { new GameObject("probe").AddComponent<Probe>().each = each; }

	/// <summary>
	/// Scene numbers 1, 5 and 9 give worm3; 4, 8 and 12 give penguin8; any other number gives
	/// robo8. For example, Job20's saved slot 10 maps to robo8.
	/// </summary>
	static string Level(int sceneNo) { return new[] { 1, 5, 9 }.Contains(sceneNo) ? "worm3" : new[] { 4, 8, 12 }.Contains(sceneNo) ? "penguin8" : "robo8"; }

	static Save_Worm Open(int sceneNo, bool tutorial = false)
	{
		// Reset has to write sceneNo before the load so the level reads it while starting.
		Play.Reset(sceneNo, tutorial);
		Play.Load(Level(sceneNo));
		return Play.Get<Save_Worm>("save");
	}

	// A button press, then long enough for its pressed look to end.
	static void Press(string texture) { Play.Click(texture); Host.Wait(0.15f); }

	/// <summary>
	/// Host.Drag must return null, otherwise the assertion fails and reports the value it returned.
	/// </summary>
	static void Drag(string handle, float dx, float dy) { Assert.Null(Host.Drag(handle, dx, dy)); Host.Wait(0.1f); }

	// A handle for each character: the worm's and penguin's spine, the robot's left hand.
	static string Handle(Save_Worm e) { return e.isRobo ? "Lft_Hand_IK" : "Spine_IK"; }

	// The figure's pose: where every part is, how every Rotatable joint, the hip and the turntable
	// are turned (the robot's pelvis too).
	static float[] Pose()
	{
		// Values are appended in the order All walks the hierarchy, so two poses line up index by
		// index only while the hierarchy is unchanged.
		var p = new List<float>();
		GameObject fig = GameObject.FindWithTag("Player");
		Action<Vector3> add = v => p.AddRange(new[] { v.x, v.y, v.z });
		foreach (Transform t in All(fig.transform))
		{
			add(t.position);
			// Two axes are recorded instead of a quaternion because right and up together fix a
			// rotation, and they avoid q and -q comparing as different. Hip_Joint is included by
			// name even when it has no Rotatable tag.
			if (t.gameObject.tag == "Rotatable" || t.name == "Hip_Joint") { add(t.rotation * Vector3.right); add(t.rotation * Vector3.up); }
		}
		BipedIK b = fig.GetComponent<BipedIK>();
		// Only the robot has BipedIK, so only its array carries three extra values for the pelvis
		// constraint.
		if (b != null) add(b.solvers.pelvis.rotationConstraint.rotation * Vector3.right);
		add(GameObject.Find("GOD_Control").transform.rotation * Vector3.right);
		return p.ToArray();
	}

	static void Same(float[] a, float[] b)
	{
		// Lengths are checked first so that indexing b cannot run past its end.
		Assert.Equal(a.Length, b.Length);
		// The tolerance is absolute, at 0.001 per component, whatever the size of the value.
		for (int i = 0; i < a.Length; i++) Assert.True(Math.Abs(a[i] - b[i]) < 1e-3f, "value " + i + ": " + a[i] + " and " + b[i]);
	}

	// A turntable drag turns the hip it holds (the robot's Hip_IK) by 0.9 degrees a pixel.
	static void Turn(Save_Worm e, float dx)
	{
		// On the robot the turntable turns Hip_IK rather than Hip_Joint.
		Transform hip = GameObject.Find(e.isRobo ? "Hip_IK" : "Hip_Joint").transform;
		float yaw = hip.eulerAngles.y;
		Drag("GOD_Collider", dx, 0);
		// C# % keeps the sign, so adding 360 and taking the remainder again wraps the result into
		// [0, 360). For example, yaw 0 and dx 100 gives (0 - 90) % 360 = -90, then 270. The angles
		// are compared to one decimal place.
		Assert.Equal(((yaw - 0.9f * dx) % 360 + 360) % 360, hip.eulerAngles.y, 1);
	}

	/// <summary>
	/// The length test short-circuits, so the indexed lookup into b is reached only when both
	/// arrays are the same length.
	/// </summary>
	static bool Differs(float[] a, float[] b) { return a.Length != b.Length || a.Where((v, i) => Math.Abs(v - b[i]) > 1e-3f).Any(); }

	static string Label() { return GameObject.FindGameObjectWithTag("slotNo").GetComponent<TextMesh>().text; }

	// A new animation with frames posed apart, standing on its last frame; the poses in order.
	static List<float[]> Frames(Save_Worm e, int count)
	{
		var poses = new List<float[]>();
		for (int f = 1; f <= count; f++)
		{
			// Next keeps the pose, so each drag starts from the frame before. Offsets of 40, 80,
			// 120 pixels and so on keep every frame's pose distinct.
			Drag(Handle(e), 40 * f, -30);
			poses.Add(Pose());
			// Next is skipped after the last frame, so the editor stays on frame count and saveNo
			// equals count.
			if (f < count) Press("next_off_retina");
		}
		return poses;
	}

	[Fact]
	public void Job15_HandleFollowsThePointerAndTurntableTurnsTheHip()
	{
		Save_Worm e = Open(1);
		Transform spine = GameObject.Find("Spine_IK").transform;
		Renderer plane = GameObject.Find("SpinePlane").renderer;
		Material dotted = plane.material;
		Vector3 from = spine.position;
		bool glowed = false;
		// The check runs every frame during the drag, so a glow material seen on any single frame
		// sets glowed.
		Watch(() => glowed |= plane.material.name == "glow");
		Drag("Spine_IK", 108, -54);
		Assert.True(glowed);
		// After release, the plane must hold the very same material instance it started with.
		Assert.Same(dotted, plane.material);
		// Each 108 pixels moves the handle one world unit, and screen y is inverted: 108 and -54
		// pixels give (1, 0.5, 0).
		Assert.Equal(from + new Vector3(1, 0.5f, 0), spine.position);

		GameObject god = GameObject.Find("GOD_Control");
		// Halo has no public type in UnityEngine, so it is fetched by name and used as a
		// Behaviour.
		Behaviour halo = (Behaviour)god.GetComponent("Halo");
		bool lit = false;
		Watch(() => lit |= halo.enabled);
		Turn(e, 100);
		Assert.True(lit);
		Assert.False(halo.enabled);
		// The turntable and the hip must end on the same yaw, to two decimal places.
		Assert.Equal(god.transform.eulerAngles.y, GameObject.Find("Hip_Joint").transform.eulerAngles.y, 2);
		Play.NoErrors();
	}

	[Fact]
	public void Job16_NextKeepsThePoseAndAddsAFrameUpToTheLimit()
	{
		Save_Worm e = Open(1);
		Drag("Spine_IK", 60, -40);
		float[] pose = Pose();
		// Pressing Next adds frame 2, shows its label and a Shadow2 object, and leaves the
		// figure's pose exactly as it was.
		Press("next_off_retina");
		Assert.Equal(2, e.saveNo);
		Assert.Equal(2, e.currentSlot);
		Assert.Equal("2", Label());
		Assert.NotNull(GameObject.Find("Shadow2"));
		Same(pose, Pose());

		// The loop relies on each click at this point raising saveNo, and it steps one frame
		// between clicks.
		while (e.saveNo < 100) { Host.Click(1795, 993); Host.Frame(); }
		Assert.Equal(100, e.currentSlot);
		Host.Wait(0.2f);
		// At 100 frames, Next shows the limit warning and changes neither count. The warning
		// disappears within 1.4 seconds.
		Press("next_off_retina");
		GameObject warn = GameObject.Find("warn");
		Assert.Equal("Frame_Limit_Reached(Clone)", warn.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(100, e.saveNo);
		Assert.Equal(100, e.currentSlot);
		Host.Wait(1.4f);
		Assert.Null(GameObject.Find("warn"));
		Play.NoErrors();
	}

	// load and SaveToTimeline for each character: a pose left on Previous comes back on Next.
	[Theory]
	[InlineData(1)]
	[InlineData(4)]
	[InlineData(2)]
	public void Job17_PreviousLoadsTheEarlierPoseBack(int sceneNo)
	{
		Save_Worm e = Open(sceneNo);
		List<float[]> poses = Frames(e, 2);
		// The turn on frame 2 is never saved explicitly, so Previous must save it before loading
		// frame 1, and Next then brings it back.
		Turn(e, 120);
		float[] turned = Pose();
		Press("prev_off_retina");
		Assert.Equal(1, e.currentSlot);
		Same(poses[0], Pose());
		// On frame 1, Previous keeps both the slot and the pose.
		Press("prev_off_retina");
		Assert.Equal(1, e.currentSlot);
		Same(poses[0], Pose());
		Press("next_off_retina");
		Assert.Equal(2, e.currentSlot);
		Same(turned, Pose());
		Press("prev_off_retina");
		// An edit made on frame 1 must survive a Next followed by a Previous.
		Drag(Handle(e), -70, 20);
		float[] changed = Pose();
		Press("next_off_retina");
		Press("prev_off_retina");
		Same(changed, Pose());
		Play.NoErrors();
	}

	[Fact]
	public void Job18_PlayCyclesEveryFrameUntilAButtonStopsIt()
	{
		Save_Worm e = Open(1);
		// With only one frame, Play does not start.
		Press("play_off_retina");
		Assert.False(e.play);
		Frames(e, 3);
		var seen = new List<int>();
		Watch(() => { if (e.play) seen.Add(e.currentSlot); });
		Press("play_off_retina");
		Host.Wait(1);
		Assert.True(e.play);
		Assert.Equal(new[] { 1, 2, 3 }, seen.Distinct().OrderBy(s => s));
		// Slot 1 must be seen in at least six probe frames during the second of playback.
		Assert.True(seen.Count(s => s == 1) >= 2 * 3);
		foreach (string button in new[] { "next_off_retina", "play_on_retina", "prev_off_retina", "save_off_retina", "home_off_retina" })
		{
			// Playback is restarted, and given 0.3 seconds, whenever the previous button stopped
			// it.
			if (!e.play) { Press("play_off_retina"); Host.Wait(0.3f); }
			Press(button);
			Assert.False(e.play, button);
			int slot = e.currentSlot;
			Host.Wait(0.3f);
			// The slot holding still for 0.3 seconds shows that playback really stopped.
			Assert.Equal(slot, e.currentSlot);
		}
		// Buttons pressed while playing only stop playback: Next added no frame, home left the
		// level loaded and save wrote no saveNo9.
		Assert.Equal(3, e.saveNo);
		Assert.Equal("worm3", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("saveNo9"));
		Play.NoErrors();
	}

	static void WaitSave() { Host.Wait(3); }

	[Fact]
	public void Job19_SaveStoresThumbnailAndFramesAndHoldsTheButtons()
	{
		Save_Worm e = Open(1);
		Frames(e, 2);
		Play.Click("save_off_retina");
		Host.Frame();
		// One frame after save, a white texture is on screen.
		Assert.True(Play.Shows("white", "texture"));
		Host.Wait(0.2f);
		// While the save is running, clicking the point Job16 uses to add frames must leave saveNo
		// at 2.
		Host.Click(1795, 993);
		Host.Frame();
		Assert.Equal(2, e.saveNo);
		WaitSave();
		// For the worm's slot 9, key "9" holds a base64 image, and each per-frame key is a prefix,
		// then the frame, then the slot, for example "p19" or "tr29".
		byte[] png = Convert.FromBase64String(PlayerPrefs.GetString("9"));
		Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png.Take(4));
		Assert.Equal(2, PlayerPrefs.GetInt("saveNo9"));
		foreach (string key in new[] { "p", "ir", "r", "tp", "tr" })
			for (int f = 1; f <= 2; f++) Assert.True(PlayerPrefs.HasKey(key + f + "9"), key + f);
		// Once the save is over, Next adds frames again.
		Press("next_off_retina");
		Assert.Equal(3, e.saveNo);
		Play.NoErrors();
	}

	// The menu's saved tiles: column 3 of rows worm, penguin, robot.
	static void ClickSavedTile(int sceneNo)
	{
		int row = Level(sceneNo) == "worm3" ? 0 : Level(sceneNo) == "penguin8" ? 1 : 2;
		// The click lands at the listed row y plus 151, and at x plus 151.
		Host.Click(1364.832f + 151, new[] { 18.36f, 385.56f, 752.76f }[row] + 151);
		Host.Wait(0.5f);
	}

	static List<float[]> Walk(Save_Worm e)
	{
		// The caller must start on frame 1: the first pose is read as is, then Next loads each
		// later saved frame up to saveNo.
		var poses = new List<float[]> { Pose() };
		for (int f = 2; f <= e.saveNo; f++)
		{
			Press("next_off_retina");
			poses.Add(Pose());
			// Frame 2 has neighbours on both sides, so both onion skins must exist there.
			if (f == 2) Assert.True(GameObject.Find("Shadow2") && GameObject.Find("Shadow4"), "onion skins of frames 1 and 3");
		}
		return poses;
	}

	// PreLoad, SaveToTimeline and load for each character: the example saved and reopened, the
	// robot's low neck in its second frame included.
	[Theory]
	[InlineData(5, 9)]
	[InlineData(8, 12)]
	[InlineData(6, 10)]
	public void Job20_SavedAnimationReopensFromTheMenu(int example, int saved)
	{
		Save_Worm e = Open(example);
		PlayerPrefsX.SetBool("penguinPurchased", true);
		PlayerPrefsX.SetBool("roboPurchased", true);
		Drag(Handle(e), 50, 50);
		Drag("GOD_Collider", 60, 0);
		// The two edits change frame 1, and Walk then records all three example frames before the
		// save.
		List<float[]> poses = Walk(e);
		Press("save_off_retina");
		WaitSave();
		Assert.Equal(3, PlayerPrefs.GetInt("saveNo" + saved));
		Assert.True(PlayerPrefs.HasKey(saved.ToString()));
		Press("home_off_retina");
		Host.Wait(0.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		ClickSavedTile(saved);
		Assert.Equal(Level(saved), Application.loadedLevelName);
		// Loading a level replaces its objects, so the editor is fetched again.
		e = Play.Get<Save_Worm>("save");
		Assert.Equal(3, e.saveNo);
		List<float[]> back = Walk(e);
		for (int f = 0; f < 3; f++) Same(poses[f], back[f]);
		Press("prev_off_retina");
		Same(poses[1], Pose());
		if (e.isRobo) Assert.Equal(-0.1434578f, GameObject.Find("Neck_Joint_1").transform.localPosition.y, 5);
		Play.NoErrors();
	}

	[Theory]
	[InlineData(5)]
	[InlineData(8)]
	[InlineData(6)]
	public void Job21_ExampleOpensWithTheCloneHoldersFrames(int sceneNo)
	{
		Play.Reset(sceneNo);
		// Host.Load skips Play.Load's half-second wait, so the holder's children are read before
		// the editor's opening waits have run.
		Host.Load(Level(sceneNo));
		Transform holder = GameObject.FindWithTag("clone").transform;
		var copies = Enumerable.Range(1, 3).Select(f => Keys(holder.FindChild(f.ToString()))).ToList();
		Host.Wait(0.5f);
		Save_Worm e = Play.Get<Save_Worm>("save");
		Assert.Equal(3, e.saveNo);
		Assert.Equal(1, e.currentSlot);
		Transform figure = GameObject.FindWithTag("Player").transform;
		for (int f = 1; f <= 3; f++)
		{
			if (f > 1) Press("next_off_retina");
			// Keys uses local values for joints, so a holder copy and the figure match even though
			// they sit in different parent hierarchies.
			Same(copies[f - 1], Keys(figure));
			if (f == 2) Assert.True(GameObject.Find("Shadow2") && GameObject.Find("Shadow4"), "onion skins of frames 1 and 3");
		}
		Play.NoErrors();
	}

	// reset for each character: the tick clears to one frame from the start pose.
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void Job22_DeleteConfirmedClearsToOneFrame(int sceneNo)
	{
		Save_Worm e = Open(sceneNo);
		float[] start = Pose();
		Frames(e, 3);
		// Stepping back to frame 2 ensures onion skins exist to be checked once the clear is done.
		Press("prev_off_retina");
		GameObject[] skins = GameObject.FindGameObjectsWithTag("Shadow");
		Assert.NotEmpty(skins);
		Press("delete_off");
		Assert.NotNull(GameObject.Find("Reset"));
		// A second press of the button closes the dialog and keeps all three frames.
		Press("delete_off");
		Assert.Null(GameObject.Find("Reset"));
		Assert.Equal(3, e.saveNo);
		Press("delete_off");
		// Only the tick confirms the clear, and Host.Tap must return null.
		Assert.Null(Host.Tap("tick"));
		Assert.Null(GameObject.Find("Reset"));
		Assert.Equal(1, e.saveNo);
		Assert.Equal(1, e.currentSlot);
		// Unity's overloaded == makes destroyed objects equal null, so every onion skin must be
		// gone.
		Assert.All(skins, s => Assert.True(s == null));
		Same(start, Pose());
		Play.NoErrors();
	}

	[Fact]
	public void Job23_ResetPoseConfirmedLoadsTheStartPose()
	{
		Save_Worm e = Open(1);
		float[] start = Pose();
		Frames(e, 2);
		Drag("GOD_Collider", 90, 0);
		Press("reset_off_retina");
		Assert.NotNull(GameObject.Find("ResetPose"));
		Press("reset_off_retina");
		Assert.Null(GameObject.Find("ResetPose"));
		// Cancelling the dialog leaves the turned pose in place.
		Assert.True(Differs(start, Pose()));
		Press("reset_off_retina");
		Assert.Null(Host.Tap("tick"));
		Assert.Null(GameObject.Find("ResetPose"));
		Same(start, Pose());
		// Resetting the pose keeps the frame count.
		Assert.Equal(2, e.saveNo);
		Play.NoErrors();
	}

	[Fact]
	public void Job24_HomeAndEscapeGoToTheMenuEscapeAfterTheSave()
	{
		Open(1);
		Press("home_off_retina");
		Assert.Equal("Menu", Application.loadedLevelName);
		Open(4);
		Host.Key("Escape");
		Host.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		Open(1);
		Play.Click("save_off_retina");
		// Escape pressed during a save still leaves the level after one second and moves to the
		// menu only once the save has stored its one frame.
		Host.Key("Escape");
		Host.Wait(1);
		Assert.Equal("worm3", Application.loadedLevelName);
		Host.Wait(2);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(PlayerPrefs.HasKey("9"));
		Assert.Equal(1, PlayerPrefs.GetInt("saveNo9"));
		Play.NoErrors();
	}

	[Fact]
	public void Job25_HelpShowsTheTutorialPictureAndTheLabels()
	{
		Open(1);
		Press("tutorial_off");
		Assert.NotNull(GameObject.Find("tutorial"));
		Press("tutorial_off");
		Assert.Null(GameObject.Find("tutorial"));
		Press("BPtutorial_off");
		Assert.NotNull(GameObject.Find("BPlabel_Next"));
		Press("BPtutorial_off");
		Assert.Null(GameObject.Find("BPlabel_Next"));
		Play.NoErrors();
	}

	[Fact]
	public void Job26_VideoButtonStartsAndStopsTheVideo()
	{
		Open(1);
		Press("video_off");
		VideoPlayer video = Play.Get<VideoPlayer>("video");
		// After the press, the player reports that it is playing, and 0.2 seconds later shows its
		// first frame texture.
		Assert.True(video.play);
		Host.Wait(0.2f);
		Assert.Equal("video_frame_1", video.renderer.material.mainTexture.name);
		Press("video_off");
		Assert.Null(GameObject.Find("video"));
		// The component reference is kept, so its flag can still be read after its GameObject is
		// gone.
		Assert.False(video.play);
		Play.NoErrors();
	}

	[Fact]
	public void Job27_RecordAndSharePlaysOnceRecordingThenShowsTheRecording()
	{
		Save_Worm e = Open(1);
		Press("ever_off");
		Host.Wait(1);
		// With one frame, record and share logs no Everyplay call.
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Everyplay"));
		Frames(e, 3);
		var seen = new List<int>();
		Watch(() => { if (e.play) seen.Add(e.currentSlot); });
		Press("ever_off");
		Host.Wait(1.5f);
		// Runs of repeated slots are collapsed and anything before the first 1 is dropped, so [3,
		// 1, 1, 2, 3] becomes [1, 2, 3]. This means exactly one pass through the frames.
		Assert.Equal(new[] { 1, 2, 3 }, seen.Where((s, i) => i == 0 || s != seen[i - 1]).SkipWhile(s => s != 1));
		Assert.False(e.play);
		Assert.Contains("Everyplay.SetMetadata frames=3", Host.Log);
		// Showing the recording must be the last Everyplay call logged.
		Assert.Equal("Everyplay.PlayLastRecording", Host.Log.Last(l => l.StartsWith("Everyplay")));
		Play.NoErrors();
	}

	[Fact]
	public void Job28_FirstRunTutorialShowsTheWayAndSkipEndsIt()
	{
		Play.Reset(1, tutorial: true);
		PlayerPrefs.SetInt("tc", 4);
		Play.Load("worm3");
		Save_Worm e = Play.Get<Save_Worm>("save");
		// A tc value of 4 makes the level run the tutorial, and loading raises tc to 5 at once.
		Assert.Equal(5, PlayerPrefs.GetInt("tc"));
		Assert.True(Play.Shows("skip"));
		Assert.False(Play.Shows("home_off_retina"));
		int most = 0; bool played = false;
		// The highest frame count reached and whether playback ever ran are recorded across the
		// whole 50-second run.
		Watch(() => { most = Math.Max(most, e.saveNo); played |= e.play; });
		Host.Wait(50);
		Assert.Equal(4, most);
		Assert.True(played);
		// Once the tutorial has run, the editor is back to one frame, with skip hidden and home
		// shown.
		Assert.Equal(1, e.saveNo);
		Assert.False(Play.Shows("skip"));
		Assert.True(Play.Shows("home_off_retina"));
		Assert.Null(GameObject.Find("tutLabels"));

		Play.Reset(1, tutorial: true);
		PlayerPrefs.SetInt("tc", 5);
		Play.Load("worm3");
		// With tc already at 5, the tutorial does not start.
		Assert.False(Play.Shows("skip"));
		Assert.Equal(5, PlayerPrefs.GetInt("tc"));

		// Here tc is left unset, and pressing skip midway writes 1 to it.
		Play.Reset(1, tutorial: true);
		Play.Load("worm3");
		e = Play.Get<Save_Worm>("save");
		Host.Wait(8);
		Play.Click("skip");
		Host.Wait(0.2f);
		Assert.Equal(1, PlayerPrefs.GetInt("tc"));
		Assert.Equal(1, e.saveNo);
		Assert.Null(GameObject.Find("hand"));
		Assert.Null(GameObject.Find("tutLabels"));
		Assert.True(Play.Shows("home_off_retina"));
		Play.NoErrors();
	}

	[Fact]
	public void Job29_StoreButtonsOpenTheStoreUnlessBoughtOrAnimated()
	{
		Open(1);
		Press("PIAP_off");
		Assert.Equal("Penguin", GameObject.FindGameObjectWithTag("IAP").GetComponent<SpriteRenderer>().sprite.name);
		Assert.StartsWith("P", GameObject.FindGameObjectWithTag("IAPClone").name);
		Press("RIAP_off");
		// Pressing a store button while a store is open closes it, and the second press opens the
		// robot store.
		Assert.Null(GameObject.FindGameObjectWithTag("IAP"));
		Press("RIAP_off");
		Assert.Equal("Robot", GameObject.FindGameObjectWithTag("IAP").GetComponent<SpriteRenderer>().sprite.name);
		Assert.StartsWith("R", GameObject.FindGameObjectWithTag("IAPClone").name);

		Open(4);
		// In penguin8 the desaturated penguin button opens nothing, while the robot button still
		// opens a store.
		Press("PIAP_desat");
		Assert.Null(GameObject.FindGameObjectWithTag("IAP"));
		Press("RIAP_off");
		Assert.NotNull(GameObject.FindGameObjectWithTag("IAP"));

		Play.Reset(2);
		PlayerPrefsX.SetBool("penguinPurchased", true);
		Play.Load("robo8");
		// With the penguin marked as bought, neither desaturated button opens a store in robo8.
		foreach (string button in new[] { "PIAP_desat", "RIAP_desat" })
		{
			Press(button);
			Assert.Null(GameObject.FindGameObjectWithTag("IAP"));
		}
		Play.NoErrors();
	}

	[Fact]
	public void Job30_FrameDialJumpsToTheFrameAndLoadsIt()
	{
		Save_Worm e = Open(5);
		List<float[]> poses = Walk(e);
		// Walk has left the editor on frame 3. The dial methods are called directly, and a frame
		// is stepped so that each load takes effect.
		e.PrevframeDial(1);
		Host.Frame();
		Assert.Equal(1, e.currentSlot);
		Same(poses[0], Pose());
		e.NextFrameDial(3, 0);
		Host.Frame();
		Assert.Equal(3, e.currentSlot);
		Same(poses[2], Pose());
		e.PrevframeDial(2);
		Host.Frame();
		Same(poses[1], Pose());
		Assert.Equal("2", Label());
		Play.NoErrors();
	}

	[Fact]
	public void Job31_EditorGateStartsRecordAndShare()
	{
		Save_Worm e = Open(1);
		Frames(e, 2);
		GameObject prompt = MenuTests.Gate(e.closePG, e.genPG, 2);
		// callNo is set before swiping. A swipe of 400 leaves the prompt open, and 450 closes it
		// and starts record and share with two frames.
		e.callNo = 1;
		MenuTests.Swipe(2, 400);
		Assert.True(prompt.activeSelf);
		MenuTests.Swipe(2, 450);
		Assert.False(prompt.activeSelf);
		Host.Wait(1.5f);
		Assert.Contains("Everyplay.SetMetadata frames=2", Host.Log);
		Assert.Contains("Everyplay.PlayLastRecording", Host.Log);
		Play.NoErrors();
	}

	// What an example frame fixes: the Rotatable joints and the handles that pose the figure (the
	// robot's bones hang on its solver, which the stand-in does not run).
	static float[] Keys(Transform root)
	{
		var p = new List<float>();
		Action<Vector3> add = v => p.AddRange(new[] { v.x, v.y, v.z });
		var handles = new[] { "Hip_Joint", "Spine_IK", "Hip_IK", "Neck_IK", "Lft_Foot_IK", "Lft_Hand_IK", "Rght_Foot_IK", "Rght_Hand_IK" };
		bool robo = root.GetComponent<BipedIK>() != null;
		foreach (Transform t in All(root))
		{
			// Joints are compared in local space as a position and two axes.
			if (t.gameObject.tag == "Rotatable") { add(t.localPosition); add(t.localRotation * Vector3.right); add(t.localRotation * Vector3.up); }
			// A robot root skips Hip_Joint.
			if (handles.Contains(t.name) && !(robo && t.name == "Hip_Joint")) add(t.position);
		}
		return p.ToArray();
	}

	static IEnumerable<Transform> All(Transform t)
	{
		// Depth-first preorder with the root first gives a stable order, which Pose and Keys
		// depend on when arrays are compared by index.
		yield return t;
		foreach (Transform c in t) foreach (Transform d in All(c)) yield return d;
	}
}
