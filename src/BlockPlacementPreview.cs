/*
 * Casts an 8-unit ray from the aim transform through the placement mask. On hitting a Block, it
 * places and shows the preview beside it and stores the hit transform as the target. Otherwise it
 * hides the preview and clears the target.
 */
using UnityEngine;

public class BlockPlacementPreview
{
    public Transform TargetTransform ;
    public Transform AimTransform ;
    public GameObject PreviewObject ;
    public LayerMask PlacementMask ;

    /// <summary>
    /// Multiplies the 0.5 offset along the hit normal. At 1, the preview sits half a unit from the
    /// hit block's centre.
    /// </summary>
    public float OffsetScale =  1f ;

   /// <summary>
   /// The preview's forward is the hit normal, and the block root's up orients its roll.
   /// </summary>
   public void PreviewAim8 ( ) { Vector3 direction = AimTransform. forward;RaycastHit hit ;;if (Physics. Raycast(AimTransform. position,direction,out hit,8f * 1f,PlacementMask)){Block block = hit. collider. transform. GetComponent < Block > ();if (block != null){Vector3 blockPosition = hit. collider. transform.position;Vector3 previewPosition = blockPosition + hit.normal * 0.5f * OffsetScale;Quaternion previewRotation = Quaternion.LookRotation(hit.normal, block.Root.transform.up );PreviewObject. transform. position =previewPosition;PreviewObject. transform.rotation =previewRotation;PreviewObject.SetActive( true);TargetTransform = hit.collider. transform;} else {PreviewObject.SetActive( false);TargetTransform =  null ;} ; } else {PreviewObject.SetActive( false);TargetTransform =  null ;}  ;  ; } } 
