/*
 * Holds one growable list of index–command pairs for a command type that must be a struct
 * implementing ICommand. The only state is the Entries field. Every ReserveEntries method, 01
 * through 52, has the same body and swaps in a fresh empty list sized by its argument. A caller
 * reserves first and then adds to Entries, because a default instance has no list yet. As a
 * struct, the batch is copied on assignment, but the copies carry the same list reference until
 * one of them reserves again.
 */
using System.Collections.Generic;

/// <summary>
/// Being a value type, reserving through a copy (such as one read from a property or a list
/// element) changes only that copy's Entries, not the stored batch.
/// </summary>
public struct CommandBatch<CMD> where CMD : struct, ICommand
{
	/// <summary>
	/// Replaces Entries rather than clearing it: entries gathered so far stay only in the old list,
	/// and any other holder of that list keeps seeing them.
	/// </summary>
	public void ReserveEntries01(int capacity)
	{
		// Capacity is only preallocated room, so Count starts at zero; for example, reserving 16
		// and then adding 20 pairs still succeeds, with the list growing past 16 on its own.
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	/// <summary>
	/// Same body as ReserveEntries01; picking one number over another gives no different list.
	/// </summary>
	public void ReserveEntries02(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries03(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries04(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries05(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries06(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries07(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries08(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries09(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries10(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries11(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries12(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries13(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries14(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	/// <summary>
	/// Called on one of two copies that share a list, this gives only the receiver a new list; the
	/// other copy keeps appending to the old one.
	/// </summary>
	public void ReserveEntries15(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries16(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries17(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries18(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries19(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries20(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries21(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries22(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries23(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries24(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries25(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	/// <summary>
	/// A capacity of zero is accepted and gives an empty list that allocates on its first Add.
	/// </summary>
	public void ReserveEntries26(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries27(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries28(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries29(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries30(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries31(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries32(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries33(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries34(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries35(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries36(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries37(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries38(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries39(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries40(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries41(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries42(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries43(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries44(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries45(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries46(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries47(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries48(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries49(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries50(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	public void ReserveEntries51(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	/// <summary>
	/// A negative capacity makes the List constructor throw ArgumentOutOfRangeException before the
	/// assignment, so Entries keeps its previous value.
	/// </summary>
	public void ReserveEntries52(int capacity)
	{
		this.Entries = new List<IndexedValue<CMD>>(capacity);
	}

	/// <summary>
	/// Null in a default-constructed batch until some ReserveEntries call runs; touching its
	/// members before then throws NullReferenceException. Each element pairs an int Index with a
	/// CMD value.
	/// </summary>
	public List<IndexedValue<CMD>> Entries;
}
