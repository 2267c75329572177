/*
 * Describes one block by its kind, resource path and text fields, and loads its sprite through one
 * of eight loaders. Each loader sends ResourcePath to ModBlocksManager.Instance.LoadSprite when
 * Kind matches that loader's own two BlockType values or IsModded is true, and otherwise to
 * Unity's Resources.Load<Sprite>. For example, a block with Kind Sensor and IsModded false goes to
 * ModBlocksManager through LoadSensorSprite but to Resources.Load through LoadSignSprite.
 */
using UnityEngine;

public class BlockData
{
	public BlockType Kind;

	/// <summary>
	/// Passed unchanged to whichever source a loader chooses. Resources.Load returns null if no
	/// sprite exists at this path.
	/// </summary>
	public string ResourcePath;

	public string Tooltip;

	public string Label;

	public string Description;

	public string Category;

	public string Alias;

	/// <summary>
	/// When true, every loader below uses ModBlocksManager regardless of Kind.
	/// </summary>
	public bool IsModded;

	public Sprite LoadPushButtonSprite()
	{
		if (Kind == BlockType.PushButton || Kind == BlockType.FindFlowersLeafyShrub || IsModded)
		{
			return ModBlocksManager.Instance.LoadSprite(ResourcePath);
		}
		return Resources.Load<Sprite>(ResourcePath);
	}

	public Sprite LoadSignSprite()
	{
		if (Kind == BlockType.Filler || Kind == BlockType.Sign || IsModded)
		{
			return ModBlocksManager.Instance.LoadSprite(ResourcePath);
		}
		return Resources.Load<Sprite>(ResourcePath);
	}

	public Sprite LoadSensorSprite()
	{
		if (Kind == BlockType.Sensor || Kind == BlockType.CPyramid || IsModded)
		{
			return ModBlocksManager.Instance.LoadSprite(ResourcePath);
		}
		return Resources.Load<Sprite>(ResourcePath);
	}

	public Sprite LoadShortPipeSprite()
	{
		if (Kind == BlockType.SmallPipeShort || Kind == BlockType.FindFlowersTrees || IsModded)
		{
			return ModBlocksManager.Instance.LoadSprite(ResourcePath);
		}
		return Resources.Load<Sprite>(ResourcePath);
	}

	public Sprite LoadPipeSprite()
	{
		if (Kind == BlockType.TrashCan || Kind == BlockType.CurveHorizontal || IsModded)
		{
			return ModBlocksManager.Instance.LoadSprite(ResourcePath);
		}
		return Resources.Load<Sprite>(ResourcePath);
	}

	public Sprite LoadSpriteDefault()
	{
		if (Kind == BlockType.Tripod02 || Kind == BlockType.PathToilet || IsModded)
		{
			return ModBlocksManager.Instance.LoadSprite(ResourcePath);
		}
		return Resources.Load<Sprite>(ResourcePath);
	}

	public Sprite LoadPaintAzureSprite()
	{
		if (Kind == BlockType.ModBlock_Sign || Kind == BlockType.PaintDarkAzure || IsModded)
		{
			return ModBlocksManager.Instance.LoadSprite(ResourcePath);
		}
		return Resources.Load<Sprite>(ResourcePath);
	}

	public Sprite LoadModBlockSprite()
	{
		if (Kind == BlockType.SimpleModBlock || Kind == BlockType.WheelModBlock || IsModded)
		{
			return ModBlocksManager.Instance.LoadSprite(ResourcePath);
		}
		return Resources.Load<Sprite>(ResourcePath);
	}
}
