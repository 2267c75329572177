/*
 * Tracks one asynchronous operation as an IAsyncResult, holding the caller's state, callback and a
 * byte range, and recording a result when a completion method is called. Completing stores the
 * result, raises a counter, signals the wait event if one exists, and runs the callback only on
 * the first completion. The wait event is created on demand by the handle getters, which use
 * Interlocked operations and a completion snapshot so a completion that happens during creation
 * still leaves the event signaled.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

internal class AsyncOperationResult : IAsyncResult
{
	private object owner;

	private object state;

	private AsyncCallback callback;

	private object result;

	internal bool CompletedSynchronouslyFlag;

	/// <summary>
	/// Raised once per completion; only the call that takes it to 1 invokes the callback, so a
	/// second completion never repeats it.
	/// </summary>
	private int callbackCount;

	/// <summary>
	/// Nonzero once any completion has run; HasCompletedOnce is true only at exactly 1, so a second
	/// completion (count 2) makes it false.
	/// </summary>
	private int completedCount;

	/// <summary>
	/// Typed as object so Interlocked.CompareExchange can install it; null until a handle getter
	/// runs, then a ManualResetEvent.
	/// </summary>
	private object waitHandle;

	/// <summary>
	/// Buffer, Offset and Count keep the constructor's values for the code driving the operation.
	/// </summary>
	public byte[] Buffer;

	public int Offset;

	public int Count;

	public bool IsBufferOwned;

	public AsyncOperationResult(object owner, object state, AsyncCallback callback, byte[] buffer, int offset, int count)
	{
		this.Buffer = buffer;
		this.Offset = offset;
		this.Count = count;
		// Starts true; the overloads taking completedSynchronously overwrite it before completing,
		// so the callback sees the final value.
		CompletedSynchronouslyFlag = true;
		this.owner = owner;
		this.state = state;
		this.callback = callback;
	}

	internal object Result
	{
		get
		{
			return result;
		}
	}

	public bool IsCompleted
	{
		get
		{
			return completedCount != 0;
		}
	}

	[SpecialName]
	internal object GetResultValue()
	{
		return result;
	}

	[SpecialName]
	public bool IsPending()
	{
		return completedCount == 0;
	}

	private void Complete(object value)
	{
		// The result is written before completedCount rises, so completion is not reported ahead
		// of the value.
		result = value;
		Interlocked.Increment(ref completedCount);
		(waitHandle as ManualResetEvent)?.Set();
		if (Interlocked.Increment(ref callbackCount) == 1 && callback != null)
		{
			callback(this);
		}
	}

	[SpecialName]
	public object GetStateValue()
	{
		return state;
	}

	public WaitHandle AsyncWaitHandle
	{
		get
		{
			// If completion lands between this read and creation, the event is made unsignaled and
			// Complete saw none to set. Example: snapshot 0, Complete runs, event created reset;
			// the recheck sees count 1 and sets it.
			int completedSnapshot = completedCount;
			if (waitHandle == null)
			{
				// When two threads race here, CompareExchange keeps only the first event; the
				// other new event is dropped.
				Interlocked.CompareExchange(ref waitHandle, new ManualResetEvent(completedSnapshot != 0), null);
			}
			ManualResetEvent handle = (ManualResetEvent)waitHandle;
			if (completedSnapshot == 0 && completedCount != 0)
			{
				handle.Set();
			}
			return handle;
		}
	}

	public bool CompletedSynchronously
	{
		get
		{
			return CompletedSynchronouslyFlag;
		}
	}

	internal void SetComplete(object value)
	{
		Complete(value);
	}

	[SpecialName]
	public object GetStateObject()
	{
		return state;
	}

	[SpecialName]
	public WaitHandle GetWaitHandleIfSignaled()
	{
		// Same lazy creation and recheck as AsyncWaitHandle; the handle is returned whether or not
		// the operation has completed.
		int completedSnapshot = completedCount;
		if (waitHandle == null)
		{
			Interlocked.CompareExchange(ref waitHandle, new ManualResetEvent(completedSnapshot != 0), null);
		}
		ManualResetEvent handle = (ManualResetEvent)waitHandle;
		if (completedSnapshot == 0 && completedCount != 0)
		{
			handle.Set();
		}
		return handle;
	}

	private void Complete(bool completedSynchronously, object value)
	{
		CompletedSynchronouslyFlag = completedSynchronously;
		Complete(value);
	}

	[SpecialName]
	public bool GetCompletedSynchronousFlag()
	{
		return CompletedSynchronouslyFlag;
	}

	private void CompleteSilently(object value)
	{
		result = value;
		Interlocked.Increment(ref completedCount);
		(waitHandle as ManualResetEvent)?.Set();
		if (Interlocked.Increment(ref callbackCount) == 1 && callback != null)
		{
			callback(this);
		}
	}

	internal void SetResultInternal(object value)
	{
		Complete(value);
	}

	[SpecialName]
	public object GetStateReference()
	{
		return state;
	}

	[SpecialName]
	internal object GetResultReference()
	{
		return result;
	}

	public object AsyncState
	{
		get
		{
			return state;
		}
	}

	[SpecialName]
	public bool HasCompletedOnce()
	{
		return completedCount == 1;
	}

	internal void CloseWaitHandle()
	{
		// Closes the event only if a handle getter created one; otherwise does nothing.
		if (waitHandle is ManualResetEvent handle)
		{
			handle.Close();
		}
	}

	[SpecialName]
	public WaitHandle GetWaitHandleIfPending()
	{
		int completedSnapshot = completedCount;
		if (waitHandle == null)
		{
			Interlocked.CompareExchange(ref waitHandle, new ManualResetEvent(completedSnapshot != 0), null);
		}
		ManualResetEvent handle = (ManualResetEvent)waitHandle;
		if (completedSnapshot == 0 && completedCount != 0)
		{
			handle.Set();
		}
		return handle;
	}

	internal void CompleteAsync(bool completedSynchronously, object value)
	{
		// CompleteSilently stores, signals and calls back just as Complete does.
		CompleteSilently(completedSynchronously, value);
	}

	internal void CompleteAsyncDeferred(bool completedSynchronously, object value)
	{
		CompleteSilently(completedSynchronously, value);
	}

	internal void SetComplete(bool completedSynchronously, object value)
	{
		Complete(completedSynchronously, value);
	}

	internal void CompleteAsyncFinal(bool completedSynchronously, object value)
	{
		CompleteSilently(completedSynchronously, value);
	}

	[SpecialName]
	public WaitHandle GetWaitHandleOnce()
	{
		int completedSnapshot = completedCount;
		if (waitHandle == null)
		{
			Interlocked.CompareExchange(ref waitHandle, new ManualResetEvent(completedSnapshot != 0), null);
		}
		ManualResetEvent handle = (ManualResetEvent)waitHandle;
		if (completedSnapshot == 0 && completedCount != 0)
		{
			handle.Set();
		}
		return handle;
	}

	internal void DisposeWaitHandle()
	{
		if (waitHandle is ManualResetEvent handle)
		{
			handle.Close();
		}
	}

	private void CompleteSilently(bool completedSynchronously, object value)
	{
		CompletedSynchronouslyFlag = completedSynchronously;
		CompleteSilently(value);
	}
}
