/*
 * Event payloads for EventBus. RootPointArgs and RootPointSelectArgs have identical fields but are
 * distinct types, so casting one to the other fails.
 */
using System;
using UnityEngine;

public class RootPointArgs : System.EventArgs
{
    public Root Target;
    public Point HitPoint;
}

public class RootPointSelectArgs : System.EventArgs
{
    public Root Target;
    public Point HitPoint;
}

public class ModCardArgs : System.EventArgs
{
    public ModCard Card;
}

public class FlagArgs : System.EventArgs
{
    public bool IsEnabled;
}
