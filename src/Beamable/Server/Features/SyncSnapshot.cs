/*
 * Packs four values (an id, a slot, a rotation and a flags integer) into a NetworkBuffer and
 * unpacks them again. Every WriteState method calls Rewind, writes one leading integer constant,
 * then writes Id, Slot, Rotation and Flags in that order. Most of the constants differ, though a
 * few pairs of methods share one. Every ReadState method reads only the four fields, in the same
 * order, and neither rewinds nor reads the leading constant. A buffer filled by a write therefore
 * has to be positioned just past its leading integer before any ReadState is called, or every
 * field shifts.
 */
using UnityEngine;

/// <summary>
/// Being a struct, a SyncSnapshot is copied on assignment and when passed by value. The ReadState
/// methods overwrite the fields of the instance they run on, so calling one on a copy, such as a
/// value returned from a property or a list indexer, leaves the original unchanged.
/// </summary>
public struct SyncSnapshot
{
   /// <summary>
   /// The field order Id, Slot, Rotation, Flags is the order in the stream. No field carries a tag,
   /// so changing that order in one Write method without changing every Read method shifts all
   /// later values.
   /// </summary>
   public int Id;
   public int Slot;
   /// <summary>
   /// A default SyncSnapshot holds Unity's default Quaternion, whose four components are all zero
   /// rather than the identity rotation, and the write methods send it unchanged.
   /// </summary>
   public Quaternion Rotation;
   /// <summary>
   /// This is the last value in every layout; no count or terminator is written after it.
   /// </summary>
   public int Flags;

   /// <summary>
   /// Rewind comes first, so the write starts from the position Rewind sets rather than after
   /// whatever was written last. For Id 5, Slot 2 and Flags 1, the stream holds -89, 5, 2, the
   /// rotation, then 1.
   /// </summary>
   public void WriteState01(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(-89);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   /// <summary>
   /// This reads the four fields back in write order and expects the buffer to be already past the
   /// leading constant, so after WriteState01 the caller must consume one int first. Starting at
   /// the constant instead would put -89 in Id and 5 in Slot, and would misalign Rotation and
   /// Flags.
   /// </summary>
   public void ReadState02(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   public void WriteState03(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(93);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   public void WriteState04(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(35);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   public void WriteState05(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(-4);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   public void WriteState06(NetworkBuffer buffer)
   {
      // For the same field values this produces exactly the same stream as WriteState01, because
      // both lead with the same constant. The stream alone therefore does not show which of the
      // two wrote it.
      buffer.Rewind();
      buffer.WriteInt(-89);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   public void WriteState07(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(79);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   public void WriteState08(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(22);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   /// <summary>
   /// The body is identical to every other ReadState method, so any of them decodes the output of
   /// any WriteState once the leading integer has been consumed.
   /// </summary>
   public void ReadState09(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   public void WriteState10(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(65);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   public void WriteState11(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(89);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   public void WriteState12(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(-56);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   /// <summary>
   /// The fields are assigned one at a time. If ReadQuaternion or the final ReadInt throws, Id and
   /// Slot already hold the new values while the later fields keep the old ones, and the snapshot
   /// is left half updated.
   /// </summary>
   public void ReadState13(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   public void ReadState14(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   public void ReadState15(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   /// <summary>
   /// Writing changes only the buffer, never the struct. The same snapshot can be written by
   /// several WriteState methods in turn, and each call begins again with Rewind rather than
   /// following the previous write.
   /// </summary>
   public void WriteState16(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(-52);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   public void ReadState17(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   public void ReadState18(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   public void WriteState19(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(58);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   public void ReadState20(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   public void WriteState21(NetworkBuffer buffer)
   {
      buffer.Rewind();
      buffer.WriteInt(-96);
      buffer.WriteInt(Id);
      buffer.WriteInt(Slot);
      buffer.WriteQuaternion(Rotation);
      buffer.WriteInt(Flags);
   }

   /// <summary>
   /// Values are stored exactly as read. A negative Slot, or a rotation that is not unit length,
   /// reaches the fields unchanged, so any range rule has to be applied by the caller.
   /// </summary>
   public void ReadState22(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   public void ReadState23(NetworkBuffer buffer)
   {
      Id = buffer.ReadInt();
      Slot = buffer.ReadInt();
      Rotation = buffer.ReadQuaternion();
      Flags = buffer.ReadInt();
   }

   /// <summary>
   /// For Id 12, Slot 0 and Flags 3, the stream holds 135, 12, 0, the rotation, then 3.
   /// </summary>
   public void WriteState24(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(135);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState25(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-87);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState26(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(166);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   /// <summary>
   /// Every field is assigned and none is read before its assignment. Calling this on a fresh
   /// default snapshot or on a populated one therefore gives the same result for the same input.
   /// </summary>
   public void ReadState27(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   /// <summary>
   /// This shares its leading constant with WriteState76, so the two produce identical streams for
   /// identical field values.
   /// </summary>
   public void WriteState28(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(44);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState29(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(123);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }
   public void ReadState30(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void WriteState31(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-91);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void ReadState32(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void WriteState33(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(7);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState34(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(146);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState35(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(101);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState36(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-162);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState37(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-165);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState38(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(143);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState39(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(111);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   /// <summary>
   /// Suppose WriteState33 wrote Id 5, Slot 2 and Flags 1. A call that starts at the leading 7
   /// would set Id to 7 and Slot to 5, and would decode Rotation from the values that follow.
   /// </summary>
   public void ReadState40(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void WriteState41(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-178);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void ReadState42(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState43(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void WriteState44(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(184);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void ReadState45(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void WriteState46(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(85);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState47(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-84);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   /// <summary>
   /// The leading integer is never checked here, so this accepts the body of a snapshot written by
   /// any WriteState method, whichever constant that method put first.
   /// </summary>
   public void ReadState48(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState49(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState50(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void WriteState51(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-156);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void ReadState52(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState53(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState54(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState55(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState56(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState57(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState58(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   /// <summary>
   /// Id, Slot and Flags go out as plain ints with no transformation, so negative values arrive as
   /// the same values.
   /// </summary>
   public void WriteState59(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-133);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState60(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(181);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState61(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(156);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   /// <summary>
   /// This leads with the same constant as WriteState41, so for equal fields the two streams cannot
   /// be told apart.
   /// </summary>
   public void WriteState62(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-178);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState63(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(1007);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void ReadState64(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState65(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void WriteState66(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-175);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   /// <summary>
   /// The method assigns to the struct's own fields. Invoked on a readonly field of this type, or
   /// on an in parameter, it runs on a defensive copy and the read values are discarded.
   /// </summary>
   public void ReadState67(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState68(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState69(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState70(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState71(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState72(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState73(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void WriteState74(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(41);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState75(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(24);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   /// <summary>
   /// The constant here is the same as in WriteState28.
   /// </summary>
   public void WriteState76(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(44);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void ReadState77(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void ReadState78(NetworkBuffer buffer)
   {
       Id = buffer.ReadInt();
       Slot = buffer.ReadInt();
       Rotation = buffer.ReadQuaternion();
       Flags = buffer.ReadInt();
   }

   public void WriteState79(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(157);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState80(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(158);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   public void WriteState81(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(-33);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }

   /// <summary>
   /// Like every WriteState method, this reads the struct's fields but assigns none, so it can be
   /// called on a copy or a readonly instance without losing data.
   /// </summary>
   public void WriteState82(NetworkBuffer buffer)
   {
       buffer.Rewind();
       buffer.WriteInt(51);
       buffer.WriteInt(Id);
       buffer.WriteInt(Slot);
       buffer.WriteQuaternion(Rotation);
       buffer.WriteInt(Flags);
   }
}
