/*
 * Groups a list of Block components under one object that carries a persistent Guid. On enable it
 * points each block back to this owner, and SetRoot and SetGrounded copy the same value onto every
 * block so the blocks stay in step with the group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiBlock : MonoBehaviour
{
  public List<Block> Blocks;
  public Root Root;
  public AudioClip PlaceSound;
  public AudioClip DeleteSound;
  public GameObject EffectPrefab;
  public Connection Connection;
  public BlockType ItemType;
  public bool IsGrounded;
  public Transform CachedTransform;

  public Guid GUID = Guid.Empty;

  public List<Connection> Connections = new List<Connection>();

  public List<Renderer> PaintableRenderers = new List<Renderer>();

  public List<MeshRenderer> MeshRenderers = new List<MeshRenderer>();

  public List<MaterialKind> MaterialTypes = new List<MaterialKind>();

  private void Awake()
  {
    // The Guid is generated only while it is still empty, so a value assigned before Awake is
    // kept.
    if (this.GUID == Guid.Empty)
    {
      this.GUID = Guid.NewGuid();
    }

    // Set here, so it is null before Awake runs unless it was assigned directly.
    this.CachedTransform = this.transform;
  }

  private void OnEnable()
  {
    // The back-reference is rewritten on every enable. Blocks must be non-null here.
    for (int i = 0; i < this.Blocks.Count; i++)
    {
      this.Blocks[i].MultiBlock = this;
    }
  }

  public void SetRoot(Root root)
  {
    this.Root = root;
    for (int i = 0; i < this.Blocks.Count; i++)
    {
      this.Blocks[i].Root = root;
    }
  }

  public void SetGrounded(bool isGrounded)
  {
    this.IsGrounded = isGrounded;
    for (int i = 0; i < this.Blocks.Count; i++)
    {
      this.Blocks[i].IsGrounded = isGrounded;
    }
  }
}
