/*
 * Pairs an int Index with a struct Value, set by the constructor.
 */
using System;

public struct IndexedValue<T> where T : struct
{
	public IndexedValue(int index, T value)
	{
		this.Index = index;
		this.Value = value;
	}

	public int Index;

	public T Value;
}
