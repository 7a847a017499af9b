// Stand-in for the Unity engine's modules that src/ and host/ call (camera and physics, input,
// animation, particles, audio, resources, text, application, assets and attributes): not the
// engine itself. Nothing is drawn and nothing is heard; sounds print the clip they play.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1600, pixelHeight = 900;

        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.live.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float UnitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 offset = new Vector3((pos.x - pixelWidth / 2f) * UnitsPerPixel, (pos.y - pixelHeight / 2f) * UnitsPerPixel, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / UnitsPerPixel + pixelWidth / 2f, local.y / UnitsPerPixel + pixelHeight / 2f, local.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// A box of this size centred on its object.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// The nearest active box that the ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (BoxCollider box in Engine.live.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()))
            {
                Vector3 low = box.transform.position - box.size / 2, high = box.transform.position + box.size / 2;
                float near = 0, far = hitInfo.collider == null ? maxDistance : hitInfo.distance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < low[i] || o > high[i]) far = -1;
                        continue;
                    }
                    float t1 = (low[i] - o) / d, t2 = (high[i] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    hitInfo.collider = box;
                    hitInfo.distance = near;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool buttonDown;

        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;

        /// <summary>
        /// The host's mouse: the left button goes down at this screen point for the next frame.
        /// </summary>
        public static void PressMouse(Vector3 position)
        {
            mousePosition = position;
            buttonDown = true;
        }
    }

    public class Animator : Behaviour
    {
        public string currentState = "idle";

        public void Play(string stateName)
        {
            currentState = stateName;
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    /// <summary>
    /// Emits for its duration (for ever when looping) once played; each particle lives
    /// startLifetime seconds of game time.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1, startLifetime = 1;
        public bool loop, playOnAwake = true;
        double emitUntil = double.MinValue;

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.emitUntil = p.loop ? double.MaxValue : Engine.time + p.duration;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.emitUntil = Math.Min(p.emitUntil, Engine.time);
            }
        }

        public bool IsAlive(bool withChildren = true) => Family(withChildren).Any(p => Engine.time < p.emitUntil + p.startLifetime);

        ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// The speakers' stand-in: a played clip is printed.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[sound] " + clip.name);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds a file under the program's Resources folder by its path without extension.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0;
            return found ? new T { name = Path.GetFileName(path) } : null;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Sprite : Object
    {
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit()
        {
            hasQuit = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
