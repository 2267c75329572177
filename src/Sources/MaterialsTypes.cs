/*
 * Holds a public list of MaterialKind values on a Unity component.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialsTypes : MonoBehaviour
{
    public List<MaterialKind> MaterialTypes;
}
