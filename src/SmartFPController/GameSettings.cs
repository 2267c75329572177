/*
 * Player options stored in PlayerPrefs and read or written on every property access, so nothing is
 * cached and changes apply at once. Unset values default to 1 for volumes and sensitivity and to
 * false for the two invert flags. The GetLookSensitivityByInvert properties negate the sensitivity
 * when that axis is inverted; for example, sensitivity 2 with InvertLookY gives -2 for Y.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace SmartFPController
{
    public static class GameSettings
    {
        /// <summary>
        /// SFXOutput is held only in memory, not in PlayerPrefs, so it is null each run until
        /// assigned.
        /// </summary>
        public static AudioMixerGroup SFXOutput;

        public static float MasterVolume { get { return PlayerPrefs.GetFloat("MasterVolume", 1f); } set { PlayerPrefs.SetFloat("MasterVolume", value); } }
        public static float MusicVolume { get { return PlayerPrefs.GetFloat("MusicVolume", 1f); } set { PlayerPrefs.SetFloat("MusicVolume", value); } }
        public static float SFXVolume { get { return PlayerPrefs.GetFloat("SFXVolume", 1f); } set { PlayerPrefs.SetFloat("SFXVolume", value); } }
        public static float VoiceVolume { get { return PlayerPrefs.GetFloat("VoiceVolume", 1f); } set { PlayerPrefs.SetFloat("VoiceVolume", value); } }
        public static float LookSensitivity { get { return PlayerPrefs.GetFloat("LookSensitivity", 1f); } set { PlayerPrefs.SetFloat("LookSensitivity", value); } }
        /// <summary>
        /// Booleans are stored as ints: 1 reads as true and any other stored value reads as false.
        /// </summary>
        public static bool InvertLookX { get { return PlayerPrefs.GetInt("InvertLookX", 0) == 1; } set { PlayerPrefs.SetInt("InvertLookX", value ? 1 : 0); } }
        public static bool InvertLookY { get { return PlayerPrefs.GetInt("InvertLookY", 0) == 1; } set { PlayerPrefs.SetInt("InvertLookY", value ? 1 : 0); } }

        public static float GetLookSensitivityByInvert_X { get { return InvertLookX ? -LookSensitivity : LookSensitivity; } }
        public static float GetLookSensitivityByInvert_Y { get { return InvertLookY ? -LookSensitivity : LookSensitivity; } }
    }
}
