/*
 * Keeps a root's blocks in a map from grid Point to Block, where a Point is a 0.5-unit cell in the
 * root's local space, and answers questions over that map. A flood from one block reports whether
 * it reaches a grounded block or the multiblock on the bearing. A path search reports whether
 * connected faces join two cells within a node budget. It also adds and removes multiblocks, sets
 * the root Rigidbody's mass from the block count, moves bearing joints between roots and
 * subscribes to event-bus messages. The flood passes share visitedPoints and the two flags, so
 * ResetConnectivity has to run before each pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class Root : MonoBehaviour
{
	/// <summary>
	/// Stays Empty until InitializeRootIdentity gives it a fresh value; a non-empty value set
	/// before that call is kept.
	/// </summary>
	public System.Guid GUID = System.Guid.Empty;

	/// <summary>
	/// Every lookup, flood and path search reads this map; a cell with no key counts as empty and a
	/// walk stops there.
	/// </summary>
	PointBlockDictionary blocksByPoint = new PointBlockDictionary();

	/// <summary>
	/// Filled by the marking passes; until ResetConnectivity clears it, any point already in it is
	/// skipped by the next pass.
	/// </summary>
	HashSet<Point> visitedPoints = new HashSet<Point>();

	/// <summary>
	/// Set true by a marking pass that reaches a block with IsGrounded, set false by
	/// UnmarkConnected, and cleared by ResetConnectivity.
	/// </summary>
	bool groundConnected;


	/// <summary>
	/// Same life cycle, but for reaching a block whose MultiBlock is MultiblockAttachedToBearing;
	/// while that field is null, any reached block with a null MultiBlock also sets it.
	/// </summary>
	bool bearingConnected;
	public Block BlockAttachedToBearing;
	public MultiBlock MultiblockAttachedToBearing;

	bool bearingDirty;

	bool isActive;

	/// <summary>
	/// Entries move between roots through TransferBearingJoint and MoveBearingJoint.
	/// </summary>
	public List<ConfigurableJoint> BearingJoints = new List<ConfigurableJoint>();

	/// <summary>
	/// Its RootTransform is set to this root by InitializeRootIdentity.
	/// </summary>
	public ChunkManager MeshCombiner = new ChunkManager();

	/// <summary>
	/// Reads and writes isActive; only code inside Root can change it.
	/// </summary>
	public bool IsLocked
	{
		get { return isActive; }
		private set { isActive = value; }
	}

	/// <summary>
	/// Floors each local coordinate divided by the 0.5 cell size, so negatives round down rather
	/// than toward zero: local (0.7, -0.2, 1.0) gives (1.4, -0.4, 2.0) and then Point (1, -1, 2). A
	/// point exactly on a cell edge belongs to the higher cell.
	/// </summary>
	public Point CalculatePoint(Transform t, Vector3 originalPosition)
	{
		Vector3 localPos = t.InverseTransformPoint(originalPosition);

		Point point = new Point(
			(int)Mathf.Floor(localPos.x / 0.5f),
			(int)Mathf.Floor(localPos.y / 0.5f),
			(int)Mathf.Floor(localPos.z / 0.5f)
		);
		return point;
	}

	/// <summary>
	/// Unity calls Start once before the first Update, so both handlers are live from then on.
	/// </summary>
	private void Start()
	{
		EventBus.AddListener("OnMeshCombineSwitched", OnSwitchChanged);
		EventBus.AddListener("OnRegenerateMeshesRequest", OnRebuildMeshes);
	}

	private void RegisterDeserializeListeners()
	{
		EventBus.AddListener("* DeserializeJson", OnDeserializeJson);
		EventBus.AddListener("OnMeshCombineSwitched", OnCloseInventory);
	}

	private void RegisterDebugListeners()
	{
		EventBus.AddListener("No Deflate State!", OnSwitchChanged);
		EventBus.AddListener("Log event: ", OnRebuildMeshes);
	}

	private void RegisterMeshListeners()
	{
		EventBus.UnsubscribeListener("_SpecularIntensity", OnSpecularIntensityChanged);
		EventBus.UnregisterListener("_EmissionColor", OnCloseInventory);
	}

	/// <summary>
	/// Expects ToggleArgs; any other args type makes arg null and reading IsOn throws
	/// NullReferenceException. On resets every chunk state, off refreshes chunk lighting.
	/// </summary>
	private void OnSpecularIntensityChanged(System.EventArgs args) {
		ToggleArgs arg = args as ToggleArgs;
		if (arg.IsOn)
		{
			MeshCombiner.ResetAllChunkStates();
		}
		else
		{
			MeshCombiner.RefreshAllChunkLighting();
		}
	}

	/// <summary>
	/// Same cast rule as above; on updates chunk colliders, off refreshes chunk lighting.
	/// </summary>
	private void OnDeserializeJson(System.EventArgs args) {
		ToggleArgs arg = args as ToggleArgs;
		if (arg.IsOn)
		{
			MeshCombiner.UpdateAllChunkColliders();
		}
		else
		{
			MeshCombiner.RefreshAllChunkLighting();
		}
	}

	/// <summary>
	/// A recursive depth-first flood. The guard stops at empty cells and at visited ones, so cycles
	/// end and each cell is handled once per pass. Call depth grows with the length of a chain of
	/// blocks.
	/// </summary>
	private void MarkConnected(Point blockPoint)
	{
		if (blocksByPoint.ContainsKey(blockPoint) && !visitedPoints.Contains(blockPoint))
		{
			visitedPoints.Add(blockPoint);

			Block block = blocksByPoint[blockPoint];

			if(block.IsGrounded) 
			{
				groundConnected = true;
			}

			MultiBlock multi = block.MultiBlock;

			if(multi == MultiblockAttachedToBearing)
			{
				bearingConnected = true;
			}

			// Each face uses the block's own axis turned into root-local space, so a block rotated
			// 90° about Y connects along root-local x instead of z.
			if (block.ConnectsForward)
			{
				Vector3 forward = this.transform.InverseTransformVector(block.transform.forward);
				Point neighborPoint = OffsetPoint2(blockPoint, forward);
				MarkConnected(neighborPoint);
			}

			if (block.ConnectsBack)
			{
				Vector3 back = this.transform.InverseTransformVector(-block.transform.forward);
				Point neighborPoint = OffsetPoint2(blockPoint, back);
				MarkConnected(neighborPoint);
			}

			if (block.ConnectsUp)
			{
				Vector3 up = this.transform.InverseTransformVector(block.transform.up);
				Point neighborPoint = OffsetPoint2(blockPoint, up);
				MarkConnected(neighborPoint);
			}

			if (block.ConnectsDown)
			{
				Vector3 down = this.transform.InverseTransformVector(-block.transform.up);
				Point neighborPoint = OffsetPoint2(blockPoint, down);
				MarkConnected(neighborPoint);
			}

			if (block.ConnectsRight)
			{
				Vector3 right = this.transform.InverseTransformVector(block.transform.right);
				Point neighborPoint = OffsetPoint2(blockPoint, right);
				MarkConnected(neighborPoint);
			}

			if (block.ConnectsLeft)
			{
				Vector3 left = this.transform.InverseTransformVector(-block.transform.right);
				Point neighborPoint = OffsetPoint2(blockPoint, left);
				MarkConnected(neighborPoint);
			}

		}
	}

	/// <summary>
	/// Walks like MarkConnected under the same visitedPoints guard, but it clears groundConnected
	/// or bearingConnected when it reaches a grounded block or the bearing multiblock. Points
	/// marked by an earlier pass are skipped unless ResetConnectivity ran in between.
	/// </summary>
	private void UnmarkConnected(Point blockPoint)
	{
		if(blocksByPoint.ContainsKey(blockPoint) && !visitedPoints.Contains(blockPoint))
		{
			visitedPoints.Add(blockPoint);

			Block block = blocksByPoint[blockPoint];
			if(block.IsGrounded) 
			{
				groundConnected = false;
			}

			MultiBlock multi = block.MultiBlock;
			if(multi == MultiblockAttachedToBearing)
			{
				bearingConnected = false;
			}


			if (block.ConnectsForward)
			{
				Vector3 forward = this.transform.InverseTransformVector(block.transform.forward);
				Point neighborPoint = AddRoundedOffsetBack(blockPoint, forward);
				PropagateGroundedFlags(neighborPoint);
			}

			if (block.ConnectsBack)
			{
				Vector3 back = this.transform.InverseTransformVector(-block.transform.forward);
				Point neighborPoint = AddRoundedOffsetBack(blockPoint, back);
				UnmarkConnected(neighborPoint);
			}

			if (block.ConnectsUp)
			{
				Vector3 up = this.transform.InverseTransformVector(block.transform.up);
				Point neighborPoint = AddRoundedOffset(blockPoint, up);
				UnmarkConnected(neighborPoint);
			}

			if (block.ConnectsDown)
			{
				Vector3 down = this.transform.InverseTransformVector(-block.transform.up);
				Point neighborPoint = OffsetPoint2(blockPoint, down);
				UnmarkConnected(neighborPoint);
			}

			if (block.ConnectsRight)
			{
				Vector3 right = this.transform.InverseTransformVector(block.transform.right);
				Point neighborPoint = OffsetPoint2(blockPoint, right);
				UnmarkConnected(neighborPoint);
			}

			if (block.ConnectsLeft)
			{
				Vector3 left = this.transform.InverseTransformVector(-block.transform.right);
				Point neighborPoint = OffsetPoint2(blockPoint, left);
				PropagateGroundedFlags(neighborPoint);
			}
		}
	}

	/// <summary>
	/// Uses the same visit rule and flags as MarkConnected, but keeps an explicit stack, so a long
	/// chain cannot deepen the call stack. Neighbour points are pushed unchecked and filtered when
	/// popped, so a cell may be pushed several times but is handled only once.
	/// </summary>
	private void MarkConnectedIterative(Point startPoint)
	{
		Stack<Point> pending = new Stack<Point>();
		pending.Push(startPoint);

		while (pending.Count > 0)
		{
			Point blockPoint = pending.Pop();
			if (blocksByPoint.ContainsKey(blockPoint) && !visitedPoints.Contains(blockPoint))
			{
				visitedPoints.Add(blockPoint);

				Block block = blocksByPoint[blockPoint];
				if (block.IsGrounded)
				{
					groundConnected = true;
				}

				MultiBlock multi = block.MultiBlock;
				if (multi == MultiblockAttachedToBearing)
				{
					bearingConnected = true;
				}

				if (block.ConnectsForward)
				{
					Vector3 forward = this.transform.InverseTransformVector(block.transform.forward);
					pending.Push(AddRoundedOffsetBack(blockPoint, forward));
				}

				if (block.ConnectsBack)
				{
					Vector3 back = this.transform.InverseTransformVector(-block.transform.forward);
					pending.Push(OffsetPoint2(blockPoint, back));
				}

				if (block.ConnectsUp)
				{
					Vector3 up = this.transform.InverseTransformVector(block.transform.up);
					pending.Push(AddRoundedOffset(blockPoint, up));
				}

				if (block.ConnectsDown)
				{
					Vector3 down = this.transform.InverseTransformVector(-block.transform.up);
					pending.Push(OffsetPoint2(blockPoint, down));
				}

				if (block.ConnectsRight)
				{
					Vector3 right = this.transform.InverseTransformVector(block.transform.right);
					pending.Push(OffsetPoint2(blockPoint, right));
				}

				if (block.ConnectsLeft)
				{
					Vector3 left = this.transform.InverseTransformVector(-block.transform.right);
					pending.Push(OffsetPoint2(blockPoint, left));
				}
			}
		}
	}

	/// <summary>
	/// == binds tighter than &amp;&amp;, so the last term is ContainsKey(p.Back) == true. The
	/// result is true only when all six neighbouring cells hold a block.
	/// </summary>
	private bool HasAllNeighbours(Point p)
	{
		bool expected = true;
		return blocksByPoint.ContainsKey(p.Up) && blocksByPoint.ContainsKey(p.Down) && blocksByPoint.ContainsKey(p.Left) && blocksByPoint.ContainsKey(p.Right) && blocksByPoint.ContainsKey(p.Forward) && blocksByPoint.ContainsKey(p.Back) == expected;
	}

	/// <summary>
	/// Call before each marking pass; otherwise the cells of the last pass are skipped and its
	/// flags carry over.
	/// </summary>
	private void ResetConnectivity()
	{
		visitedPoints.Clear();
		groundConnected = false;
		bearingConnected = false;
	}

	/// <summary>
	/// Same cell rule as CalculatePoint: a local position divided by 0.5 and floored on each axis.
	/// </summary>
	public Point CalculateBearingPoint(Transform t, Vector3 originalPosition)
	{
		
		Vector3 localPos = t.InverseTransformPoint(originalPosition);

		Point point = new Point(
			(int)Mathf.Floor(localPos.x / 0.5f),
			(int)Mathf.Floor(localPos.y / 0.5f),
			(int)Mathf.Floor(localPos.z / 0.5f)
		);

		return point;
	}

	/// <summary>
	/// Adds through PutAndRecalculateMass. Then, only if a NetworkRoot sits on the same GameObject,
	/// it sends the add to the network; without one the change stays local.
	/// </summary>
	public void PlaceMultiBlock(MultiBlock p, bool t) {
		PutAndRecalculateMass(p, t);
		NetworkRoot net = gameObject.GetComponent<NetworkRoot>();
		if(net != null) {
			net.SendSyncCommandAddMultiblock(p);
		}
	}

	/// <summary>
	/// Same steps as PlaceMultiBlock.
	/// </summary>
	public void RegisterMultiBlock(MultiBlock p, bool t) {
		PutAndRecalculateMass(p, t);
		NetworkRoot net = gameObject.GetComponent<NetworkRoot>();
		if(net != null) {
			net.SendSyncCommandAddMultiblock(p);
		}
	}

	/// <summary>
	/// A GUID is generated only while it is still Empty, so calling this again keeps the identity.
	/// </summary>
	private void InitializeRootIdentity() {
		MeshCombiner.RootTransform = transform;
		if(GUID == System.Guid.Empty)
			GUID = System.Guid.NewGuid();
	}

	/// <summary>
	/// A null joint is ignored.
	/// </summary>
	void SetJointConnectedBody(ConfigurableJoint joint, Rigidbody requestedBody)
	{
		if(joint != null)
			joint.connectedBody = requestedBody;
	}

	void AssignJointBody(ConfigurableJoint joint, Rigidbody requestedBody)
	{
		if (joint != null)
			joint.connectedBody = requestedBody;
	}

	/// <summary>
	/// A null joint is ignored. If oldRoot does not list the joint, Remove does nothing and the
	/// joint is still added, so newRoot can end up holding it twice.
	/// </summary>
	private static void TransferBearingJoint(Root newRoot, ConfigurableJoint joint, Root oldRoot)
	{
		if (joint != null)
		{
			oldRoot.BearingJoints.Remove(joint);
			newRoot.BearingJoints.Add(joint);
		}
	}

	private static void MoveBearingJoint(Root newRoot, ConfigurableJoint joint, Root oldRoot)
	{
		if (joint != null)
		{
			oldRoot.BearingJoints.Remove(joint);
			newRoot.BearingJoints.Add(joint);
		}
	}

	void ReleaseBearingJoints(Block b)
	{
		BreakBearingJoint(b.BackBearingJoint);
		RemoveBearingJoint(b.ForwardBearingJoint);
		BreakBearingJoint(b.LeftBearingJoint);
		BreakBearingJoint(b.RightBearingJoint);
		BreakBearingJoint(b.UpBearingJoint);
		BreakBearingJoint(b.DownBearingJoint);
	}

	/// <summary>
	/// Run by StartCoroutine, yield return null suspends until the next frame. The points therefore
	/// leave the map, and mass is recomputed, one frame after the call.
	/// </summary>
	public IEnumerator RemovePointsRoutine(Point[] p) {
		yield return null;
		CalcuateMass(p);
	}

	/// <summary>
	/// Removes each point's entry, then recalculates mass once for the whole batch.
	/// </summary>
	void CalcuateMass(Point[] p) {
		foreach (Point pt in p) blocksByPoint.Remove(pt);
		RecalculateMass();
	}

	/// <summary>
	/// Returns the iterator without running it; its work happens only as it is iterated, for
	/// example by StartCoroutine.
	/// </summary>
	public IEnumerator ProcessMultiBlockRoutine(MultiBlock target, System.Action onComplete)
	{
		return new MultiBlockCallbackIterator { OnComplete = onComplete, Target = target, Owner = this };
	}

	private IEnumerator BlockUpdateRoutine()
	{
		return new BlockUpdateIterator { owner = this };
	}

	private IEnumerator BlockRefreshRoutine()
	{
		return new BlockUpdateIterator { owner = this };
	}

	/// <summary>
	/// Mass is one per occupied cell: 12 blocks give mass 12. With no Rigidbody nothing changes.
	/// </summary>
	public void ApplyLightMass() {
		Rigidbody JRBody = GetComponent<Rigidbody>();
		if(JRBody != null) {
			JRBody.mass = blocksByPoint.Count * 1f;
		}
	}

	public void UpdateMassFromBlockCount() {
		Rigidbody JRBody = GetComponent<Rigidbody>();
		if(JRBody != null) {
			JRBody.mass = blocksByPoint.Count * 1f;
		}
	}

	/// <summary>
	/// Starts SettleRigidbody on this root only when a Rigidbody is present.
	/// </summary>
	public void StartInertiaUpdate() {
		Rigidbody JRBody = GetComponent<Rigidbody>();
		if(JRBody != null) {
			StartCoroutine(SettleRigidbody(JRBody));
		}
	}

	public void StartCenterUpdate() {
		Rigidbody JRBody = GetComponent<Rigidbody>();
		if(JRBody != null) {
			StartCoroutine(SettleRigidbody(JRBody));
		}
	}

	/// <summary>
	/// Waits one frame, then pins centerOfMass to the local origin; once set in Unity, it is no
	/// longer recomputed from the colliders until it is reset.
	/// </summary>
	public void RecetCenterOfMass() {
		Rigidbody JRBody = GetComponent<Rigidbody>();
		if(JRBody != null) {
			StartCoroutine(CenterOfMassRoutine(JRBody));
		}
	}
	IEnumerator CenterOfMassRoutine(Rigidbody b) {
		yield return null;
		b.centerOfMass = Vector3.zero;
	}

	/// <summary>
	/// Collects the points of every block in the multiblock, p among them, and removes all of them
	/// from the map; Unity destroys the object at the end of the frame. Mass is not recalculated
	/// here.
	/// </summary>
	public void RemoveMultiBlock(Point p) {
		Block removeTarget = blocksByPoint[p];
		MultiBlock multiBlockDecomposed = removeTarget.MultiBlock;
		List<Block> blcks = multiBlockDecomposed.Blocks;
		Point[] decomposedpoints = blcks.Select(block => block.PointInRoot).ToArray();
		Destroy(multiBlockDecomposed.gameObject);
		foreach (Point pt in decomposedpoints) blocksByPoint.Remove(pt);
	}

	/// <summary>
	/// Same as RemoveMultiBlock, but the loop starts at 1, so the point of the first block in
	/// Blocks keeps its map entry.
	/// </summary>
	public void RemoveMultiBlockExceptFirst(Point p) {
		Block removeTarget = blocksByPoint[p];
		MultiBlock multiBlockDecomposed = removeTarget.MultiBlock;
		List<Block> blcks = multiBlockDecomposed.Blocks;
		Point[] decomposedpoints = blcks.Select(block => block.PointInRoot).ToArray();
		Destroy(multiBlockDecomposed.gameObject);
		for (int i = 1; i < decomposedpoints.Length; i++)
			blocksByPoint.Remove(decomposedpoints[i]);
	}

	public PointBlockDictionary GetBlockDictionary()
	{
		return blocksByPoint;
	}

	/// <summary>
	/// Returns the same map as GetBlockDictionary.
	/// </summary>
	public PointBlockDictionary GetBlockMap2()
	{
		return blocksByPoint;
	}

	/// <summary>
	/// Gathers the cells along each connected face that hold a block, in the order forward, back,
	/// up, down, right, left. Empty cells are left out, so every returned point is a key of
	/// blocksByPoint.
	/// </summary>
	private List<Point> GetConnectedNeighbours(Block block)
	{
		List<Point> adjacentPoints = new List<Point>();

		Point blockPoint = block.PointInRoot;

		if (block.ConnectsForward)
		{
			Vector3 forward = this.transform.InverseTransformVector(block.transform.forward);
			Point neighborPoint = AddRoundedOffsetBack(blockPoint, forward);
			if (blocksByPoint.ContainsKey(neighborPoint))
			{
				adjacentPoints.Add(neighborPoint);
			}
		}

		if (block.ConnectsBack)
		{
			Vector3 back = this.transform.InverseTransformVector(-block.transform.forward);
			Point neighborPoint = AddRoundedOffsetBack(blockPoint, back);
			if (blocksByPoint.ContainsKey(neighborPoint))
			{
				adjacentPoints.Add(neighborPoint);
			}
		}

		if (block.ConnectsUp)
		{
			Vector3 up = this.transform.InverseTransformVector(block.transform.up);
			Point neighborPoint = AddRoundedOffset(blockPoint, up);
			if (blocksByPoint.ContainsKey(neighborPoint))
			{
				adjacentPoints.Add(neighborPoint);
			}
		}

		if (block.ConnectsDown)
		{
			Vector3 down = this.transform.InverseTransformVector(-block.transform.up);
			Point neighborPoint = OffsetPoint2(blockPoint, down);
			if (blocksByPoint.ContainsKey(neighborPoint))
			{
				adjacentPoints.Add(neighborPoint);
			}
		}

		if (block.ConnectsRight)
		{
			Vector3 right = this.transform.InverseTransformVector(block.transform.right);
			Point neighborPoint = AddRoundedOffsetBack(blockPoint, right);
			if (blocksByPoint.ContainsKey(neighborPoint))
			{
				adjacentPoints.Add(neighborPoint);
			}
		}

		if (block.ConnectsLeft)
		{
			Vector3 left = this.transform.InverseTransformVector(-block.transform.right);
			Point neighborPoint = OffsetPoint2(blockPoint, left);
			if (blocksByPoint.ContainsKey(neighborPoint))
			{
				adjacentPoints.Add(neighborPoint);
			}
		}

		return adjacentPoints;
	}

	/// <summary>
	/// Best-first search from start to goal over connected faces, guided by Manhattan distance;
	/// start must be a key of the map. Returns true on reaching goal, and also once more than 106
	/// nodes are closed, so a large structure counts as reachable without finishing. Returns false
	/// only when the open set runs empty.
	/// </summary>
	bool FindPathWithinLimit(Point start, Point goal)
	{
		var open = new HashSet<PathNode>();
		var closed = new HashSet<PathNode>();

		// Manhattan distance, for example start (0,0,0) and goal (2,-1,3) give 2 + 1 + 3 = 6.
		PathNode startNode = new PathNode
		{
			Position = start,
			Heuristic = Mathf.Abs(goal.X - start.X) + Mathf.Abs(goal.Y - start.Y) + Mathf.Abs(goal.Z - start.Z),
			Distance = 0
		};

		open.Add(startNode);

		while (open.Count > 0)
		{
			// A linear scan picks the lowest TotalCost; among ties the first in HashSet
			// enumeration wins, and that order is not defined.
			var current = open.First();
			foreach (var o in open)
			{
				if (o.TotalCost < current.TotalCost)
				{
					current = o;
				}
			}

			// The node is closed before the goal test, so the start itself counts toward the
			// limit.
			closed.Add(current);
			if (closed.Count > 106)
			{
				return true;
			}
			open.Remove(current);

			if (current.Position.Equals(goal))
			{
				return true;
			}

			var neighbors = GetConnectedNeighbours(blocksByPoint[current.Position]);

			for (int i = 0; i < neighbors.Count; i++)
			{
				// Nodes are matched by Position, not by reference, because each visit builds a new
				// PathNode.
				if (closed.FirstOrDefault(n => n.Position.Equals(neighbors[i])) != null)
				{
					continue;
				}

				var existingNode = open.FirstOrDefault(n => n.Position.Equals(neighbors[i]));

				if (existingNode == null)
				{
					startNode = new PathNode
					{
						Position = neighbors[i],
						Heuristic = Mathf.Abs(goal.X - neighbors[i].X) + Mathf.Abs(goal.Y - neighbors[i].Y) + Mathf.Abs(goal.Z - neighbors[i].Z),
						Distance = current.Distance + 1,
						Parent = current
					};
					open.Add(startNode);
				}
				else if (current.Distance < existingNode.Distance)
				{
					open.Remove(existingNode);
					startNode = new PathNode
					{
						Position = neighbors[i],
						Heuristic = Mathf.Abs(goal.X - neighbors[i].X) + Mathf.Abs(goal.Y - neighbors[i].Y) + Mathf.Abs(goal.Z - neighbors[i].Z),
						Distance = current.Distance,
						Parent = current
					};
					open.Add(startNode);
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Same search with a 54-node budget, except that giving up returns false, so a long path
	/// counts as not found. An open node is replaced when current.Distance + 1 is smaller than its
	/// recorded distance.
	/// </summary>
	bool FindPathWithinBudget(Point start, Point goal)
	{
		HashSet<PathNode> open = new HashSet<PathNode>();
		HashSet<PathNode> closed = new HashSet<PathNode>();

		PathNode startNode = new PathNode
		{
			Position = start,
			Heuristic = Mathf.Abs(goal.X - start.X) + Mathf.Abs(goal.Y - start.Y) + Mathf.Abs(goal.Z - start.Z),
			Distance = 0
		};
		open.Add(startNode);

		while (open.Count > 0)
		{
			PathNode current = open.First();
			foreach (PathNode o in open)
			{
				if (o.TotalCost < current.TotalCost)
				{
					current = o;
				}
			}

			closed.Add(current);
			if (closed.Count > 54)
			{
				return false;
			}
			open.Remove(current);

			if (current.Position.Equals(goal))
			{
				return true;
			}

			List<Point> neighbors = GetConnectedNeighbours2(blocksByPoint[current.Position]);

			for (int i = 0; i < neighbors.Count; i++)
			{
				if (closed.FirstOrDefault(n => n.Position.Equals(neighbors[i])) != null)
				{
					continue;
				}

				PathNode existingNode = open.FirstOrDefault(n => n.Position.Equals(neighbors[i]));
				if (existingNode == null)
				{
					startNode = new PathNode
					{
						Position = neighbors[i],
						Heuristic = Mathf.Abs(goal.X - neighbors[i].X) + Mathf.Abs(goal.Y - neighbors[i].Y) + Mathf.Abs(goal.Z - neighbors[i].Z),
						Distance = current.Distance + 1,
						Parent = current
					};
					open.Add(startNode);
				}
				else if (current.Distance + 1 < existingNode.Distance)
				{
					open.Remove(existingNode);
					startNode = new PathNode
					{
						Position = neighbors[i],
						Heuristic = Mathf.Abs(goal.X - neighbors[i].X) + Mathf.Abs(goal.Y - neighbors[i].Y) + Mathf.Abs(goal.Z - neighbors[i].Z),
						Distance = current.Distance + 1,
						Parent = current
					};
					open.Add(startNode);
				}
			}
		}

		return false;
	}

}
