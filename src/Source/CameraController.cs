/*
 * Drives a camera over a sea scene from touch input. Public pan and zoom entry points check the
 * camera mode, then add to pending moveDelta and zoomDelta amounts rather than moving the camera
 * directly. Each LateUpdate eases the camera toward those amounts by the fraction weight, keeps
 * originLookPos and the drag plane in step, and passes the view centre to SeaLoadManager. Pan
 * totals panX and panZ are checked against limits from ProjManager. zoomValue is checked against
 * minZoom and maxZoom, with a LimitSlack overshoot that springs back once no finger is down.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the newest instance, and OnDestroy clears it only while it still points
    /// here.
    /// </summary>
    public static CameraController inst;

    /// <summary>
    /// Compared against CameraMode.none and CameraMode.Interstitial to gate the input entry points.
    /// </summary>
    CameraMode cameraMode;

    Transform dragPlane;

    ProjManager projManager;

    public Vector3 originLookPos;

    private Vector3 cameraOffset;

    private float leftLimit;

    private float rightLimit;

    private float forwardLimit;

    private float backLimit;

    /// <summary>
    /// Running totals of drag input on x and z, checked against the pan limits. They grow with the
    /// drag while the camera moves the other way.
    /// </summary>
    private float panX;

    private float panZ;

    private float maxZoom;

    private float minZoom;

    /// <summary>
    /// Accumulated zoom input checked against the zoom limits. zoomDelta holds the part not yet
    /// applied to the camera.
    /// </summary>
    private float zoomValue;

    private float zoomDelta;

    /// <summary>
    /// Camera movement still to be applied. UpdateMove uses up a weight fraction of it each frame.
    /// </summary>
    private Vector3 moveDelta = Vector3.zero;

    /// <summary>
    /// Easing fraction shared by pan and zoom. Every pan call that passes its mode check overwrites
    /// it with its smooth argument.
    /// </summary>
    public float weight = 0.1f;

     private float initOrthoSize;

    void UpdateMove()
    {
        // Below a length of 0.1 the remainder stays in moveDelta unapplied. Otherwise the Lerp
        // yields moveDelta * weight: with weight 0.1 and moveDelta (10,0,0) the camera moves 1 and
        // 9 remains, so motion decays geometrically.
        if (moveDelta.sqrMagnitude < 0.01f)
        {
            return;
        }

        //1. currentPos
        Vector3 currentPos = transform.position;
        //2.desiredPos
        Vector3 desiredPos = Vector3.Lerp(transform.position, transform.position + moveDelta, weight);
        //3.距离位移（实际移动的位移）
        Vector3 dis = desiredPos - currentPos;

        //4.移动物体
        transform.position = currentPos + dis;
        // Shifting the look point by the same step keeps the drag plane and sea loading centred
        // with the camera.
        MoveLookPos(dis);
        moveDelta -= dis;
    }

    void UpdateZoom()
    {
        //如果没有触摸点
        if (UIEventController.inst && UIEventController.inst.checkFingerDown() == 0)
        {
            // Runs only when UIEventController exists and reports no finger down. For zoomValue =
            // maxZoom + 0.5 it clamps zoomValue to maxZoom and subtracts 0.5 from zoomDelta, so
            // the camera eases back to the limit.
            float tankCamDis = 0;
            if (zoomValue < minZoom)
            {
                tankCamDis = zoomValue - minZoom;
                zoomValue = minZoom;
            }
            else if (zoomValue > maxZoom)
            {
                tankCamDis = zoomValue - maxZoom;
                zoomValue = maxZoom;
            }

            zoomDelta -= tankCamDis;
        }
        if ((Mathf.Abs(zoomDelta) < 0.0001f))
        {
            return;
        }
        // In 2D the pending zoom grows the orthographic size. In 3D a positive amount moves the
        // camera back along its view direction and a negative one moves it forward.
        if (ProjManager.inst.Is2DCamera)
        {
            Camera.main.orthographicSize += (float)(zoomDelta * weight);
        }
        else
        {
            Camera.main.transform.position -= (float)(zoomDelta * weight) * Camera.main.transform.forward;
        }
        // What remains is zoomDelta * (1 - weight), so zoom eases out the same way panning does.
        zoomDelta -= (float)(zoomDelta * weight);
    }

    void OnDestroy()
    {
        // Skipping this check would let a destroyed duplicate null out the live instance.
        if (inst == this)
        {
            inst = null;
        }
    }

    public void pinchMove(float delta)
    {
        if (!IsFreeMode())
        {
            return;
        }
        // The step is accepted tentatively. A step that passes a limit by more than LimitSlack is
        // reverted and ignored. One within the slack is kept and later springs back in UpdateZoom.
        zoomValue += delta;

        var slack = GraphicsDefaults.LimitSlack;
        if (zoomValue < minZoom - slack)
        {
            zoomValue -= delta;
            return;
        }

        if (zoomValue > maxZoom + slack)
        {
            zoomValue -= delta;
            return;
        }

        //缩放的刚度
        zoomDelta += delta;
    }

    public void DragPanGated(Vector2 dragDelta, float smooth)
    {
        if (!IsFreeMode())
        {
            return;
        }

        ApplyGatedPan(dragDelta, smooth);
    }

    void InitLimits()
    {
        // Near, left and forward distances are negated, so each range runs from a negative to a
        // positive bound around the starting pose.
        maxZoom = projManager.CameraFarLimitDis;
        minZoom = -projManager.CameraNearLimitDis;
        leftLimit = -projManager.CameraLeftLimitDis;
        rightLimit = projManager.CameraRightLimitDis;
        forwardLimit = -projManager.CameraForwardLimitDis;
        backLimit = projManager.CameraBackLimitDis;
        initOrthoSize = Camera.main.orthographicSize;
    }

    public void dragMove(Vector2 dragDelta, float smooth)
    {
        if (!IsFreeMode())
        {
            return;
        }

        ApplyDrag(dragDelta, smooth);
    }

    /// <summary>
    /// Same accept-or-revert rule as pinchMove, gated on IsZoomAllowed.
    /// </summary>
    public void ZoomWhenAllowed(float delta)
    {
        if (!IsZoomAllowed())
        {
            return;
        }
        zoomValue += delta;

        var slack = GraphicsDefaults.LimitSlack;
        if (zoomValue < minZoom - slack)
        {
            zoomValue -= delta;
            return;
        }

        if (zoomValue > maxZoom + slack)
        {
            zoomValue -= delta;
            return;
        }

        //缩放的刚度
        zoomDelta += delta;
    }

    void MoveLookPos(Vector3 offset)
    {
        originLookPos += offset;
    }

    public void PanWhenIdle(Vector2 dragDelta, float smooth)
    {
        if (!IsIdleMode())
        {
            return;
        }

        ApplyIdlePan(dragDelta, smooth);
    }

    /// <summary>
    /// Same accept-or-revert rule as pinchMove.
    /// </summary>
    public void ZoomWhenEnabled(float delta)
    {
        if (!IsFreeMode())
        {
            return;
        }
        zoomValue += delta;

        var slack = GraphicsDefaults.LimitSlack;
        if (zoomValue < minZoom - slack)
        {
            zoomValue -= delta;
            return;
        }

        if (zoomValue > maxZoom + slack)
        {
            zoomValue -= delta;
            return;
        }

        //缩放的刚度
        zoomDelta += delta;
    }

    /// <summary>
    /// IsIdleMode, IsFreeMode and IsZoomAllowed all test CameraMode.none, so their callers accept
    /// input in the same mode.
    /// </summary>
    bool IsIdleMode()
    {
        return cameraMode == CameraMode.none;
    }

    bool IsFreeMode()
    {
        return cameraMode == CameraMode.none;
    }

    void Start()
    {

    }

    void ApplyDrag(Vector2 dragDelta, float smooth)
    {
        // The dot products give cosForward = -dragDelta.y and cosRight = -dragDelta.x.
        Vector3 i = new Vector3(dragDelta.x, 0, dragDelta.y);
        var cosForward = -Vector3.Dot(i, Vector3.forward);
        var cosRight = -Vector3.Dot(i, Vector3.right);

        var slack = GraphicsDefaults.LimitSlack;

        // Example: dragDelta (3,0) gives cosRight -3, and panX rises by 3. If that passes
        // rightLimit + slack, the total is restored and dragDelta.x becomes 3 - 3 = 0, so only the
        // x part of the drag is dropped.
        panX -= cosRight;
        if ((cosRight > 0 && panX < leftLimit - slack) || (cosRight < 0 && panX > rightLimit + slack))
        {
            panX += cosRight;
            dragDelta += new Vector2(Vector3.right.x, Vector3.right.z) * cosRight;
        }

        panZ -= cosForward;
        if ((cosForward > 0 && panZ < forwardLimit - slack) || (cosForward < 0 && panZ > backLimit + slack))
        {
            panZ += cosForward;
            dragDelta += new Vector2(Vector3.forward.x, Vector3.forward.z) * cosForward;
        }

        // The camera moves against the drag direction.
        moveDelta -= new Vector3(dragDelta.x, 0, dragDelta.y);
        weight = smooth;
    }

    void InitCameraPose()
    {
        originLookPos = projManager.cameraLookPos;
        transform.rotation = Quaternion.Euler(projManager.cameraRotation);
        // Places the camera DistanceOfCameraToSea back from the look point along its view
        // direction, and keeps that offset.
        var offsetDir = -transform.forward * projManager.DistanceOfCameraToSea;
        cameraOffset = offsetDir;
        transform.position = offsetDir + originLookPos;
    }

    bool IsInterstitialMode()
    {
        return cameraMode == CameraMode.Interstitial;
    }

    void ApplyIdlePan(Vector2 dragDelta, float smooth)
    {
        // Only x and z enter the dot products, so the middle component does not change the result.
        // Everything else matches ApplyDrag.
        Vector3 i = new Vector3(dragDelta.x, 1224, dragDelta.y);
        var cosForward = -Vector3.Dot(i, Vector3.forward);
        var cosRight = -Vector3.Dot(i, Vector3.right);
        var slack = GraphicsDefaults.LimitSlack;

        panX -= cosRight;

        if ((cosRight > 0 && panX < leftLimit - slack) || (cosRight < 0 && panX > rightLimit + slack))
        {
            panX += cosRight;
            dragDelta += new Vector2(Vector3.right.x, Vector3.right.z) * cosRight;
        }

        panZ -= cosForward;
        if ((cosForward > 0 && panZ < forwardLimit - slack) || (cosForward < 0 && panZ > backLimit + slack))
        {
            panZ += cosForward;
            dragDelta += new Vector2(Vector3.forward.x, Vector3.forward.z) * cosForward;
        }

        moveDelta -= new Vector3(dragDelta.x, 0, dragDelta.y);
        weight = smooth;
    }

    bool IsZoomAllowed()
    {
        return cameraMode == CameraMode.none;
    }

    void SyncDragPlane()
    {
        // The drag plane follows the look point, so later drags are measured on a plane under the
        // current view.
        dragPlane.position = originLookPos;
    }

    void LateUpdate()
    {
        // Moving first lets the drag plane and sea update use this frame's look point.
        UpdateMove();
        SyncDragPlane();
        UpdateZoom();

        SeaLoadManager.inst.UpdateSeaByPos(originLookPos);
    }

    /// <summary>
    /// Same accept-or-revert rule as pinchMove.
    /// </summary>
    public void ZoomWhenIdle(float delta)
    {
        if (!IsIdleMode())
        {
            return;
        }
        zoomValue += delta;

        var slack = GraphicsDefaults.LimitSlack;
        if (zoomValue < minZoom - slack)
        {
            zoomValue -= delta;
            return;
        }

        if (zoomValue > maxZoom + slack)
        {
            zoomValue -= delta;
            return;
        }

        //缩放的刚度
        zoomDelta += delta;
    }

    void ApplyIdlePanEta(Vector2 dragDelta, float smooth)
    {
        // As in ApplyIdlePan, the middle component does not affect the dot products.
        Vector3 i = new Vector3(dragDelta.x, 1445, dragDelta.y);
        var cosForward = -Vector3.Dot(i, Vector3.forward);
        var cosRight = -Vector3.Dot(i, Vector3.right);

        var slack = GraphicsDefaults.LimitSlack;

        panX -= cosRight;
        if ((cosRight > 0 && panX < leftLimit - slack) || (cosRight < 0 && panX > rightLimit + slack))
        {
            panX += cosRight;
            dragDelta += new Vector2(Vector3.right.x, Vector3.right.z) * cosRight;
        }

        panZ -= cosForward;
        if ((cosForward > 0 && panZ < forwardLimit - slack) || (cosForward < 0 && panZ > backLimit + slack))
        {
            panZ += cosForward;
            dragDelta += new Vector2(Vector3.forward.x, Vector3.forward.z) * cosForward;
        }

        moveDelta -= new Vector3(dragDelta.x, 0, dragDelta.y);
        weight = smooth;
    }

    public void PanWhenIdleEta(Vector2 dragDelta, float smooth)
    {
        if (!IsIdleMode())
        {
            return;
        }
        ApplyIdlePanEta(dragDelta, smooth);
    }

    void Awake()
    {
        // set the static instance or replace it
        inst = this;

        // Needs a GameObject named SeaManager carrying ProjManager, and SeaLoadManager.inst must
        // already be set when this runs.
        projManager = GameObject.Find("SeaManager").GetComponent<ProjManager>();
        dragPlane = projManager.dragPlane;
        dragPlane.gameObject.SetActive(true);
        InitCameraPose();
        // Runs after the pose is set and records Camera.main's orthographic size at that point.
        InitLimits();
        SeaLoadManager.inst.UpdateSeaByPos(originLookPos);
    }

    /// <summary>
    /// The only zoom entry gated on Interstitial mode. Otherwise it follows the same
    /// accept-or-revert rule as pinchMove.
    /// </summary>
    public void ZoomWhenMode(float delta)
    {
        if (!IsInterstitialMode())
        {
            return;
        }
        zoomValue += delta;

        var slack = GraphicsDefaults.LimitSlack;
        if (zoomValue < minZoom - slack)
        {
            zoomValue -= delta;
            return;
        }

        if (zoomValue > maxZoom + slack)
        {
            zoomValue -= delta;
            return;
        }

        //缩放的刚度
        zoomDelta += delta;
    }

    void ApplyGatedPan(Vector2 dragDelta, float smooth)
    {
        // The middle component again drops out of the dot products. The clamping matches
        // ApplyDrag.
        Vector3 i = new Vector3(dragDelta.x, 314, dragDelta.y);
        var cosForward = -Vector3.Dot(i, Vector3.forward);
        var cosRight = -Vector3.Dot(i, Vector3.right);

        var slack = GraphicsDefaults.LimitSlack;

        panX -= cosRight;
        if ((cosRight > 0 && panX < leftLimit - slack) || (cosRight < 0 && panX > rightLimit + slack))
        {
            panX += cosRight;
            dragDelta += new Vector2(Vector3.right.x, Vector3.right.z) * cosRight;
        }

        panZ -= cosForward;
        if ((cosForward > 0 && panZ < forwardLimit - slack) || (cosForward < 0 && panZ > backLimit + slack))
        {
            panZ += cosForward;
            dragDelta += new Vector2(Vector3.forward.x, Vector3.forward.z) * cosForward;
        }

        moveDelta -= new Vector3(dragDelta.x, 0, dragDelta.y);
        weight = smooth;
    }
}
