/// <summary>
/// Pairs an int Key with a struct Value; both fields stay publicly writable.
/// </summary>
public struct KeyedValue<T> where T : struct
{
	public KeyedValue(int key, T value)
	{
		this.Key = key;
		this.Value = value;
	}

	public int Key;

	public T Value;
}
