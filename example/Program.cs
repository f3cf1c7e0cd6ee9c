/*
 * Plays one scripted session through Title, Stage_1, Title again, KaisouMode, Stage_1 and the
 * game-over scene. It calls BattleSystem's public methods, sets Input fields and steps
 * Engine.Frame, then prints what the scripts left behind. Each Scenes.Build destroys the previous
 * scene, so bs and any component taken from a scene are only good until the next Build. Static
 * state carries over between builds: the data folder, PlayerPrefs, Input and
 * SceneManager.RequestedScene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays once through the game as a player would, with a fresh data folder, and prints what the
/// scripts computed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Set before any scene is built, so the scripts read and write only in a new, empty
        // folder.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game-data-").FullName;
        Console.WriteLine("Data folder: " + Application.persistentDataPath);

        BattleSystem bs = Scenes.Build("Title");
        // No script has run yet, because Start and Update only run inside Engine.Frame, so the
        // values printed below come from this frame.
        Engine.Frame(0.02f);
        Console.WriteLine("Title: saved stage " + bs.MyStageID + ", title button shown " + bs.MyTaitoruButton.enabled);
        foreach (string file in Directory.GetFiles(Application.persistentDataPath))
        {
            Console.WriteLine("  " + Path.GetFileName(file) + ": " + new FileInfo(file).Length + " bytes");
        }
        bs.Trilinear_Button();
        // Changing a slider's value raises no event, so SetBGMVol and the three writers are called
        // by hand.
        GameObject.Find("SystemButtonCanvas/BGMSlider").GetComponent<Slider>().value = 0.8f;
        bs.SetBGMVol();
        bs.SetConfig_Writer();
        bs.SetConfigB_Writer();
        bs.SetConfigC_Writer();
        Engine.Frame(0.02f);
        Console.WriteLine("Config saved: filter " + bs._Texture[0].filterMode + ", BGM volume " + GameObject.Find("Main Camera").GetComponent<AudioSource>().volume);

        bs = Scenes.Build("Stage_1");
        // Runs 600 frames at 0.02 s each; clones of the Monster_1 prefab are named
        // "Monster_1(Clone)", which is the name Count matches.
        Scenes.Play(12);
        Console.WriteLine("Stage_1 after 12s: monsters spawned " + Scenes.Count("Monster_1(Clone)"));
        for (int hit = 0; hit < 100; hit++)
        {
            bs.SetAtkEff();
            bs.SetComboInt(new Vector3(6, 1, 0));
            Engine.Frame(0.02f);
        }
        // New objects are appended to Engine.Scene, so this reads the most recently created
        // object; if that object has no TextMesh, GetComponent gives null and the next line
        // throws.
        TextMesh comboText = Engine.Scene[Engine.Scene.Count - 1].GetComponent<TextMesh>();
        Console.WriteLine("100 hits: last text \"" + comboText.text + "\" at scale " + comboText.transform.localScale + ", END_Canvas "
            + GameObject.Find("END_Canvas").GetComponent<Animator>().PlayedState + ", saved stage " + bs.MyStageID);
        bs.SetDamage(30);
        Console.WriteLine("Damage 30 in easy mode: HP " + bs.NowHP + ", PL " + bs.NowPL);
        Scenes.Play(2);
        Console.WriteLine("After 2s: HP " + bs.NowHP.ToString("0.0") + ", PL " + bs.NowPL.ToString("0.0")
            + ", HP gauge " + GameObject.Find("HP_Canvas/HP_Sita _上地").GetComponent<Image>().fillAmount.ToString("0.000"));

        // Build resets the sliders to 0.4, 0.5 and 0.6 and every texture to Bilinear, so any other
        // value printed after one frame was set by the scripts.
        bs = Scenes.Build("Title");
        Engine.Frame(0.02f);
        Console.WriteLine("Title again: title button shown " + bs.MyTaitoruButton.enabled + ", BGM slider "
            + GameObject.Find("SystemButtonCanvas/BGMSlider").GetComponent<Slider>().value + ", filter " + bs._Texture[0].filterMode);

        bs = Scenes.Build("KaisouMode");
        CameraMoveButton move = GameObject.Find("CameraMoveButton").GetComponent<CameraMoveButton>();
        Transform mainCamera = GameObject.Find("Main Camera").transform;
        Engine.Frame(0.02f);
        move.MyCameraSizeSlider.value = 2;
        move.SetCameraSize();
        // Through UICamera this point lies inside the MoveArea box; the numbers are traced at
        // MoveArea in Scenes.Build.
        Input.mousePosition = new Vector3(960, 100, 0);
        // The end of every frame clears ButtonDown, MouseX and MouseY, so the press lasts one
        // frame and the axes are set again on each pass of the loop.
        Input.ButtonDown = 0;
        Engine.Frame(0.02f);
        for (int i = 0; i < 10; i++)
        {
            Input.MouseX = 1;
            Input.MouseY = 0.5f;
            Engine.Frame(0.02f);
        }
        Input.ButtonUp = 0;
        Engine.Frame(0.02f);
        Console.WriteLine("KaisouMode: zoom 2, dragged camera to " + mainCamera.position);
        move.SetLock();
        Scenes.Click(480, 540);
        Console.WriteLine("Lock click: camera at " + mainCamera.position + ", lock marks " + Scenes.Count("LockMark(Clone)"));

        bs = Scenes.Build("Stage_1");
        Engine.Frame(0.02f);
        bs.SetDamage_H_1();
        bs.GotoGameOver();
        Console.WriteLine("H damage: game over scene asked " + SceneManager.RequestedScene);
        // SceneManager.LoadScene only records the name, so the requested game-over scene is built
        // here by hand.
        bs = Scenes.Build(SceneManager.RequestedScene);
        Engine.Frame(0.02f);
        Console.WriteLine("GameOver: animation " + bs.OverAnim[0].PlayedState);
        bs.GotoRetry();
        Console.WriteLine("Retry asks for " + SceneManager.RequestedScene);
    }
}
