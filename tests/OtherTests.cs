/*
 * Opens each scene through Play and drives it with clicks at rects that Play.Find reads from the
 * host's last drawn frame, then checks transforms, preferences, log lines and editor fields. Old
 * sets sceneNo before loading SaveOld, so each test picks which saved or example frames the editor
 * starts with. The frame editors are worked through their next, previous, play, reset, save and
 * home buttons, and a prev followed by next is always separated by a 0.2 second wait.
 */
using System.Linq;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

// The shadow in worm3, and the scripts no scene of the game loads (Timeline, SaveOld, SaveOld1,
// test), each in the scene named after it: clicks at the rects they draw.
public class OtherTests
{
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	/// <summary>
	/// Clicks 10 pixels inside the rect's top-left corner, so it works for any button size;
	/// Play.Find throws if the texture was not drawn.
	/// </summary>
	static void ClickIn(string texture) { Rect r = Play.Find(texture); Host.Click(r.x + 10, r.y + 10); }

	static SaveOld Old(int sceneNo)
	{
		Play.Open("SaveOld", sceneNo);
		return Play.Get<SaveOld>("SaveOld");
	}

	[Fact]
	public void Job32_ShadowFollowsThePivotsXAsTheHipMoves()
	{
		Play.Open("worm3", 1);
		Transform shadow = GameObject.Find("Shadow").transform, pivot = GameObject.Find("shadowPivot").transform;
		Vector3 before = shadow.position, pivotBefore = pivot.position;
		Assert.Null(Host.Drag("Hip_Joint", 300, 0));
		Assert.NotEqual(pivotBefore.x, pivot.position.x);
		// Dragging the hip 300 pixels must move the pivot, and the shadow then takes only the
		// pivot's x while its y and z stay as they were.
		Assert.Equal(new Vector3(pivot.position.x, before.y, before.z), shadow.position);
		Play.NoErrors();
	}

	[Fact]
	public void Job33_TimelineOnlyTheFirstButtonLogs()
	{
		Play.Open("Timeline");
		// (180, 340) lies outside the first button and must log nothing, while (60, 380) lies
		// inside it and logs BP.
		Host.Click(10 + 170, 330 + 10);
		Assert.DoesNotContain("BP", Host.Log);
		Host.Click(10 + 50, 330 + 50);
		Assert.Contains("BP", Host.Log);
		Play.NoErrors();
	}

	[Fact]
	public void Job34_OldEditorNextPreviousPlayResetSaveHome()
	{
		SaveOld old = Old(1);
		Transform hip = GameObject.Find("Hip_IK").transform;
		Vector3 first = hip.position;
		// The hip is moved before next so that frame 2 records (3, 3, 0) while frame 1 keeps the
		// first position.
		hip.position = new Vector3(3, 3, 0);
		ClickIn("next_off");
		Assert.Equal(2, old.saveNo);
		Assert.Equal("Frame:2/2", GameObject.Find("slotNo").guiText.text);
		Assert.NotNull(GameObject.Find("c4").transform.FindChild("Clone1"));
		Assert.Equal(2, GameObject.Find("Shadow2").layer);
		ClickIn("prev_off");
		Assert.Equal(first, hip.position);
		Host.Wait(0.2f);
		ClickIn("next_off");
		Assert.Equal(new Vector3(3, 3, 0), hip.position);
		ClickIn("save_off");
		// Save writes the frame count to saveNo9 and frame 2's positions to p29, with the hip's
		// position first.
		Assert.Equal(2, PlayerPrefs.GetInt("saveNo9"));
		Assert.Equal(new Vector3(3, 3, 0), PlayerPrefsX.GetVector3Array("p29")[0]);
		ClickIn("play_off");
		Host.Wait(1);
		// Play logs TESTING** repeatedly; once play_on stops it, the count must not grow over the
		// next half second.
		Assert.True(Host.Log.Count(l => l == "TESTING**") > 4);
		ClickIn("play_on");
		int played = Host.Log.Count(l => l == "TESTING**");
		Host.Wait(0.5f);
		Assert.Equal(played, Host.Log.Count(l => l == "TESTING**"));
		ClickIn("reset_off");
		Assert.Equal(1, old.saveNo);
		Assert.Equal(first, hip.position);
		ClickIn("home_off");
		Assert.Equal("Menu", Application.loadedLevelName);

		old = Old(2);
		Rect next = Play.Find("next_off");
		// A hundred clicks on next leave the count at 97, and a further next after going back must
		// not raise an error.
		for (int n = 0; n < 100; n++) Host.Click(next.x + 10, next.y + 10);
		Assert.Equal(97, old.saveNo);
		Assert.NotNull(GameObject.Find("c1").transform.FindChild("Clone1"));
		ClickIn("prev_off");
		Host.Wait(0.2f);
		Host.Click(next.x + 10, next.y + 10);
		Play.NoErrors();
	}

	[Fact]
	public void Job34_ExampleFramesComeFromC4AndSavedFramesFromPrefs()
	{
		Play.Reset(6);
		Host.Load("SaveOld");
		Transform c4 = GameObject.Find("c4").transform;
		// The left-foot IK targets of children 1 to 3 of c4 are read before the editor's opening
		// waits run.
		Vector3[] feet = Enumerable.Range(1, 3).Select(n => c4.FindChild(n.ToString()).GetComponent<BipedIK>().solvers.leftFoot.IKPosition).ToArray();
		Host.Wait(0.5f);
		SaveOld old = Play.Get<SaveOld>("SaveOld");
		Assert.Equal(3, old.saveNo);
		// With sceneNo 6 the editor starts with three example frames: child 1's foot is applied to
		// Lft_Foot_IK, and saveArray[2] holds child 2's foot at position 2 and a 20 degree z
		// rotation at index 0.
		Assert.Equal(feet[0], At("Lft_Foot_IK"));
		Assert.Equal(feet[1], old.saveArray[2].savePositions[2]);
		Assert.Equal(Quaternion.Euler(0, 0, 20), old.saveArray[2].saveRotations[0]);
		ClickIn("save_off");
		// After saving, loading with sceneNo 10 brings back the same three frames from prefs, and
		// the spine shows a 10 degree z rotation until reset, next and previous return it to
		// identity.
		PlayerPrefs.SetInt("sceneNo", 10);
		Play.Load("SaveOld");
		old = Play.Get<SaveOld>("SaveOld");
		Assert.Equal(3, old.saveNo);
		Assert.Equal(feet[0], At("Lft_Foot_IK"));
		Assert.Equal(Quaternion.Euler(0, 0, 10), GameObject.Find("Spine_Joint").transform.localRotation);
		Assert.Equal(feet[1], old.saveArray[2].savePositions[2]);
		ClickIn("reset_off");
		ClickIn("next_off");
		ClickIn("prev_off");
		Assert.Equal(Quaternion.identity, GameObject.Find("Spine_Joint").transform.localRotation);
		Play.NoErrors();
	}

	[Fact]
	public void Job35_FramesHandedToTheTestObjectComeBackThroughLoad()
	{
		SaveOld old = Old(1);
		ClickIn("next_off");
		Host.Wait(0.2f);
		ClickIn("next_off");
		var back = Play.Get<test>("test");
		// SaveToServer hands the frames to the test object, and after reset its load gives the
		// editor back the same array with three frames and slot 1 current.
		old.SaveToServer();
		SaveArray1[] frames = old.saveArray;
		ClickIn("reset_off");
		back.load();
		Assert.Equal(3, old.saveNo);
		Assert.Equal(1, old.currentSlot);
		Assert.Same(frames, old.saveArray);

		Play.Open("worm3", 1);
		var editor = Play.Get<Save_Worm>("save");
		ClickIn("next_off_retina");
		Assert.Equal(2, editor.saveNo);
		var sink = new GameObject("old").AddComponent<SaveOld>();
		// The receiving editor is disabled so its own Start never runs and only load fills it.
		sink.enabled = false;
		back = new GameObject("server") { tag = "test" }.AddComponent<test>();
		back.t = sink.gameObject;
		editor.SaveToServer();
		back.load();
		Assert.Equal(2, sink.saveNo);
		Assert.Same(editor.saveArray, sink.saveArray);
		// SaveClone gives the same array to the PreLoad component on the object tagged clone.
		editor.SaveClone();
		Assert.Same(editor.saveArray, GameObject.FindGameObjectWithTag("clone").GetComponent<PreLoad>().testArray);
		Play.NoErrors();
	}

	[Fact]
	public void Job36_OldestEditorNextPreviousPlayWithGhostsFromFrameTwo()
	{
		Play.Open("SaveOld1");
		var ed = Play.Get<SaveOld1>("SaveOld1");
		Transform hip = GameObject.Find("Hip_IK").transform;
		hip.position = new Vector3(3, 3, 0);
		ClickIn("next_off");
		Assert.Equal("Current Frame:2", GameObject.Find("slotNo").guiText.text);
		Assert.Equal("Total Frames:2", GameObject.Find("maxSlot").guiText.text);
		// Frame 2 gets a ghost, Shadow2, drawn at alpha 0.2 on layer 2.
		GameObject ghost = GameObject.Find("Shadow2");
		Assert.Equal(0.2f, ghost.transform.FindChild("Robot_Body").renderer.material.color.a);
		Assert.Equal(2, ghost.layer);
		hip.position = new Vector3(4, 4, 0);
		Host.Wait(0.2f);
		ClickIn("next_off");
		// On frame 3 Shadow2 is inactive, so Find misses it; going back reactivates the same
		// object and makes no Shadow3.
		Assert.Null(GameObject.Find("Shadow2"));
		ClickIn("prev_off");
		Assert.Equal(2, ed.currentSlot);
		Assert.Equal(new Vector3(3, 3, 0), hip.position);
		Assert.True(ghost.activeSelf);
		Assert.Null(GameObject.Find("Shadow3"));
		Host.Wait(0.2f);
		ClickIn("next_off");
		Assert.Equal(new Vector3(4, 4, 0), hip.position);
		ClickIn("prev_off");
		ClickIn("play_off");
		Host.Wait(0.5f);
		// Playing from frame 2 reaches frame 3 within half a second and leaves frame 3's pose.
		Assert.Equal(3, ed.currentSlot);
		Assert.Equal(new Vector3(4, 4, 0), hip.position);
		Rect next = Play.Find("next_off");
		for (int n = 0; n < 100; n++) Host.Click(next.x + 10, next.y + 10);
		Assert.Equal(97, ed.saveNo);
		ClickIn("prev_off");
		Host.Wait(0.2f);
		Host.Click(next.x + 10, next.y + 10);
		Play.NoErrors();
	}
}
