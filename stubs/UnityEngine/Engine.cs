// Stand-in for the Unity engine's services (UnityEngine): application, input that the host sets
// for each frame, resources read from the Resources folder beside the program, a camera that
// looks straight down on the board, box colliders under a screen point, materials and logging.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static string loadedLevelName;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        public static string persistentDataPath = ".";
        public static bool quit;

        // Loads at the end of the frame.
        public static void LoadLevel(string name) { Player.pending_scene = name; }

        public static void Quit() { quit = true; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // What the player does in one frame; the host sets it, and the frame's end clears it.
    public static class Input
    {
        public static Vector3 mouse_position;
        public static bool mouse_down, mouse_held, mouse_up;
        public static readonly List<Touch> touches = new List<Touch>();
        public static KeyCode key_down;

        // Follows the first touch, as on a phone.
        public static Vector3 mousePosition => touches.Count > 0 ? (Vector3)touches[0].position : mouse_position;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => mouse_down;
        public static bool GetMouseButton(int button) => mouse_held;
        public static bool GetMouseButtonUp(int button) => mouse_up;
        public static bool GetKeyDown(KeyCode key) => key_down == key;

        internal static void Clear()
        {
            mouse_down = mouse_held = mouse_up = false;
            touches.Clear();
            key_down = KeyCode.None;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public static class Resources
    {
        // The file of that path under Resources, whatever its extension; null when there is none.
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            return files.Length == 0 ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(files[0]) };
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component
    {
    }

    // A unit box about its object's position.
    public class BoxCollider : Collider
    {
    }

    public class Camera
    {
        public static readonly Camera main = new Camera();
        const float height = 10f, pixels_per_unit = 80f;

        public Ray ScreenPointToRay(Vector3 p) => new Ray
        {
            origin = new Vector3((p.x - Screen.width / 2f) / pixels_per_unit, height, (p.y - Screen.height / 2f) / pixels_per_unit),
            direction = Vector3.down
        };

        public Vector3 WorldToScreenPoint(Vector3 w) =>
            new Vector3(w.x * pixels_per_unit + Screen.width / 2f, w.z * pixels_per_unit + Screen.height / 2f, height - w.y);
    }

    public static class Physics
    {
        // The nearest collider straight below the ray's origin.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider c in Player.Active<Collider>())
            {
                Vector3 p = c.transform.position;
                float distance = ray.origin.y - p.y;
                if (Math.Abs(p.x - ray.origin.x) <= 0.5f && Math.Abs(p.z - ray.origin.z) <= 0.5f && distance < nearest)
                {
                    nearest = distance;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }

    // Immediate-mode GUI: a button is drawn in the OnGUI pass and is pressed when the player
    // pressed its label.
    public static class GUILayout
    {
        public static bool Button(string text)
        {
            Player.gui_labels.Add(text);
            return text == Player.gui_pressed;
        }
    }
}
