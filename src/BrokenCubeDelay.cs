/*
 * Each time it is enabled, it waits one physics step, activates every listed cell and pushes it
 * with a randomized explosion force, then destroys this object five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BrokenCubeDelay : MonoBehaviour
{
	public List<GameObject> Cells;
	/// <summary>
	/// Each axis is drawn independently from -1 to 1, so the offset falls inside a cube, not a
	/// sphere.
	/// </summary>
	private Vector3 RandomOffset() { return new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)); }
	private void OnEnable() { StartCoroutine(ExplosionSequence()); }
	/// <summary>
	/// Each cell gets its own force (20 to 40) and a jittered explosion centre, with radius 3.
	/// </summary>
	private IEnumerator ExplosionSequence() { yield return new WaitForFixedUpdate(); foreach(GameObject cell in Cells) { cell.SetActive(true); cell.GetComponent<Rigidbody>().AddExplosionForce(Random.Range(20f, 40f), transform.position + RandomOffset(), 3f); } yield return new WaitForSeconds(5f); Destroy(gameObject); }
}
