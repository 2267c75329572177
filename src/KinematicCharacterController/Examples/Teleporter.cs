/*
 * Moves a character entering this trigger to the linked teleporter's position and rotation,
 * notifies listeners, and locks the destination so arriving there doesn't send it straight back.
 */
using UnityEngine;
using UnityEngine.Events;

namespace KinematicCharacterController.Examples
{
    public class Teleporter : MonoBehaviour
    {
        public Teleporter TeleportTo;
        public UnityAction<ExampleCharacterController> OnCharacterTeleport;

        public bool Locked { get; set; }

        private void OnTriggerEnter(Collider collider)
        {
            if (!Locked)
            {
                ExampleCharacterController ch = collider.GetComponent<ExampleCharacterController>();
                if (ch)
                {
                    ch.CharacterMotor.SetPositionAndRotation(TeleportTo.transform.position, TeleportTo.transform.rotation, true);
                    if (OnCharacterTeleport != null)
                    {
                        OnCharacterTeleport(ch);
                    }
                    // Makes the destination skip its next trigger entry, which then clears the
                    // lock.
                    TeleportTo.Locked = true;
                }
            }

            // Runs on every entry, so a lock lasts for exactly one entry.
            Locked = false;
        }
    }
}
