/*
 * Plays the assigned motion on the Animator at wake-up, naming the state by the motion's name.
 */
using UnityEngine;

namespace Assets.MobileOptimizedWater.Scripts
{
    public class AnimationStarter : MonoBehaviour
    {
        [SerializeField] private Animator animator;
        [SerializeField] private Motion animation;

        public void Awake()
        {
            animator.Play(animation.name);
        }
    }
}
