using UnityEngine;

public struct SlotState
{
  public int Slot;
  public bool Active;
  public void ReadSlotState(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void WriteSlotStateTagged(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(-163);
    buffer.KDELCADJEHB(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void ReadSlotStateFromStream(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void WriteSlotStateShort(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(-40);
    buffer.KDELCADJEHB(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void WriteSlotStateWithCount(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(-56);
    buffer.AEIIKPDGPHF(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void ReadSlotStateBuffered(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void ReadSlotStateAlternate(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.JLFFCONPNLI();
  }
  public void WriteSlotStateWithHeader(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(-153);
    buffer.APJCDEAHLHN(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void ReadSlotStateCompact(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void ReadSlotStateVersioned(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void ReadSlotStateLegacy(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void ReadSlotStateExtended(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.JLFFCONPNLI();
  }
  public void WriteSlotStateIndexed(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(-86);
    buffer.PLCPKFPCCIH(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void WriteSlotStateSized(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(-168);
    buffer.KDELCADJEHB(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void WriteSlotStateDelta(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.AEIIKPDGPHF(-19);
    buffer.PLCPKFPCCIH(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void WriteSlotStateFull(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(1005);
    buffer.KDELCADJEHB(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void WriteSlotStatePadded(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.AEIIKPDGPHF(199);
    buffer.APJCDEAHLHN(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void ReadSlotStateSimple(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void ReadSlotStateMixed(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.JLFFCONPNLI();
  }
  public void WriteSlotStateOffset(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.APJCDEAHLHN(-64);
    buffer.APJCDEAHLHN(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void ReadSlotStateGrouped(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.JLFFCONPNLI();
  }
  public void WriteSlotStateNested(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.APJCDEAHLHN(-33);
    buffer.ODIIJGLBHHF(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void ReadSlotStateRanged(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void WriteSlotStateAligned(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(-91);
    buffer.AEIIKPDGPHF(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void WriteSlotStateTrailer(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.AEIIKPDGPHF(-54);
    buffer.AEIIKPDGPHF(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void ReadSlotStateOrdered(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void WriteSlotStatePrefixed(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(-140);
    buffer.ODIIJGLBHHF(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void WriteSlotStateMarked(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(95);
    buffer.APJCDEAHLHN(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void ReadSlotStateIndexed(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void ReadSlotStateReversed(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void WriteSlotStateBlock(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.PLCPKFPCCIH(132);
    buffer.ODIIJGLBHHF(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void WriteSlotStateRecord(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.PLCPKFPCCIH(189);
    buffer.KDELCADJEHB(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void WriteSlotStateGuarded(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(44);
    buffer.APJCDEAHLHN(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void ReadSlotStateTagged(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.JLFFCONPNLI();
  }
  public void WriteSlotStateWrapped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.PLCPKFPCCIH(-52);
    buffer.PLCPKFPCCIH(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void ReadSlotStateChecked(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void ReadSlotStateRaw(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void WriteSlotStateLinked(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.PLCPKFPCCIH(-90);
    buffer.KDELCADJEHB(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void WriteSlotStateCounted(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(96);
    buffer.PLCPKFPCCIH(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void WriteSlotStateEscaped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.APJCDEAHLHN(-158);
    buffer.ODIIJGLBHHF(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void WriteSlotStateSwapped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(-88);
    buffer.KDELCADJEHB(Slot);
    buffer.KMEGNFHALKP(Active);
  }
  public void ReadSlotStateFlagged(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.JLFFCONPNLI();
  }
  public void ReadSlotStateSequenced(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.NBAEKOLJKEG();
  }
  public void ReadSlotStateBounded(NetworkBuffer buffer)
  {
    Slot = buffer.IIIOOFEFGJK();
    Active = buffer.JLFFCONPNLI();
  }
  public void WriteSlotStateGrouped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(76);
    buffer.KDELCADJEHB(Slot);
    buffer.BHJOGJIDHBK(Active);
  }
  public void WriteSlotStateFinal(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.AEIIKPDGPHF(189);
    buffer.AEIIKPDGPHF(Slot);
    buffer.KMEGNFHALKP(Active);
  }
}
public struct PoseSnapshot
{
  public int Id;
  public int Flags;
  public UnityEngine.Vector3 Position;
  public UnityEngine.Quaternion Rotation;
  public void WritePoseSnapshotTagged(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(-76);
    buffer.KDELCADJEHB(Id);
    buffer.AEIIKPDGPHF(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.OPONIKGIHCC(Rotation);
  }
  public void WritePoseSnapshotShort(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(-177);
    buffer.AEIIKPDGPHF(Id);
    buffer.PLCPKFPCCIH(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.OPONIKGIHCC(Rotation);
  }
  public void WritePoseSnapshotPrefixed(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(130);
    buffer.APJCDEAHLHN(Id);
    buffer.APJCDEAHLHN(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.MMOCHBBEDMF(Rotation);
  }
  public void WritePoseSnapshotHeader(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.PLCPKFPCCIH(63);
    buffer.AEIIKPDGPHF(Id);
    buffer.APJCDEAHLHN(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.BIJCFNFOCNP(Rotation);
  }
  public void WritePoseSnapshotMarked(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(61);
    buffer.APJCDEAHLHN(Id);
    buffer.KDELCADJEHB(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.MMOCHBBEDMF(Rotation);
  }
  public void ReadPoseSnapshot(NetworkBuffer buffer)
  {
    Id = buffer.IIIOOFEFGJK();
    Flags = buffer.IIIOOFEFGJK();
    Position = buffer.LBGKHKFFBEE();
    Rotation = buffer.KGDHBJABJEJ();
  }
  public void ReadPoseSnapshotFromStream(NetworkBuffer buffer)
  {
    Id = buffer.IIIOOFEFGJK();
    Flags = buffer.IIIOOFEFGJK();
    Position = buffer.JNGOKDJNFGM();
    Rotation = buffer.KGDHBJABJEJ();
  }
  public void WritePoseSnapshotFull(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.KDELCADJEHB(1006);
    buffer.KDELCADJEHB(Id);
    buffer.KDELCADJEHB(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.GPMNFEHPGGL(Rotation);
  }
  public void ReadPoseSnapshotBuffered(NetworkBuffer buffer)
  {
    Id = buffer.IIIOOFEFGJK();
    Flags = buffer.IIIOOFEFGJK();
    Position = buffer.GADHCEOPCPL();
    Rotation = buffer.KGDHBJABJEJ();
  }
  public void ReadPoseSnapshotAlternate(NetworkBuffer buffer)
  {
    Id = buffer.IIIOOFEFGJK();
    Flags = buffer.IIIOOFEFGJK();
    Position = buffer.JNGOKDJNFGM();
    Rotation = buffer.KGDHBJABJEJ();
  }
  public void WritePoseSnapshotIndexed(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(143);
    buffer.ODIIJGLBHHF(Id);
    buffer.KDELCADJEHB(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.MMOCHBBEDMF(Rotation);
  }
  public void WritePoseSnapshotSized(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.PLCPKFPCCIH(138);
    buffer.KDELCADJEHB(Id);
    buffer.PLCPKFPCCIH(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.GPMNFEHPGGL(Rotation);
  }
  public void WritePoseSnapshotDelta(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.AEIIKPDGPHF(86);
    buffer.PLCPKFPCCIH(Id);
    buffer.PLCPKFPCCIH(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.MMOCHBBEDMF(Rotation);
  }
  public void WritePoseSnapshotNested(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(118);
    buffer.PLCPKFPCCIH(Id);
    buffer.KDELCADJEHB(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.MMOCHBBEDMF(Rotation);
  }
  public void ReadPoseSnapshotCompact(NetworkBuffer buffer)
  {
    Id = buffer.IIIOOFEFGJK();
    Flags = buffer.IIIOOFEFGJK();
    Position = buffer.JNGOKDJNFGM();
    Rotation = buffer.DMKMJHGDJHJ();
  }
  public void WritePoseSnapshotBlock(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(122);
    buffer.APJCDEAHLHN(Id);
    buffer.PLCPKFPCCIH(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.GPMNFEHPGGL(Rotation);
  }
  public void ReadPoseSnapshotVersioned(NetworkBuffer buffer)
  {
    Id = buffer.IIIOOFEFGJK();
    Flags = buffer.IIIOOFEFGJK();
    Position = buffer.JNGOKDJNFGM();
    Rotation = buffer.DMKMJHGDJHJ();
  }
  public void WritePoseSnapshotWrapped(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.APJCDEAHLHN(-164);
    buffer.AEIIKPDGPHF(Id);
    buffer.APJCDEAHLHN(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.OPONIKGIHCC(Rotation);
  }
  public void ReadPoseSnapshotSimple(NetworkBuffer buffer)
  {
    Id = buffer.IIIOOFEFGJK();
    Flags = buffer.IIIOOFEFGJK();
    Position = buffer.LBGKHKFFBEE();
    Rotation = buffer.KGDHBJABJEJ();
  }
  public void WritePoseSnapshotGuarded(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.PLCPKFPCCIH(-70);
    buffer.ODIIJGLBHHF(Id);
    buffer.AEIIKPDGPHF(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.MMOCHBBEDMF(Rotation);
  }
  public void WritePoseSnapshotOffset(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.AEIIKPDGPHF(43);
    buffer.PLCPKFPCCIH(Id);
    buffer.ODIIJGLBHHF(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.BIJCFNFOCNP(Rotation);
  }
  public void WritePoseSnapshotTrailer(NetworkBuffer buffer)
  {
    buffer.Rewind();
    buffer.ODIIJGLBHHF(-51);
    buffer.AEIIKPDGPHF(Id);
    buffer.ODIIJGLBHHF(Flags);
    buffer.JFPOAJHDLJI(Position);
    buffer.MMOCHBBEDMF(Rotation);
  }
}
