/*
 * Each physics step casts the viewer's forward ray onto a plane through the block's line root,
 * snaps the hit to the root's local grid, and stretches a preview box from the root to that cell,
 * storing both ends as the drag start and end. When there is no usable hit, the preview and proxy
 * are hidden. Update turns the line root on each "Rotate" press.
 */
using TouchControlsKit;
using UnityEngine;
public class DraggingPreviewUpdater : MonoBehaviour
{
	public BlockPlacementController DraggableBlock;

	public Transform PointOfViewTransform;

	private bool rotateAroundX;

	/// <summary>
	/// The ray must point against the normal (dot above 1e-5). Hit distance along the ray is
	/// dot(planePoint - origin, -normal) / dot(direction, -normal).
	/// </summary>
	private bool TryIntersectPlane(Vector3 planePoint, Vector3 planeNormal, Vector3 rayOrigin, Vector3 rayDirection, out Vector3 intersection)
	{
		Vector3 vector = planePoint;
		Vector3 vector2 = -planeNormal;
		Vector3 vector3 = rayOrigin;
		Vector3 vector4 = rayDirection;
		float num = Vector3.Dot(vector4, vector2);
		if (num > 1E-05f)
		{
			float num2 = Vector3.Dot(vector - vector3, vector2) / num;
			Vector3 hitPoint = vector3 + vector4 * num2;
			intersection = hitPoint;
			return true;
		}
		Debug.Log("No intersection");
		intersection = Vector3.zero;
		return false;
	}

	public void Update()
	{
		if (TCKInput.GetAction("Rotate", InputPhase.Down))
		{
			if (rotateAroundX)
			{
				DraggableBlock.LineRoot.transform.Rotate(new Vector3(90f, 0f, 0f));
			}
			else
			{
				DraggableBlock.LineRoot.transform.Rotate(new Vector3(0f, 0f, 90f));
			}
			// The flag starts false, so presses alternate Z, X, Z, and so on.
			rotateAroundX = !rotateAroundX;
		}
	}

	public void FixedUpdate()
	{
		Vector3 vector = DraggableBlock.LineRoot.transform.up;
		// Flipping makes the normal face the viewer, so the negated normal in TryIntersectPlane
		// lines up with forward and passes its dot check.
		if (Vector3.Angle(PointOfViewTransform.forward, vector) < 90f)
		{
			vector = -vector;
		}
		if (TryIntersectPlane(DraggableBlock.LineRoot.transform.position, vector, PointOfViewTransform.position, PointOfViewTransform.forward, out var intersection))
		{
			Vector3 to = intersection - PointOfViewTransform.position;
			float num = Vector3.Angle(PointOfViewTransform.forward, to);
			// The hit lies on the forward ray, so the angle is 0 ahead or 180 behind, and this
			// check drops hits behind the viewer.
			if (num < 5f)
			{
				Transform lineRoot = DraggableBlock.LineRoot;
				Vector3 localHit = lineRoot.transform.InverseTransformPoint(intersection);
				// Adding 0.25 before flooring maps 1.8 to 2, 1.7 to 1 and -0.3 to -1.
				Vector3 vector2 = new Vector3(Mathf.Floor(localHit.x + 0.25f), Mathf.Floor(localHit.y + 0.25f), Mathf.Floor(localHit.z + 0.25f));
				// Each axis grows by one away from zero, so cell 2 gives 3, -1 gives -2 and 0
				// gives 1.
				Vector3 localScale = new Vector3(vector2.x + ((!(vector2.x >= 0f)) ? (-1) : 1), vector2.y + ((!(vector2.y >= 0f)) ? (-1) : 1), vector2.z + ((!(vector2.z >= 0f)) ? (-1) : 1));
				Vector3 vector3 = vector2 / 2f;
				Vector3 position = lineRoot.transform.TransformPoint(vector3);
				Vector3 dragEnd = lineRoot.transform.TransformPoint(vector2);
				DraggableBlock.PlacedPreview.SetActive(value: true);
				DraggableBlock.MirrorProxy.SetActive(value: true);
				Transform previewTransform = DraggableBlock.PlacedPreview.transform;
				previewTransform.position = position;
				previewTransform.localScale = localScale * 0.5f;
				previewTransform.rotation = lineRoot.transform.rotation;
				DraggableBlock.DragStart = DraggableBlock.LineRoot.transform.position;
				DraggableBlock.DragEnd = dragEnd;
			}
			else
			{
				DraggableBlock.PlacedPreview.SetActive(value: false);
				DraggableBlock.MirrorProxy.SetActive(value: false);
			}
		}
		else
		{
			DraggableBlock.PlacedPreview.SetActive(value: false);
			DraggableBlock.MirrorProxy.SetActive(value: false);
		}
	}
}
