/*
 * Serializes character and moving-platform state into a NetworkBuffer and rebuilds it on the
 * receiving side. WriteEntityBatch23 writes a count-prefixed list of characters, each tagged with
 * its index, then a count-prefixed run of platforms with no id, so platforms are matched by
 * position. ReadEntityBatch21 reads the same fields in the same order, so a field added, removed
 * or reordered on one side must be changed on the other as well. Every other numbered Read and
 * Write method forwards to one of these two, so they all share one wire layout.
 */
using System.Collections.Generic;
using KinematicCharacterController;

/// <summary>
/// Being a struct, read methods change the instance they are called on; copies share the Entities
/// list by reference, but a Sensors array replaced during a read is seen only by the copy that was
/// read into.
/// </summary>
public struct EntityStateSnapshot {

	/// <summary>
	/// Each character carries an index that goes over the wire, so receivers identify it by that
	/// index rather than by list position. The list must already exist before a read, because
	/// reading calls Clear on it.
	/// </summary>
	public List<IndexedValue<EntityBody>> Entities;
	/// <summary>
	/// Platform states carry no id, so the i-th element on the sender becomes the i-th element on
	/// the receiver.
	/// </summary>
	public PlatformSnapshot[]             Sensors;

	// The characters (id, motor state, jump and stun state) and then the moving platforms (mover state, timeline time).
	public void WriteEntityBatch23(NetworkBuffer buffer, bool fullSync)
	{
		// The reader loops this many times, so the count must equal the number of records that
		// follow.
		buffer.WriteInt(Entities.Count);
		foreach (IndexedValue<EntityBody> entity in Entities)
		{
			// Each character is written as its index, then 12 values (pose, velocity, unground
			// timer, three grounding fields, jump and stun state), in exactly the order
			// ReadEntityBatch21 reads them.
			buffer.WriteInt(entity.Index);
			KinematicCharacterMotorState motor = entity.Value.MotorState;
			buffer.WriteVector3(motor.Position);
			buffer.WriteQuaternion(motor.Rotation);
			buffer.WriteVector3(motor.BaseVelocity);
			buffer.WriteFloat(motor.MustUngroundTime);
			buffer.WriteBool(motor.GroundingStatus.FoundAnyGround);
			buffer.WriteBool(motor.GroundingStatus.IsStableOnGround);
			buffer.WriteVector3(motor.GroundingStatus.GroundNormal);
			buffer.WriteBool(entity.Value.JumpConsumed);
			buffer.WriteFloat(entity.Value.TimeSinceJumpRequested);
			buffer.WriteFloat(entity.Value.TimeSinceLastAbleToJump);
			buffer.WriteBool(entity.Value.IsStunned);
			buffer.WriteFloat(entity.Value.StunTimeRemaining);
		}
		// For example, two characters and one platform are written as count 2, two
		// index-plus-12-value records, count 1, and then one five-value platform record.
		buffer.WriteInt(Sensors.Length);
		foreach (PlatformSnapshot platform in Sensors)
		{
			buffer.WriteVector3(platform.MoverState.Position);
			buffer.WriteQuaternion(platform.MoverState.Rotation);
			buffer.WriteVector3(platform.MoverState.Velocity);
			buffer.WriteVector3(platform.MoverState.AngularVelocity);
			buffer.WriteFloat(platform.DirectorTime);
		}
	}

	public void ReadEntityBatch21(NetworkBuffer buffer)
	{
		// Clearing reuses the existing list, so characters from an earlier, larger batch never
		// remain.
		Entities.Clear();
		// The loop counts down from the received count, so a count of zero or less adds no
		// characters.
		for (int i = buffer.ReadInt(); i > 0; i--)
		{
			IndexedValue<EntityBody> entity = new IndexedValue<EntityBody>();
			entity.Index = buffer.ReadInt();
			entity.Value.MotorState.Position = buffer.ReadVector3();
			entity.Value.MotorState.Rotation = buffer.ReadQuaternion();
			entity.Value.MotorState.BaseVelocity = buffer.ReadVector3();
			entity.Value.MotorState.MustUngroundTime = buffer.ReadFloat();
			entity.Value.MotorState.GroundingStatus.FoundAnyGround = buffer.ReadBool();
			entity.Value.MotorState.GroundingStatus.IsStableOnGround = buffer.ReadBool();
			entity.Value.MotorState.GroundingStatus.GroundNormal = buffer.ReadVector3();
			entity.Value.JumpConsumed = buffer.ReadBool();
			entity.Value.TimeSinceJumpRequested = buffer.ReadFloat();
			entity.Value.TimeSinceLastAbleToJump = buffer.ReadFloat();
			entity.Value.IsStunned = buffer.ReadBool();
			entity.Value.StunTimeRemaining = buffer.ReadFloat();
			Entities.Add(entity);
		}
		int platforms = buffer.ReadInt();
		// The array is reallocated only when it is missing or a different size. Otherwise its
		// entries are overwritten in place, and every slot is refreshed because the loop covers
		// the full length.
		if (Sensors == null || Sensors.Length != platforms)
		{
			Sensors = new PlatformSnapshot[platforms];
		}
		for (int i = 0; i < platforms; i++)
		{
			// These are the same five fields in the same order as the write loop: position,
			// rotation, velocity, angular velocity, then timeline time.
			Sensors[i].MoverState.Position = buffer.ReadVector3();
			Sensors[i].MoverState.Rotation = buffer.ReadQuaternion();
			Sensors[i].MoverState.Velocity = buffer.ReadVector3();
			Sensors[i].MoverState.AngularVelocity = buffer.ReadVector3();
			Sensors[i].DirectorTime = buffer.ReadFloat();
		}
	}
	/// <summary>
	/// Each numbered reader from here on decodes the single layout of ReadEntityBatch21.
	/// </summary>
	public void ReadEntityBatch03(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch05(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch08(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch09(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch11(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch12(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch13(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch15(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch16(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch18(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch24(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch25(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch26(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch30(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch31(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch36(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch37(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	public void ReadEntityBatch38(NetworkBuffer buffer) { ReadEntityBatch21(buffer); }
	/// <summary>
	/// Each numbered writer from here on emits the layout of WriteEntityBatch23 and passes fullSync
	/// through unchanged.
	/// </summary>
	public void WriteEntityBatch02(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch03(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch06(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch07(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch08(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch10(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch14(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch15(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch16(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch17(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch19(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch20(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch21(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch22(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch24(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch25(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch26(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch27(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch29(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch34(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch36(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
	public void WriteEntityBatch41(NetworkBuffer buffer, bool fullSync) { WriteEntityBatch23(buffer, fullSync); }
}
