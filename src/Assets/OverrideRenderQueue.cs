/*
 * On Start, sets the render queue of this renderer's own material instance to RenderQueue.
 */
using UnityEngine;

public class OverrideRenderQueue : MonoBehaviour {

	public int RenderQueue = 3100;
	
	void Start() {
		GetComponent<MeshRenderer>().material.renderQueue = RenderQueue;
	}
}
