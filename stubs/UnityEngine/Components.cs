// Stands in for the Unity engine: the built-in components and assets the scripts use, the camera and raycasts.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The state last played, so a run can show it.</summary>
        public string PlayedState;

        /// <summary>
        /// Only records the name; Unity's Animator switches to and plays that state.
        /// </summary>
        public void Play(string stateName)
        {
            PlayedState = stateName;
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public class Texture : Object
    {
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class BoxCollider : Component
    {
        /// <summary>The box's size, centred on the object's position.</summary>
        public Vector3 size = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// An orthographic camera looking along +z at a 16:9 screen of 1920 by 1080 pixels.
    /// </summary>
    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1920;
        public const float ScreenHeight = 1080;

        public float orthographicSize = 5;

        /// <summary>
        /// Uses the fixed 1920 by 1080 screen and only the camera's position; Unity uses the real
        /// screen size and the camera's rotation too.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / ScreenWidth - 0.5f) * 2 * orthographicSize * ScreenWidth / ScreenHeight,
                c.y + (position.y / ScreenHeight - 0.5f) * 2 * orthographicSize,
                c.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box collider in the scene that the ray passes through, ahead of its origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject gameObject in Engine.Scene)
            {
                BoxCollider box = gameObject.GetComponent<BoxCollider>();
                if (box == null)
                {
                    continue;
                }
                float enter = 0;
                float exit = float.MaxValue;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = ray.origin[axis];
                    float d = ray.direction[axis];
                    // Ignores the object's rotation and scale, and a ray starting inside a box
                    // counts as a hit; Unity applies both to a BoxCollider and does not report
                    // colliders that contain the ray's origin.
                    float low = gameObject.transform.position[axis] - box.size[axis] / 2;
                    float high = low + box.size[axis];
                    if (d == 0)
                    {
                        if (o < low || o > high)
                        {
                            exit = -1;
                        }
                        continue;
                    }
                    float t1 = (low - o) / d;
                    float t2 = (high - o) / d;
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.transform = gameObject.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}
