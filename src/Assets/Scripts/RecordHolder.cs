/// <summary>
/// Holds two integers and a text label as public mutable fields, with no behavior.
/// </summary>
public class RecordHolder {
    public int FirstNumber;
    public int SecondNumber;
    public string Label;
}
