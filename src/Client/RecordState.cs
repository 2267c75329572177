/// <summary>
/// Holds four fields for one record and moves them to and from a NetworkBuffer. Every
/// SerializeVariant method calls Rewind, writes one fixed integer header that differs from method
/// to method, then writes IsEnabled, IsVisible, Priority and Title in that order. Every
/// DeserializeVariant method reads the same four fields in the same order but reads no header, so
/// the caller must read or skip the leading integer before calling one. The struct is a value type,
/// and each method reads or overwrites the fields of the instance it is called on.
/// </summary>
public struct RecordState
{
    /// <summary>
    /// First field after the header on the wire. Each method writes it with WriteBool and reads it
    /// with ReadBool.
    /// </summary>
    public bool IsEnabled;
    public bool IsVisible;
    /// <summary>
    /// Written with WriteInt and no range check, so any int, negative or zero included, is sent as
    /// given and read back unchanged by ReadInt.
    /// </summary>
    public int Priority;
    /// <summary>
    /// Last field on the wire. It is a reference type, so in default(RecordState) it is null until
    /// a DeserializeVariant method or the caller assigns it.
    /// </summary>
    public string Title;

    /// <summary>
    /// Overwrites all four fields from the buffer's current position in wire order: bool, bool,
    /// int, string. It reads no header, so the buffer must already be past the leading integer
    /// written by a SerializeVariant method. Because RecordState is a struct, calling this on a
    /// copy (for example, a value returned by a property or a list indexer) changes only that copy.
    /// </summary>
    public void DeserializeVariant01(NetworkBuffer buffer)
    {
        // Reading order must match the writing order in the SerializeVariant methods exactly.
        // Swapping two reads would fill fields from the wrong bytes.
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        // Read last, so if ReadString fails, IsEnabled, IsVisible and Priority have already been
        // replaced and the struct is left partly updated.
        Title = buffer.ReadString();
    }

    /// <summary>
    /// Same body as DeserializeVariant01. Any DeserializeVariant method can read the fields written
    /// by any SerializeVariant method once the header has been consumed.
    /// </summary>
    public void DeserializeVariant02(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    /// <summary>
    /// Rewinds the buffer, writes header 110, then writes the fields. Example: with IsEnabled =
    /// true, IsVisible = false, Priority = 5 and Title = "A", the writes in order are 110, true,
    /// false, 5, "A". Reading 110 and then calling DeserializeVariant01 gives back true, false, 5,
    /// "A".
    /// </summary>
    public void SerializeVariant01(NetworkBuffer buffer)
    {
        // Rewind runs before any write, so the header and fields are written from the position
        // Rewind leaves. Moving it after the writes would change where they land.
        buffer.Rewind();
        // The header is the only part that differs between SerializeVariant methods. A reader can
        // use it to tell which method produced the data.
        buffer.WriteInt(110);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void DeserializeVariant03(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant04(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant05(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    /// <summary>
    /// Writes header 158, the same value SerializeVariant05 writes, so the two methods give
    /// identical output for identical field values.
    /// </summary>
    public void SerializeVariant02(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // A reader that branches on the header sees 158 here and from SerializeVariant05 alike.
        buffer.WriteInt(158);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void DeserializeVariant06(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    /// <summary>
    /// Same layout as SerializeVariant01, with header 21 in place of 110.
    /// </summary>
    public void SerializeVariant03(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(21);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant04(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // The negative header -63 is written with the same WriteInt as positive values, so a
        // reader must compare it as a signed int.
        buffer.WriteInt(-63);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant05(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Shares 158 with SerializeVariant02, so output from these two methods cannot be told
        // apart by the header.
        buffer.WriteInt(158);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant06(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(65);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Same body as DeserializeVariant01. It needs the buffer positioned just past the header.
    /// </summary>
    public void DeserializeVariant07(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant08(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant07(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Like every other header, -167 is a constant in code. Changing it changes what readers
        // see first, so any code that compares headers must change with it.
        buffer.WriteInt(-167);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant08(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // A small negative header, -2, written before the same four fields as every other
        // SerializeVariant method.
        buffer.WriteInt(-2);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant09(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(26);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant10(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(93);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant11(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // -182 is the lowest header written in this struct. It goes out as a plain WriteInt like
        // the rest.
        buffer.WriteInt(-182);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant12(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(140);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant13(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Writes -135, the same header as SerializeVariant32, so both produce the same bytes for
        // the same field values.
        buffer.WriteInt(-135);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant14(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-58);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant15(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-12);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Reads fields only, like every DeserializeVariant method. If the header is not consumed
    /// first, the header's bytes would be read as IsEnabled and IsVisible, and every later field
    /// would be shifted.
    /// </summary>
    public void DeserializeVariant09(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant16(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Header 166, then the same four fields in the same order as in every SerializeVariant
        // method.
        buffer.WriteInt(166);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant17(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(92);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant18(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-147);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant19(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-7);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Same four reads in wire order. Fields are assigned one at a time, so an exception partway
    /// through leaves earlier fields already updated.
    /// </summary>
    public void DeserializeVariant10(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant11(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant20(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Writes 66, the same header as SerializeVariant46.
        buffer.WriteInt(66);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Same body as DeserializeVariant01. This method overwrites existing field values and does not
    /// merge them.
    /// </summary>
    public void DeserializeVariant12(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant21(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Writes -45, the same header as SerializeVariant37, so the two outputs match for equal
        // field values.
        buffer.WriteInt(-45);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant22(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-27);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant23(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-40);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant24(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-46);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Same read sequence as the other DeserializeVariant methods. The fields must be in bool,
    /// bool, int, string order after the header.
    /// </summary>
    public void DeserializeVariant13(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant14(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant15(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant16(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant25(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Header -158 is distinct from the positive 158 written by SerializeVariant02 and
        // SerializeVariant05, because WriteInt keeps the sign.
        buffer.WriteInt(-158);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant26(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-80);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant27(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Header 178, then the fields, after Rewind has reset the write position like every
        // SerializeVariant method.
        buffer.WriteInt(178);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Same body as DeserializeVariant01. It does not check the header or any field value, so
    /// whatever the buffer holds is assigned as read.
    /// </summary>
    public void DeserializeVariant17(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant18(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant28(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-17);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant29(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Header -149, followed by the same field sequence. Only this constant separates this
        // method's output from its neighbours'.
        buffer.WriteInt(-149);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Reads the four fields. Title is assigned whatever ReadString returns, with no check here.
    /// </summary>
    public void DeserializeVariant19(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant20(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant21(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant30(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Header -100. Field writes follow in the fixed order the DeserializeVariant methods
        // expect.
        buffer.WriteInt(-100);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant31(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(119);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant32(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Writes -135, the same header as SerializeVariant13.
        buffer.WriteInt(-135);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant33(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(86);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant34(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-93);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant35(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-148);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant36(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(36);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Same four reads as every other DeserializeVariant method. The struct's previous contents are
    /// replaced.
    /// </summary>
    public void DeserializeVariant22(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant37(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Writes -45, the same header as SerializeVariant21.
        buffer.WriteInt(-45);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant38(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-79);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void DeserializeVariant23(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant39(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-108);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant40(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Header 1001 lies outside the range of the other headers here, which run from -182 to
        // 186. This code treats it the same way and checks no header range.
        buffer.WriteInt(1001);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant41(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // 186 is the highest header in that range. It is written the same way as every other
        // header.
        buffer.WriteInt(186);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Same body as DeserializeVariant01. It expects the read position to be past the leading
    /// integer.
    /// </summary>
    public void DeserializeVariant24(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant25(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant42(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Header 80, then IsEnabled, IsVisible, Priority and Title.
        buffer.WriteInt(80);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void DeserializeVariant26(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void DeserializeVariant27(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    /// <summary>
    /// Reads the fields in the same order they are written. Because nothing in the body ties it to
    /// a header, one DeserializeVariant method can stand in for another.
    /// </summary>
    public void DeserializeVariant28(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant43(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-88);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Same four reads. Priority takes any int from the buffer, negatives included.
    /// </summary>
    public void DeserializeVariant29(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    public void SerializeVariant44(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-125);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant45(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(75);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    public void SerializeVariant46(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // Writes 66, the same header as SerializeVariant20, so both give identical output for the
        // same fields.
        buffer.WriteInt(66);
        buffer.WriteBool(IsEnabled);
        buffer.WriteBool(IsVisible);
        buffer.WriteInt(Priority);
        buffer.WriteString(Title);
    }

    /// <summary>
    /// Same body as DeserializeVariant01. It is called on the instance whose fields it overwrites,
    /// so a struct copy keeps its old values.
    /// </summary>
    public void DeserializeVariant30(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        Title = buffer.ReadString();
    }

    /// <summary>
    /// Last reader in the struct, identical to the others. The buffer must be positioned just after
    /// a header written by one of the SerializeVariant methods.
    /// </summary>
    public void DeserializeVariant31(NetworkBuffer buffer)
    {
        IsEnabled = buffer.ReadBool();
        IsVisible = buffer.ReadBool();
        Priority = buffer.ReadInt();
        // Title is read last, matching its place as the final write in every SerializeVariant
        // method.
        Title = buffer.ReadString();
    }
}
