/*
 * Payload giving listeners an origin Transform, a BuildController and four GameObject references.
 */
using UnityEngine;

public class BuildEventArgs : System.EventArgs
{
    public UnityEngine.Transform Origin;
    public BuildController Controller;
    public GameObject HeaderObject, BodyObject, FooterObject, ButtonObject;
}
