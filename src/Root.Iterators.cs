/*
 * Runs Root's deferred block work as hand-written coroutine iterators. MultiBlockCallbackIterator
 * deletes a multiblock in stages. It locks the owner, removes the multiblock from the mesh
 * combiner, hides its renderers and waits on Owner.DeleteMultiblock. It then destroys the object,
 * unlocks, calls OnComplete, and after one physics step asks PartChainController to rebuild if the
 * bearing changed. Owner.IsLocked keeps two deletions from overlapping. BlockUpdateIterator and
 * BlockPointIterator wait one frame and then recalculate mass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Root : MonoBehaviour
{
	private sealed partial class MultiBlockCallbackIterator : IEnumerator, IDisposable, IEnumerator<object>
	{
		public bool MoveNext()
		{
			int previousState = State;
			// Dispatch happens with State already at -1, so an unknown state or an exception ends
			// the iteration. Each case sets the next state again only if the iterator is not
			// disposed.
			State = -1;
			switch (previousState)
			{
			case 0:
				// Another deletion holds the lock. OnComplete is still called, so it must be set
				// before the first MoveNext.
				if (Owner.IsLocked)
				{
					Debug.Log("DELETING ALREADY!!!");
					OnComplete();
					return false;
				}
				if (Target == null || Target.gameObject == null)
				{
					Debug.Log("Gameobject already destroyed!");
					OnComplete();
					return false;
				}
				// The lock is held until case 2. bearingDirty is cleared so that only changes made
				// during this deletion trigger the chain rebuild in case 3.
				Owner.IsLocked = true;
				Owner.bearingDirty = false;
				Owner.MeshCombiner.RemoveMultiBlock(Target, true);
				Blocks = Target.Blocks;
				IEnumerable<Block> source = Blocks;
				if (PointSelector == null)
				{
					PointSelector = SelectPoint03;
				}
				Points = Enumerable.Select(source, PointSelector);
				// Select is lazy, so the points are copied into an array now, while Target and its
				// blocks still exist.
				PointArray = Enumerable.ToArray(Points);
				Renderers = Target.GetComponentsInChildren<Renderer>();
				RendererIndex = 0;
				while (RendererIndex < Renderers.Length)
				{
					Renderer renderer = Renderers[RendererIndex];
					renderer.enabled = false;
					RendererIndex++;
				}
				Current = null;
				if (!Disposed)
				{
					State = 1;
				}
				return true;
			case 1:
				// Yielding the nested Coroutine makes Unity resume this iterator only after
				// DeleteMultiblock finishes.
				Current = Owner.StartCoroutine(Owner.DeleteMultiblock(PointArray));
				if (!Disposed)
				{
					State = 2;
				}
				return true;
			case 2:
				if (Target && Target.gameObject)
				{
					UnityEngine.Object.Destroy(Target.gameObject);
				}
				Owner.IsLocked = false;
				OnComplete();
				// When no blocks remain, the physics wait and chain check are skipped.
				if (Owner.blocksByPoint.Count == 0)
				{
					return false;
				}
				Current = new WaitForFixedUpdate();
				if (!Disposed)
				{
					State = 3;
				}
				return true;
			case 3:
				Body = Owner.GetComponent<Rigidbody>();
				if (Owner.bearingDirty)
				{
					Debug.Log("sep grav con");
					if (Body)
					{
						Debug.Log("sep grav con rigid true");
						PartChainController.Instance.FindBestChainThree();
					}
				}
				State = -1;
				return false;
			}
			return false;
		}

		[System.Diagnostics.DebuggerHidden]
		public MultiBlockCallbackIterator()
		{
		}

		public Action OnComplete;
		public MultiBlock Target;
		public Root Owner;
		public int State;
		public object Current;
		public bool Disposed;
		public List<Block> Blocks;
		public Func<Block, Point> PointSelector;
		public IEnumerable<Point> Points;
		public Point[] PointArray;
		public Renderer[] Renderers;
		public int RendererIndex;
		public Rigidbody Body;

		private static Point SelectPoint03(Block block)
		{
			return block.PointInRoot;
		}

		public void Dispose()
		{
			Disposed = true;
		}

		object IEnumerator<object>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return Current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}

		object IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return Current;
			}
		}
	}

	private sealed partial class NeighborCheckRoutine : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal Point Key;

		internal Root Owner;

		internal object Current;

		internal bool Disposed;

		internal int State;

		public void Dispose()
		{
			Disposed = true;
		}
	}

	private sealed class BlockUpdateIterator : IEnumerator
	{
		internal Root owner;

		internal int state;

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			// The first call (state 0) returns true, so Unity waits one frame. The second call
			// recalculates and ends.
			if (state++ == 0)
			{
				return true;
			}
			owner.RecalculateMass();
			owner.RecetCenterOfMass();
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	private sealed class BlockPointIterator : IEnumerator
	{
		internal Point[] points;

		internal Root owner;

		internal int state;

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			if (state++ == 0)
			{
				return true;
			}
			// This uses the same one-frame deferral, with mass computed only from the given
			// points.
			owner.CalcuateMass(points);
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

}
