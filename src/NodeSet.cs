/*
 * Holds an ordered array of BlockState entries and fills it in one of two ways: by casting a loose
 * object to object[] and restoring a fresh BlockState from each element, or by capturing one
 * BlockState per MultiBlock against a parent Transform. Each fill method builds a new array,
 * replaces Nodes as a whole and returns the same instance, so calls can be chained. The export
 * methods pack each entry with PackStateAll into an object[] in the same order. Nodes stays null
 * until a fill method has run, so exporting first throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeSet
{
    /// <summary>
    /// Null after construction. Each fill method swaps in a new array instead of adding to the old
    /// one, so earlier entries are dropped.
    /// </summary>
    public BlockState[] Nodes;

    /// <summary>
    /// Input must be an object[]; any other type throws InvalidCastException, and null fails once
    /// foreach runs. Order is kept: three items give a three-entry Nodes in the same order, and an
    /// empty array gives an empty Nodes.
    /// </summary>
    public NodeSet LoadNodesFromValues(object data)
    {
        List<BlockState> list = new List<BlockState>();
        object[] array = (object[])data;
        foreach (object item in array)
        {
            list.Add(new BlockState().RestoreStateG(item));
        }
        Nodes = list.ToArray();
        return this;
    }

    /// <summary>
    /// Uses the same cast, restore and replace steps as LoadNodesFromValues.
    /// </summary>
    public NodeSet LoadLeafNodes(object data)
    {
        List<BlockState> list = new List<BlockState>();
        object[] array = (object[])data;
        foreach (object item in array)
        {
            list.Add(new BlockState().RestoreStateG(item));
        }
        Nodes = list.ToArray();
        return this;
    }

    /// <summary>
    /// Leaves Nodes null, so a Load or Assign method must run before any export.
    /// </summary>
    public NodeSet()
    {
    }

    /// <summary>
    /// Captures each block against the given parent with CaptureFromBlock. Nodes.Length equals
    /// blocks.Length, and a null blocks array throws when iterated.
    /// </summary>
    public NodeSet AssignBlocksForeach(MultiBlock[] blocks, Transform parent)
    {
        List<BlockState> list = new List<BlockState>();
        MultiBlock[] array = blocks;
        foreach (MultiBlock block in array)
        {
            list.Add(new BlockState().CaptureFromBlock(block, parent));
        }
        Nodes = list.ToArray();
        return this;
    }

    public NodeSet LoadLinkNodes(object data)
    {
        List<BlockState> list = new List<BlockState>();
        object[] array = (object[])data;
        foreach (object item in array)
        {
            list.Add(new BlockState().RestoreStateG(item));
        }
        Nodes = list.ToArray();
        return this;
    }

    /// <summary>
    /// Calls CaptureFromBlockCopy for each block, where AssignBlocksForeach calls CaptureFromBlock.
    /// </summary>
    public NodeSet AssignBlocksForeachPlain(MultiBlock[] blocks, Transform parent)
    {
        List<BlockState> list = new List<BlockState>();
        MultiBlock[] array = blocks;
        foreach (MultiBlock block in array)
        {
            list.Add(new BlockState().CaptureFromBlockCopy(block, parent));
        }
        Nodes = list.ToArray();
        return this;
    }

    public NodeSet LoadLeafNodesFromValues(object data)
    {
        List<BlockState> list = new List<BlockState>();
        object[] array = (object[])data;
        foreach (object item in array)
        {
            list.Add(new BlockState().RestoreStateG(item));
        }
        Nodes = list.ToArray();
        return this;
    }

    public NodeSet LoadNodesFromSecond(object data)
    {
        List<BlockState> list = new List<BlockState>();
        object[] array = (object[])data;
        foreach (object item in array)
        {
            list.Add(new BlockState().RestoreStateG(item));
        }
        Nodes = list.ToArray();
        return this;
    }

    /// <summary>
    /// Returns an object[] boxed as object, with one PackStateAll result per node in Nodes order.
    /// That is the array shape the Load methods cast their input to. A null entry in Nodes throws
    /// here.
    /// </summary>
    public object CollectNodeExports()
    {
        List<object> list = new List<object>();
        BlockState[] nodes = Nodes;
        foreach (BlockState node in nodes)
        {
            list.Add(node.PackStateAll());
        }
        return list.ToArray();
    }

    public NodeSet LoadLeafNodesEach(object data)
    {
        List<BlockState> list = new List<BlockState>();
        object[] array = (object[])data;
        foreach (object item in array)
        {
            list.Add(new BlockState().RestoreStateG(item));
        }
        Nodes = list.ToArray();
        return this;
    }

    public NodeSet LoadPartNodes(object data)
    {
        List<BlockState> list = new List<BlockState>();
        object[] array = (object[])data;
        foreach (object item in array)
        {
            list.Add(new BlockState().RestoreStateG(item));
        }
        Nodes = list.ToArray();
        return this;
    }

    /// <summary>
    /// Packs the nodes the same way as CollectNodeExports.
    /// </summary>
    public object ExportNodes()
    {
        List<object> list = new List<object>();
        BlockState[] nodes = Nodes;
        foreach (BlockState node in nodes)
        {
            list.Add(node.PackStateAll());
        }
        return list.ToArray();
    }

    public object ExportNodeValues()
    {
        List<object> list = new List<object>();
        BlockState[] nodes = Nodes;
        foreach (BlockState node in nodes)
        {
            list.Add(node.PackStateAll());
        }
        return list.ToArray();
    }

    /// <summary>
    /// Captures each block with CaptureFromBlock, as AssignBlocksForeach does.
    /// </summary>
    public NodeSet AssignBlocksByEach(MultiBlock[] blocks, Transform parent)
    {
        List<BlockState> list = new List<BlockState>();
        MultiBlock[] array = blocks;
        foreach (MultiBlock block in array)
        {
            list.Add(new BlockState().CaptureFromBlock(block, parent));
        }
        Nodes = list.ToArray();
        return this;
    }

    /// <summary>
    /// Uses CaptureFromBlockCopy, matching AssignBlocksForeachPlain.
    /// </summary>
    public NodeSet AssignBlocksByEachAlt(MultiBlock[] blocks, Transform parent)
    {
        List<BlockState> list = new List<BlockState>();
        MultiBlock[] array = blocks;
        foreach (MultiBlock block in array)
        {
            list.Add(new BlockState().CaptureFromBlockCopy(block, parent));
        }
        Nodes = list.ToArray();
        return this;
    }

    /// <summary>
    /// Captures each block with CaptureFromBlock and replaces Nodes with the new array.
    /// </summary>
    public NodeSet AssignBlocksByEachB(MultiBlock[] blocks, Transform parent)
    {
        List<BlockState> list = new List<BlockState>();
        MultiBlock[] array = blocks;
        foreach (MultiBlock block in array)
        {
            list.Add(new BlockState().CaptureFromBlock(block, parent));
        }
        Nodes = list.ToArray();
        return this;
    }
}
