/*
 * Marks an object as a ladder volume and plays footstep clips for it. Awake stores the object's
 * own transform and forces its required BoxCollider to be an enabled trigger. An AudioSource must
 * be handed in through one of the setters, which route it to the SFX mixer group. Until then every
 * play method returns without sound. Each play method sets the pitch from the time scale, plays
 * one random clip with PlayOneShot, and then reorders footstepSounds in place, so clip order is
 * state shared across calls.
 */
using UnityEngine;

namespace SmartFPController
{
    /// <summary>
    /// Guarantees a BoxCollider exists, so GetComponent&lt;Collider&gt;() in Awake finds one.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class Ladder : MonoBehaviour
    {
        /// <summary>
        /// Filled in the Inspector; the play methods rewrite its order at runtime. Methods that
        /// read slot 1 need at least two clips.
        /// </summary>
        public UnityEngine.AudioClip[] footstepSounds;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Transform mc;

        /// <summary>
        /// Null until a setter is called, and while null all play methods do nothing.
        /// </summary>
        private AudioSource m_AudioSource;
        /// <summary>
        /// Holds the clip just played, so it can be written back into the array after the swap.
        /// </summary>
        private AudioClip m_FootstepClip;

        /// <summary>
        /// GetLadderTransform1 through 6 all return the same value as LadderTransform.
        /// </summary>
        public Transform GetLadderTransform1()
        { return mc; }

        /// <summary>
        /// Picks from slots 1 to n-1, moves slot 1's clip into the chosen slot and puts the played
        /// clip at slot 0.
        /// </summary>
        public void PlayRandomFootstepA()
        {
            if (m_AudioSource == null)
            { return; }
            // Pitch follows Time.timeScale, so footsteps slow down and speed up with game time.
            m_AudioSource.pitch = Time.timeScale;
            // Random.Range with ints excludes the upper bound, giving 1..n-1, and a single clip
            // falls back to index 0.
            int index = footstepSounds.Length > 1 ? Random.Range(1, footstepSounds.Length) : 0;
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[1];
            footstepSounds[0] = m_FootstepClip;
        }

        /// <summary>
        /// The setter is private, so only Awake assigns the transform.
        /// </summary>
        public Transform LadderTransform
        {
            get { return mc; }
            private set { mc = value; }
        }

        /// <summary>
        /// Picks any slot, writes slot 1's clip into it, then stores the played clip in slot 1.
        /// </summary>
        public void PlayRandomFootstepB()
        {
            if (m_AudioSource == null)
            { return; }
            m_AudioSource.pitch = Time.timeScale;
            int index = Random.Range(0, footstepSounds.Length);
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[1];
            footstepSounds[1] = m_FootstepClip;
        }

        /// <summary>
        /// SetAudioSourceA, AssignAudioSource and SetAudioSourceB behave the same way. Passing null
        /// clears the source and silences later plays.
        /// </summary>
        public void SetAudioSourceA(AudioSource audioSource)
        {
            m_AudioSource = audioSource;
            if(m_AudioSource != null)
            {
                m_AudioSource.outputAudioMixerGroup = GameSettings.SFXOutput;
            }
        }

        public Transform GetLadderTransform2()
        { return mc; }

        public void AssignAudioSource(AudioSource audioSource)
        {
            m_AudioSource = audioSource;
            if(m_AudioSource != null)
            {
                m_AudioSource.outputAudioMixerGroup = GameSettings.SFXOutput;
            }
        }
        public UnityEngine.Transform GetLadderTransform3()
        {
            return mc;
        }
        /// <summary>
        /// Same steps as PlayRandomFootstepB.
        /// </summary>
        public void PlayRandomFootstepC()
        {
            if (m_AudioSource == null)
            { return; }
            m_AudioSource.pitch = Time.timeScale;
            int index = Random.Range(0, footstepSounds.Length);
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[1];
            footstepSounds[1] = m_FootstepClip;
        }

        public UnityEngine.Transform GetLadderTransform4()
        {
            return mc;
        }
        public Transform GetLadderTransform5()
        {
            return mc;
        }
        
        /// <summary>
        /// Same steps as PlayLadderFootstepSound.
        /// </summary>
        public void PlayRandomFootstepD()
        {
            if (m_AudioSource == null)
            { return; }
            m_AudioSource.pitch = Time.timeScale;
            int index = footstepSounds.Length > 1 ? Random.Range(1, footstepSounds.Length) : 0;
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[0];
            footstepSounds[0] = m_FootstepClip;
        }
        /// <summary>
        /// Picks any slot, writes slot 1's clip into it and puts the played clip at slot 0.
        /// </summary>
        public void PlayRandomFootstepE()
        {
            if (m_AudioSource == null)
            { return; }
            m_AudioSource.pitch = Time.timeScale;
            int index = Random.Range(0, footstepSounds.Length);
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[1];
            footstepSounds[0] = m_FootstepClip;
        }
        /// <summary>
        /// The collider is forced on and made a trigger so it marks a volume and doesn't block
        /// movement.
        /// </summary>
        private void Awake()
        {
            LadderTransform = transform;
            Collider collider = GetComponent<Collider>();
            collider.enabled = true;
            collider.isTrigger = true;
        }
        /// <summary>
        /// The played clip is swapped into slot 0, which the next pick skips, so the same clip
        /// never plays twice in a row. For example, with [a, b, c] and index 2, c plays and the
        /// array becomes [c, b, a], so the next pick is b or a.
        /// </summary>
        public void PlayLadderFootstepSound()
        {
            if (m_AudioSource == null)
            { return; }
            m_AudioSource.pitch = Time.timeScale;
            int index = footstepSounds.Length > 1 ? Random.Range(1, footstepSounds.Length) : 0;
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[0];
            footstepSounds[0] = m_FootstepClip;
        }
        public Transform GetLadderTransform6()
        {
            return mc;
        }

        
        /// <summary>
        /// Same steps as PlayLadderFootstepSound.
        /// </summary>
        public void PlayRandomFootstepF()
        {
            if (m_AudioSource == null)
            { return; }
            m_AudioSource.pitch = Time.timeScale;
            int index = footstepSounds.Length > 1 ? Random.Range(1, footstepSounds.Length) : 0;
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[0];
            footstepSounds[0] = m_FootstepClip;
        }
        public void SetAudioSourceB(AudioSource audioSource)
        {
            m_AudioSource = audioSource;
            if (m_AudioSource != null)
            {
                m_AudioSource.outputAudioMixerGroup = GameSettings.SFXOutput;
            }
        }
        /// <summary>
        /// Picks any slot, writes slot 0's clip into it and stores the played clip in slot 1.
        /// </summary>
        public void PlayRandomFootstepG()
        {
            if (m_AudioSource == null)
            { return; }
            m_AudioSource.pitch = Time.timeScale;
            int index = Random.Range(0, footstepSounds.Length);
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[0];
            footstepSounds[1] = m_FootstepClip;
        }
        /// <summary>
        /// Same steps as PlayRandomFootstepE.
        /// </summary>
        public void PlayRandomFootstepH()
        {
            if (m_AudioSource == null)
            { return; }
            m_AudioSource.pitch = Time.timeScale;
            int index = Random.Range(0, footstepSounds.Length);
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[1];
            footstepSounds[0] = m_FootstepClip;
        }
        /// <summary>
        /// Same steps as PlayRandomFootstepB.
        /// </summary>
        public void PlayRandomFootstepI()
        {
            if (m_AudioSource == null)
            { return; }
            m_AudioSource.pitch = Time.timeScale;
            int index = Random.Range(0, footstepSounds.Length);
            m_FootstepClip = footstepSounds[index];
            m_AudioSource.PlayOneShot(m_FootstepClip);
            footstepSounds[index] = footstepSounds[1];
            footstepSounds[1] = m_FootstepClip;
        }

    }
}
