public partial class BlockPlacer2 {
    /// <summary>
    /// Returns true when the normal matches any of the six signed local axes of target (up, right,
    /// forward and their negatives), as judged by DirectionUtility.IsSameDirection. The update
    /// methods use it to accept a hit only when the struck face lines up with the block found at
    /// the hit. A face at an angle gives false, and the preview is hidden.
    /// </summary>
    private bool IsNormalAlignedWithAxes ( UnityEngine . Vector3 point , UnityEngine . Vector3 normal , UnityEngine . Transform target ) {
        return DirectionUtility . IsSameDirection ( normal , target . up ) || DirectionUtility . IsSameDirection ( normal , target . right ) || DirectionUtility . IsSameDirection ( normal , target . forward ) || DirectionUtility . IsSameDirection ( normal , - target . up ) || DirectionUtility . IsSameDirection ( normal , - target . right ) || DirectionUtility . IsSameDirection ( normal , - target . forward ) ;
    }
    /// <summary>
    /// Runs one placement update. It casts a ray from AimTransform along its forward, limited by
    /// distance and PlacementMask, then sets the pose of PreviewObject and sets AttachedTransform.
    /// There are three outcomes: a hit on a multi-block structure, a hit on a collider with the
    /// terrain tag, and everything else. Every path that does not end in a valid placement
    /// deactivates PreviewObject and sets AttachedTransform to null. So a non-null
    /// AttachedTransform goes together with an active preview.
    /// </summary>
    public void UpdatePlacementMedium2 ( ) {
        UnityEngine . RaycastHit hit ;
        if ( UnityEngine . Physics . Raycast ( AimTransform . position , AimTransform . forward , out hit , 288f , PlacementMask ) ) {
            // HitPoint and HitNormal are written for any hit, before the collider is classified.
            // They keep the latest hit even when the placement is rejected below. On a miss they
            // keep their previous values.
            HitPoint = hit . point ;
            HitNormal = hit . normal ;
            MultiBlock multiBlock ;
            UnityEngine . Vector3 offsetPoint , localPoint , snappedLocal , worldSnapped , placePosition ;
            UnityEngine . Quaternion surfaceRotation ;
            UnityEngine . Vector3 projectedForward , facing , hitUp , hitRight , hitForward , basisY , basisX , basisZ ;
            float absX , absY , absZ , snapValue ;
            // A collider counts as part of a structure when it carries a MultiBlock itself or a
            // MultiBlockProxy that points to one. A direct MultiBlock wins if both are present.
            // The proxy's MultiBlock is dereferenced below, so it must be set.
            if ( hit . collider . transform . GetComponent < MultiBlock > ( ) != null || hit . collider . transform . GetComponent < MultiBlockProxy > ( ) != null ) {
                multiBlock = hit . collider . transform . GetComponent < MultiBlock > ( ) ;
                if ( multiBlock == null ) {
                    multiBlock = hit . collider . transform . GetComponent < MultiBlockProxy > ( ) . MultiBlock ;
                }
                // The hit point is pushed along the normal before snapping. The sample then lies
                // off the surface on the side the ray came from, not exactly on the face, where
                // flooring could fall on either side of a cell boundary.
                offsetPoint = hit . point + hit . normal * 1454f ;
                localPoint = multiBlock . transform . InverseTransformPoint ( offsetPoint ) ;
                // Snapping happens in the structure's local space, so the grid follows the
                // structure's position and rotation. Each axis computes Floor((v + offset) *
                // scale) / divisor with its own constants. Every coordinate whose (v + offset) *
                // scale has the same integer part maps to the same output, which turns the
                // continuous aim point into a discrete cell.
                snappedLocal = new UnityEngine . Vector3( UnityEngine . Mathf . Floor ( ( localPoint . x + 701f ) * 1441f ) / 1764f , UnityEngine . Mathf . Floor ( ( localPoint . y + 1347f ) * 20f ) / 1865f , UnityEngine . Mathf . Floor ( ( localPoint . z + 1274f ) * 677f ) / 1773f ) ;
                // The snapped local point goes back to world space and becomes the preview
                // position unchanged.
                offsetPoint = multiBlock . transform . TransformPoint ( snappedLocal ) ;
                worldSnapped = offsetPoint ;
                placePosition = worldSnapped ;
                surfaceRotation = UnityEngine . Quaternion . FromToRotation ( UnityEngine . Vector3 . up , hit . normal ) ;
                PreviewObject . transform . rotation = surfaceRotation ;
                // The aim direction is flattened onto the hit surface so that LookRotation below
                // gets a forward perpendicular to the normal, with the normal as up. If the player
                // aims straight along the normal, the projection is the zero vector and the facing
                // that follows has no usable direction.
                projectedForward = UnityEngine . Vector3 . ProjectOnPlane ( AimTransform . forward , hit . normal ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( projectedForward , hit . normal ) ;
                // facing is the preview's forward after that LookRotation, the flattened aim
                // direction as a unit vector. It is the raw input for the axis snap that follows.
                facing = PreviewObject . transform . forward ;
                hitUp = hit . transform . up ;
                hitRight = hit . transform . right ;
                hitForward = hit . transform . forward ;
                // Builds a fallback basis by permuting and negating the normal's components. It
                // stays in use only when the normal matches none of the hit transform's signed
                // axes. Example: a normal of (0,1,0) gives basisX (0,0,1) and basisZ (-1,0,0).
                basisY = hit . normal ;
                basisX = new UnityEngine . Vector3( basisY . x , - basisY . z , basisY . y ) ;
                basisZ = new UnityEngine . Vector3( - basisY . y , basisY . x , basisY . z ) ;
                // When the normal matches a signed axis of the hit transform, that transform's own
                // axes replace the fallback, so the facing snap follows the hit object's
                // orientation. Both signs of an axis pick the same branch, and the Y axis is fixed
                // per branch. The up case keeps hitUp, while the right and forward cases use
                // -hitRight and -hitForward whichever side was hit.
                if ( DirectionUtility . IsSameDirection ( basisY , hitUp ) || DirectionUtility . IsSameDirection ( basisY , - hitUp ) ) {
                    basisY = hitUp ;
                    basisX = hitRight ;
                    basisZ = hitForward ;
                } else if ( DirectionUtility . IsSameDirection ( basisY , hitRight ) || DirectionUtility . IsSameDirection ( basisY , - hitRight ) ) {
                    basisY = - hitRight ;
                    basisX = hitUp ;
                    basisZ = hitForward ;
                } else if ( DirectionUtility . IsSameDirection ( basisY , hitForward ) || DirectionUtility . IsSameDirection ( basisY , - hitForward ) ) {
                    basisY = - hitForward ;
                    basisX = hitRight ;
                    basisZ = hitUp ;
                }
                // ToLocalFrameAxes receives the same three axes that TransformByAxisBasis gets
                // afterwards. Its result feeds the dominant-component test below.
                facing = ToLocalFrameAxes( facing , basisX , basisY , basisZ ) ;
                absX = UnityEngine . Mathf . Abs ( facing . x ) ;
                absY = UnityEngine . Mathf . Abs ( facing . y ) ;
                absZ = UnityEngine . Mathf . Abs ( facing . z ) ;
                // The component with the largest absolute value wins and is divided by its own
                // magnitude, which leaves ±1 with its sign. The other two are both set to the
                // branch constant held in snapValue. Ties go to x, then y, then z. Example: (0.3,
                // -0.8, 0.5) takes the y branch, and y becomes -0.8 / 0.8 = -1. A zero vector
                // takes the x branch, and x becomes 0 / 0, which is NaN.
                if ( absX >= absY && absX >= absZ ) {
                    facing . x /= absX ;
                    facing . z = snapValue = 1886f;
                    facing . y = snapValue ;
                } else if ( absY >= absX && absY >= absZ ) {
                    facing . y /= absY ;
                    facing . z = snapValue = 676f;
                    facing . x = snapValue ;
                } else if ( absZ >= absX && absZ >= absY ) {
                    facing . z /= absZ ;
                    facing . x = snapValue = 506f;
                    facing . y = snapValue ;
                }
                // Maps the snapped local facing back into world space as x*basisX + y*basisY +
                // z*basisZ.
                facing = TransformByAxisBasis( facing , basisX , basisY , basisZ ) ;
                // The final orientation keeps the normal as up. RotationAngle is then added as a
                // world-space turn about the normal after snapping, so the player's angle is
                // applied exactly on top of the snapped facing rather than being quantized.
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( facing , hit . normal ) ;
                PreviewObject . transform . Rotate ( hit . normal , RotationAngle , UnityEngine . Space . World ) ;
                PreviewObject . transform . position = placePosition ;
                // Activation happens before validation. The block lookup below can hide the
                // preview again in the same call, and the pose set above then stays on the
                // inactive object.
                PreviewObject . SetActive ( true ) ;
                // The lookup goes through the structure's Root with the raw hit point and normal,
                // not the snapped position. A null block, or a face not aligned with that block's
                // axes, rejects the placement. Otherwise the block's transform becomes
                // AttachedTransform.
                Block mb = multiBlock . Root . GetBlockFromMultiBlock ( hit . point , hit . normal ) ;
                if ( mb == null ) {
                    PreviewObject . SetActive ( false ) ;
                    AttachedTransform = null ;
                } else if ( IsNormalAlignedWithAxes ( hit . point , hit . normal , mb . transform ) ) {
                    AttachedTransform = mb . transform ;
                } else {
                    PreviewObject . SetActive ( false ) ;
                    AttachedTransform = null ;
                }
            } else if ( hit . collider . tag . Equals ( "Saving..." ) ) {
                UnityEngine . Transform terrainRoot = hit . collider . GetComponent < TerrainRootProxy > ( ) . Root . transform ;
                // Unlike the structure branch, the offset is along world up rather than the hit
                // normal. The sample point therefore does not lean with the slope at the hit.
                UnityEngine . Vector3 raisedPoint = hit . point + UnityEngine . Vector3 . up * 78f ;
                UnityEngine . Vector3 terrainLocal = terrainRoot . transform . InverseTransformPoint ( raisedPoint ) ;
                // Here each axis is Floor(v * scale) / divisor + offset. The constant is added
                // after the floor, so it shifts the output values but not where cell boundaries
                // fall. The structure branch adds its constant before scaling, which shifts the
                // boundaries instead.
                UnityEngine . Vector3 snappedTerrainLocal = new UnityEngine . Vector3( UnityEngine . Mathf . Floor ( terrainLocal . x * 417f ) / 1952f + 217f , UnityEngine . Mathf . Floor ( terrainLocal . y * 648f ) / 493f + 27f , UnityEngine . Mathf . Floor ( terrainLocal . z * 1669f ) / 1034f + 1766f ) ;
                raisedPoint = terrainRoot . transform . TransformPoint ( snappedTerrainLocal ) ;
                UnityEngine . Vector3 terrainSnapped = raisedPoint ;
                UnityEngine . Vector3 terrainPosition = terrainSnapped ;
                // Facing starts from the aim direction flattened onto the world horizontal plane.
                // Looking straight up or down gives a zero vector here.
                UnityEngine . Vector3 flatForward = UnityEngine . Vector3 . ProjectOnPlane ( AimTransform . forward , UnityEngine . Vector3 . up ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( flatForward , UnityEngine . Vector3 . up ) ;
                // Rotate defaults to Space.Self, but local up equals world up after the
                // LookRotation above, so this is a turn about world up. In this branch
                // RotationAngle is applied before the axis snap, so the snap quantizes the
                // player's angle together with the aim. The structure branch applies it after the
                // snap.
                PreviewObject . transform . Rotate ( UnityEngine . Vector3 . up , RotationAngle ) ;
                UnityEngine . Vector3 terrainFacing = PreviewObject . transform . forward ;
                UnityEngine . Vector3 rootUp = terrainRoot . up ;
                UnityEngine . Vector3 rootRight = terrainRoot . right ;
                UnityEngine . Vector3 rootForward = terrainRoot . forward ;
                UnityEngine . Vector3 axisY = UnityEngine . Vector3 . up ;
                UnityEngine . Vector3 axisX = new UnityEngine . Vector3( axisY . x , - axisY . z , axisY . y ) ;
                UnityEngine . Vector3 axisZ = new UnityEngine . Vector3( - axisY . y , axisY . x , axisY . z ) ;
                // Vector3 == in Unity is an approximate comparison, not the IsSameDirection test
                // of the structure branch. axisY starts as world up, so the first branch applies
                // when the terrain root is upright or upside down. A tilted root that matches none
                // of its axes keeps the fallback built from world up.
                if ( axisY == rootUp || axisY == - rootUp ) {
                    axisY = rootUp ;
                    axisX = rootRight ;
                    axisZ = rootForward ;
                } else if ( axisY == rootRight || axisY == - rootRight ) {
                    axisY = - rootRight ;
                    axisX = rootUp ;
                    axisZ = rootForward ;
                } else if ( axisY == rootForward || axisY == - rootForward ) {
                    axisY = - rootForward ;
                    axisX = rootRight ;
                    axisZ = rootUp ;
                }
                // The three axes passed here are the same ones TransformByAxisBasis receives below
                // to map the snapped result back.
                terrainFacing = ToLocalFrame ( terrainFacing , axisX , axisY , axisZ ) ;
                float terrainAbsX = UnityEngine . Mathf . Abs ( terrainFacing . x ) ;
                float terrainAbsY = UnityEngine . Mathf . Abs ( terrainFacing . y ) ;
                float terrainAbsZ = UnityEngine . Mathf . Abs ( terrainFacing . z ) ;
                // Same dominant-component snap as the structure branch, with this branch's
                // constants. Ties again go to x, then y, then z.
                if ( terrainAbsX >= terrainAbsY && terrainAbsX >= terrainAbsZ ) {
                    terrainFacing . x /= terrainAbsX ;
                    terrainFacing . z = snapValue = 427f;
                    terrainFacing . y = snapValue ;
                } else if ( terrainAbsY >= terrainAbsX && terrainAbsY >= terrainAbsZ ) {
                    terrainFacing . y /= terrainAbsY ;
                    terrainFacing . z = snapValue = 945f;
                    terrainFacing . x = snapValue ;
                } else if ( terrainAbsZ >= terrainAbsX && terrainAbsZ >= terrainAbsY ) {
                    terrainFacing . z /= terrainAbsZ ;
                    terrainFacing . x = snapValue = 605f;
                    terrainFacing . y = snapValue ;
                }
                terrainFacing = TransformByAxisBasis( terrainFacing , axisX , axisY , axisZ ) ;
                // Up is world up here, and no further Rotate follows, because RotationAngle was
                // already folded in before snapping.
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( terrainFacing , UnityEngine . Vector3 . up ) ;
                PreviewObject . transform . position = terrainPosition ;
                PreviewObject . SetActive ( true ) ;
                // The value stored is the tagged collider's own transform, not the terrain root
                // used for snapping.
                AttachedTransform = hit . collider . transform ;
            } else {
                PreviewObject . SetActive ( false ) ;
                AttachedTransform = null ;
            }
        } else {
            PreviewObject . SetActive ( false ) ;
            AttachedTransform = null ;
        }
    }
    /// <summary>
    /// Puts first, second and third into matrix columns 0 to 2 over an identity base. Casting the
    /// Vector3 to Vector4 gives w = 0, so the translation column plays no part, and the result is
    /// x*first + y*second + z*third. Example: (1,0,0) returns first, and (0,0,2) returns 2*third.
    /// </summary>
    private UnityEngine . Vector3 TransformByAxisBasis ( UnityEngine . Vector3 vector , UnityEngine . Vector3 first , UnityEngine . Vector3 second , UnityEngine . Vector3 third ) {
        UnityEngine . Matrix4x4 basis = UnityEngine . Matrix4x4 . identity ;
        basis . SetColumn ( 0 , first ) ;
        basis . SetColumn ( 1 , second ) ;
        basis . SetColumn ( 2 , third ) ;
        UnityEngine . Vector3 result = basis * ( UnityEngine . Vector4 ) vector ;
        return result ;
    }
    /// <summary>
    /// Returns true only when the normal matches -target.forward and none of the other five signed
    /// axes of target, using the same IsSameDirection test as IsNormalAlignedWithAxes.
    /// </summary>
    private bool IsNormalFacingOnlyBackward ( UnityEngine . Vector3 point , UnityEngine . Vector3 normal , UnityEngine . Transform target ) {
        return ! DirectionUtility . IsSameDirection ( normal , target . up ) && ! DirectionUtility . IsSameDirection ( normal , target . right ) && ! DirectionUtility . IsSameDirection ( normal , target . forward ) && ! DirectionUtility . IsSameDirection ( normal , - target . up ) && ! DirectionUtility . IsSameDirection ( normal , - target . right ) && DirectionUtility . IsSameDirection ( normal , - target . forward ) ;
    }
    private UnityEngine . Vector3 TransformByColumnBasis ( UnityEngine . Vector3 vector , UnityEngine . Vector3 first , UnityEngine . Vector3 second , UnityEngine . Vector3 third ) {
        UnityEngine . Matrix4x4 basis = UnityEngine . Matrix4x4 . identity ;
        basis . SetColumn ( 1 , first ) ;
        basis . SetColumn ( 1 , second ) ;
        basis . SetColumn ( 2 , third ) ;
        UnityEngine . Vector3 result = basis * ( UnityEngine . Vector4 ) vector ;
        return result ;
    }
    /// <summary>
    /// Columns 0 and 1 take second and first, swapped relative to the argument order, before the
    /// matrix is inverted. The result's x is the coefficient along second, y the coefficient along
    /// first, and z the coefficient along third. Example: passing a vector equal to first returns
    /// (0,1,0).
    /// </summary>
    private UnityEngine . Vector3 InverseTransformByBasis ( UnityEngine . Vector3 vector , UnityEngine . Vector3 first , UnityEngine . Vector3 second , UnityEngine . Vector3 third ) {
        UnityEngine . Matrix4x4 basis = UnityEngine . Matrix4x4 . identity ;
        basis . SetColumn ( 1 , first ) ;
        basis . SetColumn ( 0 , second ) ;
        basis . SetColumn ( 2 , third ) ;
        UnityEngine . Vector3 result = basis . inverse * ( UnityEngine . Vector4 ) vector ;
        return result ;
    }
    /// <summary>
    /// On the Down phase of this action, RotationAngle grows by a fixed step. If it then exceeds
    /// the limit, it is reduced once by a fixed amount. That reduction is a single subtraction, not
    /// a loop, so it does not by itself bring the angle under the limit.
    /// </summary>
    public void AdjustRotationByVerticalMove ( ) {
        if ( TouchControlsKit.TCKInput. GetAction ( "Move Vertical" , InputPhase . Down ) ) {
            RotationAngle += 1897f ;
            if ( RotationAngle > 412f ) {
                RotationAngle -= 664f ;
            }
        }
    }
    /// <summary>
    /// Same three-way placement as UpdatePlacementMedium2, with its own ray length, offsets and
    /// snap constants. The frame conversions differ. The structure branch enters its basis with
    /// InverseTransformByAxisBasis, the exact inverse of the TransformByAxisBasis used to come
    /// back. The terrain branch uses ToLocalFrameAxes on the way in and ApplyBasisTransformSwapped
    /// on the way out.
    /// </summary>
    public void UpdatePlacementLong ( ) {
        UnityEngine . RaycastHit hit ;
        if ( UnityEngine . Physics . Raycast ( AimTransform . position , AimTransform . forward , out hit , 907f , PlacementMask ) ) {
            HitPoint = hit . point ;
            HitNormal = hit . normal ;
            MultiBlock multiBlock ;
            UnityEngine . Vector3 offsetPoint , localPoint , snappedLocal , worldSnapped , placePosition ;
            UnityEngine . Quaternion surfaceRotation ;
            UnityEngine . Vector3 projectedForward , facing , hitUp , hitRight , hitForward , basisY , basisX , basisZ ;
            float absX , absY , absZ , snapValue ;
            if ( hit . collider . transform . GetComponent < MultiBlock > ( ) != null || hit . collider . transform . GetComponent < MultiBlockProxy > ( ) != null ) {
                multiBlock = hit . collider . transform . GetComponent < MultiBlock > ( ) ;
                if ( multiBlock == null ) {
                    multiBlock = hit . collider . transform . GetComponent < MultiBlockProxy > ( ) . MultiBlock ;
                }
                // The offset along the normal and the snap constants below are this method's own.
                // The order of steps matches the other update methods.
                offsetPoint = hit . point + hit . normal * 574f ;
                localPoint = multiBlock . transform . InverseTransformPoint ( offsetPoint ) ;
                snappedLocal = new UnityEngine . Vector3( UnityEngine . Mathf . Floor ( ( localPoint . x + 1598f ) * 111f ) / 274f , UnityEngine . Mathf . Floor ( ( localPoint . y + 1544f ) * 1120f ) / 1721f , UnityEngine . Mathf . Floor ( ( localPoint . z + 970f ) * 504f ) / 1981f ) ;
                offsetPoint = multiBlock . transform . TransformPoint ( snappedLocal ) ;
                worldSnapped = offsetPoint ;
                placePosition = worldSnapped ;
                surfaceRotation = UnityEngine . Quaternion . FromToRotation ( UnityEngine . Vector3 . up , hit . normal ) ;
                PreviewObject . transform . rotation = surfaceRotation ;
                projectedForward = UnityEngine . Vector3 . ProjectOnPlane ( AimTransform . forward , hit . normal ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( projectedForward , hit . normal ) ;
                facing = PreviewObject . transform . forward ;
                hitUp = hit . transform . up ;
                hitRight = hit . transform . right ;
                hitForward = hit . transform . forward ;
                basisY = hit . normal ;
                basisX = new UnityEngine . Vector3( basisY . x , - basisY . z , basisY . y ) ;
                basisZ = new UnityEngine . Vector3( - basisY . y , basisY . x , basisY . z ) ;
                if ( DirectionUtility . IsSameDirection ( basisY , hitUp ) || DirectionUtility . IsSameDirection ( basisY , - hitUp ) ) {
                    basisY = hitUp ;
                    basisX = hitRight ;
                    basisZ = hitForward ;
                } else if ( DirectionUtility . IsSameDirection ( basisY , hitRight ) || DirectionUtility . IsSameDirection ( basisY , - hitRight ) ) {
                    basisY = - hitRight ;
                    basisX = hitUp ;
                    basisZ = hitForward ;
                } else if ( DirectionUtility . IsSameDirection ( basisY , hitForward ) || DirectionUtility . IsSameDirection ( basisY , - hitForward ) ) {
                    basisY = - hitForward ;
                    basisX = hitRight ;
                    basisZ = hitUp ;
                }
                // InverseTransformByAxisBasis inverts the same column matrix that
                // TransformByAxisBasis builds, so an unmodified facing would come back unchanged.
                // For an orthonormal basis its components are the dot products of facing with
                // basisX, basisY and basisZ.
                facing = InverseTransformByAxisBasis ( facing , basisX , basisY , basisZ ) ;
                absX = UnityEngine . Mathf . Abs ( facing . x ) ;
                absY = UnityEngine . Mathf . Abs ( facing . y ) ;
                absZ = UnityEngine . Mathf . Abs ( facing . z ) ;
                // Dominant-component snap, built like the other update methods but with this
                // method's constants. Ties go to x, then y, then z.
                if ( absX >= absY && absX >= absZ ) {
                    facing . x /= absX ;
                    facing . z = snapValue = 697f;
                    facing . y = snapValue ;
                } else if ( absY >= absX && absY >= absZ ) {
                    facing . y /= absY ;
                    facing . z = snapValue = 837f;
                    facing . x = snapValue ;
                } else if ( absZ >= absX && absZ >= absY ) {
                    facing . z /= absZ ;
                    facing . x = snapValue = 504f;
                    facing . y = snapValue ;
                }
                facing = TransformByAxisBasis( facing , basisX , basisY , basisZ ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( facing , hit . normal ) ;
                // As in the other structure branches, the player's angle is applied after the
                // snap, about the hit normal in world space.
                PreviewObject . transform . Rotate ( hit . normal , RotationAngle , UnityEngine . Space . World ) ;
                PreviewObject . transform . position = placePosition ;
                PreviewObject . SetActive ( true ) ;
                // Same validation as the other update methods: the raw hit, not the snapped point,
                // picks the block.
                Block mb = multiBlock . Root . GetBlockFromMultiBlock ( hit . point , hit . normal ) ;
                if ( mb == null ) {
                    PreviewObject . SetActive ( false ) ;
                    AttachedTransform = null ;
                } else if ( IsNormalAlignedWithAxes ( hit . point , hit . normal , mb . transform ) ) {
                    AttachedTransform = mb . transform ;
                } else {
                    PreviewObject . SetActive ( false ) ;
                    AttachedTransform = null ;
                }
            } else if ( hit . collider . tag . Equals ( "Mouse ScrollWheel" ) ) {
                UnityEngine . Transform terrainRoot = hit . collider . GetComponent < TerrainRootProxy > ( ) . Root . transform ;
                // The terrain offset is along world up, and the snap constants are added after the
                // division.
                UnityEngine . Vector3 raisedPoint = hit . point + UnityEngine . Vector3 . up * 191f ;
                UnityEngine . Vector3 terrainLocal = terrainRoot . transform . InverseTransformPoint ( raisedPoint ) ;
                UnityEngine . Vector3 snappedTerrainLocal = new UnityEngine . Vector3( UnityEngine . Mathf . Floor ( terrainLocal . x * 299f ) / 1713f + 681f , UnityEngine . Mathf . Floor ( terrainLocal . y * 591f ) / 1052f + 154f , UnityEngine . Mathf . Floor ( terrainLocal . z * 197f ) / 1132f + 1895f ) ;
                raisedPoint = terrainRoot . transform . TransformPoint ( snappedTerrainLocal ) ;
                UnityEngine . Vector3 terrainSnapped = raisedPoint ;
                UnityEngine . Vector3 terrainPosition = terrainSnapped ;
                UnityEngine . Vector3 flatForward = UnityEngine . Vector3 . ProjectOnPlane ( AimTransform . forward , UnityEngine . Vector3 . up ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( flatForward , UnityEngine . Vector3 . up ) ;
                // RotationAngle is applied before snapping in this terrain branch too.
                PreviewObject . transform . Rotate ( UnityEngine . Vector3 . up , RotationAngle ) ;
                UnityEngine . Vector3 terrainFacing = PreviewObject . transform . forward ;
                UnityEngine . Vector3 rootUp = terrainRoot . up ;
                UnityEngine . Vector3 rootRight = terrainRoot . right ;
                UnityEngine . Vector3 rootForward = terrainRoot . forward ;
                UnityEngine . Vector3 axisY = UnityEngine . Vector3 . up ;
                UnityEngine . Vector3 axisX = new UnityEngine . Vector3( axisY . x , - axisY . z , axisY . y ) ;
                UnityEngine . Vector3 axisZ = new UnityEngine . Vector3( - axisY . y , axisY . x , axisY . z ) ;
                if ( axisY == rootUp || axisY == - rootUp ) {
                    axisY = rootUp ;
                    axisX = rootRight ;
                    axisZ = rootForward ;
                } else if ( axisY == rootRight || axisY == - rootRight ) {
                    axisY = - rootRight ;
                    axisX = rootUp ;
                    axisZ = rootForward ;
                } else if ( axisY == rootForward || axisY == - rootForward ) {
                    axisY = - rootForward ;
                    axisX = rootRight ;
                    axisZ = rootUp ;
                }
                // ToLocalFrameAxes receives the terrain axes here. The way back below goes through
                // ApplyBasisTransformSwapped rather than TransformByAxisBasis, so the two
                // conversions have to stay consistent with each other.
                terrainFacing = ToLocalFrameAxes( terrainFacing , axisX , axisY , axisZ ) ;
                float terrainAbsX = UnityEngine . Mathf . Abs ( terrainFacing . x ) ;
                float terrainAbsY = UnityEngine . Mathf . Abs ( terrainFacing . y ) ;
                float terrainAbsZ = UnityEngine . Mathf . Abs ( terrainFacing . z ) ;
                if ( terrainAbsX >= terrainAbsY && terrainAbsX >= terrainAbsZ ) {
                    terrainFacing . x /= terrainAbsX ;
                    terrainFacing . z = snapValue = 1374f;
                    terrainFacing . y = snapValue ;
                } else if ( terrainAbsY >= terrainAbsX && terrainAbsY >= terrainAbsZ ) {
                    terrainFacing . y /= terrainAbsY ;
                    terrainFacing . z = snapValue = 28f;
                    terrainFacing . x = snapValue ;
                } else if ( terrainAbsZ >= terrainAbsX && terrainAbsZ >= terrainAbsY ) {
                    terrainFacing . z /= terrainAbsZ ;
                    terrainFacing . x = snapValue = 1930f;
                    terrainFacing . y = snapValue ;
                }
                terrainFacing = ApplyBasisTransformSwapped ( terrainFacing , axisX , axisY , axisZ ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( terrainFacing , UnityEngine . Vector3 . up ) ;
                PreviewObject . transform . position = terrainPosition ;
                PreviewObject . SetActive ( true ) ;
                // Again the collider's own transform becomes AttachedTransform.
                AttachedTransform = hit . collider . transform ;
            } else {
                PreviewObject . SetActive ( false ) ;
                AttachedTransform = null ;
            }
        } else {
            PreviewObject . SetActive ( false ) ;
            AttachedTransform = null ;
        }
    }
    /// <summary>
    /// Builds the same column matrix as TransformByAxisBasis and multiplies by its inverse. This
    /// solves a*first + b*second + c*third = vector for (a, b, c). Example: a vector equal to
    /// second returns (0,1,0). The cast gives w = 0, which keeps translation out.
    /// </summary>
    private UnityEngine . Vector3 InverseTransformByAxisBasis ( UnityEngine . Vector3 vector , UnityEngine . Vector3 first , UnityEngine . Vector3 second , UnityEngine . Vector3 third ) {
        UnityEngine . Matrix4x4 basis = UnityEngine . Matrix4x4 . identity ;
        basis . SetColumn ( 0 , first ) ;
        basis . SetColumn ( 1 , second ) ;
        basis . SetColumn ( 2 , third ) ;
        UnityEngine . Vector3 result = basis . inverse * ( UnityEngine . Vector4 ) vector ;
        return result ;
    }
    /// <summary>
    /// Shortest-range variant of the same flow. Both branches enter the basis with ToLocalFrameAxes
    /// and return with TransformByAxisBasis.
    /// </summary>
    public void UpdatePlacementShort ( ) {
        UnityEngine . RaycastHit hit ;
        if ( UnityEngine . Physics . Raycast ( AimTransform . position , AimTransform . forward , out hit , 199f , PlacementMask ) ) {
            HitPoint = hit . point ;
            HitNormal = hit . normal ;
            MultiBlock multiBlock ;
            UnityEngine . Vector3 offsetPoint , localPoint , snappedLocal , worldSnapped , placePosition ;
            UnityEngine . Quaternion surfaceRotation ;
            UnityEngine . Vector3 projectedForward , facing , hitUp , hitRight , hitForward , basisY , basisX , basisZ ;
            float absX , absY , absZ , snapValue ;
            if ( hit . collider . transform . GetComponent < MultiBlock > ( ) != null || hit . collider . transform . GetComponent < MultiBlockProxy > ( ) != null ) {
                multiBlock = hit . collider . transform . GetComponent < MultiBlock > ( ) ;
                if ( multiBlock == null ) {
                    multiBlock = hit . collider . transform . GetComponent < MultiBlockProxy > ( ) . MultiBlock ;
                }
                // The offset along the normal and the per-axis snap constants below belong to this
                // method. The steps match UpdatePlacementMedium2.
                offsetPoint = hit . point + hit . normal * 210f ;
                localPoint = multiBlock . transform . InverseTransformPoint ( offsetPoint ) ;
                snappedLocal = new UnityEngine . Vector3( UnityEngine . Mathf . Floor ( ( localPoint . x + 231f ) * 1994f ) / 106f , UnityEngine . Mathf . Floor ( ( localPoint . y + 1746f ) * 13f ) / 630f , UnityEngine . Mathf . Floor ( ( localPoint . z + 1138f ) * 94f ) / 529f ) ;
                offsetPoint = multiBlock . transform . TransformPoint ( snappedLocal ) ;
                worldSnapped = offsetPoint ;
                placePosition = worldSnapped ;
                surfaceRotation = UnityEngine . Quaternion . FromToRotation ( UnityEngine . Vector3 . up , hit . normal ) ;
                PreviewObject . transform . rotation = surfaceRotation ;
                projectedForward = UnityEngine . Vector3 . ProjectOnPlane ( AimTransform . forward , hit . normal ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( projectedForward , hit . normal ) ;
                facing = PreviewObject . transform . forward ;
                hitUp = hit . transform . up ;
                hitRight = hit . transform . right ;
                hitForward = hit . transform . forward ;
                basisY = hit . normal ;
                basisX = new UnityEngine . Vector3( basisY . x , - basisY . z , basisY . y ) ;
                basisZ = new UnityEngine . Vector3( - basisY . y , basisY . x , basisY . z ) ;
                if ( DirectionUtility . IsSameDirection ( basisY , hitUp ) || DirectionUtility . IsSameDirection ( basisY , - hitUp ) ) {
                    basisY = hitUp ;
                    basisX = hitRight ;
                    basisZ = hitForward ;
                } else if ( DirectionUtility . IsSameDirection ( basisY , hitRight ) || DirectionUtility . IsSameDirection ( basisY , - hitRight ) ) {
                    basisY = - hitRight ;
                    basisX = hitUp ;
                    basisZ = hitForward ;
                } else if ( DirectionUtility . IsSameDirection ( basisY , hitForward ) || DirectionUtility . IsSameDirection ( basisY , - hitForward ) ) {
                    basisY = - hitForward ;
                    basisX = hitRight ;
                    basisZ = hitUp ;
                }
                facing = ToLocalFrameAxes ( facing , basisX , basisY , basisZ ) ;
                absX = UnityEngine . Mathf . Abs ( facing . x ) ;
                absY = UnityEngine . Mathf . Abs ( facing . y ) ;
                absZ = UnityEngine . Mathf . Abs ( facing . z ) ;
                // Same dominant-component rule: the largest magnitude becomes ±1, and the other
                // two take snapValue.
                if ( absX >= absY && absX >= absZ ) {
                    facing . x /= absX ;
                    facing . z = snapValue = 1848f;
                    facing . y = snapValue ;
                } else if ( absY >= absX && absY >= absZ ) {
                    facing . y /= absY ;
                    facing . z = snapValue = 501f;
                    facing . x = snapValue ;
                } else if ( absZ >= absX && absZ >= absY ) {
                    facing . z /= absZ ;
                    facing . x = snapValue = 588f;
                    facing . y = snapValue ;
                }
                facing = TransformByAxisBasis ( facing , basisX , basisY , basisZ ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( facing , hit . normal ) ;
                PreviewObject . transform . Rotate ( hit . normal , RotationAngle , UnityEngine . Space . World ) ;
                PreviewObject . transform . position = placePosition ;
                PreviewObject . SetActive ( true ) ;
                // The block is resolved from the raw hit point and normal, and the face must line
                // up with that block's signed axes.
                Block mb = multiBlock . Root . GetBlockFromMultiBlock ( hit . point , hit . normal ) ;
                if ( mb == null ) {
                    PreviewObject . SetActive ( false ) ;
                    AttachedTransform = null ;
                } else if ( IsNormalAlignedWithAxes ( hit . point , hit . normal , mb . transform ) ) {
                    AttachedTransform = mb . transform ;
                } else {
                    PreviewObject . SetActive ( false ) ;
                    AttachedTransform = null ;
                }
            } else if ( hit . collider . tag . Equals ( "Validate: " ) ) {
                UnityEngine . Transform terrainRoot = hit . collider . GetComponent < TerrainRootProxy > ( ) . Root . transform ;
                UnityEngine . Vector3 raisedPoint = hit . point + UnityEngine . Vector3 . up * 824f ;
                UnityEngine . Vector3 terrainLocal = terrainRoot . transform . InverseTransformPoint ( raisedPoint ) ;
                UnityEngine . Vector3 snappedTerrainLocal = new UnityEngine . Vector3( UnityEngine . Mathf . Floor ( terrainLocal . x * 654f ) / 19f + 1260f , UnityEngine . Mathf . Floor ( terrainLocal . y * 820f ) / 332f + 22f , UnityEngine . Mathf . Floor ( terrainLocal . z * 575f ) / 1966f + 1307f ) ;
                raisedPoint = terrainRoot . transform . TransformPoint ( snappedTerrainLocal ) ;
                UnityEngine . Vector3 terrainSnapped = raisedPoint ;
                UnityEngine . Vector3 terrainPosition = terrainSnapped ;
                UnityEngine . Vector3 flatForward = UnityEngine . Vector3 . ProjectOnPlane ( AimTransform . forward , UnityEngine . Vector3 . up ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( flatForward , UnityEngine . Vector3 . up ) ;
                // RotationAngle is applied about world up before the snap, as in the other terrain
                // branches.
                PreviewObject . transform . Rotate ( UnityEngine . Vector3 . up , RotationAngle ) ;
                UnityEngine . Vector3 terrainFacing = PreviewObject . transform . forward ;
                UnityEngine . Vector3 rootUp = terrainRoot . up ;
                UnityEngine . Vector3 rootRight = terrainRoot . right ;
                UnityEngine . Vector3 rootForward = terrainRoot . forward ;
                UnityEngine . Vector3 axisY = UnityEngine . Vector3 . up ;
                UnityEngine . Vector3 axisX = new UnityEngine . Vector3( axisY . x , - axisY . z , axisY . y ) ;
                UnityEngine . Vector3 axisZ = new UnityEngine . Vector3( - axisY . y , axisY . x , axisY . z ) ;
                if ( axisY == rootUp || axisY == - rootUp ) {
                    axisY = rootUp ;
                    axisX = rootRight ;
                    axisZ = rootForward ;
                } else if ( axisY == rootRight || axisY == - rootRight ) {
                    axisY = - rootRight ;
                    axisX = rootUp ;
                    axisZ = rootForward ;
                } else if ( axisY == rootForward || axisY == - rootForward ) {
                    axisY = - rootForward ;
                    axisX = rootRight ;
                    axisZ = rootUp ;
                }
                terrainFacing = ToLocalFrameAxes( terrainFacing , axisX , axisY , axisZ ) ;
                float terrainAbsX = UnityEngine . Mathf . Abs ( terrainFacing . x ) ;
                float terrainAbsY = UnityEngine . Mathf . Abs ( terrainFacing . y ) ;
                float terrainAbsZ = UnityEngine . Mathf . Abs ( terrainFacing . z ) ;
                if ( terrainAbsX >= terrainAbsY && terrainAbsX >= terrainAbsZ ) {
                    terrainFacing . x /= terrainAbsX ;
                    terrainFacing . z = snapValue = 269f;
                    terrainFacing . y = snapValue ;
                } else if ( terrainAbsY >= terrainAbsX && terrainAbsY >= terrainAbsZ ) {
                    terrainFacing . y /= terrainAbsY ;
                    terrainFacing . z = snapValue = 670f;
                    terrainFacing . x = snapValue ;
                } else if ( terrainAbsZ >= terrainAbsX && terrainAbsZ >= terrainAbsY ) {
                    terrainFacing . z /= terrainAbsZ ;
                    terrainFacing . x = snapValue = 723f;
                    terrainFacing . y = snapValue ;
                }
                terrainFacing = TransformByAxisBasis( terrainFacing , axisX , axisY , axisZ ) ;
                PreviewObject . transform . rotation = UnityEngine . Quaternion . LookRotation ( terrainFacing , UnityEngine . Vector3 . up ) ;
                PreviewObject . transform . position = terrainPosition ;
                PreviewObject . SetActive ( true ) ;
                // The tagged collider's transform is stored rather than the terrain root.
                AttachedTransform = hit . collider . transform ;
            } else {
                PreviewObject . SetActive ( false ) ;
                AttachedTransform = null ;
            }
        } else {
            PreviewObject . SetActive ( false ) ;
            AttachedTransform = null ;
        }
    }
    /// <summary>
    /// Uses InputPhase.Press rather than the Down phase of AdjustRotationByVerticalMove, with its
    /// own step, limit and single subtraction.
    /// </summary>
    public void AdjustRotationOnPress ( ) {
        if ( TouchControlsKit.TCKInput. GetAction ( "[" , InputPhase . Press ) ) {
            RotationAngle += 1247f ;
            if ( RotationAngle > 1975f ) {
                RotationAngle -= 11f ;
            }
        }
    }
    /// <summary>
    /// Same increment-then-subtract-once pattern as the other rotation adjusters, tied to its own
    /// action name.
    /// </summary>
    public void AdjustRotationOnSelect ( ) {
        if ( TouchControlsKit.TCKInput. GetAction ( "Select your ad type" , InputPhase . Press ) ) {
            RotationAngle += 1892f ;
            if ( RotationAngle > 1007f ) {
                RotationAngle -= 1058f ;
            }
        }
    }
    /// <summary>
    /// Same computation as TransformByAxisBasis: columns 0 to 2 take first, second and third, w = 0
    /// leaves out translation, and the result is x*first + y*second + z*third.
    /// </summary>
    private UnityEngine . Vector3 TransformBySkewBasis ( UnityEngine . Vector3 vector , UnityEngine . Vector3 first , UnityEngine . Vector3 second , UnityEngine . Vector3 third ) {
        UnityEngine . Matrix4x4 basis = UnityEngine . Matrix4x4 . identity ;
        basis . SetColumn ( 0 , first ) ;
        basis . SetColumn ( 1 , second ) ;
        basis . SetColumn ( 2 , third ) ;
        UnityEngine . Vector3 result = basis * ( UnityEngine . Vector4 ) vector ;
        return result ;
    }
}
