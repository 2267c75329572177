/*
 * Represents one cube of a robot as a Unity component. It keeps up to six bearing objects and
 * their ConfigurableJoints, one slot per face, and a direction multiplier for each face. Several
 * methods map a world point to a face the same way: they convert it to the block's local space and
 * take the axis with the largest absolute coordinate, and the sign of that coordinate picks one of
 * the two opposite faces. SetBearing fills a face slot and tells the bearing its owner and side.
 * After that, SetSpeed and SetBearingRotation drive that face's joint along the face's unit axis
 * scaled by its multiplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Block : MonoBehaviour
{
    /// <summary>
    /// Root корень робота
    /// </summary>
    public Root Root;
    /// <summary>
    /// PointInRoot координата блока
    /// </summary>
    public Point PointInRoot;
    /// <summary>
    /// ForwardBearing ссылка на подшипник направленный вперед
    /// </summary>
    public GameObject ForwardBearing;
    /// <summary>
    /// BackBearing ссылка на подшипник направленый назад
    /// </summary>
    public GameObject BackBearing;
    /// <summary>
    /// UpBearing ссылка на подшипник направленый наверх
    /// </summary>
    public GameObject UpBearing;
    /// <summary>
    /// DownBearing ссылка на подшипник направленый вниз
    /// </summary>
    public GameObject DownBearing;
    /// <summary>
    /// LeftBearing ссылка на подшипник направленый влево
    /// </summary>
    public GameObject LeftBearing;
    /// <summary>
    /// RightBearing ссылка на подшипник направленый вправо
    /// </summary>
    public GameObject RightBearing;
    /// <summary>
    /// ForwardBearingJoint Джоинт с подшипком направленым вперед
    /// </summary>
    public ConfigurableJoint ForwardBearingJoint;
    /// <summary>
    /// BackBearingJoint Джоинт с подшипком направленым назад
    /// </summary>
    public ConfigurableJoint BackBearingJoint;
    /// <summary>
    /// UpBearingJoint Джоинт с подшипком направленым вверх
    /// </summary>
    public ConfigurableJoint UpBearingJoint;
    /// <summary>
    /// DownBearingJoint Джоинт с подшипком направленым вниз
    /// </summary>
    public ConfigurableJoint DownBearingJoint;
    /// <summary>
    /// LeftBearingJoint Джоинт с подшипком направленым влево
    /// </summary>
    public ConfigurableJoint LeftBearingJoint;
    /// <summary>
    /// RightBearingJoint Джоинт с подшипком направленым вправо
    /// </summary>
    public ConfigurableJoint RightBearingJoint;
    /// <summary>
    /// ConnectsForward блок подключен вперед
    /// </summary>
    public bool ConnectsForward = true;
    /// <summary>
    /// ConnectsBack блок подключен назад
    /// </summary>
    public bool ConnectsBack = true;
    /// <summary>
    /// ConnectsUp блок подключен вверх
    /// </summary>
    public bool ConnectsUp = true;
    /// <summary>
    /// ConnectsDown блок подключен вниз
    /// </summary>
    public bool ConnectsDown = true;
    /// <summary>
    /// ConnectsLeft блок подключен влево
    /// </summary>
    public bool ConnectsLeft = true;
    /// <summary>
    /// ConnectsRight блок подключен вправо
    /// </summary>
    public bool ConnectsRight = true;
    /// <summary>
    /// IsGrounded блок заземлен
    /// </summary>
    public bool IsGrounded = false;
    
    /// <summary>
    /// MultiBlock ссылка на мультиблок
    /// </summary>
    public MultiBlock MultiBlock = null;
    /// <summary>
    /// BlockedNormals нормали подшипников
    /// </summary>
    public List<Vector3> BlockedNormals;

    /// <summary>
    /// Backing fields for the per-face multipliers, all starting at 1. ToggleMultiplier only flips
    /// the sign, so a value stays 1 or -1 unless SetMultiplierBySide writes another integer.
    /// Writing these fields directly skips the icon refresh that the properties below perform.
    /// </summary>
    private int forwardMultiplier = 1;
    private int backMultiplier = 1;
    private int upMultiplier = 1;
    private int bottomMultiplier = 1;
    private int leftMultiplier = 1;
    private int rightMultiplier = 1;

    /// <summary>
    /// ForwardMultiplier множитель направления вращения подшипника спереди
    /// </summary>
    public int ForwardMultiplier
    {
        get
        {
            return forwardMultiplier;
        }
        // The new value is stored before UpdateRotationIcon is called, so the icon can read the
        // updated multiplier. The check uses Unity's GameObject-to-bool conversion, so an empty
        // slot or a destroyed object skips the refresh.
        set
        {
            forwardMultiplier = value;
            if (ForwardBearing)
            {
                ForwardBearing.GetComponentInChildren<Bearing>().UpdateRotationIcon();
            }
        }
    }

    /// <summary>
    /// BackMultiplier множитель направления вращения подшипника сзади
    /// </summary>
    public int BackMultiplier
    {
        get
        {
            return backMultiplier;
        }
        // Works the same way as ForwardMultiplier, but for the back slot.
        set
        {
            backMultiplier = value;
            if (BackBearing)
            {
                BackBearing.GetComponentInChildren<Bearing>().UpdateRotationIcon();
            }
        }
    }

    /// <summary>
    /// UpMultiplier множитель направления вращения подшипника сверху
    /// </summary>
    public int UpMultiplier
    {
        get
        {
            return upMultiplier;
        }
        // Works the same way as ForwardMultiplier, but for the up slot.
        set
        {
            upMultiplier = value;
            if (UpBearing)
            {
                UpBearing.GetComponentInChildren<Bearing>().UpdateRotationIcon();
            }
        }
    }

    /// <summary>
    /// BottomMultiplier множитель направления вращения подшипника снизу
    /// </summary>
    public int BottomMultiplier
    {
        get
        {
            return bottomMultiplier;
        }
        // Works the same way as ForwardMultiplier. Note that this property is named Bottom but
        // refreshes the icon of DownBearing, which matches BearingSide.Bottom elsewhere in the
        // class.
        set
        {
            bottomMultiplier = value;
            if (DownBearing)
            {
                DownBearing.GetComponentInChildren<Bearing>().UpdateRotationIcon();
            }
        }
    }

    /// <summary>
    /// LeftMultiplier множитель направления вращения подшипника слева
    /// </summary>
    public int LeftMultiplier
    {
        get
        {
            return leftMultiplier;
        }
        // Works the same way as ForwardMultiplier, but for the left slot.
        set
        {
            leftMultiplier = value;
            if (LeftBearing)
            {
                LeftBearing.GetComponentInChildren<Bearing>().UpdateRotationIcon();
            }
        }
    }

    /// <summary>
    /// RightMultiplier множитель направления вращения подшипника справа
    /// </summary>
    public int RightMultiplier
    {
        get
        {
            return rightMultiplier;
        }
        // Works the same way as ForwardMultiplier, but for the right slot.
        set
        {
            rightMultiplier = value;
            if (RightBearing)
            {
                RightBearing.GetComponentInChildren<Bearing>().UpdateRotationIcon();
            }
        }
    }
    
    /// <summary>
    /// Возвращает джоинт с подшипником нужной стороны
    /// </summary>
    public ConfigurableJoint GetJointBySide(BearingSide Side)
    {
        // Returns whatever joint is stored for the side, which is null if none has been set with
        // SetJointBySide. A side value outside the six cases also returns null, and SetSpeed and
        // SetBearingRotation use that null to do nothing.
        switch (Side)
        {
            case BearingSide.Back:
                return BackBearingJoint;
            case BearingSide.Forward:
                return ForwardBearingJoint;
            case BearingSide.Up:
                return UpBearingJoint;
            case BearingSide.Bottom:
                return DownBearingJoint;
            case BearingSide.Left:
                return LeftBearingJoint;
            case BearingSide.Right:
                return RightBearingJoint;
        }

        return null;
    }

    public GameObject GetBearing(Vector3 GetClickWorldPosition)
    {
        // Maps a world click to a face. InverseTransformPoint removes the block's position,
        // rotation and scale, so the result is in the cube's own frame. Example: local (0.1, -0.5,
        // 0.3) gives absolute values (0.1, 0.5, 0.3). The maximum 0.5 is at index 1, and y is
        // negative, so the method returns DownBearing. On a tie, IndexOf returns the first match,
        // so x is preferred over y and y over z. The result is null if that face has no bearing.
        var PointVector = transform.InverseTransformPoint(GetClickWorldPosition);
        float[] Axes = new float[3] {Mathf.Abs(PointVector.x), Mathf.Abs(PointVector.y), Mathf.Abs(PointVector.z)};
        var Maximum = Axes.Max();
        var SideNum = Axes.ToList().IndexOf(Maximum);
        switch (SideNum)
        {
            case 0:
                if (PointVector.x < 0)
                {
                    return LeftBearing;
                }
                else
                {
                    return RightBearing;
                }
            case 1:
                if (PointVector.y < 0)
                {
                    return DownBearing;
                }
                else
                {
                    return UpBearing;
                }
            case 2:
                if (PointVector.z < 0)
                {
                    return BackBearing;
                }
                else
                {
                    return ForwardBearing;
                }
        }

        return null;
    }

    /// <summary>
    /// Negates the face's multiplier through its property, so 1 becomes -1 and the bearing icon
    /// refreshes. A side outside the six cases changes nothing.
    /// </summary>
    public void ToggleMultiplier(BearingSide Side)
    {
        switch (Side)
        {
            case BearingSide.Back:
                BackMultiplier *= -1;
                break;
            case BearingSide.Forward:
                ForwardMultiplier *= -1;
                break;
            case BearingSide.Up:
                UpMultiplier *= -1;
                break;
            case BearingSide.Bottom:
                BottomMultiplier *= -1;
                break;
            case BearingSide.Left:
                LeftMultiplier *= -1;
                break;
            case BearingSide.Right:
                RightMultiplier *= -1;
                break;
        }
    }

    public BearingSide GetSideByTransform(Transform Bearing)
    {
        // Classifies a bearing by its world position, using the same largest-axis rule as
        // GetSideByPosition.
        return GetSideByPosition(Bearing.position);
    }

    public BearingSide GetSideByPosition(Vector3 GetClickWorldPosition)
    {
        // Uses the same face classification as GetBearing, but returns the side enum instead of
        // the bearing object. Because of the tie rule, a point exactly on a cube corner resolves
        // to Left or Right.
        var PointVector = transform.InverseTransformPoint(GetClickWorldPosition);
        float[] Axes = new float[3] {Mathf.Abs(PointVector.x), Mathf.Abs(PointVector.y), Mathf.Abs(PointVector.z)};
        var Maximum = Axes.Max();
        var SideNum = Axes.ToList().IndexOf(Maximum);
        switch (SideNum)
        {
            case 0:
                if (PointVector.x < 0)
                {
                    return BearingSide.Left;
                }
                else
                {
                    return BearingSide.Right;
                }
            case 1:
                if (PointVector.y < 0)
                {
                    return BearingSide.Bottom;
                }
                else
                {
                    return BearingSide.Up;
                }
            case 2:
                if (PointVector.z < 0)
                {
                    return BearingSide.Back;
                }
                else
                {
                    return BearingSide.Forward;
                }
        }

        // This fallback is reached only if the axis index is not 0, 1 or 2. In that case it logs a
        // warning and reports Up, so callers always get a side.
        Debug.LogWarning("Failed to find side");
        return BearingSide.Up;
    }

    public bool IsTherePlaceForNewBearingAndNoBlock(GameObject Bearing)
    {
        // Finds the face the candidate bearing sits on. It returns true only if that face's
        // bearing slot is empty and no block occupies the cell just beyond the bearing.
        var PointVector = transform.InverseTransformPoint(Bearing.transform.position);
        float[] Axes = new float[3] {Mathf.Abs(PointVector.x), Mathf.Abs(PointVector.y), Mathf.Abs(PointVector.z)};
        var Maximum = Axes.Max();
        var SideNum = Axes.ToList().IndexOf(Maximum);
        // Probes past the bearing by scaling its local offset by 1.2 and converting that point
        // back to world space. For example, a bearing at local (0, 0, 0.5) probes local (0, 0,
        // 0.6). Root.CalculatePoint turns the probe into a grid point relative to Root's
        // transform, and the block counts as present if Root's matrix has that key. The probe is
        // computed once, before the side is known, and the same result is used in every branch.
        var IsBlock = Root.GetMatrix().ContainsKey(Root.CalculatePoint(Root.transform,
            this.transform.TransformPoint(PointVector * 1.2f)));
        switch (SideNum)
        {
            case 0:
                if (PointVector.x < 0)
                {
                    return LeftBearing == null && !IsBlock;
                }
                else
                {
                    return RightBearing == null && !IsBlock;
                }

            case 1:
                if (PointVector.y < 0)
                {
                    return DownBearing == null && !IsBlock;
                }
                else
                {
                    return UpBearing == null && !IsBlock;
                }

            case 2:
                if (PointVector.z < 0)
                {
                    return BackBearing == null && !IsBlock;
                }
                else
                {
                    return ForwardBearing == null && !IsBlock;
                }
        }

        return false;
    }

    public bool IsThereBearing(GameObject Bearing)
    {
        // Uses the same largest-axis face classification as the other lookups. It is true when
        // that face's slot holds an object. Unity's overloaded null comparison treats a destroyed
        // object as empty.
        var PointVector = transform.InverseTransformPoint(Bearing.transform.position);
        float[] Axes = new float[3] {Mathf.Abs(PointVector.x), Mathf.Abs(PointVector.y), Mathf.Abs(PointVector.z)};
        var Maximum = Axes.Max();
        var SideNum = Axes.ToList().IndexOf(Maximum);
        switch (SideNum)
        {
            case 0:
                if (PointVector.x < 0)
                {
                    return LeftBearing != null;
                }
                else
                {
                    return RightBearing != null;
                }

            case 1:
                if (PointVector.y < 0)
                {
                    return DownBearing != null;
                }
                else
                {
                    return UpBearing != null;
                }

            case 2:
                if (PointVector.z < 0)
                {
                    return BackBearing != null;
                }
                else
                {
                    return ForwardBearing != null;
                }
        }

        return false;
    }

    /// <summary>
    /// Assigns through the properties, so the matching bearing icon refreshes. Any integer is
    /// accepted, including 0, which zeroes both speed and angle for that face.
    /// </summary>
    public void SetMultiplierBySide(BearingSide Side, int Multiplier)
    {
        switch (Side)
        {
            case BearingSide.Back:
                BackMultiplier = Multiplier;
                break;
            case BearingSide.Forward:
                ForwardMultiplier = Multiplier;
                break;
            case BearingSide.Up:
                UpMultiplier = Multiplier;
                break;
            case BearingSide.Bottom:
                BottomMultiplier = Multiplier;
                break;
            case BearingSide.Left:
                LeftMultiplier = Multiplier;
                break;
            case BearingSide.Right:
                RightMultiplier = Multiplier;
                break;
        }
    }

    /// <summary>
    /// Returns 0 for a side outside the six cases. SetSpeed and SetBearingRotation never reach this
    /// with such a side, because GetJointBySide returns null first and they exit.
    /// </summary>
    public int GetMultiplierBySide(BearingSide Side)
    {
        switch (Side)
        {
            case BearingSide.Back:
                return BackMultiplier;
            case BearingSide.Forward:
                return ForwardMultiplier;
            case BearingSide.Up:
                return UpMultiplier;
            case BearingSide.Bottom:
                return BottomMultiplier;
            case BearingSide.Left:
                return LeftMultiplier;
            case BearingSide.Right:
                return RightMultiplier;
        }

        return 0;
    }
    
    /// <summary>
    /// Collects the Bearing component under each occupied slot, in the fixed order back, forward,
    /// left, right, up, down. Empty slots are skipped, so the list holds zero to six entries.
    /// </summary>
    public List<Bearing> GetListOfBearings()
    {
        var output = new List<Bearing>();
        if (BackBearing != null)
        {
            output.Add(BackBearing.GetComponentInChildren<Bearing>());
        }

        if (ForwardBearing != null)
        {
            output.Add(ForwardBearing.GetComponentInChildren<Bearing>());
        }

        if (LeftBearing != null)
        {
            output.Add(LeftBearing.GetComponentInChildren<Bearing>());
        }

        if (RightBearing != null)
        {
            output.Add(RightBearing.GetComponentInChildren<Bearing>());
        }

        if (UpBearing != null)
        {
            output.Add(UpBearing.GetComponentInChildren<Bearing>());
        }

        if (DownBearing != null)
        {
            output.Add(DownBearing.GetComponentInChildren<Bearing>());
        }

        return output;
    }

    /// <summary>
    /// Attaches the clicked bearing object to this block and records it in the slot for the face it
    /// sits on.
    /// </summary>
    public void SetBearing(GameObject GetClickGameObject)
    {
        //Получить координаты присоединяемого блока относительно текущего блока
        var Behavior = GetClickGameObject.GetComponentInChildren<Bearing>();
        var Bearing = GetClickGameObject.transform;
        // Reparenting comes first so that localPosition below is measured in this block's frame.
        // This makes it equivalent to the InverseTransformPoint used by the other lookups.
        // Reparenting is skipped if the object is already a child.
        if (Bearing.parent != transform)
        {
            Bearing.parent = transform;
        }

        var DirectionBearing = Bearing.localPosition;
        float[] Axes = new float[3] {Mathf.Abs(DirectionBearing.x), Mathf.Abs(DirectionBearing.y), Mathf.Abs(DirectionBearing.z)};
        var Maximum = Axes.Max();
        var SideNum = Axes.ToList().IndexOf(Maximum);
        // The object is written into the face's slot, replacing whatever that slot held.
        // Behavior's ParentBlock and Side are set to this block and the chosen face.
        switch (SideNum)
        {
            case 0:
                if (DirectionBearing.x < 0)
                {
                    LeftBearing = GetClickGameObject;
                    Behavior.ParentBlock = this;
                    Behavior.Side = BearingSide.Left;
                }
                else
                {
                    RightBearing = GetClickGameObject;
                    Behavior.ParentBlock = this;
                    Behavior.Side = BearingSide.Right;
                }

                break;
            case 1:
                if (DirectionBearing.y < 0)
                {
                    DownBearing = GetClickGameObject;
                    Behavior.ParentBlock = this;
                    Behavior.Side = BearingSide.Bottom;
                }
                else
                {
                    UpBearing = GetClickGameObject;
                    Behavior.ParentBlock = this;
                    Behavior.Side = BearingSide.Up;
                }

                break;
            case 2:
                if (DirectionBearing.z < 0)
                {
                    BackBearing = GetClickGameObject;
                    Behavior.ParentBlock = this;
                    Behavior.Side = BearingSide.Back;
                }
                else
                {
                    ForwardBearing = GetClickGameObject;
                    Behavior.ParentBlock = this;
                    Behavior.Side = BearingSide.Forward;
                }

                break;
        }

        // Called after ParentBlock and Side are assigned, so the icon is drawn for the final slot.
        Behavior.UpdateRotationIcon();
    }

    public void SetSpeed(BearingSide Side, float Speed)
    {
        // Does nothing if no joint is stored for the side.
        var BearingJoint = GetJointBySide(Side);
        if (BearingJoint == null)
        {
            return;
        }

        // The target angular velocity is the face's unit axis times the speed times the face
        // multiplier. Example: Left side, speed 2, multiplier -1 gives (-1, 0, 0) × 2 × -1 = (2,
        // 0, 0).
        BearingJoint.targetAngularVelocity = GetAxisBySide(Side)
                                           * Speed * (float)GetMultiplierBySide(Side);
    }

    /// <summary>
    /// Turns the face's joint to a fixed angle instead of spinning it, using the same axis and
    /// multiplier as SetSpeed.
    /// </summary>
    public void SetBearingRotation(BearingSide Side, float Angle)
    {
        var BearingJoint = GetJointBySide(Side);
        if (BearingJoint == null)
        {
            return;
        }

        // The angle is signed by the multiplier and applied about the face's axis. Example: Back,
        // 90 degrees, multiplier -1 gives -90 degrees about (0, 0, -1). Because Back's axis is the
        // negation of Forward's, the same Angle on opposite faces rotates about opposite axes.
        BearingJoint.targetRotation = Quaternion.AngleAxis(Angle * GetMultiplierBySide(Side)
            , GetAxisBySide(Side));
    }

    /// <summary>
    /// Checks a world-space normal against BlockedNormals, which are stored in local space and
    /// converted with TransformVector. A match is a dot product within 0.1 of 1, meaning the
    /// vectors point the same way when both have unit length. Example: Normal (0, 1, 0) against a
    /// stored (0, 1, 0) on an unrotated, unscaled block gives 1, so it is blocked; against (1, 0,
    /// 0) it gives 0. TransformVector includes scale, so a scaled block changes the dot product. An
    /// empty list returns false.
    /// </summary>
    public bool IsNormalBlocked(Vector3 Normal)
    {
        for (var i = 0; i < BlockedNormals.Count; i++)
        {
            if (Mathf.Abs(Vector3.Dot(Normal
                    , transform.TransformVector(BlockedNormals[i])) - 1) < 0.1f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stores the joint that SetSpeed and SetBearingRotation will drive for that face. Passing null
    /// clears the slot, and those calls then do nothing for that face.
    /// </summary>
    public void SetJointBySide(BearingSide Side, ConfigurableJoint Joint)
    {
        switch (Side)
        {
            case BearingSide.Back:
                BackBearingJoint = Joint;
                break;
            case BearingSide.Forward:
                ForwardBearingJoint = Joint;
                break;
            case BearingSide.Up:
                UpBearingJoint = Joint;
                break;
            case BearingSide.Bottom:
                DownBearingJoint = Joint;
                break;
            case BearingSide.Left:
                LeftBearingJoint = Joint;
                break;
            case BearingSide.Right:
                RightBearingJoint = Joint;
                break;
        }
    }

    /// <summary>
    /// Returns each face's outward unit axis: Back is (0, 0, -1), Right is (1, 0, 0), and so on.
    /// SetSpeed and SetBearingRotation pass these into the joint's targets. A side outside the six
    /// cases yields the zero vector.
    /// </summary>
    private Vector3 GetAxisBySide(BearingSide Side)
    {
        switch (Side)
        {
            case BearingSide.Back:
                return Vector3.back;
            case BearingSide.Forward:
                return Vector3.forward;
            case BearingSide.Up:
                return Vector3.up;
            case BearingSide.Bottom:
                return Vector3.down;
            case BearingSide.Left:
                return Vector3.left;
            case BearingSide.Right:
                return Vector3.right;
        }

        return Vector3.zero;
    }
}
