/*
 * Turns pointer input on the child panel "dragPanel" into camera movement. Awake registers down,
 * drag, up and pinch handlers through EventListener, and OnDestroy removes them. Each pointer is
 * tracked by its id from down to up. When exactly one held finger drags, its previous and current
 * screen positions are projected onto the CameraDragLayer, and the ground-plane difference is sent
 * to CameraController. A press released with no drag or pinch in between calls onTap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class UIEventController : MonoBehaviour
{
    public static UIEventController inst;
    private Transform uiPress;

    void Awake()
    {
        // The static instance is overwritten by whichever instance wakes last.
        inst = this;
        uiPress = transform.Find("dragPanel");
        EventListener.AddDrag(uiPress, onDrag);
        EventListener.AddDown(uiPress, onDown);
        EventListener.AddUp(uiPress, onUp);
        EventListener.AddPinch(uiPress, onPinch);
    }

    void OnDestroy()
    {
        EventListener.RemoveDrag(uiPress.gameObject);
        EventListener.RemoveDown(uiPress.gameObject);
        EventListener.RemoveUp(uiPress.gameObject);
        EventListener.RemovePinch(uiPress.gameObject);
        if (inst == this)
        { //只有当前这个单子，才可以使字节变为null
            inst = null;
        }
    }

    void Start()
    {
    }
    //--------------------------------------------

    bool isMouseTouchCD = false; //鼠标点击CD

    //按下
    public void onDown(PointerEventData data)
    {
        if (!CanTouch())
            return;

        var ev = new TouchRecord();
        ev.Position = data.position;
        ev.IsHeld = true; //按在UI上
        ev.TouchIndex = data.pointerId;
        eventTouch[data.pointerId] = ev;

        // The record stays in eventTouch with IsHeld false, so drags still update its position but
        // checkFingerDown does not count it.
        if (PointerTouchFilter.SingleTouchFirstHitNotTarget(uiPress.gameObject, ev.TouchIndex))
        {
            ev.IsHeld = false;
            return;
        }

        // With two or more touches, the tap flag is never set, so releasing does not count as a
        // tap.
        if (Input.touchCount >= 2)
        {
            return;
        }
        isMouseTouchCD = true;
    }

    //移动
    public void onDrag(PointerEventData data)
    {
        if (!CanTouch())
        {
            return;
        }

        var ev = GetTouch(data);
        if (ev == null)
        {
            return;
        }
        // Any drag on a tracked pointer cancels the pending tap.
        isMouseTouchCD = false;
        // The old position must be saved before it is overwritten, because it is cast as rayA
        // below.
        var lastMousePos = ev.Position;
        ev.Position = data.position;

        if (Input.touchCount > 2)
            return;

        // Camera dragging runs only when exactly one tracked record is held.
        if (checkFingerDown() != 1) // 双指被拖动情况不进镜头操作
            return;

        if (data.delta.sqrMagnitude == 0f)
            return;

        var currentMousePos = data.position;
        var rayB = Camera.main.ScreenPointToRay(currentMousePos);
        RaycastHit hit;
        // Shifting 1 by the layer index builds a mask that hits only CameraDragLayer.
        bool isHit = Physics.Raycast(rayB, out hit, GraphicsDefaults.DragRayLength, (1 << LayerMask.NameToLayer("CameraDragLayer")));

        Vector3 mousePosition2D;
        if (isHit)
        {
            mousePosition2D = hit.point;
        }
        else
        {
            return;
        }

        var rayA = Camera.main.ScreenPointToRay(lastMousePos);
        isHit = Physics.Raycast(rayA, out hit, GraphicsDefaults.DragRayLength, (1 << LayerMask.NameToLayer("CameraDragLayer")));

        Vector3 lastMousePos2D;
        if (isHit)
        {
            lastMousePos2D = hit.point;
        }
        else
        {
            return;
        }

        // Both hit points lie on the same surface, so their difference is the ground motion. For
        // example, last (0,0,0) and current (2,0,3) give a move of (2,3).
        var mousePos2 = mousePosition2D - lastMousePos2D;
        var v3 = new Vector2(mousePos2.x, mousePos2.z);
        CameraController.inst.dragMove(v3, 0.1f);
    }

    // 拖拽相关数据
    private Dictionary<int, TouchRecord> eventTouch = new Dictionary<int, TouchRecord>();
    public int checkFingerDown()
    {   //检查手指有几个落下,是否触控UI等等。。。
        int i = 0;
        if (eventTouch.Count <= 0)
        {
            return 0;
        }
        foreach (TouchRecord e in eventTouch.Values)
        {
            if (e.IsHeld)
            {
                i += 1;
            }
        }
        return i;
    }

    TouchRecord GetTouch(PointerEventData data)
    {
        // Walks the keys to find the pointer id and returns null for pointers that had no down
        // event.
        foreach (var item in eventTouch.Keys)
        {
            if (item == data.pointerId)
            {
                return eventTouch[item];
            }
        }

        return null;
    }

    public void onUp(PointerEventData data)
    {
        if (!CanTouch())
            return;

        if (isMouseTouchCD)
        {
            isMouseTouchCD = false;
            onTap(data);
        }

        // The record is removed after the tap check, so onTap still runs while the record exists.
        eventTouch.Remove(data.pointerId);
    }
    public void onTap(PointerEventData data)
    {
    }

    public void onPinch(PointerEventData data, float deltaPinch)
    {
        // A pinch cancels any pending tap, and the zoom is applied even when the pointer has no
        // record.
        isMouseTouchCD = false;
        CameraController.inst.pinchMove(deltaPinch);
        var ev = GetTouch(data);
        if (ev == null)
        {
            return;
        }
        ev.Position = data.position;
    }

    private bool CanTouch()
    {
        return true;
    }
}
