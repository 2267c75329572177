/*
 * Turns an active placement preview that is not colliding into a real block. BlockPrefab is cloned
 * at the preview's pose, then attached straight to the targeted block, or, when that block reports
 * a bearing at the clone, hung under a new physics body joined to the vehicle root by a
 * ConfigurableJoint. Five placement methods share that path and differ in whether they hide the
 * preview, the joint's massScale and the per-side table of motion settings. Each records the joint
 * it creates on the matching side field of the targeted Block. RequestNextBlock,
 * RequestPreviousBlock and UpdatePlacement all make one call to Controller.PreviewAim8, while
 * ShowPreview, ResetPreviews and HidePreviewAfterReset only toggle PreviewObject.
 */
using UnityEngine;

public class BlockPlacer3: ChainedPartBase
{
	/// <summary>
	/// Its activeSelf state gates every placement method: while it is inactive they return without
	/// creating anything. Its transform supplies the position and rotation of each new block.
	/// </summary>
	public GameObject PreviewObject;
	/// <summary>
	/// Cloned once per successful placement; the clone's position drives IsThereBearing, GetBearing
	/// and GetSideByPosition on the targeted block.
	/// </summary>
	public GameObject BlockPrefab;
	/// <summary>
	/// Source of TargetTransform, the object each placement attaches to, and receiver of every
	/// PreviewAim8 call made here.
	/// </summary>
	public BlockPlacementPreview Controller;	

	/// <summary>
	/// Mass of the Rigidbody created for each bearing-joined body; blocks attached without a
	/// bearing get no Rigidbody from this class.
	/// </summary>
	public float JointMass = 9;


	
	
	/// <summary>
	/// Does no selection work of its own; RequestPreviousBlock and UpdatePlacement make the same
	/// single call, so all three behave identically here.
	/// </summary>
	public void RequestNextBlock()
	{
		Controller.PreviewAim8();
	}
	
	/// <summary>
	/// Shared flow: return unless the preview is shown and not colliding, pick a parent, clone
	/// BlockPrefab at the preview pose, then attach it directly or through a new jointed body. This
	/// variant hides the preview before cloning and frees exactly one rotation axis.
	/// </summary>
	public override void ProcessPlacementInput()
	{
		if (PreviewObject.activeSelf)
		{
			// GetComponentInChildren also checks PreviewObject itself; if no Preview is found
			// anywhere the whole placement is skipped.
			if(PreviewObject.GetComponentInChildren<Preview>() is Preview RootPreview)
			{
					// A colliding preview cancels placement before anything is hidden or created,
					// so the preview stays visible for another try.
					if(RootPreview.IsCollided)return;
					// The default parent is the target itself. It is kept when the target has no
					// Block, and in that case the clone stays under the target and all jointing
					// below is skipped.
					Transform HierarhyRoot = Controller.TargetTransform;
					
					Block Root = Controller.TargetTransform.GetComponent<Block>();
					if(Root!=null)
					{
						// For a Block target the clone first goes under the Block's Root object;
						// it is re-parented below once the bearing check has run.
						HierarhyRoot = Root.Root.transform;
					}
					
					
					PreviewObject.SetActive(false);
					// This Instantiate overload takes world-space position and rotation, so the
					// clone lands exactly at the preview's pose whatever the parent's transform
					// is.
					GameObject New = Object.Instantiate(BlockPrefab, PreviewObject.transform.position, PreviewObject.transform.rotation,HierarhyRoot);			
					if(Root!=null)
					{
						// No bearing at the clone: it becomes a rigid child of the targeted block.
						// Assigning Transform.parent keeps its world pose.
						if(! Root.IsThereBearing(New))
						{
							New.transform.parent = Root.transform;
						}
						else
						{
							GameObject NewRoot = new GameObject("object");
							// global:: is required because the local variable named Root, a Block,
							// hides the Root type in this scope.
							global::Root BodyRoot = NewRoot.AddComponent<global::Root>();
							
							// The body's mass comes from JointMass, not from the placed block.
							Rigidbody PhisicRoot = NewRoot.AddComponent<Rigidbody>();
							PhisicRoot.mass =JointMass;
							
							// The body starts at the vehicle root's pose, so its local frame
							// matches the root's frame, which the anchor computed at the end
							// relies on.
							NewRoot.transform.position = Root.Root.transform.position;
							NewRoot.transform.rotation = Root.Root.transform.rotation;
							
							// Re-parenting keeps the clone's world pose, so it moves from the
							// root's hierarchy into the new body without shifting.
							New.transform.parent = BodyRoot.transform;
							
							ConfigurableJoint CJoint = NewRoot.AddComponent<ConfigurableJoint>();
							// The joint solver applies this value to the body's mass properties;
							// it is 1 here, against 350, 1750, 291 and 1782 in the other placement
							// methods.
							CJoint.massScale = 1;
							
							// When the vehicle root has no Rigidbody, connectedBody stays null,
							// and Unity then ties the joint to a fixed point in world space.
							if(Root.Root.GetComponent<Rigidbody>() != null)
							{
								CJoint.connectedBody =Root.Root.GetComponent<Rigidbody>();
							}
							else
							{
								CJoint.connectedBody = null;
							}							
							// Looked up here but used only after the switch, to choose the drive.
							GameObject BearingRoot = Root.GetBearing(New.transform.position);
							// All rotations start locked and the switch frees one axis, making a
							// hinge. For example, a block on the Right side frees angular X only,
							// so the body turns about its local X axis.
							CJoint.angularXMotion = ConfigurableJointMotion.Locked;
							CJoint.angularYMotion = ConfigurableJointMotion.Locked;
							CJoint.angularZMotion = ConfigurableJointMotion.Locked;
							// Each case also stores the joint in the Block's matching side field.
							// A side outside these six leaves every rotation locked and records
							// nothing.
							switch (Root.GetSideByPosition(New.transform.position))
							{
							case BearingSide.Forward: CJoint.angularZMotion =  ConfigurableJointMotion.Free; Root.ForwardBearingJoint = CJoint; break;
							case BearingSide.Back: CJoint.angularZMotion =  ConfigurableJointMotion.Free;	Root.BackBearingJoint = CJoint; break;
							case BearingSide.Right: CJoint.angularXMotion = ConfigurableJointMotion.Free; Root.RightBearingJoint = CJoint; break;
							case BearingSide.Left:  CJoint.angularXMotion =  ConfigurableJointMotion.Free; Root.LeftBearingJoint = CJoint; break;
							case BearingSide.Up:  CJoint.angularYMotion =  ConfigurableJointMotion.Free; Root.UpBearingJoint = CJoint; break;
							case BearingSide.Bottom:  CJoint.angularYMotion =  ConfigurableJointMotion.Free; Root.DownBearingJoint = CJoint; break;
							
							}
							// Linear motion is locked on all three axes, so the body can only
							// rotate about the anchor.
							CJoint.zMotion = CJoint.yMotion = CJoint.xMotion = ConfigurableJointMotion.Locked;
							
							// The loose drive is the default. The checks below replace it, and
							// engine control wins when a bearing reports both flags.
							CJoint.angularXDrive= GameConfig.LooseJointDrive;
							CJoint.angularYZDrive = GameConfig.LooseJointDrive;
							// GetComponentInChildren includes BearingRoot itself as well as its
							// children.
							Bearing BearingROOT = BearingRoot.GetComponentInChildren<Bearing>();
							if(BearingROOT.IsControlledByEngine )
							{	
								CJoint.angularXDrive= GameConfig.StiffJointDrive;;
								CJoint.angularYZDrive = GameConfig.StiffJointDrive;
							}
							else if(BearingROOT.IsControlledBySeat )
							{
								CJoint.angularXDrive= GameConfig.SpringJointDrive;
								CJoint.angularYZDrive = GameConfig.SpringJointDrive;
							}
							
							// Converts the targeted block's world position into the new body's
							// local frame. Example: with the body at the origin, unrotated and
							// unscaled, and the block at (0,0,2), the anchor is (0,0,2), so the
							// pivot sits on the targeted block.
							Vector3 localAnchor = BodyRoot.transform.InverseTransformPoint(Root.transform.position);
							CJoint.anchor = localAnchor;
							
							

						}
					}
			}
		
		}
		
	}	
	
	public void HandleStatusOne(string argString)
	{}
	
	/// <summary>
	/// Same path as ProcessPlacementInput, with massScale 350 and a table that starts with angular
	/// X and Z Limited and Y Locked.
	/// </summary>
	public void ConfirmPreviewAndJoin()
	{
		if (PreviewObject.activeSelf)
		{
			if(PreviewObject.GetComponentInChildren<Preview>() is Preview RootPreview)
			{
					if(RootPreview.IsCollided)return;
					Transform HierarhyRoot = Controller.TargetTransform;
					
					Block Root = Controller.TargetTransform.GetComponent<Block>();
					if(Root!=null)
					{
						HierarhyRoot = Root.Root.transform;
					}
					
					PreviewObject.SetActive(true);
					GameObject New = Object.Instantiate(BlockPrefab, PreviewObject.transform.position, PreviewObject.transform.rotation,HierarhyRoot);			
					if(Root!=null)
					{
						if(! Root.IsThereBearing(New))
						{
							New.transform.parent = Root.transform;
						}
						else
						{
							GameObject NewRoot = new GameObject("{0}/{1}/{2}");
							global::Root BodyRoot = NewRoot.AddComponent<global::Root>();
							
							Rigidbody PhisicRoot = NewRoot.AddComponent<Rigidbody>();
							PhisicRoot.mass =JointMass;
							
							NewRoot.transform.position = Root.Root.transform.position;
							NewRoot.transform.rotation = Root.Root.transform.rotation;
							
							New.transform.parent = BodyRoot.transform;
							
							ConfigurableJoint CJoint = NewRoot.AddComponent<ConfigurableJoint>();
							// 350 here, against 1 in ProcessPlacementInput.
							CJoint.massScale = 350;
							
							if(Root.Root.GetComponent<Rigidbody>() != null)
							{
								CJoint.connectedBody =Root.Root.GetComponent<Rigidbody>();
							}
							else
							{
								CJoint.connectedBody = null;
							}							
							GameObject BearingRoot = Root.GetBearing(New.transform.position);
							// Example trace: Forward sets Z to Locked, ending with X Limited, Y
							// Locked and Z Locked. Back sets Z to Free instead, leaving X Limited.
							CJoint.angularXMotion = ConfigurableJointMotion.Limited;
							CJoint.angularYMotion = ConfigurableJointMotion.Locked;
							CJoint.angularZMotion = ConfigurableJointMotion.Limited;
							// As in every variant, the matched case stores this joint on the
							// Block's side field and replaces any joint recorded there before.
							switch (Root.GetSideByPosition(New.transform.position))
							{
							case BearingSide.Forward: CJoint.angularZMotion = ConfigurableJointMotion.Locked; Root.ForwardBearingJoint = CJoint; break;
							case BearingSide.Back: CJoint.angularZMotion = ConfigurableJointMotion.Free; Root.BackBearingJoint = CJoint; break;
							case BearingSide.Right: CJoint.angularXMotion = ConfigurableJointMotion.Free; Root.RightBearingJoint = CJoint; break;
							case BearingSide.Left: CJoint.angularXMotion = ConfigurableJointMotion.Free; Root.LeftBearingJoint = CJoint; break;
							case BearingSide.Up: CJoint.angularYMotion = ConfigurableJointMotion.Free; Root.UpBearingJoint = CJoint; break;
							case BearingSide.Bottom: CJoint.angularYMotion = ConfigurableJointMotion.Free; Root.DownBearingJoint = CJoint; break;
							}
							CJoint.zMotion = CJoint.yMotion = CJoint.xMotion = ConfigurableJointMotion.Locked;
							
							CJoint.angularXDrive= GameConfig.LooseJointDrive;
							CJoint.angularYZDrive = GameConfig.LooseJointDrive;
							// The drive choice is the same as in ProcessPlacementInput: engine
							// gives stiff, seat gives spring, otherwise loose.
							Bearing BearingROOT = BearingRoot.GetComponentInChildren<Bearing>();
							if(BearingROOT.IsControlledByEngine )
							{	
								CJoint.angularXDrive= GameConfig.StiffJointDrive;;
								CJoint.angularYZDrive = GameConfig.StiffJointDrive;
							}
							else if(BearingROOT.IsControlledBySeat )
							{
								CJoint.angularXDrive= GameConfig.SpringJointDrive;
								CJoint.angularYZDrive = GameConfig.SpringJointDrive;
							}
							
							// The anchor puts the pivot at the targeted block, in the new body's
							// local frame.
							Vector3 localAnchor = BodyRoot.transform.InverseTransformPoint(Root.transform.position);
							CJoint.anchor = localAnchor;
							
						}
					}
			}
		
		}
	}
	
	public void HandleStatusTwo(string argString)
	{}
	
	public void OnTick()
	{
		
	}
	
	public void HandleStatusThree(string argString)
	{}
	
	public void RequestPreviousBlock()
	{
		Controller.PreviewAim8();
	}
	
	public void HandleStatusFour(string argString)
	{}
	
	public void OnEnterIdle()
	{
	}
	
	public void OnExitIdle()
	{
		
	}
	
	/// <summary>
	/// Same path with massScale 1750. The table starts with X and Z Limited and Y Locked, and
	/// Right, Left and Bottom lock their axis rather than freeing it.
	/// </summary>
	public void ConfirmPreviewWithSide()
	{
		if (PreviewObject.activeSelf)
		{
			if(PreviewObject.GetComponentInChildren<Preview>() is Preview RootPreview)
			{
					if(RootPreview.IsCollided)return;
					Transform HierarhyRoot = Controller.TargetTransform;
					
					Block Root = Controller.TargetTransform.GetComponent<Block>();
					if(Root!=null)
					{
						HierarhyRoot = Root.Root.transform;
					}
					
					PreviewObject.SetActive(true);
					GameObject New = Object.Instantiate(BlockPrefab, PreviewObject.transform.position, PreviewObject.transform.rotation,HierarhyRoot);			
					if(Root!=null)
					{
						if(! Root.IsThereBearing(New))
						{
							New.transform.parent = Root.transform;
						}
						else
						{
							GameObject NewRoot = new GameObject("com.pixonic.obbdownloader.EXTRA_FILE_CORRUPTED");
							global::Root BodyRoot = NewRoot.AddComponent<global::Root>();
							
							Rigidbody PhisicRoot = NewRoot.AddComponent<Rigidbody>();
							PhisicRoot.mass =JointMass;
							
							NewRoot.transform.position = Root.Root.transform.position;
							NewRoot.transform.rotation = Root.Root.transform.rotation;
							
							New.transform.parent = BodyRoot.transform;
							
							ConfigurableJoint CJoint = NewRoot.AddComponent<ConfigurableJoint>();
							CJoint.massScale = 1750;
							
							if(Root.Root.GetComponent<Rigidbody>() != null)
							{
								CJoint.connectedBody =Root.Root.GetComponent<Rigidbody>();
							}
							else
							{
								CJoint.connectedBody = null;
							}							
							GameObject BearingRoot = Root.GetBearing(New.transform.position);
							CJoint.angularXMotion = ConfigurableJointMotion.Limited;
							CJoint.angularYMotion = ConfigurableJointMotion.Locked;
							CJoint.angularZMotion = ConfigurableJointMotion.Limited;
							switch (Root.GetSideByPosition(New.transform.position))
							{
							case BearingSide.Forward: CJoint.angularZMotion =  ConfigurableJointMotion.Free; Root.ForwardBearingJoint = CJoint; break;
							case BearingSide.Back: CJoint.angularZMotion =  ConfigurableJointMotion.Free; Root.BackBearingJoint = CJoint; break;
							// Example: Right sets X to Locked, so the joint ends with X Locked, Y
							// Locked and Z Limited.
							case BearingSide.Right: CJoint.angularXMotion = ConfigurableJointMotion.Locked; Root.RightBearingJoint = CJoint; break;
							case BearingSide.Left:  CJoint.angularXMotion =  ConfigurableJointMotion.Locked; Root.LeftBearingJoint = CJoint; break;
							case BearingSide.Up:  CJoint.angularYMotion = ConfigurableJointMotion.Free; Root.UpBearingJoint = CJoint; break;
							case BearingSide.Bottom: CJoint.angularYMotion = ConfigurableJointMotion.Locked; Root.DownBearingJoint = CJoint; break;
							}
							CJoint.zMotion = CJoint.yMotion = CJoint.xMotion = ConfigurableJointMotion.Locked;
							
							CJoint.angularXDrive= GameConfig.LooseJointDrive;
							CJoint.angularYZDrive = GameConfig.LooseJointDrive;
							Bearing BearingROOT = BearingRoot.GetComponentInChildren<Bearing>();
							// Engine control takes priority over seat control; neither flag leaves
							// the loose drive in place.
							if(BearingROOT.IsControlledByEngine )
							{	
								CJoint.angularXDrive= GameConfig.StiffJointDrive;;
								CJoint.angularYZDrive = GameConfig.StiffJointDrive;
							}
							else if(BearingROOT.IsControlledBySeat )
							{
								CJoint.angularXDrive= GameConfig.SpringJointDrive;
								CJoint.angularYZDrive = GameConfig.SpringJointDrive;
							}
							
							Vector3 localAnchor = BodyRoot.transform.InverseTransformPoint(Root.transform.position);
							// The anchor is expressed in the new body's local frame, at the
							// targeted block's position.
							CJoint.anchor = localAnchor;
							
							
						}
					}
			}
		}
	}
	
	/// <summary>
	/// Only hides the preview; any blocks or joints already created stay where they are.
	/// </summary>
	public override void ResetPreviews()
	{
		PreviewObject.SetActive(false);
	}
	
	/// <summary>
	/// Same path with massScale 291, hiding the preview before cloning. The table starts with X and
	/// Y Limited and Z Locked.
	/// </summary>
	public void ReleasePreviewWithSide()
	{
		if (PreviewObject.activeSelf)
		{
			if(PreviewObject.GetComponentInChildren<Preview>() is Preview RootPreview)
			{
					if(RootPreview.IsCollided)return;
					Transform HierarhyRoot = Controller.TargetTransform;
					
					Block Root = Controller.TargetTransform.GetComponent<Block>();
					if(Root!=null)
					{
						HierarhyRoot = Root.Root.transform;
					}
					
					PreviewObject.SetActive(false);
					GameObject New = Object.Instantiate(BlockPrefab, PreviewObject.transform.position, PreviewObject.transform.rotation,HierarhyRoot);			
					if(Root!=null)
					{
						if(! Root.IsThereBearing(New))
						{
							New.transform.parent = Root.transform;
						}
						else
						{
							GameObject NewRoot = new GameObject("sci-fi-cab");
							global::Root BodyRoot = NewRoot.AddComponent<global::Root>();
							
							Rigidbody PhisicRoot = NewRoot.AddComponent<Rigidbody>();
							PhisicRoot.mass =JointMass;
							
							NewRoot.transform.position = Root.Root.transform.position;
							NewRoot.transform.rotation = Root.Root.transform.rotation;
							
							New.transform.parent = BodyRoot.transform;
							
							ConfigurableJoint CJoint = NewRoot.AddComponent<ConfigurableJoint>();
							CJoint.massScale = 291;
							
							if(Root.Root.GetComponent<Rigidbody>() != null)
							{
								CJoint.connectedBody =Root.Root.GetComponent<Rigidbody>();
							}
							else
							{
								CJoint.connectedBody = null;
							}							
							GameObject BearingRoot = Root.GetBearing(New.transform.position);
							CJoint.angularXMotion = ConfigurableJointMotion.Limited;
							CJoint.angularYMotion = ConfigurableJointMotion.Limited;
							CJoint.angularZMotion = ConfigurableJointMotion.Locked;
							switch (Root.GetSideByPosition(New.transform.position))
							{
							case BearingSide.Forward: CJoint.angularZMotion = ConfigurableJointMotion.Free; Root.ForwardBearingJoint = CJoint; break;
							case BearingSide.Back: CJoint.angularZMotion =  ConfigurableJointMotion.Free; Root.BackBearingJoint = CJoint; break;
							case BearingSide.Right: CJoint.angularXMotion =  ConfigurableJointMotion.Free; Root.RightBearingJoint = CJoint; break;
							case BearingSide.Left: CJoint.angularXMotion = ConfigurableJointMotion.Free; Root.LeftBearingJoint = CJoint; break;
							// Up sets Y to Locked, so this joint ends with X Limited and both Y
							// and Z Locked.
							case BearingSide.Up: CJoint.angularYMotion = ConfigurableJointMotion.Locked ; Root.UpBearingJoint = CJoint; break;
							// Bottom keeps Y Limited, the value it already had.
							case BearingSide.Bottom: CJoint.angularYMotion = ConfigurableJointMotion.Limited; Root.DownBearingJoint = CJoint; break;
							}
							CJoint.zMotion = CJoint.yMotion = CJoint.xMotion = ConfigurableJointMotion.Locked;
							
							CJoint.angularXDrive= GameConfig.LooseJointDrive;
							CJoint.angularYZDrive = GameConfig.LooseJointDrive;
							Bearing BearingROOT = BearingRoot.GetComponentInChildren<Bearing>();
							if(BearingROOT.IsControlledByEngine )
							{	
								CJoint.angularXDrive= GameConfig.StiffJointDrive;;
								CJoint.angularYZDrive = GameConfig.StiffJointDrive;
							}
							else if(BearingROOT.IsControlledBySeat )
							{
								CJoint.angularXDrive= GameConfig.SpringJointDrive;
								CJoint.angularYZDrive = GameConfig.SpringJointDrive;
							}
							
							Vector3 localAnchor = BodyRoot.transform.InverseTransformPoint(Root.transform.position);
							// The anchor is placed at the targeted block, expressed in the new
							// body's local frame.
							CJoint.anchor = localAnchor;							
						}
					}
			}
		}
	}
	
	public void OnReset()
	{
		
	}
	
	/// <summary>
	/// Re-enables the preview so the placement methods, which all require activeSelf, can act
	/// again.
	/// </summary>
	public void ShowPreview()
	{
		PreviewObject.SetActive(true);
		
	}
	
	/// <summary>
	/// Has the same effect as ResetPreviews.
	/// </summary>
	public void HidePreviewAfterReset()
	{
		PreviewObject.SetActive(false);
	}
	
	/// <summary>
	/// Same path with massScale 1782 and the preview hidden before cloning. The table starts with X
	/// Locked and Y and Z Limited.
	/// </summary>
	public void ConfirmPreviewWithLowSide()
	{
		if (PreviewObject.activeSelf)
		{
			if(PreviewObject.GetComponentInChildren<Preview>() is Preview RootPreview)
			{
					if(RootPreview.IsCollided)return;
					Transform HierarhyRoot = Controller.TargetTransform;
					
					Block Root = Controller.TargetTransform.GetComponent<Block>();
					if(Root!=null)
					{
						HierarhyRoot = Root.Root.transform;
					}
					
					
					PreviewObject.SetActive(false);
					GameObject New = Object.Instantiate(BlockPrefab, PreviewObject.transform.position, PreviewObject.transform.rotation,HierarhyRoot);			
					if(Root!=null)
					{
						if(! Root.IsThereBearing(New))
						{
							New.transform.parent = Root.transform;
						}
						else
						{
							GameObject NewRoot = new GameObject("speech_block");
							global::Root BodyRoot = NewRoot.AddComponent<global::Root>();
							
							Rigidbody PhisicRoot = NewRoot.AddComponent<Rigidbody>();
							PhisicRoot.mass =JointMass;
							
							NewRoot.transform.position = Root.Root.transform.position;
							NewRoot.transform.rotation = Root.Root.transform.rotation;
							
							New.transform.parent = BodyRoot.transform;
							
							ConfigurableJoint CJoint = NewRoot.AddComponent<ConfigurableJoint>();
							CJoint.massScale = 1782;
							
							if(Root.Root.GetComponent<Rigidbody>() != null)
							{
								CJoint.connectedBody =Root.Root.GetComponent<Rigidbody>();
							}
							else
							{
								CJoint.connectedBody = null;
							}							
							GameObject BearingRoot = Root.GetBearing(New.transform.position);
							CJoint.angularXMotion = ConfigurableJointMotion.Locked;
							CJoint.angularYMotion = ConfigurableJointMotion.Limited;
							CJoint.angularZMotion = ConfigurableJointMotion.Limited;
							switch (Root.GetSideByPosition(New.transform.position))
							{
							case BearingSide.Forward: CJoint.angularZMotion = ConfigurableJointMotion.Free; Root.ForwardBearingJoint = CJoint; break;
							// Example: Back sets Z to Limited, which it already was, so the joint
							// keeps X Locked, Y Limited and Z Limited.
							case BearingSide.Back: CJoint.angularZMotion =  ConfigurableJointMotion.Limited; Root.BackBearingJoint = CJoint; break;
							case BearingSide.Right: CJoint.angularXMotion =  ConfigurableJointMotion.Locked; Root.RightBearingJoint = CJoint; break;
							case BearingSide.Left: CJoint.angularXMotion =  ConfigurableJointMotion.Free; Root.LeftBearingJoint = CJoint; break;
							case BearingSide.Up: CJoint.angularYMotion = ConfigurableJointMotion.Free; Root.UpBearingJoint = CJoint; break;
							case BearingSide.Bottom: CJoint.angularYMotion = ConfigurableJointMotion.Free; Root.DownBearingJoint = CJoint; break;

							}
							// The linear axes here are Limited rather than Locked. The allowed
							// travel then depends on the joint's linear limit, which this method
							// leaves at its default.
							CJoint.zMotion = CJoint.yMotion = CJoint.xMotion = ConfigurableJointMotion.Limited;
							
							CJoint.angularXDrive= GameConfig.LooseJointDrive;
							CJoint.angularYZDrive = GameConfig.LooseJointDrive;
							Bearing BearingROOT = BearingRoot.GetComponentInChildren<Bearing>();
							if(BearingROOT.IsControlledByEngine )
							{	
								CJoint.angularXDrive= GameConfig.StiffJointDrive;;
								CJoint.angularYZDrive = GameConfig.StiffJointDrive;
							}
							else if(BearingROOT.IsControlledBySeat )
							{
								CJoint.angularXDrive= GameConfig.SpringJointDrive;
								CJoint.angularYZDrive = GameConfig.SpringJointDrive;
							}
							// Same anchor rule as the other variants: the targeted block's
							// position in the new body's local frame.
							Vector3 localAnchor = BodyRoot.transform.InverseTransformPoint(Root.transform.position);
							CJoint.anchor = localAnchor;
							
							
						}
					}
			}
		
		}
	}
	
	public void OnDisableHook()
	{
	}
	
	/// <summary>
	/// Makes the same single call as RequestNextBlock and RequestPreviousBlock.
	/// </summary>
	public override void UpdatePlacement()
	{
		Controller.PreviewAim8();
	}
}
