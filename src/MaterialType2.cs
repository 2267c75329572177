/*
 * Tags a GameObject with one surface category, chosen in the Inspector through the serialized
 * TypeOfMaterial field.
 */
using System;
using UnityEngine;

public class MaterialType2 : MonoBehaviour
{
    [Serializable]
    public enum MaterialTypeEnum
    {
        Plaster,
        Metall,
        Folliage,
        Rock,
        Wood,
        Brick,
        Concrete,
        Dirt,
        Glass,
        Water
    }

    public MaterialTypeEnum TypeOfMaterial;
}
