/*
 * Filters touches against UI raycasts. Each bool method takes one touch's screen position and
 * raycasts it through the current EventSystem into a new list. It then decides from whether the
 * topmost hit (hits[0]) or the one just beneath it (hits[1]) is the given target. All filters
 * share one static PointerEventData, which one of the ResetPointerData methods must create before
 * any filter runs. Multi filters return early when fewer than two touches are down, and Single
 * filters when none are.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
/// <summary>
/// Holds one touch's held flag, event data, position and index; it has no behavior of its own.
/// </summary>
public class TouchRecord {
public bool IsHeld;
public BaseEventData EventData;
public Vector3 Position;
public int TouchIndex;
}
public class PointerTouchFilter
{
	/// <summary>
	/// Null until a ResetPointerData method assigns it, so a filter called first throws a
	/// NullReferenceException when it sets position. Each filter overwrites the position left by
	/// the previous call.
	/// </summary>
	private static PointerEventData pointerData;
	/// <summary>
	/// Returns false with at most one touch down. Otherwise it returns true when nothing is hit or
	/// target is topmost. Example: two touches, touch 1 over a button covering target gives hits[0]
	/// = button, so false.
	/// </summary>
	public static bool MultiTouchFirstHitTargetTrue(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 1) { return false; }
		// touchIndex must be below Input.touchCount or GetTouch throws; the guard above only
		// checks how many touches exist.
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		// RaycastAll clears hits and refills it sorted front to back, so hits[0] is what the touch
		// lands on first.
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count == 0) { return true; }
		if (hits[0].gameObject != target) { return false; }
		return true;
	}
	/// <summary>
	/// True with no touches or when another object is topmost; false when nothing is hit or target
	/// is on top.
	/// </summary>
	public static bool SingleTouchFirstHitIsOther(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 0) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count == 0) { return false; }
		if (hits[0].gameObject != target) { return true; }
		return false;
	}
	/// <summary>
	/// Every ResetPointerData variant does the same thing: it replaces the shared event data with
	/// one bound to the current EventSystem. Call one once an EventSystem exists and before any
	/// filter.
	/// </summary>
	public static void ResetPointerData1()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// True under two touches, with fewer than two hits, or when hits[1] is another object. False
	/// only when target lies directly beneath the topmost hit.
	/// </summary>
	public static bool MultiTouchSecondHitNotTarget(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 1) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count < 2) { return true; }
		if (hits[1].gameObject != target) { return true; }
		return false;
	}
	public static void ResetPointerData2()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData3()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData4()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// True under two touches or with fewer than two hits. Once two hits exist it returns false
	/// whatever hits[1] is.
	/// </summary>
	public static bool MultiTouchSecondHitBlocksAll(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 1) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count < 2) { return true; }
		if (hits[1].gameObject != target) { return false; }
		return false;
	}
	public static void ResetPointerData5()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData6()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// False with no touches. True with fewer than two hits or when hits[1] is another object;
	/// false when target is second.
	/// </summary>
	public static bool SingleTouchSecondHitNotTarget(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 0) { return false; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count < 2) { return true; }
		if (hits[1].gameObject != target) { return true; }
		return false;
	}
	public static void ResetPointerData7()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData8()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// True only when something other than target is topmost; no touch, no hit or target on top
	/// give false.
	/// </summary>
	public static bool SingleTouchFirstHitNotTarget(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 0) { return false; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count == 0) { return false; }
		if (hits[0].gameObject != target) { return true; }
		return false;
	}
	/// <summary>
	/// True only when target is exactly the second hit, e.g. hits = [overlay, target], and also
	/// when no touch is down.
	/// </summary>
	public static bool SingleTouchSecondHitTargetPasses(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 0) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count < 2) { return false; }
		if (hits[1].gameObject != target) { return false; }
		return true;
	}
	public static void ResetPointerData9()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData10()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData11()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// Same checks as MultiTouchFirstHitTargetTrue, except that with at most one touch it returns
	/// true.
	/// </summary>
	public static bool MultiTouchFirstHitTargetPasses(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 1) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count == 0) { return true; }
		if (hits[0].gameObject != target) { return false; }
		return true;
	}
	public static void ResetPointerData12()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// True under two touches or when nothing is hit; any hit at all gives false.
	/// </summary>
	public static bool MultiTouchFirstHitTargetFalse(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 1) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count == 0) { return true; }
		if (hits[0].gameObject != target) { return false; }
		return false;
	}
	public static void ResetPointerData13()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData14()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData15()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// True with no touches; every other path returns false, though the raycast still runs.
	/// </summary>
	public static bool SingleTouchFirstHitTargetFalse(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 0) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count == 0) { return false; }
		if (hits[0].gameObject != target) { return false; }
		return false;
	}
	/// <summary>
	/// False only when target is topmost; no touches, no hits or another object on top give true.
	/// </summary>
	public static bool SingleTouchFirstHitNotTargetOrEmpty(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 0) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count == 0) { return true; }
		if (hits[0].gameObject != target) { return true; }
		return false;
	}
	public static void ResetPointerData16()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// Every path returns true; the raycast still runs, and GetTouch can still throw for an
	/// out-of-range index.
	/// </summary>
	public static bool SingleTouchSecondHitAlwaysTrue(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 0) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count < 2) { return true; }
		if (hits[1].gameObject != target) { return true; }
		return true;
	}
	public static void ResetPointerData17()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData18()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData19()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// False with no touches or no hits; true whenever at least one hit exists, target or not.
	/// </summary>
	public static bool SingleTouchFirstHitAlwaysTrue(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 0) { return false; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count == 0) { return false; }
		if (hits[0].gameObject != target) { return true; }
		return true;
	}
 /// <summary>
 /// All members are static, so an instance carries no state.
 /// </summary>
 public PointerTouchFilter ()
 {
 }
	public static void ResetPointerData20()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData21()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData22()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// True with no touches; false on every other path.
	/// </summary>
	public static bool SingleTouchSecondHitTargetFalse(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 0) { return true; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count < 2) { return false; }
		if (hits[1].gameObject != target) { return false; }
		return false;
	}
	public static void ResetPointerData23()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	public static void ResetPointerData24()
	{
		pointerData = new PointerEventData(EventSystem.current);
	}
	/// <summary>
	/// False under two touches or with fewer than two hits; true once two hits exist, whatever
	/// hits[1] is.
	/// </summary>
	public static bool MultiTouchSecondHitNotTargetOrTrue(GameObject target, int touchIndex)
	{
		if (Input.touchCount <= 1) { return false; }
		pointerData.position = Input.GetTouch(touchIndex).position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerData, hits);
		if (hits.Count < 2) { return false; }
		if (hits[1].gameObject != target) { return true; }
		return true;
	}
}
