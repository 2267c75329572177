/*
 * Plays surface-dependent footstep, jump and landing sounds through the attached AudioSource. Each
 * play call looks up the hit's surface name among the configured SurfaceData entries and falls
 * back to generic when none matches.
 */
using UnityEngine;

namespace SmartFPController{

    [RequireComponent(typeof(AudioSource))]
    public class FootstepSFXManager : MonoBehaviour {

        void Awake() {
            audioSource = GetComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = GameSettings.SFXOutput;
            audioSource.playOnAwake = false;
            audioSource.loop = false;
            audioSource.spatialBlend = 1f;
            // Pitch follows the time scale, so a timeScale of 0.5 plays sounds at half pitch.
            audioSource.pitch = Time.timeScale;
        }

        public void PlayFootStepSound(RaycastHit hit) {
            AudioClip[] footsteps = GetSurfaceData(hit).footstepSounds;
            // The random index starts at 1 because the integer Range excludes its upper bound, so
            // with 4 clips it picks 1 to 3 and skips the clip in slot 0.
            int index = footsteps.Length > 1 ? Random.Range(1, footsteps.Length) : 0;
            audioSource.clip = footsteps[index];
            audioSource.PlayOneShot(audioSource.clip);
            // Swapping the played clip into slot 0 keeps it from being picked twice in a row.
            footsteps[index] = footsteps[0];
            footsteps[0] = audioSource.clip;
        }

        public void PlayJumpingSound(RaycastHit hit) {
            audioSource.PlayOneShot(GetSurfaceData(hit).jumpingSFX);
        }

        public void PlayLandingSound(RaycastHit hit) {
            audioSource.PlayOneShot(GetSurfaceData(hit).landingSFX);
        }

        SurfaceData GetSurfaceData(RaycastHit hit) {
            // Output and pitch are set again on every lookup, so settings or time-scale changes
            // made after Awake still take effect.
            audioSource.outputAudioMixerGroup = GameSettings.SFXOutput;
            audioSource.pitch = Time.timeScale;
            string surfaceName = SurfaceExtensions.GetSurface(hit);
            for (int i = 0; i < surfaces.Length; i++){
                // With duplicate names, the first matching entry wins.
                if (surfaces[i].name == surfaceName) {
                    return surfaces[i];
                }
            }
            return generic;
        }

        [System.Serializable]
        public struct SurfaceData {
            public string name;
            public AudioClip jumpingSFX;
            public AudioClip landingSFX;
            public AudioClip[] footstepSounds;
        }

        [SerializeField]
        SurfaceData generic;
        [SerializeField]
        SurfaceData[] surfaces;
        AudioSource audioSource;
    }
}
