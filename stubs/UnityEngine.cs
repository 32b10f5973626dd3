// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): only the members the scripts call.
// Unity does not run here; the example in example/ does its part.
using System;

namespace UnityEngine
{
    public class GameObject
    {
        public bool activeSelf { get; private set; }
        public bool destroyed { get; private set; }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        internal void Destroy()
        {
            activeSelf = false;
            destroyed = true;
        }
    }

    /// <summary>Each component sits on a GameObject of its own.</summary>
    public class MonoBehaviour
    {
        public GameObject gameObject { get; } = new GameObject();

        public static void Destroy(GameObject obj)
        {
            obj.Destroy();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine($"{exception.GetType().Name}: {exception.Message}");
        }
    }
}

namespace UnityEngine.UI
{
    public class InputField
    {
        public string text = string.Empty;
    }
}
