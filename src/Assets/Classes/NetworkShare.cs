/*
 * Two plain structs that move a small value set through a NetworkBuffer in a fixed field order.
 * Each Write method calls Rewind on the buffer, writes one leading int, then writes the struct's
 * fields. The leading int differs between most Write methods and is the only thing that sets their
 * output apart. Each Read method fills the fields in the same order but reads no leading int. A
 * caller must therefore consume that int before calling a Read method, or the Read method would
 * take it as the first field.
 */
using UnityEngine;

/// <summary>
/// Pairs an int slot with a bool flag. The many Read methods are interchangeable, and the many
/// Write methods differ only in their leading int.
/// </summary>
public struct SlotState
{
  /// <summary>
  /// Sent as a full int with no range check, so negative and large values pass through unchanged.
  /// </summary>
  public int Slot;
  public bool Active;
  /// <summary>
  /// Reads Slot and then Active from wherever the buffer currently stands. It reads no leading int
  /// and assumes the caller has already consumed it.
  /// </summary>
  public void ReadSlotState(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  /// <summary>
  /// Calls Rewind, then writes -163, Slot and Active. For example, Slot 3 with Active true gives
  /// the writes -163, 3, true.
  /// </summary>
  public void WriteSlotStateTagged(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-163);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  /// <summary>
  /// Has the same body as ReadSlotState, so the two methods give the same result on the same input.
  /// </summary>
  public void ReadSlotStateFromStream(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  /// <summary>
  /// Swapping the WriteInt(Slot) and WriteBool(Active) lines would break every Read method here,
  /// because they all read the int before the bool.
  /// </summary>
  public void WriteSlotStateShort(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-40);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void WriteSlotStateWithCount(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-56);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  /// <summary>
  /// Has no bounds or tag check, so a buffer holding too few values leaves the result to
  /// NetworkBuffer's own read behaviour.
  /// </summary>
  public void ReadSlotStateBuffered(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void ReadSlotStateAlternate(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  /// <summary>
  /// Follows the same three-write pattern as the other Write methods, with a leading value of -153.
  /// </summary>
  public void WriteSlotStateWithHeader(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-153);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void ReadSlotStateCompact(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void ReadSlotStateVersioned(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void ReadSlotStateLegacy(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void ReadSlotStateExtended(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  /// <summary>
  /// Rewind comes before the leading int, so that int is the first write after whatever Rewind does
  /// to the buffer.
  /// </summary>
  public void WriteSlotStateIndexed(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-86);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void WriteSlotStateSized(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-168);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void WriteSlotStateDelta(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-19);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  /// <summary>
  /// Uses the positive leading value 1005. PoseSnapshot's WritePoseSnapshotFull uses 1006.
  /// </summary>
  public void WriteSlotStateFull(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(1005);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void WriteSlotStatePadded(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(199);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void ReadSlotStateSimple(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void ReadSlotStateMixed(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void WriteSlotStateOffset(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-64);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  /// <summary>
  /// Reads the same two values in the same order as every other Read method in this struct.
  /// </summary>
  public void ReadSlotStateGrouped(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void WriteSlotStateNested(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-33);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void ReadSlotStateRanged(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void WriteSlotStateAligned(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-91);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void WriteSlotStateTrailer(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-54);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void ReadSlotStateOrdered(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void WriteSlotStatePrefixed(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-140);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  /// <summary>
  /// Writes the leading value 95. Apart from that value, it matches every other Write method in the
  /// struct.
  /// </summary>
  public void WriteSlotStateMarked(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(95);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void ReadSlotStateIndexed(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void ReadSlotStateReversed(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void WriteSlotStateBlock(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(132);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  /// <summary>
  /// Writes the leading value 189, the same as WriteSlotStateFinal. The two methods therefore make
  /// identical calls on the buffer for equal field values.
  /// </summary>
  public void WriteSlotStateRecord(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(189);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void WriteSlotStateGuarded(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(44);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void ReadSlotStateTagged(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void WriteSlotStateWrapped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-52);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void ReadSlotStateChecked(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void ReadSlotStateRaw(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  /// <summary>
  /// Leading value -90, then Slot, then Active.
  /// </summary>
  public void WriteSlotStateLinked(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-90);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void WriteSlotStateCounted(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(96);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void WriteSlotStateEscaped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-158);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  /// <summary>
  /// Leading value -88. WriteSlotStateLinked uses -90, so the two differ only in that first int.
  /// </summary>
  public void WriteSlotStateSwapped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-88);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  public void ReadSlotStateFlagged(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void ReadSlotStateSequenced(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  /// <summary>
  /// Reads no leading int, like the other Read methods, so the buffer must already be past it.
  /// </summary>
  public void ReadSlotStateBounded(NetworkBuffer buffer)
  {
    Slot = buffer.ReadInt();
    Active = buffer.ReadBool();
  }
  public void WriteSlotStateGrouped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(76);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
  /// <summary>
  /// Makes the same calls as WriteSlotStateRecord, including the leading 189, so the two are
  /// indistinguishable from their output alone.
  /// </summary>
  public void WriteSlotStateFinal(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(189);
    buffer.WriteInt(Slot);
    buffer.WriteBool(Active);
  }
}
/// <summary>
/// Holds an int id, int flags, a Unity Vector3 position and a Quaternion rotation. It follows the
/// same Rewind, leading int, then fields pattern as SlotState, with its own set of leading values.
/// </summary>
public struct PoseSnapshot
{
  public int Id;
  /// <summary>
  /// Written and read as a whole int; this struct gives none of its bits any meaning.
  /// </summary>
  public int Flags;
  public UnityEngine.Vector3 Position;
  /// <summary>
  /// Written as given, with no normalization, so a non-unit quaternion is sent unchanged.
  /// </summary>
  public UnityEngine.Quaternion Rotation;
  /// <summary>
  /// Calls Rewind, then writes -76, Id, Flags, Position and Rotation. For example, Id 7 and Flags 0
  /// give -76, 7, 0, followed by the vector and the quaternion.
  /// </summary>
  public void WritePoseSnapshotTagged(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-76);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void WritePoseSnapshotShort(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-177);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void WritePoseSnapshotPrefixed(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(130);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void WritePoseSnapshotHeader(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(63);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void WritePoseSnapshotMarked(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(61);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  /// <summary>
  /// Fills Id, Flags, Position and then Rotation, mirroring the order of every Write method after
  /// its leading int. Any Write method that reorders those calls would break this pairing.
  /// </summary>
  public void ReadPoseSnapshot(NetworkBuffer buffer)
  {
    Id = buffer.ReadInt();
    Flags = buffer.ReadInt();
    Position = buffer.ReadVector3();
    Rotation = buffer.ReadQuaternion();
  }
  /// <summary>
  /// Has the same body as ReadPoseSnapshot.
  /// </summary>
  public void ReadPoseSnapshotFromStream(NetworkBuffer buffer)
  {
    Id = buffer.ReadInt();
    Flags = buffer.ReadInt();
    Position = buffer.ReadVector3();
    Rotation = buffer.ReadQuaternion();
  }
  /// <summary>
  /// Uses the leading value 1006, next to SlotState's 1005, and writes the same four fields
  /// afterward.
  /// </summary>
  public void WritePoseSnapshotFull(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(1006);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void ReadPoseSnapshotBuffered(NetworkBuffer buffer)
  {
    Id = buffer.ReadInt();
    Flags = buffer.ReadInt();
    Position = buffer.ReadVector3();
    Rotation = buffer.ReadQuaternion();
  }
  public void ReadPoseSnapshotAlternate(NetworkBuffer buffer)
  {
    Id = buffer.ReadInt();
    Flags = buffer.ReadInt();
    Position = buffer.ReadVector3();
    Rotation = buffer.ReadQuaternion();
  }
  public void WritePoseSnapshotIndexed(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(143);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  /// <summary>
  /// Writes the leading value 138 and then the four fields. The method writes no size value of its
  /// own.
  /// </summary>
  public void WritePoseSnapshotSized(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(138);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void WritePoseSnapshotDelta(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(86);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void WritePoseSnapshotNested(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(118);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  /// <summary>
  /// Reads only the four fields and takes no leading int, like every Read method here.
  /// </summary>
  public void ReadPoseSnapshotCompact(NetworkBuffer buffer)
  {
    Id = buffer.ReadInt();
    Flags = buffer.ReadInt();
    Position = buffer.ReadVector3();
    Rotation = buffer.ReadQuaternion();
  }
  public void WritePoseSnapshotBlock(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(122);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void ReadPoseSnapshotVersioned(NetworkBuffer buffer)
  {
    Id = buffer.ReadInt();
    Flags = buffer.ReadInt();
    Position = buffer.ReadVector3();
    Rotation = buffer.ReadQuaternion();
  }
  /// <summary>
  /// Leading value -164, then the four fields in the usual order.
  /// </summary>
  public void WritePoseSnapshotWrapped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-164);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void ReadPoseSnapshotSimple(NetworkBuffer buffer)
  {
    Id = buffer.ReadInt();
    Flags = buffer.ReadInt();
    Position = buffer.ReadVector3();
    Rotation = buffer.ReadQuaternion();
  }
  /// <summary>
  /// Writes the leading value -70. Apart from that, it matches the other Write methods with no
  /// checks on the field values.
  /// </summary>
  public void WritePoseSnapshotGuarded(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-70);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  public void WritePoseSnapshotOffset(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(43);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
  /// <summary>
  /// Last Write method, leading value -51. Readers must already have taken this value off the
  /// buffer before calling any PoseSnapshot Read method.
  /// </summary>
  public void WritePoseSnapshotTrailer(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.WriteInt(-51);
    buffer.WriteInt(Id);
    buffer.WriteInt(Flags);
    buffer.WriteVector3(Position);
    buffer.WriteQuaternion(Rotation);
  }
}
