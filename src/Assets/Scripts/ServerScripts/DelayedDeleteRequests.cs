/*
 * Each physics step, takes at most one queued hit-based delete and one queued multiblock delete
 * from the BuildController, oldest first, and runs them only while the controller reports no
 * deletion in progress.
 */
using UnityEngine;

public class DelayedDeleteRequests : MonoBehaviour
{
    public BuildController BuildController;

    void FixedUpdate()
    {
        if (BuildController.DeleteByHitInfoRequests.Count > 0 && !BuildController.IsDeleting)
        {
            // Taking index 0 keeps requests in arrival order.
            BuildController.DeleteByHitInfoRequest request = BuildController.DeleteByHitInfoRequests[0];
            BuildController.DeleteByHitInfoRequests.RemoveAt(0);
            BuildController.DeleteByHitInfo(request.Hit, request.RayDirection, request.ImpulseForce);
        }
        // IsDeleting is read again here instead of being cached from the first check.
        if (BuildController.DeleteMultiblockRequests.Count > 0 && !BuildController.IsDeleting)
        {
            BuildController.DeleteMultiblockRequest request = BuildController.DeleteMultiblockRequests[0];
            BuildController.DeleteMultiblockRequests.RemoveAt(0);
            BuildController.DeleteMultiblock(request.Multiblock);
        }
    }
}
