/*
 * State-change payload whose Data is an untyped object that listeners must cast.
 */
using UnityEngine;

public class StateChangeArgs : System.EventArgs
{
    public int OldState, NewState;
    public CommandKind Reason;
    public object Data;
}
