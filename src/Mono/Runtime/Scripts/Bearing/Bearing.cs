/*
 * Holds a bearing's display state: an index shown as text, the side of its parent block it sits
 * on, and flags for what controls it. UpdateRotationIcon scales the icon by the block's multiplier
 * for that side.
 */
using UnityEngine;

public class Bearing : MonoBehaviour
{
    public int Index
    {
        get => _index;
        set
        {
            _index = value;
            // An index of -1 means no index, so the label is cleared.
            if (_index != -1)
            {
                IndexText.text = _index.ToString();
            }
            else
            {
                IndexText.text = string.Empty;
            }
        }
    }

    public bool IsNeutral = true;

    public GameObject RootObject;
    public Block ParentBlock;

    [SerializeField]
    private int _index = -1;
    public BearingSide Side;
    public GameObject RotationIcon;
    public TextMesh IndexText;
    public bool IsControlledBySeat;
    public bool IsControlledByEngine;
    public bool IsControlledByController;

    public void UpdateRotationIcon()
    {
        var scale = RotationIcon.transform.localScale;
        // Only the x scale is replaced, so a multiplier of -1 would mirror the icon while keeping
        // its y and z sizes.
        scale.x = ParentBlock.GetMultiplierBySide(Side);
        RotationIcon.transform.localScale = scale;
    }
}
