/*
 * Declares fields for a Unity component: public, Inspector-editable target, placement and scene
 * references, and a private stage index, timer and duration table.
 */
using UnityEngine;

public partial class CameraFollower : MonoBehaviour
{
	public GameObject lookPos;

	public float angle;
	public float radius = 50f;

	public Vector3 dir = new Vector3(1.0f, 0f, 1.0f);
	public float yOff = 30f;
	private int stageIndex;
	private float stageTimer;
	public Transform water;

    public Light light;

    private Renderer waterRenderer;

	/// <summary>
	/// Holds 23 entries, indices 0 to 22, with the inline numbers marking some indices.
	/// </summary>
	float[] stageDurations = new float[] {
		3, //0
		4, //1
		4,
		4,
		2, //4
		2,
		2,
		1, //7
		1,
		2,
		2, //10
		3,
		3, //12
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
	};
}
