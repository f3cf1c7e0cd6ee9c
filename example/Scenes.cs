/*
 * Builds each scene's objects by hand, fills in the fields a scene file would, and returns the
 * scene's BattleSystem; no script runs during a build. Build first empties the scene, then adds
 * what every scene shares: the three sliders, the main camera, the filter images, the textures and
 * the title button. It then branches on the name: Title adds the easy-mode toggle, names starting
 * with GameOver add the Over animator, and any other name gets the battle set-up, plus the camera
 * controls for KaisouMode. Objects built with inScene false are prefabs that scripts only use
 * through their clones.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene's objects, as the scene files would, and hands the
/// components their inspector values.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Builds "Title", "Stage_1" to "Stage_3", "KaisouMode" or "GameOver", "GameOver2",
    /// "GameOver3", and returns the scene's BattleSystem.
    /// </summary>
    public static BattleSystem Build(string sceneName)
    {
        // Destroys every object of the previous scene, so components held from it now compare
        // equal to null.
        Engine.NewScene();
        BattleSystem bs = Obj("BattleSystem").AddComponent<BattleSystem>();

        // These fixed starting values are what a script sees unless it changes them.
        Obj("SystemButtonCanvas/BGMSlider").AddComponent<Slider>().value = 0.4f;
        Obj("SystemButtonCanvas/SESlider").AddComponent<Slider>().value = 0.5f;
        Obj("SystemButtonCanvas/VoiceSlider").AddComponent<Slider>().value = 0.6f;
        GameObject mainCamera = Obj("Main Camera");
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.AddComponent<AudioSource>();
        mainCamera.AddComponent<Camera>().orthographicSize = 3.5f;
        bs.MyFilterModeImage = new Image[] { Obj("SystemButtonCanvas/Point").AddComponent<Image>(), Obj("SystemButtonCanvas/Trilinear").AddComponent<Image>() };
        bs._Texture = new Texture[] { new Texture(), new Texture(), new Texture() };
        bs.MyTaitoruButton = Obj("TitleCanvas/Button").AddComponent<Button>();
        bs.MyTaitoruText = Obj("TitleCanvas/Button/Text").AddComponent<Text>();
        // A prefab is outside Engine.Scene, so Find, Count and the frame loop never reach it, only
        // its clones.
        bs.MySEObj = new GameObject("SE", false);

        if (sceneName == "Title")
        {
            bs.EasyModeToggle = Obj("SystemButtonCanvas/EasyMode").AddComponent<Toggle>();
            bs.EasyModeToggle.isOn = true;
        }
        else if (sceneName.StartsWith("GameOver"))
        {
            bs.IsGameOver = true;
            bs.OverAnim = new Animator[] { Obj("Over").AddComponent<Animator>() };
        }
        else
        {
            BuildBattle(bs);
            if (sceneName == "KaisouMode")
            {
                BuildKaisouMode(bs, mainCamera);
            }
            else
            {
                bs.BattleStart = true;
                // Uses only the last character, so "Stage_1" to "Stage_3" give 1 to 3; KaisouMode
                // skips this branch and leaves BattleStart false.
                bs.NowStege = sceneName[sceneName.Length - 1] - '0';
            }
        }
        return bs;
    }

    private static void BuildBattle(BattleSystem bs)
    {
        GameObject player = Obj("Player");
        player.AddComponent<Animator>();
        player.AddComponent<Player>();
        Obj("HP_Canvas/HP_Sita _上地").AddComponent<Image>();
        Obj("HP_Canvas/PL_Sita _上地").AddComponent<Image>();
        Obj("GameOverSprite").AddComponent<Animator>();
        Obj("END_Canvas").AddComponent<Animator>();

        bs.MaxMonsterMarkCT = 5;
        bs.MonsterMarkCT = 2;
        bs.MonsterBMarkCT = 8;
        bs.MonsterMarkPos_L = At("MarkL", -6, 0);
        bs.MonsterMarkPos_R = At("MarkR", 6, 0);
        // Builds five prefabs named Monster_1 to Monster_5; only the fifth, at index 4, carries a
        // Teki_1_E.
        bs.MonsterObj = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            bs.MonsterObj[i] = new GameObject("Monster_" + (i + 1), false);
        }
        bs.MonsterObj[4].AddComponent<Teki_1_E>();
        bs.Monster_5_Pos = new Transform[] { At("Pos0", -4, 2), At("Pos1", 4, 2), At("Pos2", -4, -1), At("Pos3", 4, -1) };
        bs.MonsterObjB = new GameObject("MonsterB", false);

        bs.MyComboText = new GameObject("ComboText", false);
        bs.MyComboText.AddComponent<TextMesh>();
        Combo_Txt combo = bs.MyComboText.AddComponent<Combo_Txt>();
        combo.MyColorSpeed = 1;
        combo.MySpeed = 1;

        bs.AtkEffObj = new GameObject("AtkEff", false);
        bs.PlayerHitPos = At("PlayerHitPos", 0, 1);

        bs.PlayerMesh = Obj("Player/Body").AddComponent<MeshRenderer>();
        // The three alternative body meshes start hidden, each with its own Animator, while Body
        // keeps the default enabled state.
        bs.PlayerMesh_H = new MeshRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject h = Obj("Player/Body_H" + (i + 1));
            bs.PlayerMesh_H[i] = h.AddComponent<MeshRenderer>();
            bs.PlayerMesh_H[i].enabled = false;
            h.AddComponent<Animator>();
        }
    }

    private static void BuildKaisouMode(BattleSystem bs, GameObject mainCamera)
    {
        bs.KaisouMode = true;
        bs.MyPL_Range = Obj("KaisouCanvas/PLRange").AddComponent<Slider>();
        bs.MyPL_Range.value = 1;
        bs.PLRangeTxt = Obj("KaisouCanvas/PLRangeTxt").AddComponent<Text>();

        // The UI camera looks at its own part of the world, where the drag area lies at the
        // bottom of the screen.
        GameObject uiCamera = Obj("UICamera");
        uiCamera.transform.position = new Vector3(100, 0, -10);
        Camera ui = uiCamera.AddComponent<Camera>();
        // Size 5 shows 10 world units vertically and 10 × 1920/1080 ≈ 17.78 horizontally, centred
        // on x 100.
        ui.orthographicSize = 5;
        // The box spans x 92 to 108 and y -5 to -3. Screen point (960, 100) maps through UICamera
        // to (100, (100/1080 − 0.5) × 10 ≈ -4.07), which is inside the box. Screen point (960,
        // 900) maps to y ≈ 3.33, which is outside it.
        GameObject moveUI = At("MoveArea", 100, -4).gameObject;
        moveUI.tag = "Move_UI";
        moveUI.AddComponent<BoxCollider>().size = new Vector3(16, 2, 1);

        CameraMoveButton move = Obj("CameraMoveButton").AddComponent<CameraMoveButton>();
        move.UICamera = ui;
        move._MainCamera = mainCamera.GetComponent<Camera>();
        move.MainCameraTra = mainCamera.transform;
        move.MyText = Obj("LockCanvas/Text").AddComponent<Text>();
        move.MyImage = Obj("LockCanvas/Image").AddComponent<Image>();
        move.MyText.enabled = false;
        move.MyImage.enabled = false;
        move.LockButton = Obj("LockCanvas/Button").AddComponent<Button>();
        move.MyLockObj = new GameObject("LockMark", false);
        move.MyCameraSizeSlider = Obj("CameraSizeSlider").AddComponent<Slider>();
        // Starts at 3.5, the main camera's orthographicSize set above, so slider and camera agree
        // before any zoom.
        move.MyCameraSizeSlider.value = 3.5f;

        mainCamera.AddComponent<CameraSetMySize>()._CameraMoveButton = move;
    }

    /// <summary>An object in the scene at the end of a "Parent/Child" path.</summary>
    public static GameObject Obj(string path)
    {
        // Only the part after the last slash names the new object, and a new object is made even
        // if one already has that path. For "TitleCanvas/Button/Text", Find("TitleCanvas/Button")
        // gets the Button made just before, so Text is attached under it. For the first
        // "SystemButtonCanvas/..." path, Find gives null and the recursive Obj creates the parent,
        // which later sliders then reuse.
        int slash = path.LastIndexOf('/');
        GameObject gameObject = new GameObject(path.Substring(slash + 1));
        if (slash >= 0)
        {
            // Find returns the first match, so with two objects on the same parent path the child
            // goes under the earlier one.
            gameObject.transform.parent = (GameObject.Find(path.Substring(0, slash)) ?? Obj(path.Substring(0, slash))).transform;
        }
        return gameObject;
    }

    private static Transform At(string name, float x, float y)
    {
        Transform t = Obj(name).transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>Runs the frames for the given seconds, 50 a second.</summary>
    public static void Play(float seconds)
    {
        // The 0.001 margin absorbs the rounding error from adding 0.02 repeatedly. Play(12)
        // therefore runs exactly 600 frames rather than 601.
        for (float t = 0; t < seconds - 0.001f; t += 0.02f)
        {
            Engine.Frame(0.02f);
        }
    }

    /// <summary>How many objects of the scene have this name.</summary>
    public static int Count(string name)
    {
        int n = 0;
        // Only objects in the scene count; clones carry the prefab name plus "(Clone)".
        foreach (GameObject gameObject in Engine.Scene)
        {
            if (gameObject.name == name)
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>A click at a screen point: pressed in one frame, released in the next.</summary>
    public static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        // The press is cleared at the end of the first frame, so the release is set for the second
        // frame on its own.
        Input.ButtonDown = 0;
        Engine.Frame(0.02f);
        Input.ButtonUp = 0;
        Engine.Frame(0.02f);
    }
}
