/*
 * Bundles an int Index and an int Key with a struct Value.
 */
using System;

public struct DualKeyedValue<T> where T : struct
{
	public DualKeyedValue(int index, int key, T value)
	{
		this.Index = index;
		this.Key = key;
		this.Value = value;
	}

	public int Index;

	public int Key;

	public T Value;
}
