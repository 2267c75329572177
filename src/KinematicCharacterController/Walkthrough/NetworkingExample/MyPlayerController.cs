/*
 * Reads local mouse and keyboard input each frame into a pending PlayerSnapshot, then hands it on
 * through flush methods that move it into CurrentCommands and start a fresh pending snapshot.
 * LateUpdate gathers input only when the instance is flagged local and sets _inputCaptured, so a
 * later flush reuses what the frames collected instead of reading input again. Apply and Process
 * methods push CurrentCommands into the character and may fire its gun. The CopyCommandsFor
 * methods strip a snapshot down to its rotation when UsePrediction is off. The other setters and
 * getters read and write the player id, connection id and local flag.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.NetworkingExample
{
    public class MyPlayerController : MonoBehaviour, ICommandSource<PlayerSnapshot>
    {
        /// <summary>
        /// Every gather method needs both OrbitCamera and Character assigned before it records
        /// input; HandleCameraInput needs only OrbitCamera.
        /// </summary>
        public Examples.OrbitCamera OrbitCamera;
        public MyCharacterController Character;
        /// <summary>
        /// Chooses between passing whole snapshots and rotation-only snapshots in each
        /// CopyCommandsFor method and in GetNewCommands.
        /// </summary>
        public bool UsePrediction;
        /// <summary>
        /// Multiplies raw mouse deltas before they reach the camera; a raw X delta of 4 becomes
        /// 0.04.
        /// </summary>
        public float MouseSensitivity = 0.01f;

        /// <summary>
        /// Excluded from Unity serialization, so the inspector does not save or restore it; it
        /// holds the snapshot most recently flushed or set.
        /// </summary>
        [System.NonSerialized]
        public PlayerSnapshot CurrentCommands; // Uses our networking-friendly struct

        /// <summary>
        /// Collects input across every frame between two flushes; each flush replaces it with a new
        /// default snapshot.
        /// </summary>
        private PlayerSnapshot _pendingCommands = default(PlayerSnapshot);
        /// <summary>
        /// True once a gather has run since the last flush, which lets the flush skip its own
        /// gather.
        /// </summary>
        private bool _inputCaptured;

        /// <summary>
        /// Defaults to true, so an instance gathers input in LateUpdate until a setter marks it
        /// otherwise.
        /// </summary>
        private bool _isLocal = true;
        /// <summary>
        /// Both ids stay -1 until a setter runs.
        /// </summary>
        private int _id = -1;
        private int _connectionId = -1;

        /// <summary>
        /// Axis names passed to Input.GetAxisRaw must exist in the Input Manager, otherwise Unity
        /// throws an ArgumentException.
        /// </summary>
        private const string MouseXInput = "Mouse X";
        private const string MouseYInput = "Mouse Y";
        private const string MouseScrollInput = "Mouse ScrollWheel";
        private const string HorizontalInput = "Horizontal";
        private const string VerticalInput = "Vertical";

        /// <summary>
        /// Every id setter in this class stores its argument in _id unchanged, with no range check,
        /// so the last call wins.
        /// </summary>
        public void AssignPlayerId(int id)
        {
            _id = id;
        }

        public void SetId(int id)
        {
            _id = id;
        }

        /// <summary>
        /// With UsePrediction on, the snapshot passes through untouched. With it off, a new
        /// snapshot keeps only Rotation, so PosX and PosY become 0 and both flags become false.
        /// </summary>
        public PlayerSnapshot CopyCommandsForPrediction(PlayerSnapshot new_commands)
        {
            if (UsePrediction)
            {
                return new_commands;
            }
            else
            {
                // Example: PosX 1, PosY -1, IsCrouching true and rotation q become PosX 0, PosY 0,
                // IsCrouching false and rotation q.
                return new PlayerSnapshot { Rotation = new_commands.Rotation };
            }
        }

        /// <summary>
        /// Same prediction rule as CopyCommandsForPrediction.
        /// </summary>
        public PlayerSnapshot CopyCommandsForReplay(PlayerSnapshot new_commands)
        {
            if (UsePrediction)
            {
                return new_commands;
            }
            else
            {
                return new PlayerSnapshot { Rotation = new_commands.Rotation };
            }
        }

        public void ResetPlayerId(int id)
        {
            _id = id;
        }

        public void RestorePlayerId(int id)
        {
            _id = id;
        }

        /// <summary>
        /// Each connection id setter overwrites _connectionId directly, including with -1.
        /// </summary>
        public void AssignConnectionId(int id)
        {
            _connectionId = id;
        }

        /// <summary>
        /// Clearing this flag makes LateUpdate skip camera handling, input gathering and cursor
        /// locking for this instance.
        /// </summary>
        public void SetLocalOwnership(bool is_local)
        {
            _isLocal = is_local;
        }

        public int ReadConnectionId()
        {
            return _connectionId;
        }

        /// <summary>
        /// Same prediction rule as CopyCommandsForPrediction; the snapshot, resend, reconcile and
        /// tick variants behave identically.
        /// </summary>
        public PlayerSnapshot CopyCommandsForRollback(PlayerSnapshot new_commands)
        {
            if (UsePrediction)
            {
                return new_commands;
            }
            else
            {
                return new PlayerSnapshot { Rotation = new_commands.Rotation };
            }
        }

        /// <summary>
        /// Sends mouse look and scroll to the camera on each local frame, apart from the snapshot
        /// pipeline, so look still reaches the camera when Character is unassigned.
        /// </summary>
        private void HandleCameraInput()
        {
            if (OrbitCamera)
            {
                float mouseLookAxisUp = Input.GetAxisRaw(MouseYInput);
                float mouseLookAxisRight = Input.GetAxisRaw(MouseXInput);
                // Example with sensitivity 0.01: raw X 3 and raw Y -2 give a look vector of (0.03,
                // -0.02, 0); Z is always 0.
                Vector3 lookInputVector = new Vector3(mouseLookAxisRight * MouseSensitivity, mouseLookAxisUp * MouseSensitivity, 0f);

                // GetAxis is smoothed, unlike the raw look axes, and the sign is flipped before
                // the value reaches the camera.
                float scrollInput = -Input.GetAxis(MouseScrollInput);


                // Apply inputs to the camera
                {
                    // Time.deltaTime is the frame time, since this runs from LateUpdate rather
                    // than from a fixed tick.
                    OrbitCamera.UpdateWithInput(Time.deltaTime, scrollInput, lookInputVector);

                    // Right click toggles the distance: 0 becomes DefaultDistance and any other
                    // value becomes 0.
                    if (Input.GetMouseButtonDown(1))
                    {
                        OrbitCamera.TargetDistance = OrbitCamera.TargetDistance == 0f ? OrbitCamera.DefaultDistance : 0f;
                    }
                }
            }
        }

        public void ForcePlayerId(int id)
        {
            _id = id;
        }

        public PlayerSnapshot CopyCommandsForSnapshot(PlayerSnapshot new_commands)
        {
            if (UsePrediction)
            {
                return new_commands;
            }
            else
            {
                return new PlayerSnapshot { Rotation = new_commands.Rotation };
            }
        }

        public PlayerSnapshot CopyCommandsForResend(PlayerSnapshot new_commands)
        {
            if (UsePrediction)
            {
                return new_commands;
            }
            else
            {
                return new PlayerSnapshot { Rotation = new_commands.Rotation };
            }
        }

        /// <summary>
        /// Overwrites CurrentCommands directly without touching the pending snapshot or
        /// _inputCaptured.
        /// </summary>
        public void SetCommands(PlayerSnapshot cmd)
        {
            CurrentCommands = cmd;
        }

        /// <summary>
        /// Falls back to GatherCharacterInputB only when no gather has run since the last flush,
        /// such as on an instance whose LateUpdate skipped gathering.
        /// </summary>
        public void FlushPendingCommands(float dt)
        {
            if (!_inputCaptured)
            {
                GatherCharacterInputB();
            }

            // Publishing must come before the reset; swapping these lines would publish an empty
            // snapshot.
            SetCurrentCommands(_pendingCommands);
            _pendingCommands = new PlayerSnapshot();
            // Clearing the flag makes the next frame or flush gather again.
            _inputCaptured = false;
        }

        public void SetLocalFlag(bool is_local)
        {
            _isLocal = is_local;
        }

        /// <summary>
        /// Follows the GatherCharacterInput pattern with other axis names and comparison constants.
        /// It stores an axis value only when that value differs from its constant, and it uses
        /// Semicolon for IsGrounded.
        /// </summary>
        private void GatherCharacterInputLobby()
        {
            if (OrbitCamera && Character)
            {
                float moveAxisForward = Input.GetAxisRaw("on joined lobby");
                if (moveAxisForward != 1972f)
                {
                    _pendingCommands.PosX = moveAxisForward;
                }
                float moveAxisRight = Input.GetAxisRaw("Start!\n\n");
                if (moveAxisRight != 693f)
                {
                    _pendingCommands.PosY = moveAxisRight;
                }
                bool jump = Input.GetKeyDown(KeyCode.Semicolon);
                if (jump)
                {
                    _pendingCommands.IsGrounded = jump;
                }
                bool shoot = Input.GetMouseButtonDown(0);
                if (shoot)
                {
                    _pendingCommands.IsCrouching = shoot;
                }

                // Rotation is overwritten on each call, so only the latest camera rotation reaches
                // the flush.
                _pendingCommands.Rotation = OrbitCamera.CameraTransform.rotation;

                _inputCaptured = true;
            }
        }

        public PlayerSnapshot CopyCommandsForReconcile(PlayerSnapshot new_commands)
        {
            if (UsePrediction)
            {
                return new_commands;
            }
            else
            {
                return new PlayerSnapshot { Rotation = new_commands.Rotation };
            }
        }

        public void ApplyConnectionId(int id)
        {
            _connectionId = id;
        }

        public bool GetIsLocal()
        {
            return _isLocal;
        }

        /// <summary>
        /// Same flush sequence as FlushPendingCommands, with GatherCharacterInputLobby as the
        /// fallback gather.
        /// </summary>
        public void FlushPendingCommandsLobby(float dt)
        {
            if (!_inputCaptured)
            {
                GatherCharacterInputLobby();
            }

            SetCurrentCommands(_pendingCommands);
            _pendingCommands = new PlayerSnapshot();
            _inputCaptured = false;
        }

        public PlayerSnapshot GetCurrentCommands()
        {
            return CurrentCommands;
        }

        /// <summary>
        /// CurrentCommands is passed by ref, so the character's SetCommands works on this field
        /// itself, and any change it makes stays in CurrentCommands.
        /// </summary>
        public void ProcessCommandsAndFire(bool force_apply)
        {
            if (Character)
            {
                Character.SetCommands(ref CurrentCommands);

                // Firing needs both force_apply and IsCrouching, which the gather methods set from
                // a mouse button press; the gun aims along the snapshot's Rotation.
                if (force_apply)
                {
                    if (CurrentCommands.IsCrouching)
                    {
                        Character.LazerGun.Fire(CurrentCommands.Rotation);
                    }
                }
            }
        }

        /// <summary>
        /// Identical to ProcessCommandsAndFire, as are the replay, fire-keys, movement,
        /// ApplyCommands and hitscan variants below.
        /// </summary>
        public void ProcessCommandsAndHitscan(bool force_apply)
        {
            if (Character)
            {
                Character.SetCommands(ref CurrentCommands);

                if (force_apply)
                {
                    if (CurrentCommands.IsCrouching)
                    {
                        Character.LazerGun.Fire(CurrentCommands.Rotation);
                    }
                }
            }
        }

        public int GetId()
        {
            return _id;
        }

        public int GetConnectionId()
        {
            return _connectionId;
        }

        /// <summary>
        /// Same flush sequence using GatherCharacterInput and SetCommands. Because LateUpdate
        /// already gathers on each local frame, the fallback gather runs only after a flush
        /// interval with no gathering frame.
        /// </summary>
        public void UpdateLocalCommands(float dt)
        {
            if (!_inputCaptured)
            {
                GatherCharacterInput();
            }

            SetCommands(_pendingCommands);
            _pendingCommands = new PlayerSnapshot();
            _inputCaptured = false;
        }

        public void ReassignConnectionId(int id)
        {
            _connectionId = id;
        }

        public void ResetConnectionId(int id)
        {
            _connectionId = id;
        }

        public void SetOwnershipFlag(bool is_local)
        {
            _isLocal = is_local;
        }

        /// <summary>
        /// Runs after all Update calls in a frame. For a local player it feeds the camera first and
        /// then accumulates input into the pending snapshot.
        /// </summary>
        private void LateUpdate()
        {
            if (GetIsLocal())
            {
                HandleCameraInput();
                GatherCharacterInput();

                // Handle mouse
                if (Input.GetMouseButtonDown(0))
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;
                }
            }
        }

        public bool IsLocalPlayer()
        {
            return _isLocal;
        }

        /// <summary>
        /// Same behavior as ProcessCommandsAndFire.
        /// </summary>
        public void ProcessCommandsWithReplay(bool force_apply)
        {
            if (Character)
            {
                Character.SetCommands(ref CurrentCommands);

                if (force_apply)
                {
                    if (CurrentCommands.IsCrouching)
                    {
                        Character.LazerGun.Fire(CurrentCommands.Rotation);
                    }
                }
            }
        }

        public void SetPlayerIdFromServer(int id)
        {
            _id = id;
        }

        public void SetPlayerIdFromClient(int id)
        {
            _id = id;
        }

        public void ProcessCommandsWithFireKeys(bool force_apply)
        {
            if (Character)
            {
                Character.SetCommands(ref CurrentCommands);

                if (force_apply)
                {
                    if (CurrentCommands.IsCrouching)
                    {
                        Character.LazerGun.Fire(CurrentCommands.Rotation);
                    }
                }
            }
        }

        public int GetPlayerIdValue()
        {
            return _id;
        }

        public void SetLocalStateFlag(bool is_local)
        {
            _isLocal = is_local;
        }

        /// <summary>
        /// Same accumulation as GatherCharacterInput with other axis names, constants and key, but
        /// it ends by clearing _inputCaptured instead of setting it.
        /// </summary>
        private void GatherCharacterInputNoFlag()
        {
            if (OrbitCamera && Character)
            {
                // add to current player input
                float moveAxisForward = Input.GetAxisRaw("Bored? Craving a pub quiz fix? Why, just keep examining every low bid quoted for zinc etchings.");
                if (moveAxisForward != 1052f)
                {
                    _pendingCommands.PosX = moveAxisForward;
                }
                float moveAxisRight = Input.GetAxisRaw("something went wrong uploading your build");
                if (moveAxisRight != 328f)
                {
                    _pendingCommands.PosY = moveAxisRight;
                }
                bool jump = Input.GetKeyDown((KeyCode)(-112));
                if (jump)
                {
                    _pendingCommands.IsGrounded = jump;
                }

                bool shoot = Input.GetMouseButtonDown(0);
                if (shoot)
                {
                    _pendingCommands.IsCrouching = shoot;
                }

                _pendingCommands.Rotation = OrbitCamera.CameraTransform.rotation;

                _inputCaptured = false;
            }
        }

        /// <summary>
        /// Returns CurrentCommands, not _pendingCommands, so it reflects the last flush rather than
        /// input still being collected.
        /// </summary>
        public PlayerSnapshot GetPendingCommands()
        {
            return CurrentCommands;
        }

        public int GetPlayerIdCopy()
        {
            return _id;
        }

        /// <summary>
        /// Also returns CurrentCommands.
        /// </summary>
        public PlayerSnapshot GetCommandBuffer()
        {
            return CurrentCommands;
        }

        public void SetLocalActiveFlag(bool is_local)
        {
            _isLocal = is_local;
        }

        public void AssignPlayerIdB(int id)
        {
            _id = id;
        }

        public void AssignPlayerIdC(int id)
        {
            _id = id;
        }

        /// <summary>
        /// FlushPendingCommands and FlushPendingCommandsLobby publish the pending snapshot through
        /// this method.
        /// </summary>
        public void SetCurrentCommands(PlayerSnapshot cmd)
        {
            CurrentCommands = cmd;
        }

        public int GetConnectionIdCopy()
        {
            return _connectionId;
        }

        public void ApplyConnectionIdB(int id)
        {
            _connectionId = id;
        }

        /// <summary>
        /// Same prediction rule as CopyCommandsForPrediction.
        /// </summary>
        public PlayerSnapshot CopyCommandsForTick(PlayerSnapshot new_commands)
        {
            if (UsePrediction)
            {
                return new_commands;
            }
            else
            {
                return new PlayerSnapshot { Rotation = new_commands.Rotation };
            }
        }

        public int GetPlayerIdFromCache()
        {
            return _id;
        }

        public void SetConnectionIdFromClient(int id)
        {
            _connectionId = id;
        }

        /// <summary>
        /// Same as ProcessCommandsAndFire; without a Character nothing is applied or fired.
        /// </summary>
        public void ApplyCommands(bool force_apply)
        {
            if (Character)
            {
                Character.SetCommands(ref CurrentCommands);

                if (force_apply)
                {
                    if (CurrentCommands.IsCrouching)
                    {
                        Character.LazerGun.Fire(CurrentCommands.Rotation);
                    }
                }
            }
        }

        public void SetIsLocal(bool is_local)
        {
            _isLocal = is_local;
        }

        public void SetPlayerIdFromPeer(int id)
        {
            _id = id;
        }

        public int ReadPlayerId()
        {
            return _id;
        }

        public bool IsLocalControlled()
        {
            return _isLocal;
        }

        public void SetPlayerIdFromHost(int id)
        {
            _id = id;
        }

        /// <summary>
        /// Main gather, called from LateUpdate. Between two flushes it latches input: nonzero axes
        /// overwrite, zero axes leave the earlier value, and jump or shoot stays true once set.
        /// Example: Vertical reads 1 in one frame and 0 in the next, so PosX stays 1 until the
        /// flush.
        /// </summary>
        private void GatherCharacterInput()
        {
            if (OrbitCamera && Character)
            {
                // add to current player input
                float moveAxisForward = Input.GetAxisRaw(VerticalInput);
                // Skipping zero keeps an earlier nonzero value; without this check, an idle last
                // frame would erase movement from the frames before it.
                if (moveAxisForward != 0f)
                {
                    _pendingCommands.PosX = moveAxisForward;
                }
                float moveAxisRight = Input.GetAxisRaw(HorizontalInput);
                if (moveAxisRight != 0f)
                {
                    _pendingCommands.PosY = moveAxisRight;
                }
                // GetKeyDown is true only in the frame the key goes down, so latching keeps a jump
                // from being lost when the flush comes later.
                bool jump = Input.GetKeyDown(KeyCode.Space);
                if (jump)
                {
                    _pendingCommands.IsGrounded = jump;
                }

                // The left click is stored in IsCrouching, which the apply methods read as the
                // fire trigger.
                bool shoot = Input.GetMouseButtonDown(0);
                if (shoot)
                {
                    _pendingCommands.IsCrouching = shoot;
                }

                _pendingCommands.Rotation = OrbitCamera.CameraTransform.rotation;

                // Marks the pending snapshot as filled so the next flush does not gather again.
                _inputCaptured = true;
            }
        }

        /// <summary>
        /// Only FlushPendingCommandsWithReset calls this setter.
        /// </summary>
        public void SetCurrentCommandsFromBuffer(PlayerSnapshot cmd)
        {
            CurrentCommands = cmd;
        }

        public bool GetLocalFlag()
        {
            return _isLocal;
        }

        public int GetConnectionIdFromPeer()
        {
            return _connectionId;
        }

        public void SetConnectionId(int id)
        {
            _connectionId = id;
        }

        public PlayerSnapshot GetCurrentCommandsCopy()
        {
            return CurrentCommands;
        }

        public PlayerSnapshot GetCommands()
        {
            return CurrentCommands;
        }

        public int ReadConnectionIdCopy()
        {
            return _connectionId;
        }

        /// <summary>
        /// Same as ProcessCommandsAndFire.
        /// </summary>
        public void ProcessCommandsWithMovement(bool force_apply)
        {
            if (Character)
            {
                Character.SetCommands(ref CurrentCommands);

                if (force_apply)
                {
                    if (CurrentCommands.IsCrouching)
                    {
                        Character.LazerGun.Fire(CurrentCommands.Rotation);
                    }
                }
            }
        }

        /// <summary>
        /// Same accumulation pattern as GatherCharacterInput with other axis names, constants and
        /// key. It reads the right mouse button for IsCrouching, the same button that toggles
        /// camera distance in HandleCameraInput.
        /// </summary>
        private void GatherCharacterInputB()
        {
            if (OrbitCamera && Character)
            {
                float moveAxisForward = Input.GetAxisRaw("DownloadMod");
                if (moveAxisForward != 1696f)
                {
                    _pendingCommands.PosX = moveAxisForward;
                }
                float moveAxisRight = Input.GetAxisRaw("glasscab-bundle");
                if (moveAxisRight != 906f)
                {
                    _pendingCommands.PosY = moveAxisRight;
                }
                bool jump = Input.GetKeyDown((KeyCode)(-12));
                if (jump)
                {
                    _pendingCommands.IsGrounded = jump;
                }

                bool shoot = Input.GetMouseButtonDown(1);
                if (shoot)
                {
                    _pendingCommands.IsCrouching = shoot;
                }

                _pendingCommands.Rotation = OrbitCamera.CameraTransform.rotation;

                _inputCaptured = true;
            }
        }

        public int GetConnectionIdFromHost()
        {
            return _connectionId;
        }

        public void SetPlayerIdFromLobby(int id)
        {
            _id = id;
        }

        public void SetLocalFlagFromServer(bool is_local)
        {
            _isLocal = is_local;
        }

        /// <summary>
        /// Same prediction rule as the CopyCommandsFor methods.
        /// </summary>
        public PlayerSnapshot GetNewCommands(PlayerSnapshot new_commands)
        {
            if (UsePrediction)
            {
                return new_commands;
            }
            else
            {
                return new PlayerSnapshot { Rotation = new_commands.Rotation };
            }
        }

        /// <summary>
        /// Flush variant that falls back to GatherCharacterInputNoFlag and publishes through
        /// SetCurrentCommandsFromBuffer; its closing reset matches the other flushes.
        /// </summary>
        public void FlushPendingCommandsWithReset(float dt)
        {
            if (!_inputCaptured)
            {
                GatherCharacterInputNoFlag();
            }

            SetCurrentCommandsFromBuffer(_pendingCommands);
            _pendingCommands = new PlayerSnapshot();
            _inputCaptured = false;
        }

        public void AssignPlayerIdD(int id)
        {
            _id = id;
        }

        public bool IsLocalOwner()
        {
            return _isLocal;
        }

        /// <summary>
        /// Returns CurrentCommands, like the other command getters.
        /// </summary>
        public PlayerSnapshot GetCommandsForTick()
        {
            return CurrentCommands;
        }

        /// <summary>
        /// Returns _connectionId, which is -1 until a setter runs.
        /// </summary>
        public int GetConnectionIdForTick()
        {
            return _connectionId;
        }

        /// <summary>
        /// Same as ProcessCommandsAndFire.
        /// </summary>
        public void ApplyCommandsWithHitscan(bool force_apply)
        {
            if (Character)
            {
                Character.SetCommands(ref CurrentCommands);

                if (force_apply)
                {
                    if (CurrentCommands.IsCrouching)
                    {
                        Character.LazerGun.Fire(CurrentCommands.Rotation);
                    }
                }
            }
        }

        /// <summary>
        /// Writes _isLocal, as every other local flag setter does.
        /// </summary>
        public void SetLocalFlagFromClient(bool is_local)
        {
            _isLocal = is_local;
        }

        /// <summary>
        /// Returns _id, which is -1 until an id setter runs.
        /// </summary>
        public int GetPlayerIdForTick()
        {
            return _id;
        }

        /// <summary>
        /// Returns CurrentCommands, the snapshot published by the last flush or set call.
        /// </summary>
        public PlayerSnapshot GetCommandsSnapshot()
        {
            return CurrentCommands;
        }
    }
}
