// Stand-in for the Unity parts the scripts use: renderers keep their values (nothing is drawn), audio
// prints the clip's name (there is no sound device), 2D physics knows circle colliders only.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) => Console.WriteLine("clip " + clip.name);
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();

        /// <summary>
        /// One world unit a pixel, seen from the origin: screen and world points are the same.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    /// <summary>
    /// A circle collider; every collider here is a trigger.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;

        internal bool Touches(Vector3 point, float other_radius) => (transform.position - point).magnitude <= radius + other_radius;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Engine.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Touches(new Vector3(point.x, point.y), radius)).ToArray();
    }

    public static class LayerMask
    {
        /// <summary>
        /// Unity's built-in layers, then this project's user layer 8.
        /// </summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Test_Layer" };

        public static int GetMask(params string[] layerNames) => layerNames.Select(n => Array.IndexOf(layers, n)).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static int button_down = -1;

        public static bool GetMouseButtonDown(int button) => button_down == button;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame the running scene is cleared and the named one is built.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.next_scene = sceneName;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Only a field type here: the example presses a button by calling its script's method.
    /// </summary>
    public class Button : Behaviour
    {
    }
}
