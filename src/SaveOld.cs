/*
 * Edits and plays back a pose animation for a BipedIK rig. Each frame in saveArray holds the world
 * positions of the IK-tagged target objects and the local rotations of the Rotatable-tagged
 * joints, indexed by frame number. Start reads a scene number from PlayerPrefs and records the
 * starting pose as frame 0. It then builds frames from the child objects of a container (scenes 6
 * and 7) or restores them from PlayerPrefs (scenes 10 and 11). OnGUI's Next and Prev buttons step
 * between frames, appending a frame when Next is pressed on the last one, and show translucent
 * ghost copies of the rig kept in shadowObj; Play loops the frames, Save writes them to
 * PlayerPrefs and Reset sets every stored rotation to identity. load and SaveToTimeline both index
 * IKobjects and RotJoints by array position, so a stored frame only matches while those arrays
 * list the same objects in the same order.
 */
using System.Collections;
using RootMotion.FinalIK;
using UnityEngine;

public class SaveOld : MonoBehaviour
{
    private bool play;
    private Shader shader2;
    private float pixels;
    private GameObject cl;
    /// <summary>
    /// Ghost copies of the rig indexed by frame number. The Next button fills indices 2 and up and
    /// loadShadow also fills index 0; the hide loops stop at the first empty index from 2.
    /// </summary>
    private GameObject[] shadowObj = new GameObject[100];

    public GameObject[] rots;

    /// <summary>
    /// Inactive copies of the rig made on each Next press, stored at index saveNo and parented
    /// under cl.
    /// </summary>
    public GameObject[] player = new GameObject[100];
    public GameObject[] clones = new GameObject[100];
    /// <summary>
    /// Frame store: index 0 is the pose captured in Start and reloaded by reset, and indices 1 to
    /// saveNo are the animation frames.
    /// </summary>
    public SaveArray1[] saveArray = new SaveArray1[100];
    public SaveArray[] cloneArray = new SaveArray[100];


    private Texture2D snapshot;


    private GameObject[] tlObj = new GameObject[6];
    private Vector3[] positions = new Vector3[50];
    private Quaternion[] rotations = new Quaternion[50];
    private GameObject[] timeline = new GameObject[20];
    private GameObject[] childsG = new GameObject[50];

    private Texture2D[] snapshotArray = new Texture2D[20];

    private GameObject[] objects;
    private GameObject TheObject;
    private GameObject TheObject1;
    public Vector2 scrollPosition = Vector2.zero;

    private GameObject slotNo;
    private GameObject maxSlot;

    public Texture tt;
    public Texture temp;

    private int count;

    private Vector3[] positionsIK = new Vector3[50];
    private Quaternion[] rotationsIK = new Quaternion[50];
    /// <summary>
    /// Pressed-state flags that pick the on or off texture for the buttons; wait flips index 1 or 2
    /// briefly for Prev and Next.
    /// </summary>
    private bool[] toggle = new bool[6];

    private int i;
    private int k;
    private int u;

    /// <summary>
    /// One-based index of the frame currently shown, kept between 1 and saveNo by the buttons.
    /// </summary>
    public int currentSlot;

    public float hSliderValue;

    private float temps;

    public BipedIK bipedIK;
    public BipedIK bipedIKtemp;

    private GameObject[] IKobjects;
    public GameObject[] RotJoints;

    /// <summary>
    /// Number of animation frames, which is also the highest frame index used in saveArray.
    /// </summary>
    public int saveNo;
    private int test;
    private bool drag;

    public Texture next_on;
    public Texture next_off;
    public Texture prev_on;
    public Texture prev_off;
    public Texture reset_on;
    public Texture reset_off;
    public Texture play_on;
    public Texture2D play_off;
    public Texture save_on;
    public Texture save_off;
    public Texture home_on;
    public Texture home_off;
    public Texture button_panel;

    /// <summary>
    /// Scene 1 to 8 selects a starting setup, and the Save button maps it onto 9 to 12, the numbers
    /// the saved PlayerPrefs keys are built from.
    /// </summary>
    public int sceneNo;
    public GameObject LoadMessage;

    public GameObject t;
    public Texture next_off_retina;
    public Texture prev_off_retina;


    void Start()
    {
        // On a first run the key is missing, so scene 1 is stored and used.
        if (!PlayerPrefs.HasKey("sceneNo"))
        {
            PlayerPrefs.SetInt("sceneNo", 1);
            Debug.Log("**********************************");
            sceneNo = 1;
        }
        else
        {
            sceneNo = PlayerPrefs.GetInt("sceneNo");
        }

        // Only scene 2 uses the "c1" container; scene 3 and every other value fall through to
        // "c4".
        if (sceneNo == 2)
        {
            cl = GameObject.FindGameObjectWithTag("c1");
        }
        else if (sceneNo == 3)
        {
            cl = GameObject.FindGameObjectWithTag("c4");
        }
        else
            cl = GameObject.FindGameObjectWithTag("c4");

        bipedIK = GameObject.FindGameObjectWithTag("Player").GetComponent<BipedIK>();
        play = false;
        // The Player stays inactive until the later SetActive(true), so any tagged objects under
        // it are skipped by Unity's tag searches for IKobjects and by PreLoad, which only see
        // active objects.
        TheObject = GameObject.FindWithTag("Player");
        TheObject.SetActive(false);
        slotNo = GameObject.Find("slotNo");
        maxSlot = GameObject.Find("maxSlot");
        maxSlot.SetActive(false);
        IKobjects = GameObject.FindGameObjectsWithTag("IK");


        Debug.Log(sceneNo);

        saveNo = 1;
        currentSlot = 1;
        count = -1;


        // Height-to-width ratio, for example 1080 / 1920 = 0.5625 on a landscape 1920x1080 screen;
        // Update refreshes it every frame.
        pixels = (float)Screen.height / (float)Screen.width;

        hSliderValue = 1.0F;
        i = 0;
        drag = false;

        u = 0;
        k = 0;

        test = 0;


        // Fills all 100 slots so that any frame index up to 99 can be read or written without a
        // null entry.
        for (var a = 0; a < 100; a++)
        {
            cloneArray[a] = new SaveArray();
            saveArray[a] = new SaveArray1();
        }


        Debug.Log("DPI:" + Screen.dpi);

        // On high-density screens the off-state arrow textures end up as the retina variants; the
        // first two assignments are overwritten straight away.
        if (Screen.dpi > 255)
        {
            Debug.Log("******** RETINA ***********");
            next_off = next_on;
            prev_off = prev_on;
            next_off = next_off_retina;
            prev_off = prev_off_retina;

        }


        // Scenes 6 and 7 fill frames 1 upward from the container's children before the Player is
        // shown again.
        if (sceneNo == 6 || sceneNo == 7)
        {
            PreLoad();
        }

        TheObject.SetActive(true);


        // Found after the Player is reactivated, so joints under it are included; load and
        // SaveToTimeline use this order as the rotation index.
        RotJoints = GameObject.FindGameObjectsWithTag("Rotatable");
        TheObject1 = GameObject.Find("Full_Body_Joint");

        // Only indices 0 to 4 are cleared here; index 5 keeps its default of false.
        for (int a = 0; a < 5; a++)
        {
            toggle[a] = false;
        }

        // Frame 0 keeps the starting pose for reset. Frame 1 is also overwritten with it, except
        // in scenes 6 and 7, where PreLoad has already filled frame 1.
        SaveToTimeline(0);
        if (sceneNo != 6 && sceneNo != 7)
            SaveToTimeline(1);


        load(1);

        // Only scenes 10 and 11 restore saved frames here; this runs after frame 1 is set up, so
        // stored data replaces it.
        if (sceneNo == 10 || sceneNo == 11)
        {
            LoadScene();
        }
    }



    /// <summary>
    /// Puts the frame count into slot 0's total and assigns the whole saveArray to the component on
    /// the "test"-tagged object, which then shares the same array.
    /// </summary>
    public void SaveToServer()
    {
        t = GameObject.FindGameObjectWithTag("test");

        saveArray[0].total = saveNo;

        t.GetComponent<test>().testArray = saveArray;
    }



    void Update()
    {
        pixels = (float)Screen.height / (float)Screen.width;
    }

    /// <summary>
    /// Turns each child of cl into one frame: child 0 becomes frame 1, child 1 becomes frame 2, and
    /// so on, leaving saveNo equal to the number of children read (at most 100).
    /// </summary>
    public void PreLoad()
    {
        int cloneno = 0;
        // Every child is collected and hidden first, so later tag searches see one clone at a
        // time.
        foreach (Transform child in cl.transform)
        {
            if (child == null)
                break;

            clones[cloneno] = child.gameObject;
            clones[cloneno].SetActive(false);
            cloneno++;
        }

        int h = 0;

        // Each clone is shown on its own, its IK targets and joint rotations are copied, and it is
        // hidden again before the next one.
        foreach (GameObject c in clones)
        {

            if (c == null)
                break;

            c.SetActive(true);

            bipedIKtemp = c.GetComponent<BipedIK>();

            Debug.Log("c:" + h + c.name);

            rots = GameObject.FindGameObjectsWithTag("Rotatable");

            u = 0;


            u = 0;

            // Reads at most 6 targets. The value comes from the clone's BipedIK solver chosen by
            // the matching IK object's name, stored at that object's index; names not listed leave
            // the slot unchanged.
            while (u < 6 && u < IKobjects.Length)
            {
                GameObject g = IKobjects[u];
                Debug.Log("u:" + u + g.name);
                if (u < IKobjects.Length)
                {

                    if (g.name.Equals("Lft_Foot_IK"))
                    {
                        saveArray[h + 1].savePositions[u] =bipedIKtemp.solvers.leftFoot.IKPosition;
                    }
                    else if (g.name.Equals("Lft_Hand_IK"))
                    {
                        saveArray[h + 1].savePositions[u] = bipedIKtemp.solvers.leftHand.IKPosition;
                    }
                    else if (g.name.Equals("Rght_Foot_IK"))
                    {
                        saveArray[h + 1].savePositions[u] = bipedIKtemp.solvers.rightFoot.IKPosition;
                    }
                    else if (g.name.Equals("Rght_Hand_IK"))
                    {
                        saveArray[h + 1].savePositions[u] = bipedIKtemp.solvers.rightHand.IKPosition;
                    }
                    else if (g.name.Equals("Hip_IK"))
                    {
                        saveArray[h + 1].savePositions[u] =bipedIKtemp.solvers.pelvis.positionConstraint.position;
                    }
                    else if (g.name.Equals("Neck_IK"))
                    {
                        saveArray[h + 1].savePositions[u] =bipedIKtemp.solvers.spine.IKPosition;
                    }
                }

                u++;
            }

            u = 0;
            // rots holds whatever Rotatable objects are active right now, mainly the one clone
            // shown, so rotation index u follows that search's order.
            foreach (GameObject g in rots)
            {

                if (u < rots.Length)
                {
                    Debug.Log(g.name);
                    Debug.Log(u + "**" + rots.Length);
                    saveArray[h + 1].saveRotations[u] = g.transform.localRotation;
                    u++;
                }
            }

            c.SetActive(false);

            // After the clone at h = 0, saveNo becomes 1; after h = 4, it becomes 5.
            h++;
            saveNo = h;


        }

        cl.SetActive(false);


    }

    /// <summary>
    /// Waits until the frame is rendered, then copies a width x height block of the screen starting
    /// at pixel (100, 70) into a new mipmapped RGB texture kept in snapshotArray[savePos].
    /// </summary>
    public IEnumerator TakeSnapshot(int width, int height, int savePos)
    {
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(width, height,TextureFormat.RGB24 , true);
        texture.ReadPixels(new Rect(100, 70, width, height), 0, 0);
        texture.Apply();
        snapshotArray[savePos] = texture;
    }

    /// <summary>
    /// Shows a button's pressed texture for 0.14 seconds by flipping its flag twice; if two calls
    /// overlap, each flip still cancels out.
    /// </summary>
    public IEnumerator wait(int i)
    {
        toggle[i] = !toggle[i];
        yield return new WaitForSeconds(0.14f);
        toggle[i] = !toggle[i];
    }

    /// <summary>
    /// Steps through frames 1 to saveNo every 0.44 seconds. For each frame from 2 up it replaces
    /// that index's ghost with a fresh copy of the posed Player. Index 0 is a plain copy taken
    /// before any frame is loaded.
    /// </summary>
    public IEnumerator loadShadow()
    {
        shadowObj[0] = (GameObject)Instantiate(TheObject, TheObject.transform.position, TheObject.transform.rotation);
        shadowObj[0].name = "Shadow" + 0;


        for (int k = 1; k <= saveNo; k++)
        {
            yield return new WaitForSeconds(0.44f);
            load(k);
            currentSlot = k;

            TheObject = GameObject.FindWithTag("Player");


            // Ghost material: direct children other than "Full_Body_Joint" get alpha 0.2 and the
            // "Sprites/Diffuse" shader, so the copy shows through. The whole hierarchy, root
            // included, moves to the "Ignore Raycast" layer.
            if (currentSlot >= 2)
            {
                if (shadowObj[currentSlot] != null)
                    Destroy(shadowObj[currentSlot]);

                shadowObj[currentSlot] = (GameObject)Instantiate(TheObject, TheObject.transform.position, TheObject.transform.rotation);
                shadowObj[currentSlot].name = "Shadow" + currentSlot;
                shadowObj[currentSlot].tag = "Shadow";


                shader2 = Shader.Find("Sprites/Diffuse");

                foreach (Transform child in shadowObj[currentSlot].transform)
                {
                    if (child.name != "Full_Body_Joint")
                    {
                        Color c = child.renderer.material.color;
                        c.a = 0.2f;
                        child.renderer.material.color = c;
                        child.renderer.material.shader = shader2;

                    }
                }

                Transform[] childsT = new Transform[50];

                childsT = shadowObj[currentSlot].GetComponentsInChildren<Transform>();



                foreach (Transform child in childsT)
                {
                    child.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

                }
            }

        }

    }

    /// <summary>
    /// Hides the ghosts, then reads the saved frame count and arrays for the current sceneNo and
    /// shows frame 1; with no saved count it changes nothing else.
    /// </summary>
    public void LoadScene()
    {
        // Starts at 2 and stops at the first empty slot, the same hiding pattern used by reset,
        // Prev, Next and Play.
        for (int k = 2; k <= saveNo; k++)
        {
            if (shadowObj[k] != null)
            {
                shadowObj[k].SetActive(false);
            }
            else
            {
                break;
            }
        }

        if (PlayerPrefs.HasKey("saveNo" + sceneNo.ToString()))
        {
            saveNo = PlayerPrefs.GetInt("saveNo" + sceneNo.ToString());
            currentSlot = 1;

            for (int k = 1; k <= saveNo; k++)
            {

                // The key joins frame and scene numbers, for example frame 3 of scene 10 gives
                // "p310" and "r310", matching what the Save button writes.
                string frameKey = k.ToString() + sceneNo.ToString();

                saveArray[k].savePositions = PlayerPrefsX.GetVector3Array("p" + frameKey);
                saveArray[k].saveRotations = PlayerPrefsX.GetQuaternionArray("r" + frameKey);
            }

            load(currentSlot);

        }



    }

    /// <summary>
    /// Hides the ghosts without destroying them and sets every stored joint rotation in frames 0 to
    /// saveNo to identity. It leaves one frame and shows frame 0, so IK targets return to the
    /// positions captured in Start.
    /// </summary>
    void reset()
    {
        for (int k = 2; k <= saveNo; k++)
        {
            if (shadowObj[k] != null)
            {
                shadowObj[k].SetActive(false);
            }
            else
            {
                break;
            }
        }

        int t = 0;

        // Only RotJoints.Length rotations per frame are reset; stored positions are left as they
        // were.
        for (int k = 0; k <= saveNo; k++)
        {
            Debug.Log(RotJoints.Length);
            for (t = 0; t < RotJoints.Length; t++)
            {
                Debug.Log(t + "*" + RotJoints.Length);


                saveArray[k].saveRotations[t] = Quaternion.identity;
            }



        }

        saveNo = 1;
        currentSlot = 1;

        load(0);

    }

    /// <summary>
    /// Draws the panel and buttons each GUI pass. Button rectangles are fractions of the screen
    /// size, except the arrow buttons, which are fixed at 110x120 pixels. The frame labels are
    /// refreshed at the end.
    /// </summary>
    void OnGUI()
    {


        GUI.DrawTexture(new Rect(Screen.width * 0.2f, Screen.height * 0.85f, Screen.width * 0.6f, Screen.height * 0.15f), button_panel); //buttonholder


        if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.05f, Screen.width * 0.15f, Screen.height * 0.15f), (toggle[3]) ? home_on : home_off, "label"))
        {
            Application.LoadLevel("Menu");

        }

        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.85f, Screen.width * 0.14f, Screen.height * 0.14f), (toggle[4]) ? reset_on : reset_off, "label"))
        {

            reset();

        }

        if (GUI.Button(new Rect(Screen.width * 0.25f, Screen.height * 0.85f, Screen.width * 0.14f, Screen.height * 0.14f), (toggle[5]) ? save_on : save_off, "label"))
        {
            // Maps scenes 1 to 8 onto 9 to 12 (1 and 5 onto 9, 2 and 6 onto 10, and so on). The
            // field keeps the new value, so later saves in this session reuse the same keys; 9 to
            // 12 stay unchanged.
            if (sceneNo == 1 || sceneNo == 5)
            {
                sceneNo = 9;
            }
            else if (sceneNo == 2 || sceneNo == 6)
            {
                sceneNo = 10;
            }
            else if (sceneNo == 3 || sceneNo == 7)
            {
                sceneNo = 11;
            }
            else if (sceneNo == 4 || sceneNo == 8)
            {
                sceneNo = 12;
            }

            // Writes frames 1 to saveNo as "p"/"r" plus frame and scene number, then the count
            // under "saveNo" plus scene number, which LoadScene reads back.
            for (int k = 1; k <= saveNo; k++)
            {
                string frameKey = k.ToString() + sceneNo.ToString();

                if (PlayerPrefsX.SetVector3Array("p" + frameKey, saveArray[k].savePositions))
                {
                    Debug.Log("true" + k);
                }

                if (PlayerPrefsX.SetQuaternionArray("r" + frameKey, saveArray[k].saveRotations))
                {
                    Debug.Log("true1" + k);
                }

            }

            PlayerPrefs.SetInt("saveNo" + sceneNo.ToString(), saveNo);


            Debug.Log(saveNo);
            Debug.Log("what the fuck");
        }

        if (GUI.Button(new Rect(-100, -150, Screen.width / 7, Screen.height / 20), "Load"))
        {
        }

        // Each press flips play and starts a new Play coroutine; when play turns false, the
        // running loop ends at its next check.
        if (GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.85f, Screen.width * 0.15f, Screen.height * 0.15f), (!play) ? play_off : play_on, "label"))
        {
            play = !play;
            StartCoroutine(Play());
        }

        //Go to previous save
        if (GUI.Button(new Rect(Screen.width * 0.03f, Screen.height * 0.74f, 110, 120), (!toggle[1]) ? prev_off : prev_on, "label"))
        {
            // Flashes the button, hides all ghosts, then steps back one frame unless already on
            // frame 1.
            StartCoroutine(wait(1));

            for (int k = 2; k <= saveNo; k++)
            {
                if (shadowObj[k] != null)
                {
                    shadowObj[k].SetActive(false);
                }
                else
                {
                    break;
                }
            }

            if (currentSlot != 1)
            {
                currentSlot--;
                load(currentSlot);

                // For example, with saveNo 4 and moving from frame 3 to frame 2, ghosts 4 and 2
                // are shown again.
                if (currentSlot < saveNo && shadowObj[currentSlot + 2] != null)
                    shadowObj[currentSlot + 2].SetActive(true);

                if (shadowObj[currentSlot] != null)
                    shadowObj[currentSlot].SetActive(true);


                if ((currentSlot == saveNo) && shadowObj[currentSlot - 1] != null)
                    shadowObj[currentSlot - 1].SetActive(true);
            }
        }

        //Next save
        if (GUI.Button(new Rect(Screen.width * 0.8f, Screen.height * 0.74f, 110, 120), (!toggle[2]) ? next_off : next_on, "label"))
        {
            // The ghosts are looked up up to shadowObj[saveNo + 2], so frames stop at 97.
            if (currentSlot == saveNo && saveNo == 97)
                return;

            // Flashes the button and hides all ghosts before moving forward.
            StartCoroutine(wait(2));



            for (int k = 2; k <= saveNo; k++)
            {
                if (shadowObj[k] != null)
                {
                    shadowObj[k].SetActive(false);
                }
                else
                {
                    break;
                }
            }

            // Pressing Next on the last frame appends a frame: saveNo grows by one and the new
            // frame gets a copy of the current pose through save().
            bool added = currentSlot == saveNo;
            if (currentSlot == saveNo)
            {

                saveNo++;
            }


            if (currentSlot <= saveNo)
            {
                currentSlot++;
            }

            // With saveNo 3 on frame 3, the new frame 4 is saved and ghost 3 is shown. Moving from
            // frame 2 to 3 instead loads frame 3 and shows ghost 5 if it exists.
            if (added)
            {
                save();
                if (shadowObj[currentSlot - 1] != null)
                    shadowObj[currentSlot - 1].SetActive(true);
            }
            else
            {
                load(currentSlot);

                if (shadowObj[currentSlot + 2] != null)
                    shadowObj[currentSlot + 2].SetActive(true);
            }


            if (shadowObj[currentSlot] != null)
                shadowObj[currentSlot].SetActive(true);


            // For example, with saveNo 4 the copy is stored at player[4] as "Clone3" under cl.
            player[saveNo] = (GameObject)Instantiate(TheObject, TheObject.transform.position, TheObject.transform.rotation);
            player[saveNo].name = "Clone" + (saveNo - 1);
            player[saveNo].transform.parent = cl.transform;
            player[saveNo].SetActive(false);

            // currentSlot is at least 2 here, so the ghost for the frame just reached is always
            // rebuilt from the pose now shown. It uses the same fading as loadShadow, except that
            // "Hip_Joint" is the child left opaque.
            if (currentSlot >= 2)
            {
                if (shadowObj[currentSlot] != null)
                    Destroy(shadowObj[currentSlot]);

                shadowObj[currentSlot] = (GameObject)Instantiate(TheObject, TheObject.transform.position, TheObject.transform.rotation);
                shadowObj[currentSlot].name = "Shadow" + currentSlot;
                shadowObj[currentSlot].tag = "Shadow";


                shader2 = Shader.Find("Sprites/Diffuse");

                foreach (Transform child in shadowObj[currentSlot].transform)
                {
                    if (child.name != "Hip_Joint")
                    {
                        Color c = child.renderer.material.color;
                        c.a = 0.2f;
                        child.renderer.material.color = c;
                        child.renderer.material.shader = shader2;

                    }
                }

                Transform[] childsT = new Transform[50];

                childsT = shadowObj[currentSlot].GetComponentsInChildren<Transform>();


                foreach (Transform child in childsT)
                {
                    child.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

                }

            }

        }


        // The labels show the current position and count, for example "Frame:2/5" and "Total
        // Frames:5".
        slotNo.guiText.text = "Frame:" + currentSlot.ToString() + "/" + saveNo;
        maxSlot.guiText.text = "Total Frames:" + saveNo.ToString();


    }


    /// <summary>
    /// Builds a translucent copy of the Player at shadowObj[savePos] without removing one already
    /// there. The name uses saveNo rather than savePos, and no "Shadow" tag is set.
    /// </summary>
    public void createShadow(int savePos)
    {

        shadowObj[savePos] = (GameObject)Instantiate(TheObject, TheObject.transform.position, TheObject.transform.rotation);
        shadowObj[savePos].name = "Shadow" + saveNo;


        shader2 = Shader.Find("Sprites/Diffuse");

        foreach (Transform child in shadowObj[savePos].transform)
        {
            if (child.name != "Hip_Joint")
            {
                Color c = child.renderer.material.color;
                c.a = 0.2f;
                child.renderer.material.color = c;
                child.renderer.material.shader = shader2;

            }
        }

        Transform[] childsT = new Transform[50];

        childsT = shadowObj[savePos].GetComponentsInChildren<Transform>();


        foreach (Transform child in childsT)
        {
            child.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

        }

    }



    /// <summary>
    /// Applies one stored frame: first the joint rotations, then each IK object's world position
    /// and the matching BipedIK solver target on the Player's rig.
    /// </summary>
    public void load(int savePos)
    {

        Debug.Log("Inside load:" + savePos);

        int k = 0;

        // Rotation k goes to the k-th object in RotJoints, so it must match the order
        // SaveToTimeline used.
        foreach (GameObject g in RotJoints)
        {
            if (k < RotJoints.Length && RotJoints.Length != 0)
            {
                Debug.Log(g.name);
                g.transform.localRotation = saveArray[savePos].saveRotations[k];

                k++;
            }
        }

        k = 0;



     
        // The position index follows the IKobjects order. The solver target is chosen by the
        // object's name, and names not listed only move the object itself.
        for (var i = 0; i < IKobjects.Length; i++)
        {
            
            GameObject r = IKobjects[i];
            Debug.Log(r.name);


            r.transform.position = saveArray[savePos].savePositions[k];
           
            if (r.name.Equals("Lft_Foot_IK"))
            {
                bipedIK.solvers.leftFoot.IKPosition = saveArray[savePos].savePositions[k];
                Debug.Log("lft foot ik:" + saveArray[savePos].savePositions[k]);
            }
            else if (r.name.Equals("Lft_Hand_IK"))
            {
                bipedIK.solvers.leftHand.IKPosition = saveArray[savePos].savePositions[k];
            }
            else if (r.name.Equals("Rght_Foot_IK"))
            {
                bipedIK.solvers.rightFoot.IKPosition = saveArray[savePos].savePositions[k];
            }
            else if (r.name.Equals("Rght_Hand_IK"))
            {
                bipedIK.solvers.rightHand.IKPosition = saveArray[savePos].savePositions[k];
            }
            else if (r.name.Equals("Hip_IK"))
            {
                bipedIK.solvers.pelvis.positionConstraint.position = saveArray[savePos].savePositions[k];
            }
            else if (r.name.Equals("Neck_IK"))
            {
                bipedIK.solvers.spine.IKPosition = saveArray[savePos].savePositions[k];
            }
            
            k++;


        }



    }


    /// <summary>
    /// Both branches store the pose into currentSlot. Appending on the last frame also refreshes
    /// the frame labels right away instead of waiting for the next GUI pass.
    /// </summary>
    public void save()
    {
        if (currentSlot == saveNo)
        {
            SaveToTimeline(saveNo);
            currentSlot = saveNo;

            slotNo.guiText.text = "Frame:" + currentSlot.ToString() + "/" + saveNo;
            maxSlot.guiText.text = "Total Frames:" + saveNo.ToString();

        }
        else
        {
            SaveToTimeline(currentSlot);
        }
    }

    /// <summary>
    /// Captures the live pose into saveArray[savePos]: IK object world positions by IKobjects index
    /// and joint local rotations by RotJoints index. The frame's name is set to the current saveNo.
    /// </summary>
    public void SaveToTimeline(int savePos)
    {

        int k = 0;
        Debug.Log("******************" + savePos);


        int a = 0;

       



        
        for (var i = 0; i < IKobjects.Length; i++)
        {
            
            GameObject r = IKobjects[i];
            saveArray[savePos].savePositions[k] = r.transform.position;
            saveArray[savePos].name = saveNo.ToString();
            k++;

        }
    


        
        k = 0;
        foreach (GameObject g in RotJoints)
        {

            if (k < RotJoints.Length && RotJoints.Length != 0)
            {
                Debug.Log(g.name);
                Debug.Log(k + "**" + RotJoints.Length);
                saveArray[savePos].saveRotations[k] = g.transform.localRotation;


                k++;
            }
        }

    }


    /// <summary>
    /// Hides the ghosts and cycles frames 1 to saveNo about every 0.074 seconds until play is
    /// cleared. For example, with saveNo 3 it shows 1, 2, 3, 1, 2 and so on.
    /// </summary>
    IEnumerator Play()
    {
        int k = 0;
        for (k = 2; k <= saveNo; k++)
        {
            if (shadowObj[k] != null)
            {
                shadowObj[k].SetActive(false);
            }
            else
            {
                break;
            }
        }
        

        for (int i = 1; i <= saveNo && play; i++)
        {
            currentSlot = i;
            Debug.Log("TESTING**");
            // With only one frame nothing is loaded, so the current pose stays editable while the
            // loop keeps waiting.
            if (saveNo != 1)
            {
                load (i);
            }
            yield return new WaitForSeconds(0.074f);

            // Setting i to 0 makes the loop's increment restart at frame 1.
            if (currentSlot == saveNo)
            {
                i = 0;
            }


        }
    }


    /// <summary>
    /// Frame record with a name, positions and rotations; in the shown code it fills cloneArray.
    /// </summary>
    public class SaveArray
    {
        public string name;
        public Vector3[] savePositions = new Vector3[10];
        public Quaternion[] saveRotations = new Quaternion[10];


        /// <summary>
        /// Keeps the 10-element arrays from the field initialisers and fills only element 0.
        /// </summary>
        public SaveArray(string n, Vector3 p, Quaternion r)
        {
            name = n;
            savePositions[0] = p;
            saveRotations[0] = r;
        }

        /// <summary>
        /// Field initialisers run first, then these arrays replace them: 8 zero positions and 6
        /// all-zero quaternions, which differ from Quaternion.identity.
        /// </summary>
        public SaveArray()
        {
            name = string.Empty;
            savePositions = new[]
            {
                new Vector3(0F, 0F, 0F),
                new Vector3(0F, 0F, 0F),
                new Vector3(0F, 0F, 0F),
                new Vector3(0F, 0F, 0F),
                new Vector3(0F, 0F, 0F),
                new Vector3(0F, 0F, 0F),
                new Vector3(0F, 0F, 0F),
                new Vector3(0F, 0F, 0F)
            };
            saveRotations = new[]
            {
                new Quaternion(0, 0, 0, 0),
                new Quaternion(0, 0, 0, 0),
                new Quaternion(0, 0, 0, 0),
                new Quaternion(0, 0, 0, 0),
                new Quaternion(0, 0, 0, 0),
                new Quaternion(0, 0, 0, 0)
            };


        }
    }
}
