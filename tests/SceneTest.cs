using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own data folder and a clean engine state; scenes come from the example's
/// builders and run through the stand-in's frame loop.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test-").FullName;
        PlayerPrefs.DeleteAll();
        SceneManager.RequestedScene = null;
        Cursor.visible = true;
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Builds the scene and runs its first frame.</summary>
    protected static BattleSystem Start(string sceneName)
    {
        BattleSystem bs = Scenes.Build(sceneName);
        Engine.Frame(0.02f);
        return bs;
    }

    protected static T Get<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    protected static byte[] DataFile(string name)
    {
        return File.ReadAllBytes(Path.Combine(Application.persistentDataPath, name));
    }

    protected static float SavedStage()
    {
        return System.BitConverter.ToSingle(DataFile("MySaveFile.dat"), 0);
    }
}
