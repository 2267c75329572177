/*
 * Three single-field payloads: a message string, a highlight flag and a name.
 */
using UnityEngine;

public class MessageArgs : System.EventArgs
{
    public string Message;
}

public class ActiveArgs : System.EventArgs
{
    public bool IsHighlighted;
}

public class NameArgs : System.EventArgs
{
    public string Name;
}
