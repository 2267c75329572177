using System.Collections.Generic;
using UnityEngine;

public class Paintable : MonoBehaviour
{
    /// <summary>
    /// Renderers this component holds; nothing in this class reads them.
    /// </summary>
    public List<Renderer> Renderers;
}
