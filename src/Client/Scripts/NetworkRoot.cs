/*
 * Builds sync commands for adding or removing multiblocks under this root and sends each through
 * EventBus as an "OnSyncCommandSend" event. Every send first bumps StateID, so the command carries
 * OldState from ID and NewState as the new counter value.
 */
using System.Collections.Generic;
using UnityEngine;

public class NetworkRoot : MonoBehaviour
{
	public int ID;
	public int StateID;

	public List<StateContainer> CommandsQueue = new List<StateContainer>(); 
	
	public void SendSyncCommandRemoveMultiblock(MultiBlock multiBlock)
	{
		// Only the first block's PointInRoot identifies the multiblock. An empty Blocks list
		// throws here, before StateID is incremented.
		var point = multiBlock.Blocks[0].PointInRoot;
		StateID++;
		var commandArgs = new StateChangeArgs
		{
			Reason = CommandKind.RemoveMultiblock, OldState = ID, NewState = StateID,
			Data = new StateHolder {Snapshot = point}.ExportState23()
		};
		EventBus.DispatchEvent("OnSyncCommandSend", commandArgs);
	}
	
	public void SendSyncCommandAddManyMultiblocks(MultiBlock[] multiBlocks)
	{
		StateID++;
		var commandArgs = new StateChangeArgs
		{
			Reason = CommandKind.AddManyMultiblocks, OldState = ID, NewState = StateID,
			Data = new NodeSet().AssignBlocksByEachAlt(multiBlocks, transform).ExportNodes()
		};
		EventBus.DispatchEvent("OnSyncCommandSend", commandArgs);
	}
	
	public void SendSyncCommandAddMultiblock(MultiBlock multiBlock)
	{
		StateID++;
		var commandArgs = new StateChangeArgs
		{
			Reason = CommandKind.AddMultiblock, OldState = ID, NewState = StateID,
			Data = new BlockState().CaptureFromBlockCopy(multiBlock, transform).PackStateAll()
		};
		EventBus.DispatchEvent("OnSyncCommandSend", commandArgs);
	}
}
