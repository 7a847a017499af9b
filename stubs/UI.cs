// Stand-in for the Unity engine's UI, pointer events and scene loading, and for the two asset
// packages that src/ calls (TextMesh Pro's text and DOTween's shake), written from the callers:
// not the engine or the packages themselves. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        float current;

        public float value { get => current; set => current = Mathf.Clamp(value, 0, 1); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray()) call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The build settings: the scene builder at each build index.
        /// </summary>
        public static readonly List<Action> buildScenes = new List<Action>();

        /// <summary>
        /// At the end of the frame every scene object goes and the scene at that index is built.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves the transform by a new random offset every frame for the duration, the strength
        /// fading to nothing when fadeOut is set; the last offset is taken back at the end.
        /// </summary>
        public static void DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Engine.StartRoutine(target.gameObject, Shake(target, duration, strength, fadeOut));
        }

        static IEnumerator Shake(Transform target, float duration, float strength, bool fadeOut)
        {
            Vector3 offset = Vector3.zero;
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                float size = fadeOut ? strength * (1 - t / duration) : strength;
                Vector3 next = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized * size;
                target.position += next - offset;
                offset = next;
                yield return null;
            }
            target.position -= offset;
        }
    }
}
