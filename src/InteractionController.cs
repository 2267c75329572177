/*
 * A chained part that shows TargetObject and sets the animator to Idle on ResetActionTimer, plays
 * Hit on placement input, and hides the target on ResetPreviews. ApplyHitForceRange8 casts an
 * 8-unit ray along AimTransform against HitLayers, pushes any struck rigidbody forward at the hit
 * point and plays the sound.
 */
using UnityEngine;
public class InteractionController : ChainedPartBase
{
    public GameObject TargetObject;
    public Transform AimTransform;
    public LayerMask HitLayers;
    public Animator StateAnimator;
    public AudioSource SfxSource;
    public AudioClip SfxClip;

    public override void ResetActionTimer (string context) {
        TargetObject.SetActive(true);
        StateAnimator.Play("Idle");
    }

    public override void ProcessPlacementInput() {
        StateAnimator.Play("Hit");
    }

    public void EmptyStub05() {
    }

    public void EmptyStub08() {
    }

    public override void ResetPreviews() {
        TargetObject.SetActive(false);
    }

    public void ApplyHitForceRange8() {
        RaycastHit hit;
        if (Physics.Raycast(AimTransform.position, AimTransform.forward, out hit, 8, HitLayers)) {
            Rigidbody rb = hit.rigidbody;

            if (rb != null) {
                // Force grows as mass to the power 0.8: mass 32 gives 16 times PushForceScale, so
                // heavier bodies get more force but less per unit of mass.
                float pushForce = Mathf.Pow(rb.mass, 8f/10) * GameConfig.PushForceScale;
                rb.AddForceAtPosition(AimTransform.forward * pushForce, hit.point);
            }

            // The sound plays for any hit within range, even when the struck collider has no
            // rigidbody.
            SfxSource.clip = SfxClip;
            SfxSource.Play();
        }
    }

    public void HideTargetAlt7() {
        TargetObject.SetActive(false);
    }

    public void EmptyStub29() {
    }

    public void EmptyStub33() {
    }
}
