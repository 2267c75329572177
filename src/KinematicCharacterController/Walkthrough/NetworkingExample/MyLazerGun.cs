/*
 * Fires a hitscan shot and spawns short-lived beam and impact effects. When the session is not a
 * client, a hit on a character triggers its hit effect and registers a stun at the current
 * simulation tick. On a server, the shot is written into a snapshot and sent to every client.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.NetworkingExample
{
    public class MyLazerGun : MonoBehaviour
    {
        public MyCharacterController OwningCharacter;
        public GameObject LazerBeamPrefab;
        public GameObject ImpactPrefab;

        public void Fire(Quaternion rotation)
        {
            Destroy(Instantiate(LazerBeamPrefab, transform.position, rotation), 0.2f);
            RaycastHit raycastHit;
            MyCharacterController hitPlayer = null;
            // ~0 selects every layer, and trigger colliders are ignored, so only solid colliders
            // within 100 units stop the ray.
            if (Physics.Raycast(transform.position, rotation * Vector3.forward, out raycastHit, 100.0f, ~0, QueryTriggerInteraction.Ignore))
            {
                Destroy(Instantiate(ImpactPrefab, raycastHit.point, Quaternion.identity), 5f);
                if (!SessionContext.CurrentSession.IsClient())
                {
                    // Only colliders with an attached Rigidbody are searched for a character, so
                    // static geometry leaves hitPlayer null.
                    Rigidbody col = raycastHit.collider.attachedRigidbody;
                    if (col)
                    {
                        hitPlayer = col.GetComponent<MyCharacterController>();
                        if (hitPlayer)
                        {
                            hitPlayer.OnHitFX();
                            SessionContext.ActiveGameManager.SimulationSystem.AddTickCallback(new StunEffect(hitPlayer), SessionContext.ActiveGameManager.SimulationSystem.CurrentTick);
                        }
                    }
                }
            }
            if (SessionContext.CurrentSession.IsServer())
            {
                SyncSnapshot bufferA = new SyncSnapshot();
                bufferA.Id = SessionContext.ActiveGameManager.SimulationSystem.CurrentTick;
                bufferA.Slot = OwningCharacter.OwningPlayer.GetId();
                bufferA.Rotation = rotation;
                // A miss, or a hit on a non-character, is sent as -1.
                bufferA.Flags = hitPlayer == null ? -1 : hitPlayer.GetId();
                bufferA.WriteState63(SessionContext.CurrentSession.NetBuffer);
                SessionContext.CurrentSession.SendBufferToAllClients(0);
            }
        }
    }
}
