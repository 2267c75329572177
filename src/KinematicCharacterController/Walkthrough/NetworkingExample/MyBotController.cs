/*
 * Every listed character gets the same scripted input each simulation step, moving forward and
 * back on a sine wave of replay time, with the camera turned to match.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.NetworkingExample
{
    public class MyBotController : MonoBehaviour
    {
        public MyCharacterController[] Characters;
        public float MovementPeriod = 1f;

        public void OnSimulate(float deltaTime)
        {
            BotInput playerInputs = new BotInput();
            // Turns the replay tick into seconds; for example, tick 100 with a 0.02 fixed step
            // gives 2.
            float x = SimulationHost.Instance.SimulationSystem.ReplayTick / ( 1f / Time.fixedDeltaTime );
            playerInputs.MoveAxisForward = Mathf.Sin(x * MovementPeriod) * Vector3.forward;
            // Slerp clamps t to 0..1, so backward movement keeps the camera facing backward.
            playerInputs.CameraRotation = Vector3.Slerp(-Vector3.forward, Vector3.forward, playerInputs.MoveAxisForward.z).normalized;

            for (int i = 0; i < Characters.Length; i++)
            {
                Characters[i].SetInputs(ref playerInputs);
            }
        }
    }
}
