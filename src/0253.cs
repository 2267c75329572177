using UnityEngine;

public partial class BlockPlacer : MonoBehaviour
{
	private bool IsNormalAxisAligned(Vector3 point, Vector3 normal, Transform target)
	{
		return normal == target.up || normal == target.right || normal == target.forward || normal == -target.up || normal == -target.right || normal == -target.forward;
	}
}
