/*
 * Waits two physics steps and then resets a rigidbody's center of mass, using an enumerator whose
 * MoveNext advances a state field. The first two MoveNext calls each yield a new
 * WaitForFixedUpdate through current. The third call runs ResetCenterOfMass on body and ends the
 * sequence. Dispose only sets a flag that stops later state advances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Root : MonoBehaviour
{
    private sealed partial class BodyRoutine : IEnumerator<object>, IEnumerator, System.IDisposable
    {
        [System.Diagnostics.DebuggerHidden]
        public BodyRoutine()
        {
        }

        public Rigidbody body;
        public int state;
        public object current;
        public bool disposed;

        public void Dispose()
        {
            disposed = true;
        }

        public bool MoveNext()
        {
            int previousState = state;
            state = -1;
            switch (previousState)
            {
                case 0:
                    current = new WaitForFixedUpdate();
                    // Once disposed, state stays at -1, so this call still returns true but the
                    // next MoveNext returns false.
                    if (!disposed)
                    {
                        state = 1;
                    }
                    return true;
                case 1:
                    current = new WaitForFixedUpdate();
                    if (!disposed)
                    {
                        state = 2;
                    }
                    return true;
                case 2:
                    // This runs on the third call, after two fixed updates, so body must be set
                    // before then.
                    body.ResetCenterOfMass();
                    state = -1;
                    break;
            }
            return false;
        }

        [System.Diagnostics.DebuggerHidden]
        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        object IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return current;
            }
        }
    }
}
