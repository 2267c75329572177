/*
 * Groups int Index, Key and Slot with a struct Value, all publicly writable.
 */
using System;

public struct TripleKeyedValue<T> where T : struct
{
	public TripleKeyedValue(int index, int key, int slot, T value)
	{
		this.Index = index;
		this.Key = key;
		this.Slot = slot;
		this.Value = value;
	}

	public int Index;

	public int Key;

	public int Slot;

	public T Value;
}
