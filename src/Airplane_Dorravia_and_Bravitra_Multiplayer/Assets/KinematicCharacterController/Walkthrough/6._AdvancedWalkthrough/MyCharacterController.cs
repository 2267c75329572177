using UnityEngine;
using KinematicCharacterController;

namespace KinematicCharacterController.Walkthrough.PlayerCameraCharacterSetup
{
    public class MyCharacterController : BaseCharacterController
    {
        public override void TickStage01(float deltaTime) {}
        
        public override bool ColliderTest02(Collider coll)
        {
            return true;
        }
        
        public override void TickStage03(float deltaTime) {}
        
        public override void TickStage04(float deltaTime) {}
        
        public override bool ColliderTest05(Collider coll)
        {
            return false;
        }
        
        public override void TickStage06(float deltaTime) {}

        public override void RotationStage07(ref Quaternion currentRotation, float deltaTime) {}

        public override void TickStage08(float deltaTime) {}

        public override void TickStage09(float deltaTime) {}

        public override void PostGroundingUpdate(float deltaTime) {}
        
        public override void TickStage11(float deltaTime) {}
        
        public override void VelocityStage12(ref Vector3 currentVelocity, float deltaTime) {}
        
        public override void HitStage13(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public override void StabilityStage14(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}
        
        public override void HitStage15(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public override void TickStage16(float deltaTime) {}
        
        public override void HitStage17(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}

        public override void VelocityStage18(ref Vector3 currentVelocity, float deltaTime) {}

        public override void TickStage19(float deltaTime) {}
        
        public override bool ColliderTest20(Collider coll)
        {
            return false;
        }

        public override void HitStage21(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public override void TickStage22(float deltaTime) {}
        
        public override void HitStage23(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public override void HitStage24(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public override void TickStage25(float deltaTime) {}
        
        public override void TickStage26(float deltaTime) {}
        
        public override void StabilityStage27(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}
        
        public override void TickStage28(float deltaTime) {}

        public override void VelocityStage29(ref Vector3 currentVelocity, float deltaTime) {}
        
        public override void HitStage30(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public override void HitStage31(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public override void VelocityStage32(ref Vector3 currentVelocity, float deltaTime){}
        
        public override void TickStage33(float deltaTime) {}

        public override void HitStage34(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}

        public override void TickStage35(float deltaTime) {}
        
        public override bool ColliderTest36(Collider coll)
        {
            return false;
        }

        public override void TickStage37(float deltaTime) {}

        public override void TickStage38(float deltaTime) {}

        public override void HitStage39(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        
        public override void StabilityStage40(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}
        
        public override void VelocityStage41(ref Vector3 currentVelocity, float deltaTime) {}

        public override void TickStage42(float deltaTime) {}
        
        public override void StabilityStage43(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}

        public override void VelocityStage44(ref Vector3 currentVelocity, float deltaTime) {}

        public override void TickStage45(float deltaTime) {}

        public override void TickStage46(float deltaTime) {}
        
        public override void TickStage47(float deltaTime) {}
        
        public override void HitStage48(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}

        public override void RotationStage49(ref Quaternion currentRotation, float deltaTime) {}

        public override void AfterCharacterUpdate(float deltaTime) {}
        
        public override void TickStage51(float deltaTime) {}
        
        public override void TickStage52(float deltaTime) {}
        
        public override void TickStage53(float deltaTime) {}
        
        public override void TickStage54(float deltaTime) {}
        
        public override void VelocityStage55(ref Vector3 currentVelocity, float deltaTime) {}
        
        public override void RotationStage56(ref Quaternion currentRotation, float deltaTime) {}
        
        public override void StabilityStage57(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}
        
        public override void TickStage58(float deltaTime) {}


        public override void BeforeCharacterUpdate(float deltaTime) {}
        public override void OnMovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        public override void VelocityStage61(ref Vector3 currentVelocity, float deltaTime) {}
        public override void RotationStage62(ref Quaternion currentRotation, float deltaTime) {}
        public override void HitStage63(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) {}
        public override void VelocityStage64(ref Vector3 currentVelocity, float deltaTime) { }
        public override void TickStage65(float deltaTime) { }
        public override void HitStage66(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        public override void StabilityStage67(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport){}
        public override void TickStage68(float deltaTime) {}
        public override void HitStage69(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        public override void HitStage70(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        public override bool ColliderTest71(Collider coll) { return true; }
        public override void TickStage72(float deltaTime) { }
        public override void TickStage73(float deltaTime) { }
        public override void HitStage74(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void StabilityStage75(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void VelocityStage76(ref Vector3 currentVelocity, float deltaTime) { }
        public override void TickStage77(float deltaTime) { }
        public override void StabilityStage78(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void VelocityStage79(ref Vector3 currentVelocity, float deltaTime) { }
        public override void TickStage80(float deltaTime) { }
        public override void HitStage81(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void StabilityStage82(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void TickStage83(float deltaTime) {}
        public override void TickStage84(float deltaTime) {}
        public override void HitStage85(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void HitStage86(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void VelocityStage87(ref Vector3 currentVelocity, float deltaTime) { }
        public override void StabilityStage88(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void HitStage89(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void HitStage90(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override bool ColliderTest91(Collider coll)
        {
            return false;
        }
        public override void RotationStage92(ref Quaternion currentRotation, float deltaTime){ }
        public override void TickStage93(float deltaTime) { }
        public override void HitStage94(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void HitStage95(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void HitStage96(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void HitStage97(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport ) { }
        public override bool ColliderTest98(Collider coll)
        {
            return true;
        }
        public override void TickStage99(float deltaTime) { }
        public override void TickStage100(float deltaTime) { }
        public override void StabilityStage101(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override bool ColliderTest102(Collider coll) { return true; }
        public override void VelocityStage103(ref Vector3 currentVelocity, float deltaTime) { }
        public override void VelocityStage104(ref Vector3 currentVelocity, float deltaTime) { }
        public override bool IsColliderValidForCollisions(Collider coll){ return true; }
        public override void VelocityStage106(ref Vector3 currentVelocity, float deltaTime) { }
        public override void StabilityStage107(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void RotationStage108(ref Quaternion currentRotation, float deltaTime){ }
        public override bool ColliderTest109(Collider coll){ return true; }
        public override void HitStage110(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void TickStage111(float deltaTime) { }
        public override void HitStage112(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime){ }
        public override void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport){ }
        public override void HitStage115(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void VelocityStage116(ref Vector3 currentVelocity, float deltaTime) { }
        public override void TickStage117(float deltaTime) { }
        public override void HitStage118(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime){ }
        public override void TickStage120(float deltaTime) {}
        public override void StabilityStage121(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void StabilityStage122(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void OnGroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport){}
        public override bool ColliderTest124(Collider coll) { return false; }
        public override void TickStage125(float deltaTime) { }
        public override void RotationStage126(ref Quaternion currentRotation, float deltaTime) { }
        public override void VelocityStage127(ref Vector3 currentVelocity, float deltaTime) { }
        public override void StabilityStage128(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void StabilityStage129(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void StabilityStage130(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void RotationStage131(ref Quaternion currentRotation, float deltaTime) { }
        public override void RotationStage132(ref Quaternion currentRotation, float deltaTime) { }
        public override void RotationStage133(ref Quaternion currentRotation, float deltaTime) { }
        public override void VelocityStage134(ref Vector3 currentVelocity, float deltaTime) { }
        public override void RotationStage135(ref Quaternion currentRotation, float deltaTime) { }
        public override bool ColliderTest136(Collider coll)
        {
            return true;
        }
        public override void StabilityStage137(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) { }
        public override void TickStage138(float deltaTime) { }
        public override void TickStage139(float deltaTime) {}
        public override void TickStage140(float deltaTime) {}
        public override void TickStage141(float deltaTime) {}
    }
}
