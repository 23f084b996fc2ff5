using System.IO;
using System.Linq;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

// The shadow, and the components no scene loads (Timeline, SaveOld, SaveOld1, test): each test
// builds the objects the component finds by name and tag, then clicks at the rects it draws.
public class OtherTests
{
	static readonly string[] Biped = { "Hip_IK", "Neck_IK", "Lft_Foot_IK", "Lft_Hand_IK", "Rght_Foot_IK", "Rght_Hand_IK" };

	static GameObject Obj(string name, string tag = null, Transform parent = null)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.transform.parent = parent;
		return go;
	}

	static T Tex<T>(T c, params string[] fields) where T : Component
	{
		foreach (string f in fields) typeof(T).GetField(f).SetValue(c, new Texture2D(4, 4) { name = f });
		return c;
	}

	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	static void ClickIn(string texture) { Rect r = Play.Find(texture); Host.Click(r.x + 10, r.y + 10); }

	// The figure (tag Player, BipedIK) with a ghosted body and a Rotatable joint under its
	// first child, the six biped handles (tag IK) beside it, and the two frame labels.
	static GameObject Figure(string first)
	{
		Obj("slotNo").AddComponent<GUIText>();
		Obj("maxSlot").AddComponent<GUIText>();
		GameObject player = Obj("Player", "Player");
		player.AddComponent<BipedIK>();
		Obj("Knee", "Rotatable", Obj(first, null, player.transform).transform);
		Obj("Body", null, player.transform).AddComponent<MeshRenderer>();
		for (int i = 0; i < Biped.Length; i++) Obj(Biped[i], "IK").transform.position = new Vector3(i, 1, 0);
		return player;
	}

	static SaveOld Old(int sceneNo, int examples = 0)
	{
		if (sceneNo != 0) Play.Reset(sceneNo);
		GameObject player = Figure("Hip_Joint"), c4 = Obj("c4holder", "c4");
		for (int n = 1; n <= examples; n++)
		{
			var ex = (GameObject)Object.Instantiate(player);
			ex.transform.parent = c4.transform;
			ex.GetComponent<BipedIK>().solvers.leftFoot.IKPosition = new Vector3(n, 5, 0);
			ex.transform.FindChild("Hip_Joint").FindChild("Knee").localRotation = Quaternion.Euler(0, 0, 10 * n);
		}
		var old = Tex(Obj("old").AddComponent<SaveOld>(), "next_on", "next_off", "prev_on", "prev_off", "reset_on", "reset_off",
			"play_on", "play_off", "save_on", "save_off", "home_on", "home_off", "button_panel");
		Host.Frame();
		return old;
	}

	[Fact]
	public void Job32_ShadowFollowsThePivotsXAsTheHipMoves()
	{
		Play.Open("worm3", 1);
		Transform shadow = GameObject.Find("Shadow").transform, pivot = GameObject.Find("shadowPivot").transform;
		Vector3 before = shadow.position, pivotBefore = pivot.position;
		Assert.Null(Host.Drag("Hip_Joint", 300, 0));
		Assert.NotEqual(pivotBefore.x, pivot.position.x);
		Assert.Equal(new Vector3(pivot.position.x, before.y, before.z), shadow.position);
		Play.NoErrors();
	}

	[Fact]
	public void Job33_TimelineOnlyTheFirstButtonLogs()
	{
		Play.Reset();
		Obj("timeline").AddComponent<Timeline>().temp = new Texture2D(4, 4) { name = "temp" };
		Host.Frame();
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
		hip.position = new Vector3(3, 3, 0);
		ClickIn("next_off");
		Assert.Equal(2, old.saveNo);
		Assert.Equal("Frame:2/2", GameObject.Find("slotNo").guiText.text);
		Assert.Equal("Clone1", GameObject.Find("c4holder").transform.GetChild(0).name);
		Assert.Equal(2, GameObject.Find("Shadow2").layer);
		ClickIn("prev_off");
		Assert.Equal(first, hip.position);
		ClickIn("save_off");
		Assert.Equal(2, PlayerPrefs.GetInt("saveNo9"));
		Assert.Equal(new Vector3(3, 3, 0), PlayerPrefsX.GetVector3Array("p29")[0]);
		ClickIn("play_off");
		Host.Wait(1);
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
		Play.NoErrors();
	}

	[Fact]
	public void Job34_ExampleFramesComeFromC4AndSavedFramesFromPrefs()
	{
		SaveOld old = Old(6, 2);
		Assert.Equal(2, old.saveNo);
		Assert.Equal(new Vector3(1, 5, 0), At("Lft_Foot_IK"));
		Assert.Equal(new Vector3(2, 5, 0), old.saveArray[2].savePositions[2]);
		Assert.Equal(Quaternion.Euler(0, 0, 20), old.saveArray[2].saveRotations[0]);
		ClickIn("save_off");
		string prefs = Path.GetTempFileName();
		Host.SavePrefs(prefs);
		Play.Reset();
		Host.LoadPrefs(prefs);
		File.Delete(prefs);
		PlayerPrefs.SetInt("sceneNo", 10);
		old = Old(0);
		Assert.Equal(2, old.saveNo);
		Assert.Equal(new Vector3(1, 5, 0), At("Lft_Foot_IK"));
		Assert.Equal(Quaternion.Euler(0, 0, 10), GameObject.Find("Knee").transform.localRotation);
		Assert.Equal(new Vector3(2, 5, 0), old.saveArray[2].savePositions[2]);
		Play.NoErrors();
	}

	[Fact]
	public void Job35_FramesHandedToTheTestObjectComeBackThroughLoad()
	{
		SaveOld old = Old(1);
		ClickIn("next_off");
		Host.Wait(0.2f);
		ClickIn("next_off");
		var back = Obj("server", "test").AddComponent<test>();
		back.t = old.gameObject;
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
		var sink = Obj("old").AddComponent<SaveOld>();
		sink.enabled = false;
		back = Obj("server", "test").AddComponent<test>();
		back.t = sink.gameObject;
		editor.SaveToServer();
		back.load();
		Assert.Equal(2, sink.saveNo);
		Assert.Same(editor.saveArray, sink.saveArray);
		editor.SaveClone();
		Assert.Same(editor.saveArray, GameObject.FindGameObjectWithTag("clone").GetComponent<PreLoad>().testArray);
		Play.NoErrors();
	}

	[Fact]
	public void Job36_OldestEditorNextPreviousPlayWithGhostsFromFrameTwo()
	{
		Play.Reset();
		GameObject player = Figure("Full_Body_Joint");
		var ed = Tex(Obj("oldest").AddComponent<SaveOld1>(), "next_on", "next_off", "prev_on", "prev_off", "play_on", "play_off");
		ed.bipedIK = player.GetComponent<BipedIK>();
		Host.Frame();
		Transform hip = GameObject.Find("Hip_IK").transform;
		hip.position = new Vector3(3, 3, 0);
		ClickIn("next_off");
		Assert.Equal("Current Frame:2", GameObject.Find("slotNo").guiText.text);
		Assert.Equal("Total Frames:2", GameObject.Find("maxSlot").guiText.text);
		GameObject ghost = GameObject.Find("Shadow2");
		Assert.Equal(0.2f, ghost.transform.FindChild("Body").renderer.material.color.a);
		Assert.Equal(2, ghost.layer);
		hip.position = new Vector3(4, 4, 0);
		Host.Wait(0.2f);
		ClickIn("next_off");
		Assert.Null(GameObject.Find("Shadow2"));
		ClickIn("prev_off");
		Assert.Equal(2, ed.currentSlot);
		Assert.Equal(new Vector3(3, 3, 0), hip.position);
		Assert.True(ghost.activeSelf);
		Assert.Null(GameObject.Find("Shadow3"));
		ClickIn("play_off");
		Host.Wait(0.5f);
		Assert.Equal(3, ed.currentSlot);
		Assert.Equal(new Vector3(4, 4, 0), hip.position);
		Play.NoErrors();
	}
}
