using System;

public class Slot
{
	/// <summary>
	/// The only constructor always overwrites this -1, and it accepts any int without a check.
	/// </summary>
	public int Index = -1;
	public Slot(int index)
	{
		Index = index;
	}
}
