/*
 * Event payload holding one ChainedPartBase reference; listeners cast EventArgs to read it.
 */
using UnityEngine;

public class PanelArgs : System.EventArgs
{
    public ChainedPartBase Panel; 
}
