/*
 * Keeps the quick-access button images matched to slot assignments, where each slot holds an
 * inventory index or -1 for empty. Init repaints every button from the slots, while OnItemAdded
 * and OnItemRemoved repaint one button when a single slot changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickAccessInventoryPanel : MonoBehaviour
{
    public BlockRegistry Inventory;
    public SlotAllocator QuickAccess;

    public GameObject[] Buttons;

    public Color EmptyColor;
    public Color ItemColor;

    public void OnItemRemoved(int buttonIndex)
    {
        Image image = Buttons[buttonIndex].GetComponent<Image>();

        image.color = EmptyColor;
        image.sprite = null;
    }

    public void OnItemAdded(int buttonIndex, int inventoryIndex)
    {
        // The inventory index picks the block; the button index picks which image shows it.
        BlockData block = Inventory.Blocks[inventoryIndex];

        Image image = Buttons[buttonIndex].GetComponent<Image>();

        image.sprite = block.LoadModBlockSprite();

        image.color = ItemColor;
    }

    public void Init()
    {
        // Buttons and slots share indices, so Slots needs at least Buttons.Length entries.
        for (int index = 0; index < Buttons.Length; index++)
        {
            GameObject button = Buttons[index];
            Image image = button.GetComponent<Image>();
            image.color = QuickAccess.Slots[index] == -1 ? EmptyColor : ItemColor;
            image.sprite = QuickAccess.Slots[index] == -1 ? null : Inventory.Blocks[QuickAccess.Slots[index]].LoadModBlockSprite();
        }
    }
}
