/// <summary>
/// Holds one string and moves it between itself and a NetworkBuffer through thirty-four Read
/// methods and twenty-four Write methods. Every Read method does the same thing: it sets Text from
/// buffer.ReadString() and reads nothing else. Every Write method calls Rewind on the buffer,
/// writes one fixed integer and then writes Text, so the Write methods differ only in that integer.
/// Text is the only state and all methods share it: a Read fills it, and a later Write sends that
/// same string out. Because ValueCodec is a struct, a Read changes only the instance it is called
/// on.
/// </summary>
public struct ValueCodec
{
    /// <summary>
    /// Stays null in a default ValueCodec until a Read method assigns it. What WriteString does
    /// with a null Text depends on NetworkBuffer.
    /// </summary>
    public string Text;

    /// <summary>
    /// Reads a string and no integer, unlike the Write methods, which each put an integer ahead of
    /// Text. Call it on a variable, not on a copy such as a value returned from a property or a
    /// collection indexer, or the new Text is lost when the copy is discarded.
    /// </summary>
    public void ReadValue01(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue02(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue03(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue04(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue05(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue06(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    /// <summary>
    /// Calls Rewind before anything else, so the integer comes before Text in the buffer. A reader
    /// of this output has to take the integer first and then the string. With Text "ab", the writes
    /// are Rewind, then 8, then "ab".
    /// </summary>
    public void WriteValue01(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(8);
        buffer.WriteString(Text);
    }

    /// <summary>
    /// Its integer, 1002, is the largest written by any Write method. The smallest is -164, in
    /// WriteValue17.
    /// </summary>
    public void WriteValue02(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(1002);
        buffer.WriteString(Text);
    }

    public void ReadValue07(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue03(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(65);
        buffer.WriteString(Text);
    }

    public void ReadValue08(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue09(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue10(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue11(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue04(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(141);
        buffer.WriteString(Text);
    }

    public void WriteValue05(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(70);
        buffer.WriteString(Text);
    }

    public void WriteValue06(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(105);
        buffer.WriteString(Text);
    }

    public void ReadValue12(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue07(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(62);
        buffer.WriteString(Text);
    }

    public void ReadValue13(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue08(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(32);
        buffer.WriteString(Text);
    }

    public void ReadValue14(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue15(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue09(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(193);
        buffer.WriteString(Text);
    }

    public void WriteValue10(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // A negative integer goes to WriteInt unchanged, so the reading side must accept signed
        // values as well as positive ones.
        buffer.WriteInt(-50);
        buffer.WriteString(Text);
    }

    public void WriteValue11(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(54);
        buffer.WriteString(Text);
    }

    public void ReadValue16(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue12(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(18);
        buffer.WriteString(Text);
    }

    public void WriteValue13(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Writes the same integer, 62, as WriteValue07. The two methods therefore produce
        // identical output for the same Text.
        buffer.WriteInt(62);
        buffer.WriteString(Text);
    }

    public void ReadValue17(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue18(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue14(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Works the same way as the other Write methods: Rewind, then -151, then Text. Only the
        // integer differs from the other Write methods.
        buffer.WriteInt(-151);
        buffer.WriteString(Text);
    }

    public void ReadValue19(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue15(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-33);
        buffer.WriteString(Text);
    }

    public void ReadValue20(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue16(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(169);
        buffer.WriteString(Text);
    }

    public void WriteValue17(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-164);
        buffer.WriteString(Text);
    }

    public void ReadValue21(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue22(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue18(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(92);
        buffer.WriteString(Text);
    }

    public void WriteValue19(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-5);
        buffer.WriteString(Text);
    }

    public void ReadValue23(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue24(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue20(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-114);
        buffer.WriteString(Text);
    }

    public void ReadValue25(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue26(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue27(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue21(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-35);
        buffer.WriteString(Text);
    }

    public void WriteValue22(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-65);
        buffer.WriteString(Text);
    }

    public void ReadValue28(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void WriteValue23(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(98);
        buffer.WriteString(Text);
    }

    public void WriteValue24(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(137);
        buffer.WriteString(Text);
    }

    public void ReadValue29(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue30(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue31(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue32(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue33(NetworkBuffer buffer)
    {
        Text = buffer.ReadString();
    }

    public void ReadValue34(NetworkBuffer buffer)
    {
        // Like ReadValue01, it reads no integer before the string. It replaces Text without
        // looking at the value Text held before the call.
        Text = buffer.ReadString();
    }
}
