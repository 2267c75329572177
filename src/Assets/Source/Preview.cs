/*
 * Tints a preview object's renderers while it overlaps any trigger collider not tagged "Terrain"
 * and restores the default colour when the last overlap ends. A counter lets several overlaps
 * stack; disabling resets everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class Preview : MonoBehaviour
{
    public Color DefaultColor;
    public Color CollidedColor;
    public bool IsCollided;
    public int collidedCount;
    public List<MeshRenderer> Renderers = new List<MeshRenderer>();
    public Transform Models;

    /// <summary>
    /// Resetting here makes a re-enabled preview start with the default colour and zero overlaps.
    /// </summary>
    private void OnDisable() {
        SetColor(DefaultColor);
        IsCollided = false;
        collidedCount = 0;
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag.Equals("Terrain"))
        {
            return;
        }
        collidedCount++;
        if (!IsCollided)
        {
            SetColor(CollidedColor);
            IsCollided = true;
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.tag.Equals("Terrain"))
        {
            return;
        }
        collidedCount--;
        // Two entries then one exit leave the count at 1, so the collided colour stays.
        if (collidedCount == 0)
        {
            SetColor(DefaultColor);
            IsCollided = false;
        }
    }

    private void SetColor(Color color) {
        for (int i = 0; i < Renderers.Count; i++)
        {
            // Every material on each renderer is tinted, not just the first.
            foreach (var material in Renderers[i].materials)
            {
                material.color = color;
            }
        }
    }
}
