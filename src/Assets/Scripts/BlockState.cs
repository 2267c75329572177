/*
 * Converts a block's pose and a grid point into plain object arrays and back, so they can be
 * stored or passed around as untyped data. BlockState records pose relative to a parent transform,
 * and StateHolder records three integer coordinates.
 */
using UnityEngine;

public class BlockState {
	public BlockType ItemType;
	public Vector3 Position;
	public Quaternion Rotation;
	public bool IsGrounded;

	public	object PackStateAll (){
		// RestoreStateG reads back this exact element order.
		return new	object[4] {Position, Rotation, IsGrounded, ItemType};
	}

	public BlockState RestoreStateG (object data){
		// A non-array, or elements of other types, throw an InvalidCastException.
		object[] values = (object[])data;
		Position = (Vector3)values[0];
		Rotation = (Quaternion)values[1];
		IsGrounded = (bool)values[2];
		ItemType = (BlockType)values[3];
		return this;
	}

	public BlockState CaptureFromBlock (MultiBlock block, Transform parent){
		ItemType = block.ItemType;
		Position = parent.InverseTransformPoint(block.transform.position);
		// Rotation is stored relative to the parent's rotation.
		Rotation = Quaternion.Inverse(parent.rotation) * block.transform.rotation;
		IsGrounded = block.IsGrounded;
		return this;
	}

	/// <summary>
	/// Same steps as CaptureFromBlock.
	/// </summary>
	public BlockState CaptureFromBlockCopy (MultiBlock block, Transform parent){
		ItemType = block.ItemType;
		Position = parent.InverseTransformPoint(block.transform.position);
		Rotation = Quaternion.Inverse(parent.rotation) * block.transform.rotation;
		IsGrounded = block.IsGrounded;
		return this;
	}
}

public class StateHolder {

	public Point Snapshot;

	public object ExportState23(){
		return new object[3] {Snapshot.X, Snapshot.Y, Snapshot.Z};	
	}
	public StateHolder ImportState5(object data) {
		object[] values = (object[])data;
		// Unboxing needs boxed ints, as ExportState23 writes.
		Snapshot = new Point((int)values[0], (int)values[1], (int)values[2]);
		return this;
	}
}
