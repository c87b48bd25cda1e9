/*
 * Holds the button-press sound ID and an audio service whose PlaySFX only writes the requested ID
 * to the Unity log.
 */
using UnityEngine;

namespace CoreFramework
{
    public static class AudioIdentifiers
    {
        public const string k_buttonPressed = "ButtonPressed";
    }

    public class AudioService : Service
    {
        public void PlaySFX(string id)
        {
            Debug.Log("AudioService: PlaySFX " + id);
        }
    }
}
