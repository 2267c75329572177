/// <summary>
/// Holds one PacketKind and moves it through a NetworkBuffer as integers. Every Write method calls
/// Rewind on the buffer, then writes a fixed leading integer and then Kind cast to int. Several
/// Write methods share the same leading value. Every Read method reads a single integer and casts
/// it back to PacketKind; it reads no leading value, so the buffer must already be past any leading
/// integer a Write method put there. Kind is the only state and is shared by every method; in a
/// default struct it is Invalid.
/// </summary>
public struct SyncPacket
{
    /// <summary>
    /// Every Write method sends this as its underlying int, and every Read method overwrites it. In
    /// a default SyncPacket it is 0, which is Invalid.
    /// </summary>
    public SyncPacket.PacketKind Kind;

    public void WriteKind01(NetworkBuffer buffer)
    {
        // Every Write method calls Rewind before both writes, so the leading integer always comes
        // first and Kind second after whatever Rewind does to the buffer.
        buffer.Rewind();
        // WriteKind44 writes the same leading value, 106, so for the same Kind these two methods
        // produce identical output.
        buffer.WriteInt(106);
        // The cast writes the enum's underlying value: Invalid gives 0, TickSynced gives 1 and
        // InitiateGame gives 2. For InitiateGame this method writes 106 and then 2.
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind02(NetworkBuffer buffer)
    {
        // The cast does no range check. If the integer read is 7, Kind holds 7 even though no
        // PacketKind member has that value, and comparing it with the three members matches none.
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind03(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // A negative leading value is written the same way as a positive one. For TickSynced this
        // writes -158 and then 1.
        buffer.WriteInt(-158);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind04(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-173);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind05(NetworkBuffer buffer)
    {
        // This reads exactly one integer. With the pair written by WriteKind03, the buffer must
        // already be past -158; otherwise Kind takes -158 instead of the value written second.
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind06(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind07(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind08(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(73);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind09(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind10(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind11(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(67);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind12(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(172);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind13(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(91);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind14(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-96);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind15(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind16(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // WriteKind41 also writes 148, so for the same Kind the two produce the same output.
        buffer.WriteInt(148);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind17(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(87);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind18(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-46);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind19(NetworkBuffer buffer)
    {
        // Like every other Read method, this assigns whatever integer comes next. It cannot tell
        // which Write method produced the data, because it never sees the leading value.
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind20(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(29);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind21(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(195);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind22(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(57);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind23(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind24(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // WriteKind42 also writes 15, so its output matches this method's output for the same
        // Kind.
        buffer.WriteInt(15);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind25(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind26(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-123);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind27(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind28(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-116);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind29(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-52);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind30(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind31(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind32(NetworkBuffer buffer)
    {
        // This is identical to ReadKind02. Which Read method a caller uses changes nothing about
        // how Kind is decoded.
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind33(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind34(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(66);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind35(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind36(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind37(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind38(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind39(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // WriteKind88 writes the same leading value, 90, so output from the two cannot be told
        // apart.
        buffer.WriteInt(90);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind40(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(71);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind41(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(148);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind42(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(15);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind43(NetworkBuffer buffer)
    {
        // If the next integer is 0, Kind becomes Invalid, the same value a default SyncPacket
        // already holds.
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind44(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(106);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind45(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind46(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // WriteKind91 also writes 5, so both methods produce 5 and then Kind.
        buffer.WriteInt(5);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind47(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind48(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // WriteKind83 and WriteKind92 also write 162, so output from these three methods is
        // identical for the same Kind.
        buffer.WriteInt(162);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind49(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind50(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-138);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind51(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind52(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(160);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind53(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(17);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind54(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind55(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind56(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind57(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(189);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind58(NetworkBuffer buffer)
    {
        // This reads one integer and moves Kind to whatever that integer casts to. No other field
        // changes.
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind59(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-58);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind60(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind61(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind62(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-34);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind63(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind64(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind65(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-72);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind66(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind67(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-54);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind68(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(114);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind69(NetworkBuffer buffer)
    {
        // After this call Kind holds the next integer in the buffer, for example 2 for
        // InitiateGame. If that integer is a leading value such as 106, Kind holds 106 instead.
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind70(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind71(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind72(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind73(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind74(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void ReadKind75(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind76(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // 1004 lies outside the range -173 to 195 that every other leading value here falls in. It
        // still goes through WriteInt and is followed by Kind.
        buffer.WriteInt(1004);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind77(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-156);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind78(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(75);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind79(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-45);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind80(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-35);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind81(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-135);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind82(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-6);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind83(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(162);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind84(NetworkBuffer buffer)
    {
        buffer.Rewind();
        // -162 and 162 are different integers. This method's output differs from that of
        // WriteKind48, WriteKind83 and WriteKind92 in its first value.
        buffer.WriteInt(-162);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind85(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(-141);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind86(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(186);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind87(NetworkBuffer buffer)
    {
        // Like every other Read method, this leaves the leading value to the caller. Calling it
        // straight after a Write method's pair, without skipping the first integer, puts the
        // leading value into Kind.
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind88(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(90);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind89(NetworkBuffer buffer)
    {
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    public void WriteKind90(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(55);
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind91(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(5);
        // Same output as WriteKind46: 5, then Kind.
        buffer.WriteInt((int)Kind);
    }

    public void WriteKind92(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(162);
        buffer.WriteInt((int)Kind);
    }

    public void ReadKind93(NetworkBuffer buffer)
    {
        // This is the last Read method and matches all the others: one ReadInt, one cast, one
        // assignment to Kind.
        Kind = (SyncPacket.PacketKind)buffer.ReadInt();
    }

    /// <summary>
    /// The members have no explicit values, so they take 0, 1 and 2 in declaration order. Inserting
    /// or reordering a member changes the integer that the Write methods send for it and what the
    /// Read methods decode from integers already written.
    /// </summary>
    public enum PacketKind
    {
        /// <summary>
        /// Invalid is 0, the default for Kind, and is what a Read method yields when it reads 0.
        /// </summary>
        Invalid,
        TickSynced,
        /// <summary>
        /// InitiateGame is 2, the highest defined value. Any integer a Read method takes in above 2
        /// or below 0 leaves Kind outside the named members.
        /// </summary>
        InitiateGame,
    }
}
