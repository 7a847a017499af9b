/*
 * Holds fixed folder prefixes as statics, reachable without any GameConstants instance.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour
{
    public static class ResourcesPath
    {
        public static string VisualEffectPath = "VisualEffects/";
        public static string AudioClipPath = "AudioClips/";
    }
}
