/*
 * Packs a player's position, rotation and two state flags into a NetworkBuffer and restores them
 * from one. Every Write method emits the same five values in one fixed order (PosX, PosY,
 * Rotation, IsGrounded, IsCrouching), and every Read method consumes them in that same order.
 * Bytes from any writer here can therefore be decoded by any reader here. That field order is the
 * wire contract: changing the order in one method without the matching change on the other side
 * misaligns every value after the change.
 */
using UnityEngine;

/// <summary>
/// Being a struct, this is copied on assignment, so a Read method only updates the variable it is
/// called on; calling it on a copy, such as a value returned by a property or list indexer, leaves
/// the stored original unchanged.
/// </summary>
public struct PlayerSnapshot : ICommand
{
    /// <summary>
    /// First value on the wire, followed immediately by PosY, so the first float read back always
    /// lands in PosX.
    /// </summary>
    public float PosX;
    public float PosY;
    /// <summary>
    /// Encoded by the buffer's own quaternion routine, so its size on the wire is whatever
    /// NetworkBuffer uses; a reader must call ReadQuaternion at exactly this point in the sequence.
    /// </summary>
    public Quaternion Rotation;
    /// <summary>
    /// The two flags are always the last values, with IsGrounded before IsCrouching.
    /// </summary>
    public bool IsGrounded;
    public bool IsCrouching;

    /// <summary>
    /// Appends the five values starting at the buffer's current write position; a reader must begin
    /// at that same position to get them back.
    /// </summary>
    public void WriteSnapshotBaseline(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    /// <summary>
    /// Despite the name, this writes all five values, byte for byte the same as
    /// WriteSnapshotBaseline.
    /// </summary>
    public void WriteSnapshotCrouchFlag(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    /// <summary>
    /// Assigns fields one at a time in writer order, for example a buffer holding 1.5, -2, a
    /// rotation, true, false yields PosX 1.5, PosY -2, IsGrounded true, IsCrouching false.
    /// </summary>
    public void ReadSnapshotBaseline(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    /// <summary>
    /// Writes the full sequence, including IsCrouching, even though only the ground flag appears in
    /// the name.
    /// </summary>
    public void WriteSnapshotGroundFlag(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotGroundOnly(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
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
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    /// <summary>
    /// Reads the same five values as ReadSnapshotBaseline, so it accepts output from any Write
    /// method here.
    /// </summary>
    public void ReadSnapshotRotatedFlags(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    public void WriteSnapshotCrouchOnly(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotRotatedGround(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotRotatedFlags(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    /// <summary>
    /// Overwrites PosX as well as PosY and both flags, not just the parts the name mentions.
    /// </summary>
    public void ReadSnapshotPosYFlags(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    public void ReadSnapshotPosXFlags(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    /// <summary>
    /// The first float still goes to PosX and the second to PosY; no exchange of the two takes
    /// place.
    /// </summary>
    public void ReadSnapshotSwappedPos(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    /// <summary>
    /// Same sequence as every other writer, so switching a caller between writers does not change
    /// the bytes produced.
    /// </summary>
    public void WriteSnapshotCrouchMixed(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotGroundMixed(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotRotatedCrouch(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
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
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotPlainMixed(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    /// <summary>
    /// Also replaces Rotation and both positions, so any earlier values in this instance are lost.
    /// </summary>
    public void ReadSnapshotGroundCrouch(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    public void ReadSnapshotRotatedGroundCrouch(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    public void ReadSnapshotRotatedPosY(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    /// <summary>
    /// Output matches every other writer, so the reader chosen on the receiving side does not need
    /// to match this method's name.
    /// </summary>
    public void WriteSnapshotPosRotated(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    public void WriteSnapshotPosRotatedCrouch(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    /// <summary>
    /// Consumes five values; a caller reading several snapshots back to back relies on each call
    /// advancing the buffer by exactly one snapshot.
    /// </summary>
    public void ReadSnapshotPosBoth(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    public void ReadSnapshotPosXGround(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }

    public void WriteSnapshotPosRotatedGround(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    /// <summary>
    /// Despite the distinct name, the bytes written are the same as from WriteSnapshotBaseline.
    /// </summary>
    public void WriteSnapshotPosRotatedAll(NetworkBuffer buffer, bool fullSync)
    {
        buffer.WriteFloat(PosX);
        buffer.WriteFloat(PosY);
        buffer.WriteQuaternion(Rotation);
        buffer.WriteBool(IsGrounded);
        buffer.WriteBool(IsCrouching);
    }

    /// <summary>
    /// Last reader in the struct, with the same layout as the rest; changing the order here alone
    /// would misread output from every writer.
    /// </summary>
    public void ReadSnapshotRotatedAll(NetworkBuffer buffer)
    {
        PosX = buffer.ReadFloat();
        PosY = buffer.ReadFloat();
        Rotation = buffer.ReadQuaternion();
        IsGrounded = buffer.ReadBool();
        IsCrouching = buffer.ReadBool();
    }
}
