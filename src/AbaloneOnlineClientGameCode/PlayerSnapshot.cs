using UnityEngine;

public struct PlayerSnapshot : ICommand
{
    public float PosX;
    public float PosY;
    public Quaternion Rotation;
    public bool IsGrounded;
    public bool IsCrouching;

    public void WriteSnapshotBaseline(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotCrouchFlag(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionAlt(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void ReadSnapshotBaseline(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    public void WriteSnapshotGroundFlag(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void WriteSnapshotGroundOnly(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void WriteSnapshotPlainFlags(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotGroundCrouchAlt(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionAlt(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void ReadSnapshotRotatedFlags(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloatAlt();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBoolAlt();
        IsCrouching = buffer.ReadBool();
    }

    public void WriteSnapshotCrouchOnly(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void WriteSnapshotRotatedGround(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionAlt(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void WriteSnapshotRotatedFlags(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionPacked(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void ReadSnapshotPosYFlags(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloatPacked();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBoolAlt();
        IsCrouching = buffer.ReadBoolAlt();
    }

    public void ReadSnapshotPosXFlags(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloatCompact();
        PosY = buffer.ReadFloatAlt();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBoolAlt();
        IsCrouching = buffer.ReadBool();
    }

    public void ReadSnapshotSwappedPos(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloatPacked();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBoolAlt();
        IsCrouching = buffer.ReadBoolAlt();
    }

    public void WriteSnapshotCrouchMixed(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotGroundMixed(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionCompact(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void WriteSnapshotRotatedCrouch(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotRotatedPlain(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotRotatedGroundCrouch(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionAlt(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void WriteSnapshotPlainMixed(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void ReadSnapshotGroundCrouch(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloatPacked();
        PosY = buffer.ReadFloatAlt();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBoolAlt();
    }

    public void ReadSnapshotRotatedGroundCrouch(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloatPacked();
        PosY = buffer.ReadFloatAlt();
        Rotation = buffer.ReadQuaternionAlt();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBoolAlt();
    }

    public void ReadSnapshotRotatedPosY(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloatPacked();
        PosY = buffer.ReadFloatCompact();
        Rotation = buffer.ReadQuaternionAlt();
        IsGrounded = buffer.ReadBoolAlt();
        IsCrouching = buffer.ReadBool();
    }

    public void WriteSnapshotPosRotated(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionPacked(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void WriteSnapshotPosRotatedCrouch(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionPacked(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void ReadSnapshotPosBoth(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloatPacked();
        PosY = buffer.ReadFloatPacked();
        Rotation = buffer.ReadQuaternionAlt();
        IsGrounded = buffer.ReadBoolAlt();
        IsCrouching = buffer.ReadBoolAlt();
    }

    public void ReadSnapshotPosXGround(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloatCompact();
        PosY = buffer.ReadFloatAlt();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBoolAlt();
        IsCrouching = buffer.ReadBool();
    }

    public void WriteSnapshotPosRotatedGround(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionCompact(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotPosRotatedAll(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternionPacked(Rotation);
        buffer.WriteBoolAlt(IsGrounded);
        buffer.WriteBoolAlt(IsCrouching);
    }

    public void ReadSnapshotRotatedAll(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloatPacked();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternionAlt();
        IsGrounded = buffer.ReadBoolAlt();
        IsCrouching = buffer.ReadBool();
    }
}
