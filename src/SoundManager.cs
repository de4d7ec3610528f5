/*
 * Applies the sound on/off setting stored under "StateSound". Any stored value other than
 * SOUND_OFF, including an unset key, counts as on.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public const int SOUND_OFF = 1;
    public const int SOUND_ON = 2;

    private static bool soundEnabled;

    public static void SoundConfig()
    {
        soundEnabled = PlayerPrefs.GetInt("StateSound") != SOUND_OFF;
        // Sets the volume of every UIPlaySound button in the scene to 0 or 1.
        UIPlaySound[] Buttons = FindObjectsOfType(typeof(UIPlaySound)) as UIPlaySound[];
        foreach (UIPlaySound button in Buttons)
        {
            if (!soundEnabled)
            {
                button.volume = 0;
            }
            else
            {
                button.volume = 1;
            }
        }
    }

    public static void PlaySound(AudioClip clip)
    {
        soundEnabled = PlayerPrefs.GetInt("StateSound") != SOUND_OFF;
        if (!soundEnabled)
        {
            return;
        }
        if (clip != null)
        {
            // PlayClipAtPoint plays the clip at the world origin through a temporary audio source.
            AudioSource.PlayClipAtPoint(clip, Vector3.zero);
        }
    }
}
