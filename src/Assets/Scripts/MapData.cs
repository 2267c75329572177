/*
 * Two payloads: a key/value string pair, and an index that IntValueArgs requires through its only
 * constructor.
 */
using System;
using UnityEngine;


public class StringPairArgs : System.EventArgs
{
    public string Key;
    public string Value;
}

public class IntValueArgs : System.EventArgs
{
    public int Index;

    public IntValueArgs(int index)
    {
        Index = index;
    }
}
