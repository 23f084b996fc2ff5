/*
 * Stand-in for the Unity scene files (splash, Menu, worm3, penguin8, robo8), which are not written,
 * and a scene for each script no scene loads (SaveOld, SaveOld1, Timeline), named after it.
 * The engine stand-in calls Scenes.Build(name) from Application.LoadLevel once the old scene is
 * gone; every GameObject made here joins the new scene in creation order. Each scene holds the
 * objects the scripts find or are handed in the inspector, with their names, tags, components,
 * active flags and inspector values. The art is placeholder: blank textures and sprites named
 * after the field they fill, plain materials, a cube-sized mesh for every mesh renderer.
 * Coordinates: the cameras sit at (0, 0, -10) looking along +z with an orthographic size of 5, so
 * the view spans 8.89 by 5 world units either side of the centre; the figure stands at z = 0,
 * pop-ups and the store screen lie nearer the camera than the figure.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using RootMotion.FinalIK;

public static class Scenes
{
	public static void Build(string name)
	{
		switch (name)
		{
			case "splash": Splash(); break;
			case "Menu": MenuScene(); break;
			case "worm3": EditorScene(Worm, "Worm"); break;
			case "penguin8": EditorScene(Penguin, "Penguin"); break;
			case "robo8": EditorScene(Robot, "Robot"); break;
			case "SaveOld": SaveOldScene(); break;
			case "SaveOld1": SaveOld1Scene(); break;
			case "Timeline": Obj("Timeline").AddComponent<Timeline>().temp = Tex("temp"); break;
			default: throw new ArgumentException("There is no scene named '" + name + "'.", "name");
		}
	}

	// ---------------------------------------------------------------------------------------
	// Helpers
	// ---------------------------------------------------------------------------------------

	// A new object: parent first, then the local position (Unity 4 keeps the world position when
	// the parent is set).
	static GameObject Obj(string name, string tag = null, Transform parent = null, Vector3 pos = default(Vector3), bool active = true)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = pos;
		go.SetActive(active);
		return go;
	}

	static Vector3 V(float x, float y, float z = 0f) { return new Vector3(x, y, z); }

	static Material Mat(string name)
	{
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		return m;
	}

	static Texture2D Tex(string name, int w = 4, int h = 4)
	{
		Texture2D t = new Texture2D(w, h);
		t.name = name;
		return t;
	}

	// Sprites are 256 by 256 pixels at 100 pixels a unit (2.56 units) unless told otherwise.
	static Sprite Spr(string name, int w = 256, int h = 256)
	{
		Sprite s = Sprite.Create(Tex(name, w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100f);
		s.name = name;
		return s;
	}

	static MeshRenderer Mesh(GameObject go, int materialCount = 1)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		Material[] mats = new Material[materialCount];
		for (int i = 0; i < materialCount; i++) mats[i] = Mat(go.name + (i == 0 ? "" : "_" + i));
		r.materials = mats;
		return r;
	}

	static SpriteRenderer Sprite2D(GameObject go, Sprite sprite)
	{
		SpriteRenderer r = go.AddComponent<SpriteRenderer>();
		r.material = Mat("Sprites-Default");
		r.sprite = sprite;
		return r;
	}

	static TextMesh Text(GameObject go, string text)
	{
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		Mesh(go);
		return t;
	}

	static Camera Cam(string name, string tag = null)
	{
		GameObject go = Obj(name, tag, null, V(0, 0, -10));
		Camera c = go.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = 5;
		return c;
	}

	static AudioClip Clip(string name)
	{
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	// Fills the named public fields of a script (space separated), each with make(fieldName).
	static void Fill(object target, string fields, Func<string, object> make)
	{
		foreach (string n in fields.Split(new[] { ' ', '\n', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries))
		{
			FieldInfo f = target.GetType().GetField(n, BindingFlags.Instance | BindingFlags.Public);
			if (f == null) throw new MissingFieldException(target.GetType().Name, n);
			f.SetValue(target, make(n));
		}
	}

	static void Textures(object target, string fields) { Fill(target, fields, n => Tex(n)); }
	static void Styles(object target, string fields) { Fill(target, fields, n => new GUIStyle()); }

	// The four parental-gate swipe prompts: children named 0 to 3, switched off.
	static GameObject ParentalGate()
	{
		GameObject pg = Obj("PG", "PG", null, V(0, 0, -7));
		string[] prompts = { "swipe_down", "swipe_left", "swipe_right", "swipe_up" };
		for (int i = 0; i < 4; i++)
			Sprite2D(Obj(i.ToString(), null, pg.transform, Vector3.zero, false), Spr(prompts[i]));
		return pg;
	}

	// ---------------------------------------------------------------------------------------
	// The store screen (Menu and editors)
	// ---------------------------------------------------------------------------------------

	class Store
	{
		public GameObject root, iap, piap, riap, price, iapQ, close;
		public GameObject vTurn, vHipIK, vLFtIK, vRFtIK, vLhdIK, vRHdIK, vNckIK;
	}

	// Active at scene start: Menu.Start and Save_Worm.Start switch it off. PIAP and RIAP are the
	// character previews copied as the IAPClone; the robot preview holds the v* handles.
	static Store StoreScreen(Camera bgCam, Sprite closeSprite)
	{
		Store s = new Store();
		s.root = Obj("IAPScreen", null, null, V(0, 0, -6));
		Transform r = s.root.transform;
		s.iap = Obj("IAP", "IAP", r, Vector3.zero);
		Sprite2D(s.iap, Spr("IAP_window"));

		s.piap = Obj("PIAP", "PIAP", r, V(0, 0.4f, -0.5f));
		Mesh(s.piap, 2);
		s.riap = Obj("RIAP", "RIAP", r, V(0, 0.4f, -0.5f));
		s.vTurn = Obj("vTurn", null, s.riap.transform, Vector3.zero);
		s.vTurn.transform.localEulerAngles = V(0, 180, 0);
		Mesh(s.vTurn);
		s.vHipIK = Obj("vHipIK", null, s.vTurn.transform, V(0, 0, 0));
		s.vNckIK = Obj("vNckIK", null, s.vTurn.transform, V(0, 0.9f, 0));
		s.vLFtIK = Obj("vLFtIK", null, s.vTurn.transform, V(-0.3f, -1.1f, 0));
		s.vRFtIK = Obj("vRFtIK", null, s.vTurn.transform, V(0.3f, -1.1f, 0));
		s.vLhdIK = Obj("vLhdIK", null, s.vTurn.transform, V(-0.9f, 0.2f, 0));
		s.vRHdIK = Obj("vRHdIK", null, s.vTurn.transform, V(0.9f, 0.2f, 0));

		s.price = Obj("price", null, r, V(0, -1.6f, -0.5f));
		Text(s.price, "BUY");

		GameObject group = Obj("buy", null, r, V(0, -1.6f, -0.5f));
		s.iapQ = Obj("iapQ", "iapQ", group.transform, Vector3.zero);
		Sprite2D(s.iapQ, Spr("iapQ", 128, 64));
		s.iapQ.AddComponent<BoxCollider2D>();
		IAP_Penguin buy = s.iapQ.AddComponent<IAP_Penguin>();
		buy.tf = Tex("tf");
		buy.BGCam = bgCam;
		buy.iapScreen = s.root;

		s.close = Obj("close", null, r, V(2.6f, 2.2f, -0.5f));
		Sprite2D(s.close, Spr("close", 64, 64));
		s.close.AddComponent<BoxCollider2D>();
		s.close.AddComponent<IAP_Window>().sppr = closeSprite;
		return s;
	}

	static void StoreOnCamera(GameObject camera, Store s, Camera bgCam)
	{
		IAP iap = camera.AddComponent<IAP>();
		iap.font = new Font();
		iap.font.name = "font";
		iap.iapScreen = s.root;
		iap.BGCam = bgCam;
		iap.tf = Tex("tf");
	}

	// ---------------------------------------------------------------------------------------
	// splash and Menu
	// ---------------------------------------------------------------------------------------

	static void Splash()
	{
		Camera cam = Cam("Main Camera", "MainCamera");
		splash sp = cam.gameObject.AddComponent<splash>();
		Textures(sp, "logo animate");
	}

	static void MenuScene()
	{
		Camera cam = Cam("Main Camera", "MainCamera");
		GameObject main = cam.gameObject;
		Menu menu = main.AddComponent<Menu>();
		GameObject iapCam = Cam("IAPCam").gameObject;

		GameObject bg = Obj("BG", "BG", null, V(0, 0, 5));
		Sprite bg169 = Spr("bg169");
		Sprite2D(bg, bg169);
		ParentalGate();
		Mesh(Obj("dummy", null, null, V(0, 0, -3)));
		Obj("decider", "decider");
		ColliderPlane();

		Store s = StoreScreen(cam, bg169);
		StoreOnCamera(main, s, cam);

		menu.vTurn = s.vTurn; menu.vHipIK = s.vHipIK; menu.vLFtIK = s.vLFtIK; menu.vRFtIK = s.vRFtIK;
		menu.vLhdIK = s.vLhdIK; menu.vRHdIK = s.vRHdIK; menu.vNckIK = s.vNckIK;
		menu.IAP = s.iap; menu.price = s.price; menu.PIAP = s.piap; menu.RIAP = s.riap;
		menu.IAPCam = iapCam;
		menu.BG = bg;
		menu.BGcam = cam;
		Textures(menu, @"video_on video_off border shadow background play loading loadingN blur
			scene1 scene4 scene5 scene8 penSwitchNew penSwitchPre roboSwitchNew roboSwitchPre
			everOn everOff scene2 scene6 tf rate_off rate_on mail_off mail_on help_off help_on");
		// A saved tile keeps this placeholder (and stays hidden) until Menu.Start loads its thumbnail.
		Texture2D plain = Tex("Plain_Thumbnail_003");
		menu.scene9 = plain; menu.scene12 = plain; menu.scene10 = plain;
		menu.sppr = Spr("sppr");
		menu.sppr1 = Spr("sppr1");
		menu.sppr169 = Spr("sppr169");
		menu.bg169 = bg169;
		Styles(menu, "bt1 bt4 bt5 bt8 bt9 bt12 bt2 bt6 bt10");
	}

	// ---------------------------------------------------------------------------------------
	// The figures: one function per character, reused for the clone holder's example frames.
	// pose 0 is the start pose; 1, 2, 3 are the example frames, each posed otherwise.
	// ---------------------------------------------------------------------------------------

	class Figure
	{
		public GameObject root, hip, hipHandle, spine, head, lookAt;
		public readonly List<GameObject> ik = new List<GameObject>();      // IKobjects order, Shadow left out
		public readonly List<GameObject> planes = new List<GameObject>();  // drag planes
	}

	// A draggable handle: renderer, collider for the mouse, move_worm, and its drag plane under it.
	static GameObject Handle(Figure f, string name, string tag, Transform parent, Vector3 pos, string plane = null)
	{
		GameObject h = Obj(name, tag, parent, pos);
		h.transform.localScale = V(0.5f, 0.5f, 0.5f);
		Mesh(h);
		h.AddComponent<BoxCollider>();
		GameObject p = Obj(plane ?? name + "_Plane", "plane", h.transform, Vector3.zero);
		p.transform.localScale = V(3, 3, 0.02f);
		Mesh(p);
		h.AddComponent<move_worm>().Plane = p;
		f.planes.Add(p);
		return h;
	}

	struct Joint
	{
		public string name; public int parent; public Vector3 pos; public float bend;
		public Joint(string n, int p, Vector3 v, float b) { name = n; parent = p; pos = v; bend = b; }
	}

	// Worm and penguin: Hip_Joint (tag IK, a handle) holds Spine_IK (a handle on SpinePlane), the
	// Rotatable joints and shadowPivot; LookAt_IK, the body and the frame number sit beside it.
	static Figure Creature(string name, int pose, string body, Joint[] joints, Vector3 hipPos, Vector3 spinePos, Vector3 lookPos)
	{
		Figure f = new Figure();
		float p = pose;
		f.root = Obj(name, "Player", null, V(0, -1, 0));
		Transform root = f.root.transform;
		f.hip = f.hipHandle = Handle(f, "Hip_Joint", "IK", root, hipPos + V(0.7f * p, 0.25f * p), "HipPlane");
		f.hip.transform.localScale = Vector3.one;   // the joints under it keep their own size
		f.hip.transform.GetChild(0).localScale = V(1.5f, 1.5f, 0.02f);
		f.hip.transform.localEulerAngles = V(0, 180, 0);   // the turntable's start yaw
		f.spine = Handle(f, "Spine_IK", "IK", f.hip.transform, spinePos + V(-0.4f * p, 0.45f * p), "SpinePlane");
		f.spine.AddComponent<SimpleIKSolver>();
		List<Transform> made = new List<Transform>();
		foreach (Joint j in joints)
		{
			GameObject g = Obj(j.name, "Rotatable", j.parent < 0 ? f.hip.transform : made[j.parent], j.pos);
			g.transform.localEulerAngles = V(0, 0, j.bend * p);
			made.Add(g.transform);
		}
		f.head = made[made.Count - 1].gameObject;
		Obj("shadowPivot", null, f.hip.transform, V(0.8f, -0.4f, 0));

		f.lookAt = Handle(f, "LookAt_IK", "IK", root, lookPos + V(-0.8f * p, -0.3f * p), "LookAtPlane");
		f.root.AddComponent<LookAtIK>().solver.IKPosition = f.lookAt.transform.position;
		Mesh(Obj(body, null, root, V(0, 0.5f, 0)), 2);
		Text(Obj("no", "text", root, V(0, 3.4f, 0)), " ");
		f.ik.Add(f.hip); f.ik.Add(f.lookAt); f.ik.Add(f.spine);
		return f;
	}

	static Figure Worm(string name, int pose)
	{
		return Creature(name, pose, "Worm_Body", new[] {
			new Joint("Tail_Joint", -1, V(-0.6f, 0), -8),
			new Joint("Body_Joint_1", -1, V(0.6f, 0.2f), 6),
			new Joint("Body_Joint_2", 1, V(0.6f, 0.3f), 8),
			new Joint("Neck_Joint", 2, V(0.5f, 0.4f), -10),
			new Joint("Head_Joint", 3, V(0.4f, 0.4f), 12) },
			V(-1.5f, -0.8f), V(2.4f, 1.8f), V(3.4f, 2.8f));
	}

	static Figure Penguin(string name, int pose)
	{
		return Creature(name, pose, "Penguin_Body", new[] {
			new Joint("Left_Foot", -1, V(-0.3f, -0.6f), 5),
			new Joint("Right_Foot", -1, V(0.3f, -0.6f), -5),
			new Joint("Left_Wing", -1, V(-0.7f, 0.6f), 20),
			new Joint("Right_Wing", -1, V(0.7f, 0.6f), -20),
			new Joint("Neck_Joint", -1, V(0, 1.2f), 7),
			new Joint("Head_Joint", 4, V(0, 0.5f), -9) },
			V(0, -0.6f), V(0.3f, 1.8f), V(2.6f, 2.6f));
	}

	// Robot: Hip_Joint holds the bones (one is Neck_Joint_1) and shadowPivot; the root also holds
	// the six IK handles, whose targets the BipedIK holds.
	static Figure Robot(string name, int pose)
	{
		Figure f = new Figure();
		float p = pose;
		f.root = Obj(name, "Player", null, V(0, -0.8f, 0));
		Transform root = f.root.transform;
		f.hip = Obj("Hip_Joint", null, root, V(0.5f * p, 0.1f * p));
		Joint[] bones = {
			new Joint("Spine_Joint", -1, V(0, 0.5f), 4),
			new Joint("Neck_Joint_1", 0, V(0, pose == 2 ? -0.1434578f : 0.05654216f), -6),
			new Joint("Head_Joint", 1, V(0, 0.5f), 8),
			new Joint("Lft_Arm_Joint", 0, V(-0.6f, 0.3f), 15),
			new Joint("Lft_Forearm_Joint", 3, V(-0.5f, 0), 10),
			new Joint("Rght_Arm_Joint", 0, V(0.6f, 0.3f), -15),
			new Joint("Rght_Forearm_Joint", 5, V(0.5f, 0), -10),
			new Joint("Lft_Leg_Joint", -1, V(-0.3f, -0.3f), -5),
			new Joint("Lft_Shin_Joint", 7, V(0, -0.7f), 6),
			new Joint("Rght_Leg_Joint", -1, V(0.3f, -0.3f), 5),
			new Joint("Rght_Shin_Joint", 9, V(0, -0.7f), -6) };
		List<Transform> made = new List<Transform>();
		foreach (Joint j in bones)
		{
			GameObject g = Obj(j.name, "Rotatable", j.parent < 0 ? f.hip.transform : made[j.parent], j.pos);
			g.transform.localEulerAngles = V(0, 0, j.bend * p);
			made.Add(g.transform);
		}
		f.head = made[2].gameObject;
		Obj("shadowPivot", null, f.hip.transform, V(0, -1.6f, 0));

		f.lookAt = Handle(f, "LookAt_IK", "IK", root, V(2.6f - 0.9f * p, 2.4f - 0.2f * p), "LookAtPlane");
		Mesh(Obj("Robot_Body", null, root, V(0, 0.3f, 0)), 3);
		Text(Obj("no", "text", root, V(0, 3.2f, 0)), " ");
		float up = pose % 2 == 1 ? 0.6f : 0f;
		f.hipHandle = Handle(f, "Hip_IK", "IK", root, V(0.5f * p, 0.1f * p));
		f.hipHandle.transform.localEulerAngles = V(0, 180, 0);   // the turntable's start yaw
		GameObject neck = Handle(f, "Neck_IK", "IK", root, V(0.5f * p + 0.2f * p, 1.2f));
		GameObject lFoot = Handle(f, "Lft_Foot_IK", "IK", root, V(-0.4f - 0.3f * p, -1.6f + 0.2f * up));
		GameObject lHand = Handle(f, "Lft_Hand_IK", "IK", root, V(-1.4f + 0.2f * p, 0.3f + up));
		GameObject rFoot = Handle(f, "Rght_Foot_IK", "IK", root, V(0.4f + 0.4f * p, -1.6f));
		GameObject rHand = Handle(f, "Rght_Hand_IK", "IK", root, V(1.4f + 0.3f * p, 0.3f + 0.8f * p - up));

		f.root.AddComponent<LookAtIK>().solver.IKPosition = f.lookAt.transform.position;
		BipedIK biped = f.root.AddComponent<BipedIK>();
		BipedIKSolvers s = biped.solvers;
		s.pelvis.positionConstraint.position = f.hipHandle.transform.position;
		s.pelvis.rotationConstraint.rotation = Quaternion.Euler(0, 180 + 15 * p, 0);
		s.spine.IKPosition = neck.transform.position;
		s.leftFoot.IKPosition = lFoot.transform.position;
		s.leftFoot.IKRotation = Quaternion.Euler(0, 180, 0);
		s.rightFoot.IKPosition = rFoot.transform.position;
		s.rightFoot.IKRotation = Quaternion.Euler(0, 180, 0);
		s.leftHand.IKPosition = lHand.transform.position;
		s.rightHand.IKPosition = rHand.transform.position;
		f.ik.AddRange(new[] { f.hipHandle, f.lookAt, neck, lFoot, lHand, rFoot, rHand });
		return f;
	}

	// ---------------------------------------------------------------------------------------
	// The editors: worm3, penguin8, robo8
	// ---------------------------------------------------------------------------------------

	static void EditorScene(Func<string, int, Figure> build, string character)
	{
		Camera cam = Cam("Main Camera", "MainCamera");
		GameObject main = cam.gameObject;
		Camera bgCam = Cam("BGcam");
		Camera godCam = Cam("GODcam");
		Camera iapCam = Cam("IAPCam");
		Cam("VideoCamera", "VideoCamera");

		// The figure comes first, so that its frame number is the first object tagged text.
		Figure fig = build(character, 0);

		GameObject shadowGo = Obj("Shadow", "IK", null, V(0, -3.4f, 0.5f));
		shadowGo.transform.localScale = V(2.5f, 0.3f, 1);
		Mesh(shadowGo);
		shadowGo.AddComponent<shadow>();

		// The example animation of scenes 5, 8 and 6: three switched-off copies named 1, 2, 3.
		GameObject clone = Obj("clone", "clone");
		clone.AddComponent<PreLoad>();
		for (int i = 1; i <= 3; i++)
		{
			Figure frame = build(i.ToString(), i);
			foreach (GameObject plane in frame.planes) plane.SetActive(false);
			frame.root.transform.parent = clone.transform;
			frame.root.SetActive(false);
		}
		Obj("clone1", "clone1");

		Store s = StoreScreen(bgCam, Spr("sppr"));
		StoreOnCamera(main, s, bgCam);

		ParentalGate();
		Obj("Directional light", "light", null, V(-3, 5, -5));
		Obj("Point light", "light", null, V(3, 5, -5));
		GameObject hand = Obj("hand", "hand", null, V(6, 7, -3));
		Sprite2D(hand, Spr("hand", 128, 128));
		GameObject sj = Obj("shuttleJog", "sj", null, V(0, -4.3f, -2));
		Sprite2D(sj, Spr("shuttleJog", 128, 128));
		Text(Obj("slotNo", "slotNo", null, V(0, -4.3f, -2.5f)), "1");
		Text(Obj("slotNo1", "slotNo1", null, V(0.6f, -3.8f, -2.5f)), string.Empty);
		Text(Obj("maxSlot", "maxSlot", null, V(0.6f, -4.6f, -2.5f)), string.Empty);
		Mesh(Obj("sphere", "sphere", null, V(-7, 3.5f, 1)));
		Mesh(Obj("sphere", "sphere", null, V(7, 3.5f, 1)));
		GameObject flash = Obj("flash", "flash", null, V(0, 0, -8));
		Sprite2D(flash, Spr("flash"));
		GameObject bg = Obj("BG", "BG", null, V(0, 0, 5));
		Sprite2D(bg, Spr("BG"));
		GameObject bp = Obj("BP", "BP", null, V(0, -4.2f, -1.5f));
		Sprite2D(bp, Spr("BP", 256, 64));
		GameObject stage = Obj("stage", "stage", null, V(0, -3.6f, 2));
		Sprite2D(stage, Spr("stage", 256, 64));
		GameObject video = Obj("video", "video", null, V(0, 0, -4));
		Mesh(video);
		video.AddComponent<VideoPlayer>().frames = new Texture[] { Tex("video_frame_0"), Tex("video_frame_1"), Tex("video_frame_2") };
		Mesh(Obj("dummy", null, null, V(0, 0, -3.5f)));
		ColliderPlane();

		// The turntable: its control disc with a halo, and the collider that turns it; the disc, the
		// hip it turns and the robot's pelvis, which follows it, start at one yaw.
		GameObject god = Obj("GOD_Control", "GOD_Control", null, V(0, -3.2f, 0));
		god.transform.localEulerAngles = V(0, 180, 0);
		god.transform.localScale = V(3, 0.2f, 3);
		Mesh(god);
		god.AddComponent<Halo>().enabled = false;
		GameObject godCollider = Obj("GOD_Collider", null, null, V(0, -3.2f, -0.5f));
		godCollider.AddComponent<BoxCollider>().size = V(4, 0.8f, 1);
		GOD turn = godCollider.AddComponent<GOD>();
		turn.hip = fig.hipHandle;
		turn.Plane = god;
		BipedIK biped = fig.root.GetComponent<BipedIK>();
		if (biped != null) biped.solvers.pelvis.target = god.transform;

		// The two confirmations, each with its tick.
		GameObject reset = Confirmation("Reset");
		GameObject resetPose = Confirmation("ResetPose");

		GameObject tutorial = Obj("tutorial", null, null, V(0, 0, -4));
		Sprite2D(tutorial, Spr("tutorial"));

		// The button labels under BPtutorial; the next and previous labels carry an arrow.
		GameObject bpTutorial = Obj("BPtutorial", null, null, V(0, 0, -2));
		string[] labels = { "Next", "Save", "Reset Pose", "Play", "Help", "Robot", "Penguin", "Delete", "Previous", "Everyplay", "Video", "Tutorial" };
		GameObject[] bpLabels = new GameObject[12];
		for (int i = 0; i < 12; i++)
		{
			bpLabels[i] = Obj("BPlabel_" + labels[i].Replace(" ", ""), null, bpTutorial.transform, V(-7 + 1.3f * i, -2.6f));
			Text(bpLabels[i], labels[i]);
			if (i == 0 || i == 8)
				Sprite2D(Obj("arrow", null, bpLabels[i].transform, V(0, 0.6f)), Spr(i == 0 ? "arrow_next" : "arrow_prev", 64, 64));
		}

		// The first-run tutorial's labels, switched off under one parent.
		GameObject tut = Obj("tutLabels", null, null, V(0, 2.5f, -3));
		string[] tutText = { "Drag", "Turn", "Next", "Play", "Next frame" };
		GameObject[] tutLabels = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			tutLabels[i] = Obj("tutLabel_" + i, null, tut.transform, Vector3.zero, false);
			Text(tutLabels[i], tutText[i]);
		}

		GameObject save = Obj("save", "save");
		Save_Worm sw = save.AddComponent<Save_Worm>();
		save.AddComponent<AudioSource>();

		List<GameObject> ik = new List<GameObject>(fig.ik);
		ik.Add(shadowGo);
		sw.IKobjects = ik.ToArray();
		sw.tHip = fig.hip;
		sw.tSpine = fig.spine ?? fig.ik[2];
		sw.tHead = fig.head;
		sw.shadow = shadowGo;
		sw.BG = bg; sw.BP = bp; sw.stage = stage;
		sw.shuttleJog = sj;
		sw.GOD = god; sw.GOD_Collider = godCollider;
		sw.Reset = reset; sw.ResetPose = resetPose;
		sw.BPlabels = bpLabels;
		sw.tutLabels = tutLabels;
		sw.laik = fig.root.GetComponent<LookAtIK>();
		sw.bipedIK = biped;
		sw.vTurn = s.vTurn; sw.vHipIK = s.vHipIK; sw.vLFtIK = s.vLFtIK; sw.vRFtIK = s.vRFtIK;
		sw.vLhdIK = s.vLhdIK; sw.vRHdIK = s.vRHdIK; sw.vNckIK = s.vNckIK;
		sw.IAP = s.iap;
		sw.BGcam = bgCam; sw.GODcam = godCam; sw.IAPCam = iapCam;
		sw.cameraClick = Clip("cameraClick");
		sw.home = new GUIStyle();
		Textures(sw, @"white saving blur loading skip tf ENS
			tutorial_on tutorial_off BPtutorial_on BPtutorial_off video_on video_off ever_on ever_off
			PIAP_desat RIAP_desat PIAP_on PIAP_off RIAP_on RIAP_off delete_off delete_on
			next_off_retina prev_off_retina next_on_retina prev_on_retina reset_on_retina reset_off_retina
			play_on_retina play_off_retina save_on_retina save_off_retina home_on_retina home_off_retina");
	}

	// Blocks the mouse from the figure while a pop-up shows: a plane in x and z (as Save_Worm sizes
	// it) turned to face the camera, in front of the figure.
	static void ColliderPlane()
	{
		GameObject cp = Obj("colliderPlane", null, null, V(0, 0, -1));
		cp.transform.localEulerAngles = V(90, 0, 0);
		cp.AddComponent<BoxCollider>().size = V(40, 0.2f, 25);
	}

	// Reset or ResetPose: a confirmation picture with a tick child to press.
	static GameObject Confirmation(string name)
	{
		GameObject c = Obj(name, null, null, V(0, 0.5f, -4.5f));
		Sprite2D(c, Spr(name + "_confirm", 256, 128));
		GameObject t = Obj("tick", null, c.transform, V(0, -0.4f, -0.5f));
		Sprite2D(t, Spr("tick", 64, 64));
		t.AddComponent<BoxCollider>();
		t.AddComponent<tick>();
		return c;
	}

	// ---------------------------------------------------------------------------------------
	// The old editors: SaveOld and SaveOld1
	// ---------------------------------------------------------------------------------------

	static readonly string[] BipedHandles = { "Hip_IK", "Neck_IK", "Lft_Foot_IK", "Lft_Hand_IK", "Rght_Foot_IK", "Rght_Hand_IK" };
	static readonly Vector3[] BipedPlaces = { V(0, 0), V(0, 1.2f), V(-0.4f, -1.6f), V(-1.4f, 0.3f), V(0.4f, -1.6f), V(1.4f, 0.3f) };

	// The old editors' figure (tag Player): its joint holder holds the Rotatable joints, the body
	// beside it has a renderer, and its BipedIK's targets are where the pose puts the handles.
	static GameObject OldFigure(string name, string holder, int pose)
	{
		GameObject fig = Obj(name, "Player", null, V(0, -0.8f, 0));
		Transform joint = Obj(holder, null, fig.transform).transform;
		foreach (string bone in new[] { "Spine_Joint", "Head_Joint" })
		{
			joint = Obj(bone, "Rotatable", joint, V(0, 0.5f)).transform;
			joint.localEulerAngles = V(0, 0, 10 * pose);
		}
		Mesh(Obj("Robot_Body", null, fig.transform, V(0, 0.3f, 0)));
		Vector3[] at = new Vector3[6];
		for (int i = 0; i < 6; i++) at[i] = BipedPlaces[i] + V(0.3f * pose, 0.2f * pose);
		BipedIKSolvers s = fig.AddComponent<BipedIK>().solvers;
		s.pelvis.positionConstraint.position = at[0];
		s.spine.IKPosition = at[1];
		s.leftFoot.IKPosition = at[2];
		s.leftHand.IKPosition = at[3];
		s.rightFoot.IKPosition = at[4];
		s.rightHand.IKPosition = at[5];
		return fig;
	}

	// The figure, its six handles (tag IK) at the start pose, and the frame labels.
	static GameObject OldEditor(string holder)
	{
		GameObject fig = OldFigure("Robot", holder, 0);
		for (int i = 0; i < 6; i++) Obj(BipedHandles[i], "IK", null, BipedPlaces[i]);
		Obj("slotNo", null, null, V(-7, 4.5f)).AddComponent<GUIText>();
		Obj("maxSlot", null, null, V(-7, 4)).AddComponent<GUIText>();
		return fig;
	}

	// SaveOld, with the example copies of scenes 6 and 7 switched off under c4, scene 2's empty
	// holder c1, and the object tagged test that hands frames back to it.
	static void SaveOldScene()
	{
		OldEditor("Hip_Joint");
		Obj("c1", "c1");
		GameObject c4 = Obj("c4", "c4");
		for (int i = 1; i <= 3; i++)
		{
			GameObject copy = OldFigure(i.ToString(), "Hip_Joint", i);
			copy.transform.parent = c4.transform;
			copy.SetActive(false);
		}
		GameObject editor = Obj("SaveOld");
		Textures(editor.AddComponent<SaveOld>(), @"next_on next_off prev_on prev_off reset_on reset_off
			play_on play_off save_on save_off home_on home_off button_panel");
		Obj("test", "test").AddComponent<test>().t = editor;
	}

	static void SaveOld1Scene()
	{
		GameObject fig = OldEditor("Full_Body_Joint");
		SaveOld1 editor = Obj("SaveOld1").AddComponent<SaveOld1>();
		editor.bipedIK = fig.GetComponent<BipedIK>();
		Textures(editor, "next_on next_off prev_on prev_off play_on play_off");
	}
}
