/// <summary>
/// Every member forwards to exactly one method on Encoder, passing the buffer, and the flag where
/// there is one, unchanged. Nothing is read or written here directly. Several members share the
/// same target, so changing one Encoder method changes all of them.
/// </summary>
public struct ForwardingCodec : ICodec<ForwardingCodec>
{
	/// <summary>
	/// Every member calls through this field, so replacing it retargets all of them at once.
	/// </summary>
	public EntityStateSnapshot Encoder;
	public void WriteHeader(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch13(buffer);
	}
	public void ReadHeader(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch21(buffer);
	}
	public void WriteFlagged(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch23(buffer, flag);
	}
	public void ReadFlagged(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch17(buffer, flag);
	}
	public void WriteFooter(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch18(buffer);
	}
	public void WriteOptional(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch34(buffer, flag);
	}
	public void WriteNullable(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch24(buffer, flag);
	}
	/// <summary>
	/// This has the same target as WriteNullable.
	/// </summary>
	public void WriteNullableDefault(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch24(buffer, flag);
	}
	/// <summary>
	/// ReadEntityBatch16 is also the target of WriteNone, WriteEmpty and WriteReset.
	/// </summary>
	public void WriteCount(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch16(buffer);
	}
	public void WriteItems(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch37(buffer);
	}
	public void WriteLength(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch25(buffer);
	}
	public void WriteSigned(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch16(buffer, flag);
	}
	/// <summary>
	/// ReadEntityBatch38 is also the target of WriteHeaderTail and WriteHeaderEnd.
	/// </summary>
	public void WriteTag(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch38(buffer);
	}
	public void WriteDelta(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch20(buffer, flag);
	}
	public void WriteVarint(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch29(buffer, flag);
	}
	public void WriteFixed(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch03(buffer, flag);
	}
	public void WriteString(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch02(buffer, flag);
	}
	public void WriteBytes(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch14(buffer, flag);
	}
	public void WriteMap(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch10(buffer, flag);
	}
	/// <summary>
	/// ReadEntityBatch36 is also the target of WriteAlias and WriteStamp.
	/// </summary>
	public void WriteList(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch36(buffer);
	}
	public void WriteRecord(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch05(buffer);
	}
	public void WriteUnion(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch24(buffer);
	}
	public void WriteEnum(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch26(buffer, flag);
	}
	public void WriteNone(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch16(buffer);
	}
	public void WriteDouble(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch19(buffer, flag);
	}
	public void WriteFloat(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch25(buffer, flag);
	}
	public void WriteDecimal(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch08(buffer, flag);
	}
	/// <summary>
	/// ReadEntityBatch09 is also the target of WriteTrailer.
	/// </summary>
	public void WriteNamed(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch09(buffer);
	}
	public void WriteAlias(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch36(buffer);
	}
	public void WriteLabel(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch12(buffer);
	}
	public void WriteQuoted(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch06(buffer, flag);
	}
	public void WriteTrailer(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch09(buffer);
	}
	public void WriteGroup(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch15(buffer, flag);
	}
	public void WriteBlock(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch31(buffer);
	}
	public void WriteChunk(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch41(buffer, flag);
	}
	public void WriteSlot(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch07(buffer, flag);
	}
	public void WriteMarker(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch03(buffer);
	}
	public void WriteReference(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch11(buffer);
	}
	public void WriteHandle(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch22(buffer, flag);
	}
	public void WriteCursor(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch36(buffer, flag);
	}
	public void WriteSequence(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch08(buffer);
	}
	public void WriteRange(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch30(buffer);
	}
	public void WriteEmpty(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch16(buffer);
	}
	public void WriteStamp(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch36(buffer);
	}
	/// <summary>
	/// This has the same target as WriteString.
	/// </summary>
	public void WriteEscaped(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch02(buffer, flag);
	}
	public void WriteIndex(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch26(buffer);
	}
	/// <summary>
	/// This has the same target as WriteIndex.
	/// </summary>
	public void WriteIndexAgain(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch26(buffer);
	}
	public void WriteFlag(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch27(buffer, flag);
	}
	public void WritePadding(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch15(buffer);
	}
	public void WriteShifted(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch21(buffer, flag);
	}
	public void WriteReset(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch16(buffer);
	}
	public void WriteHeaderTail(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch38(buffer);
	}
	public void WriteHeaderEnd(NetworkBuffer buffer)
	{
		Encoder.ReadEntityBatch38(buffer);
	}
	/// <summary>
	/// This has the same target as WriteChunk.
	/// </summary>
	public void WriteMarked(NetworkBuffer buffer, bool flag)
	{
		Encoder.WriteEntityBatch41(buffer, flag);
	}
	public void WriteToggle(NetworkBuffer buffer, bool flag)
	{
		// This has the same target as WriteFlag.
		Encoder.WriteEntityBatch27(buffer, flag);
	}
}
