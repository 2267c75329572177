/*
 * Keeps a row of quick-access buttons in step with the slot contents and tells the build
 * controller which block to place. Init repairs stored slot ids, paints every icon and selects
 * slot 0. Number keys or clicks move the selection, and the add and remove callbacks repaint one
 * slot. A slot id of -1 means empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickAccessPanel : MonoBehaviour
{
	public BlockRegistry Inventory;
	public SlotAllocator QuickAccess;
	public GameObject[] Buttons;
	public Color EmptyColor;
	public Color ItemColor;
	public BuildController BuildController;
	public Transform Selection;

	private int Index;

	void UpdateSelection()
	{
		// Buttons are 100 units apart and centred on slot 2, so Index 0 gives x = -200 and Index 4
		// gives x = 200.
		Selection.localPosition = new Vector3(100 * (Index - 2), 50, 0);
		var id = QuickAccess.Slots[Index];
		var type = BlockType.Nothing;
		// For an empty slot, ItemData keeps its old value and the controller gets Nothing.
		if (id != -1)
		{
			var entry = Inventory.Blocks[id];
			type = entry.Kind;
			BuildController.ItemData = entry.Alias;
		}
		BuildController.Change(type);
	}
	public void OnItemAdded(int slot, int id)
	{
		var item = Inventory.Blocks[id];
		var icon = Buttons[slot].GetComponent<Image>();
		icon.sprite = item.LoadModBlockSprite();
		icon.color = ItemColor;

		// Only the selected slot pushes its block to the build controller.
		if (slot == Index)
		{
			BuildController.ItemData = item.Alias;
			BuildController.Change(item.Kind);
		}
	}
	public void OnItemRemoved(int slot)
	{
		var icon = Buttons[slot].GetComponent<Image>();
		icon.color = EmptyColor;
		icon.sprite = null;

		if (slot == Index)
		{
			BuildController.Change(BlockType.Nothing);
		}
	}

	private void Update()
	{
		// The else-if chain acts on at most one of the five keys per frame.
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			OnButtonClicked(0);
		}
		else if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			OnButtonClicked(1);
		}
		else if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			OnButtonClicked(2);
		}
		else if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			OnButtonClicked(3);
		}
		else if (Input.GetKeyDown(KeyCode.Alpha5))
		{
			OnButtonClicked(4);
		}
	}

	public void Init()
	{
		for (int i = 0; i < Buttons.Length; i++)
		{
			// Ids past the end of the registry are reset to -1 so the Blocks lookups below stay in
			// range.
			if (QuickAccess.Slots[i] >= Inventory.Blocks.Count)
			{
				QuickAccess.Slots[i] = -1;
			}
			var obj = Buttons[i];
			var icon = obj.GetComponent<Image>();
			icon.color = QuickAccess.Slots[i] == -1 ? EmptyColor : ItemColor;
			icon.sprite = QuickAccess.Slots[i] == -1 ? null : Inventory.Blocks[QuickAccess.Slots[i]].LoadModBlockSprite();
		}
		Index = 0;
		UpdateSelection();
	}

	public void OnButtonClicked(int slot)
	{
		Index = slot;
		UpdateSelection();
		var id = QuickAccess.Slots[slot];
		UpdateSelection();
	}
}
