/*
 * A hand-written coroutine state machine, nested in Root, that waits one frame and then re-runs
 * the owner's connectivity check, starting from the block stored under Key. Depending on the
 * owner's tag and on how many blocks the check reached, it may start BlockUpdateRoutine on the
 * owner and yield it, so Unity waits for that routine to finish.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Root : MonoBehaviour
{
    private sealed partial class NeighborCheckRoutine : IEnumerator, IDisposable, IEnumerator<object>
    {
        public bool MoveNext()
        {
            // The step is read before State is set to -1, so if a step throws or returns false,
            // the iterator counts as finished.
            int step = State;
            State = -1;
            switch (step)
            {
                case 0:
                    // Yielding null makes Unity resume this routine on the next frame. If Disposed
                    // is set, State stays -1 and the next call returns false.
                    Current = null;
                    if (!Disposed)
                    {
                        State = 1;
                    }
                    return true;
                case 1:
                    // If the block at Key was removed during the wait, the routine ends without
                    // recomputing anything.
                    if (!Owner.blocksByPoint.ContainsKey(Key))
                    {
                        return false;
                    }
                    Owner.ClearConnectivity();
                    Owner.PropagateGroundedFlags(Key);
                    // A Terrain owner, or a walk that visited every block (for example 12 of 12),
                    // skips the bearing checks.
                    if (Owner.tag.Equals("Terrain") || Owner.visitedPoints.Count >= Owner.blocksByPoint.Count)
                    {
                        if (Owner.tag.Equals("Terrain") && !Owner.groundConnected)
                        {
                            Current = Owner.StartCoroutine(Owner.BlockUpdateRoutine());
                            if (!Disposed)
                            {
                                State = 4;
                            }
                            return true;
                        }
                        return false;
                    }
                    if (!Owner.MultiblockAttachedToBearing)
                    {
                        Current = Owner.StartCoroutine(Owner.BlockUpdateRoutine());
                        if (!Disposed)
                        {
                            State = 3;
                        }
                        return true;
                    }
                    if (!Owner.bearingConnected)
                    {
                        Current = Owner.StartCoroutine(Owner.BlockUpdateRoutine());
                        if (!Disposed)
                        {
                            State = 2;
                        }
                        return true;
                    }
                    return false;
                // This also covers states 2, 3 and 4, so the routine ends once the yielded
                // BlockUpdateRoutine has finished.
                default:
                    return false;
            }
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return Current;
            }
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public NeighborCheckRoutine()
        {
        }

        object IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return Current;
            }
        }
    }
}
