// Stands in for the Unity engine: the UI components and the scene manager.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene last asked for; the host builds it.</summary>
        public static string RequestedScene;

        public static void LoadScene(string sceneName)
        {
            RequestedScene = sceneName;
        }
    }
}
