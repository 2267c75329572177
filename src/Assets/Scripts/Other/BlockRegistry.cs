/*
 * Collects BlockData entries in one public list, in the order they are added. Every AddBlockN
 * method from 1 to 39 does the same thing: it appends its argument to the end of Blocks, so which
 * method a caller picks has no effect on the result. No null or duplicate check is made, and
 * List<T>.Add accepts both.
 */
using System.Collections.Generic;

public class BlockRegistry
{
	/// <summary>
	/// Created empty along with the registry and not reassigned here, so it is non-null unless a
	/// caller replaces it. Because it is public, callers can also add, remove or reorder entries
	/// directly.
	/// </summary>
	public List<BlockData> Blocks = new List<BlockData>();

	/// <summary>
	/// Appends at the end. After AddBlock1(a) and then AddBlock2(b), Blocks[0] is a and Blocks[1]
	/// is b. Adding the same instance twice leaves two entries.
	/// </summary>
	public void AddBlock1(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock2(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock3(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock4(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock5(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock6(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock7(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock8(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock9(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock10(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock11(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock12(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock13(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock14(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock15(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock16(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock17(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock18(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock19(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock20(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock21(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock22(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock23(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock24(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock25(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock26(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock27(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock28(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock29(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock30(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock31(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock32(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock33(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock34(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock35(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock36(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock37(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock38(BlockData block)
	{
		Blocks.Add(block);
	}

	public void AddBlock39(BlockData block)
	{
		// Same as AddBlock1: each call grows Blocks.Count by exactly one.
		Blocks.Add(block);
	}
}
