/*
 * Wraps a Block so scripts can read its grid point, multi-block, item type, transform, root and
 * neighbouring blocks. Most properties build a new wrapper on each read, but the TransformAPI is
 * built once and reused, and Position reads through it. The six direction properties share
 * GetRelativeBlock. It turns a world direction into the root's grid space, steps one cell from the
 * block's point and looks that cell up in the root's matrix.
 */
using System;
using UnityEngine;

[Beebyte.Obfuscator.DoNotFake]
public class BlockAPI
{
    Block _block;

    /// <summary>
    /// Left null until Transform is first read. After that it is reused, so repeated Position reads
    /// allocate nothing new.
    /// </summary>
    TransformAPI _cachedTransformApi;

    /// <summary>
    /// MoonSharpHidden keeps scripts from calling this constructor. Wrappers come only from C# code
    /// or from the properties below.
    /// </summary>
    [MoonSharp.Interpreter.MoonSharpHidden]
    public BlockAPI(Block block)
    {
        _block = block;
    }

    public PointAPI PointInRoot
    {
        get
        {
            Point point = _block.PointInRoot;
            return new PointAPI(point);
        }
    }

    public MultiBlockAPI MultiBlock
    {
        get
        {
            return new MultiBlockAPI(_block.MultiBlock);
        }
    }

    public string Type
    {
        get
        {
            return _block.MultiBlock.ItemType.ToString();
        }
    }

    public Vector3 Position
    {
        get
        {
            return Transform.Position;
        }
    }

    public TransformAPI Transform
    {
        get
        {
            if (_cachedTransformApi == null)
            {
                _cachedTransformApi = new TransformAPI(_block.transform);
            }
            return _cachedTransformApi;
        }
    }

    public RootAPI Root
    {
        get
        {
            return new RootAPI(_block.Root);
        }
    }

    // Relative Blocks

    public BlockAPI DownBlock
    {
        get
        {
            return GetRelativeBlock(-_block.transform.up);
        }
    }
    
    public BlockAPI UpBlock
    {
        get
        {
            return GetRelativeBlock(_block.transform.up);
        }
    }

    public BlockAPI LeftBlock
    {
        get
        {
            return GetRelativeBlock(-_block.transform.right);
        }
    }

    public BlockAPI RightBlock
    {
        get
        {
            return GetRelativeBlock(_block.transform.right);
        }
    }

    public BlockAPI BackBlock
    {
        get
        {
            return GetRelativeBlock(-_block.transform.forward);
        }
    }

    public BlockAPI ForwardBlock
    {
        get
        {
            return GetRelativeBlock(_block.transform.forward);
        }
    }

    private BlockAPI GetRelativeBlock(Vector3 dir)
    {
        // InverseTransformVector applies the root's rotation and scale, so a block's own up, right
        // or forward maps onto the root's grid axes.
        Vector3 dirLocal = _block.Root.transform.InverseTransformVector(dir);
        Point point = _block.PointInRoot;
        // Rounding absorbs float error in the converted direction. For example, point (2,0,3) plus
        // (0.9999, 0, 0.0001) gives (3,0,3).
        Point point2 = new Point(Mathf.RoundToInt(point.X + dirLocal.x), Mathf.RoundToInt(point.Y + dirLocal.y), Mathf.RoundToInt(point.Z + dirLocal.z));
        // With no block in that cell the result is null, which scripts see as nil.
        if (_block.Root.GetMatrix().ContainsKey(point2))
        {
            return new BlockAPI(_block.Root.GetMatrix()[point2]);
        }
        return null;
    }
}
