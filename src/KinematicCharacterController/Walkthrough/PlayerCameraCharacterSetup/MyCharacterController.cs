/*
 * Defines a character controller in which nothing is computed: every void method has an empty body
 * and every bool method returns a fixed constant without reading its argument. Only the nine
 * members marked override can be reached by virtual dispatch through a BaseCharacterController
 * reference; the other public methods run only when a caller names them on this type. No ref
 * parameter is ever assigned, so velocities, rotations and hit stability reports leave each method
 * exactly as they entered. The class holds no fields, so calls may come in any order or number
 * without one affecting another.
 */
using UnityEngine;
using KinematicCharacterController;

namespace KinematicCharacterController.Walkthrough.PlayerCameraCharacterSetup
{
    /// <summary>
    /// Declares no fields, so each result here depends only on the constant written in the method
    /// and never on arguments or earlier calls.
    /// </summary>
    public class MyCharacterController : BaseCharacterController
    {
        /// <summary>
        /// Ignores deltaTime, so zero, negative or very large frame times all lead to the same
        /// result: nothing happens.
        /// </summary>
        public void TickStage01(float deltaTime) {}
        
        /// <summary>
        /// Accepts every collider, null included, because coll is never dereferenced;
        /// ColliderTest71, 98, 102, 109 and 136 share this constant true.
        /// </summary>
        public bool ColliderTest02(Collider coll)
        {
            return true;
        }
        
        public void TickStage03(float deltaTime) {}
        
        public void TickStage04(float deltaTime) {}
        
        /// <summary>
        /// Rejects every collider, null included; ColliderTest20, 36, 91 and 124 share this false,
        /// so swapping one of these for a true-returning test flips the answer for every input at
        /// once.
        /// </summary>
        public bool ColliderTest05(Collider coll)
        {
            return false;
        }
        
        public void TickStage06(float deltaTime) {}

        /// <summary>
        /// currentRotation is passed by ref but never assigned, so the caller's quaternion comes
        /// back untouched, for example identity in gives identity out.
        /// </summary>
        public void RotationStage07(ref Quaternion currentRotation, float deltaTime) {}

        public void TickStage08(float deltaTime) {}

        public void TickStage09(float deltaTime) {}

        /// <summary>
        /// Overrides the base hook without calling base.PostGroundingUpdate, so whatever the base
        /// implementation does is skipped and a dispatched call ends here with no effect.
        /// </summary>
        public override void PostGroundingUpdate(float deltaTime) {}
        
        public void TickStage11(float deltaTime) {}
        
        /// <summary>
        /// currentVelocity is returned as given, so a velocity of (0, -9.8, 0) going in is still
        /// (0, -9.8, 0) coming out.
        /// </summary>
        public void VelocityStage12(ref Vector3 currentVelocity, float deltaTime) {}
        
        /// <summary>
        /// Reads none of the collider, normal or point, and leaves hitStabilityReport as the caller
        /// filled it.
        /// </summary>
        public void HitStage13(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        /// <summary>
        /// Receives the character pose at the moment of the hit through atCharacterPosition and
        /// atCharacterRotation, but uses neither, so the report is unchanged.
        /// </summary>
        public void StabilityStage14(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}
        
        public void HitStage15(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public void TickStage16(float deltaTime) {}
        
        public void HitStage17(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}

        public void VelocityStage18(ref Vector3 currentVelocity, float deltaTime) {}

        public void TickStage19(float deltaTime) {}
        
        /// <summary>
        /// Returns false for any collider; the argument plays no part in the result.
        /// </summary>
        public bool ColliderTest20(Collider coll)
        {
            return false;
        }

        public void HitStage21(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public void TickStage22(float deltaTime) {}
        
        public void HitStage23(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public void HitStage24(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public void TickStage25(float deltaTime) {}
        
        public void TickStage26(float deltaTime) {}
        
        public void StabilityStage27(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}
        
        public void TickStage28(float deltaTime) {}

        public void VelocityStage29(ref Vector3 currentVelocity, float deltaTime) {}
        
        public void HitStage30(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public void HitStage31(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public void VelocityStage32(ref Vector3 currentVelocity, float deltaTime){}
        
        public void TickStage33(float deltaTime) {}

        public void HitStage34(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}

        public void TickStage35(float deltaTime) {}
        
        /// <summary>
        /// Same constant false as ColliderTest05 and ColliderTest20, independent of coll.
        /// </summary>
        public bool ColliderTest36(Collider coll)
        {
            return false;
        }

        public void TickStage37(float deltaTime) {}

        public void TickStage38(float deltaTime) {}

        public void HitStage39(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public void StabilityStage40(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}
        
        /// <summary>
        /// Leaves the ref velocity unchanged; any value written here would be what the caller sees
        /// afterwards.
        /// </summary>
        public void VelocityStage41(ref Vector3 currentVelocity, float deltaTime) {}

        public void TickStage42(float deltaTime) {}
        
        public void StabilityStage43(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}

        public void VelocityStage44(ref Vector3 currentVelocity, float deltaTime) {}

        public void TickStage45(float deltaTime) {}

        public void TickStage46(float deltaTime) {}
        
        public void TickStage47(float deltaTime) {}
        
        public void HitStage48(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}

        public void RotationStage49(ref Quaternion currentRotation, float deltaTime) {}

        /// <summary>
        /// Overrides the base hook without calling base.AfterCharacterUpdate, so the base
        /// implementation does not run when this is dispatched.
        /// </summary>
        public override void AfterCharacterUpdate(float deltaTime) {}
        
        public void TickStage51(float deltaTime) {}
        
        public void TickStage52(float deltaTime) {}
        
        public void TickStage53(float deltaTime) {}
        
        public void TickStage54(float deltaTime) {}
        
        public void VelocityStage55(ref Vector3 currentVelocity, float deltaTime) {}
        
        /// <summary>
        /// Leaves currentRotation unchanged whatever deltaTime is.
        /// </summary>
        public void RotationStage56(ref Quaternion currentRotation, float deltaTime) {}
        
        public void StabilityStage57(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}
        
        public void TickStage58(float deltaTime) {}


        /// <summary>
        /// Overrides the base hook without calling base.BeforeCharacterUpdate; it runs no code for
        /// any deltaTime, so nothing is prepared here for later hooks.
        /// </summary>
        public override void BeforeCharacterUpdate(float deltaTime) {}
        /// <summary>
        /// Overrides the base hook with an empty body; hitStabilityReport is neither read nor
        /// written, so it leaves exactly as it arrived.
        /// </summary>
        public override void OnMovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        public void VelocityStage61(ref Vector3 currentVelocity, float deltaTime) {}
        public void RotationStage62(ref Quaternion currentRotation, float deltaTime) {}
        public void HitStage63(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        public void VelocityStage64(ref Vector3 currentVelocity, float deltaTime) { }
        public void TickStage65(float deltaTime) { }
        public void HitStage66(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        public void StabilityStage67(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport){}
        public void TickStage68(float deltaTime) {}
        public void HitStage69(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        public void HitStage70(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        /// <summary>
        /// Returns true for every collider, matching ColliderTest02.
        /// </summary>
        public bool ColliderTest71(Collider coll) { return true; }
        public void TickStage72(float deltaTime) { }
        public void TickStage73(float deltaTime) { }
        public void HitStage74(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void StabilityStage75(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void VelocityStage76(ref Vector3 currentVelocity, float deltaTime) { }
        public void TickStage77(float deltaTime) { }
        public void StabilityStage78(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void VelocityStage79(ref Vector3 currentVelocity, float deltaTime) { }
        public void TickStage80(float deltaTime) { }
        public void HitStage81(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void StabilityStage82(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void TickStage83(float deltaTime) {}
        public void TickStage84(float deltaTime) {}
        public void HitStage85(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void HitStage86(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void VelocityStage87(ref Vector3 currentVelocity, float deltaTime) { }
        public void StabilityStage88(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void HitStage89(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void HitStage90(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        /// <summary>
        /// Returns false for every collider, matching ColliderTest05.
        /// </summary>
        public bool ColliderTest91(Collider coll)
        {
            return false;
        }
        public void RotationStage92(ref Quaternion currentRotation, float deltaTime){ }
        public void TickStage93(float deltaTime) { }
        public void HitStage94(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void HitStage95(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void HitStage96(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void HitStage97(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport ) { }
        /// <summary>
        /// Returns true for every collider, null included.
        /// </summary>
        public bool ColliderTest98(Collider coll)
        {
            return true;
        }
        public void TickStage99(float deltaTime) { }
        public void TickStage100(float deltaTime) { }
        public void StabilityStage101(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        /// <summary>
        /// Returns true regardless of coll.
        /// </summary>
        public bool ColliderTest102(Collider coll) { return true; }
        public void VelocityStage103(ref Vector3 currentVelocity, float deltaTime) { }
        public void VelocityStage104(ref Vector3 currentVelocity, float deltaTime) { }
        /// <summary>
        /// Overrides the base check and returns true for every collider, null included, without
        /// calling base.IsColliderValidForCollisions; no collider is excluded by this method.
        /// </summary>
        public override bool IsColliderValidForCollisions(Collider coll){ return true; }
        public void VelocityStage106(ref Vector3 currentVelocity, float deltaTime) { }
        public void StabilityStage107(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void RotationStage108(ref Quaternion currentRotation, float deltaTime){ }
        /// <summary>
        /// Returns true regardless of coll, like ColliderTest102.
        /// </summary>
        public bool ColliderTest109(Collider coll){ return true; }
        public void HitStage110(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void TickStage111(float deltaTime) { }
        public void HitStage112(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        /// <summary>
        /// Overrides the base velocity hook and never assigns currentVelocity, so the value the
        /// caller holds before the call is the value it holds after; any velocity change has to be
        /// written into this ref parameter.
        /// </summary>
        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime){ }
        /// <summary>
        /// Overrides the base hook without calling base.ProcessHitStabilityReport; the pose
        /// arguments and the hit data are not read and the report is not modified.
        /// </summary>
        public override void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport){ }
        public void HitStage115(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public void VelocityStage116(ref Vector3 currentVelocity, float deltaTime) { }
        public void TickStage117(float deltaTime) { }
        public void HitStage118(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        /// <summary>
        /// Overrides the base rotation hook and never assigns currentRotation, so the caller keeps
        /// the quaternion it passed in; any rotation change has to be written into this ref
        /// parameter.
        /// </summary>
        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime){ }
        public void TickStage120(float deltaTime) {}
        public void StabilityStage121(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void StabilityStage122(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        /// <summary>
        /// Overrides the base hook with an empty body, leaving hitStabilityReport untouched for
        /// every collider, normal and point.
        /// </summary>
        public override void OnGroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        /// <summary>
        /// Returns false for every collider, matching ColliderTest91.
        /// </summary>
        public bool ColliderTest124(Collider coll) { return false; }
        public void TickStage125(float deltaTime) { }
        /// <summary>
        /// Leaves currentRotation exactly as passed.
        /// </summary>
        public void RotationStage126(ref Quaternion currentRotation, float deltaTime) { }
        public void VelocityStage127(ref Vector3 currentVelocity, float deltaTime) { }
        public void StabilityStage128(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void StabilityStage129(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void StabilityStage130(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void RotationStage131(ref Quaternion currentRotation, float deltaTime) { }
        public void RotationStage132(ref Quaternion currentRotation, float deltaTime) { }
        public void RotationStage133(ref Quaternion currentRotation, float deltaTime) { }
        /// <summary>
        /// Leaves currentVelocity exactly as passed.
        /// </summary>
        public void VelocityStage134(ref Vector3 currentVelocity, float deltaTime) { }
        public void RotationStage135(ref Quaternion currentRotation, float deltaTime) { }
        /// <summary>
        /// Returns true for any collider, matching IsColliderValidForCollisions.
        /// </summary>
        public bool ColliderTest136(Collider coll)
        {
            return true;
        }
        /// <summary>
        /// Ignores every argument and leaves hitStabilityReport unchanged.
        /// </summary>
        public void StabilityStage137(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public void TickStage138(float deltaTime) { }
        public void TickStage139(float deltaTime) {}
        public void TickStage140(float deltaTime) {}
        /// <summary>
        /// Ignores deltaTime like every other TickStage method, so the class ends with no work done
        /// on any path.
        /// </summary>
        public void TickStage141(float deltaTime) {}
    }
}
