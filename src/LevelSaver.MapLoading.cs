/*
 * Turns a built vehicle root into a RootSave and starts level loading from files or JSON text.
 * BuildRootSave first walks the root's block matrix, writing bearing entries for each block and
 * collecting the distinct multiblocks. It then switches on each multiblock's item type to record
 * component state, paint colors and connection data through the save helpers. Each file loader
 * reads text from a path, either plain UTF-8 or decompressed, sets SaveName from the file name and
 * passes the text to a JSON loader. LoadFromJson deserializes a LevelSave, checks its version and
 * starts the world scene, and a static helper lists save files newest first.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Newtonsoft.Json;

public partial class LevelSaver
{
	#region Save/Load (private)
	
	// Stores the joint GUID for the given side of a bearing save
	private void SetBearingJointGuid(string link, BearingSide side, BearingSave save)
	{
		// Each side writes exactly one joint field, so the joint GUID is stored under its own
		// side. Bottom maps to DownJointGUID. A side value not listed here leaves the save
		// unchanged.
		switch (side)
		{
			case BearingSide.Back: save.BackJointGUID = link; break;
			case BearingSide.Forward: save.ForwardJointGUID = link; break;
			case BearingSide.Left: save.LeftJointGUID = link; break;
			case BearingSide.Right: save.RightJointGUID = link; break;
			case BearingSide.Up: save.UpJointGUID = link; break;
			case BearingSide.Bottom: save.DownJointGUID = link; break;
		}
	}
	
	/// <summary>
	/// SaveName is set from the path before the text is handed to the JSON loader.
	/// </summary>
	public void LoadFromPath(string path, MonoBehaviour mono)
	{
		string text = File.ReadAllText(path, System.Text.Encoding.UTF8);
		SaveName = GetSaveNameFromFile(path);
		LoadLevelFromJson2(text, mono);
	}
	
	public void LoadFromJson(string text, MonoBehaviour mono)
	{
		// CurrentLevel is assigned before the version check, so a save that is rejected below
		// still replaces the current level.
		LevelSave save = JsonConvert.DeserializeObject<LevelSave>(text, CreateSerializerSettings());
		CurrentLevel = save;
		// Only version 3 goes on to load a scene. Any other version reports a status and returns,
		// leaving HasUnsavedChanges as it was.
		if (save.Version != 3)
		{
			ClearStatus(string.Format("count", 3, save.Version));
			return;
		}
		string name = save.MapName;
		// Enum.Parse is case-sensitive here and throws if MapName is null or not a WorldId name.
		// The throw happens before HasUnsavedChanges is cleared and before any scene starts.
		var level = (SceneLoader.WorldId)Enum.Parse(typeof(SceneLoader.WorldId), name);
		HasUnsavedChanges = false;
		// The world load runs as a routine driven by the MonoBehaviour passed in.
		SceneLoader.StartWorldRoutine(level, mono);
	}
	
	/// <summary>
	/// Reads the file like LoadFromPath but takes the name from GetSaveNameFromPath and hands the
	/// text to LoadVersion7Level instead.
	/// </summary>
	public void LoadFromFileText(string path, MonoBehaviour mono)
	{
		string text = File.ReadAllText(path, System.Text.Encoding.UTF8);
		SaveName = GetSaveNameFromPath(path);
		LoadVersion7Level(text, mono);
	}
	
	/// <summary>
	/// Pass one writes bearing entries straight into the root save and gathers multiblocks. Pass
	/// two writes one entry for each gathered multiblock whose type is handled below.
	/// </summary>
	private RootSave BuildRootSave(Root root) // Generate and save root
	{
		RootSave save = new RootSave();
		save.GUID = root.GUID.ToString();
		save.Multiblocks = new List<MultiblockSave>();
		
		var blocks = root.GetMatrix();
		var multiblocks = new List<MultiBlock>();
		foreach (Point point in blocks.Keys)
		{
			var block = blocks[point];
			// Several matrix cells can belong to one multiblock. The Contains check keeps each one
			// once, in first-seen order, and pass two follows that order. Unity's object truth
			// test skips null or destroyed multiblocks.
			if (block.MultiBlock && !multiblocks.Contains(block.MultiBlock))
			{
				multiblocks.Add(block.MultiBlock);
			}
			// Each bearing slot uses Unity's truth test, so empty or destroyed bearings are
			// skipped. Different sides go through different save helpers.
			if (block.BackBearing)
			{
				AddBearingSave(block.BackBearing, BearingSide.Back, block, save);
			}
			if (block.ForwardBearing)
			{
				SaveWeightedBearing(block.ForwardBearing, BearingSide.Forward, block, save);
			}
			if (block.LeftBearing)
			{
				SaveBearing(block.LeftBearing, BearingSide.Left, block, save);
			}
			if (block.RightBearing)
			{
				AddBearingSave(block.RightBearing, BearingSide.Right, block, save);
			}
			if (block.UpBearing)
			{
				AddBearingSave(block.UpBearing, BearingSide.Up, block, save);
			}
			if (block.DownBearing)
			{
				SaveIndexedBearing(block.DownBearing, BearingSide.Bottom, block, save);
			}
		}
		
		// Each case picks one of the create or add helpers for the base entry, then fills in that
		// type's section, colors or connections. Nothing and the final group of types get no
		// type-specific handling.
		foreach (MultiBlock mb in multiblocks)
		{
			switch (mb.ItemType)
			{
				case BlockType.Nothing:
					break;
				case BlockType.PaintDarkStoneGray:
				case BlockType.PaintLightPurple:
				case BlockType.SciFiCab:
				case BlockType.VK1_A_Jet:
				case BlockType.WheelModBlock:
				case BlockType.WoodBlock:
				case BlockType.StoneBlock:
				case BlockType.MetalBlock:
				case BlockType.Wheel:
				case BlockType.WheelBig:
				case BlockType.WheelThin:
				case BlockType.SmallPipeShort:
				case BlockType.SmallPipeBend:
				case BlockType.SmallPipeTee:
				case BlockType.SmallPipeCorner:
				case BlockType.SmallPipeSixWay:
				case BlockType.Duck:
				case BlockType.Flank:
				case BlockType.Ladder:
				case BlockType.RailsLine:
				case BlockType.RailsCross:
					AddBasicMultiblockSave(mb, save);
					break;
				case BlockType.PushButton:
					var blockSaved = CreateMultiblockSave2(mb, save);
					var component = mb.GetComponent<PushButton>();
					blockSaved.PushButton = new PushButtonSave
					{
						IsOn = component.IsOn,
						Index = component.Index
					};
					WriteConnectionInfo(mb, blockSaved);
					break;
				case BlockType.Thruster:
					blockSaved = AddMultiblockSave(mb, save);
					var thruster = mb.GetComponent<JetEngine>();
					blockSaved.Thruster = new ThrusterSave
					{
						MaxForce = thruster.Throttle,
						IsOn = thruster.IsEngineOn,
						IsInputConnected = thruster.IsDriverSeatConnected
					};
					SaveMultiblockConnections(mb, blockSaved);
					break;
				case BlockType.Switch:
					blockSaved = AddMultiblockSave(mb, save);
					var switcher = mb.GetComponent<Switcher>();
					blockSaved.Switch = new SwitchSave
					{
						IsOn = switcher.IsOn,
						Index = switcher.Index
					};
					SaveMultiblockConnections(mb, blockSaved);
					break;
				case BlockType.Sensor:
					blockSaved = CreateMultiblockSave2(mb, save);
					var sensor = mb.GetComponent<Sensor>();
					blockSaved.Sensor = new SensorSave
					{
						SwitchMode = sensor.SwitchMode,
						RayLength = sensor.RayLength,
						IsOn = sensor.IsOn
					};
					WriteConnectionData(mb, blockSaved);
					break;
				case BlockType.PaintReddishBrown:
					blockSaved = AddMultiblockSave2(mb, save);
					// Searches this object and its children, unlike the other cases, which read
					// only the multiblock's own object.
					var controller = mb.GetComponentInChildren<Controller>();
					blockSaved.Controller = new ControllerSave
					{
						CurrentPosition = controller.CurrentPosition,
						IsInputConnected = controller.IsInputConnected,
						IsLooped = controller.IsLooped,
						IsOn = controller.ReadSignalActive(),
						Speed = controller.Speed,
						Bearings = new List<BearingInfoSave>()
					};
					SaveConnection(mb, blockSaved);
					// Each bearing entry keeps its label as the connection GUID. Its Values array
					// is cloned, so later changes to the controller's tasks do not change the
					// saved copy.
					foreach (Controller.BearingEntry bearing in controller.Bearings)
					{
						blockSaved.Controller.Bearings.Add(new BearingInfoSave
						{
							connectionGUID = bearing.Label,
							Tasks = (int[])bearing.Values.Clone()
						});
					}
					break;
				case BlockType.PaintBrightYellow:
					blockSaved = CreateMultiblockSave(mb, save);
					// Adds one color per paintable renderer, in renderer order. Reading
					// Renderer.material makes Unity give that renderer its own material instance.
					foreach (Renderer renderer in mb.PaintableRenderers)
					{
						Color color = renderer.material.GetColor("getPackageInfo");
						blockSaved.Colors.Add(color);
					}
					var thruster2 = mb.GetComponent<JetEngine>();
					blockSaved.Thruster = new ThrusterSave
					{
						MaxForce = thruster2.Throttle,
						IsOn = thruster2.IsEngineOn,
						IsInputConnected = thruster2.IsDriverSeatConnected
					};
					WriteConnectionData(mb, blockSaved);
					break;
				case BlockType.PaintBlack:
					blockSaved = CreateMultiblockSave(mb, save);
					// Records renderer 0, then a second color whose source depends on the graphics
					// tier. Tier1 reads renderer 3, so it needs at least four renderers; other
					// tiers read renderer 1.
					blockSaved.Colors.Add(mb.PaintableRenderers[0].material.GetColor("TotalAllocatedMemory : {0}mb\nTotalReservedMemory : {1}mb\nTotalUnusedReservedMemory : {2}mb"));
					if (Graphics.activeTier == GraphicsTier.Tier1)
					{
						blockSaved.Colors.Add(mb.PaintableRenderers[3].material.GetColor("by Sample Author\n<color=#ff0>author.example</color>"));
					}
					else
					{
						blockSaved.Colors.Add(mb.PaintableRenderers[1].material.GetColor("SWITCH"));
					}
					break;
				case BlockType.PaintBrickYellow:
				case BlockType.WheelMilitary:
				case BlockType.Corner:
				case BlockType.Cube:
				case BlockType.Edge:
				case BlockType.Inner:
					blockSaved = AddMultiblockSave(mb, save);
					foreach (Renderer renderer in mb.PaintableRenderers)
					{
						Color color = renderer.material.GetColor("OnDeleteFromMod");
						blockSaved.Colors.Add(color);
					}
					break;
				case BlockType.DriverSeat:
					blockSaved = CreateMultiblockSave(mb, save);
					var seat = mb.GetComponent<DriverSeat>();
					blockSaved.DriverSeat = new DriverSeatSave
					{
						WheelRotation = seat.WheelRotation
					};
					foreach (Renderer renderer in mb.PaintableRenderers)
					{
						Color color = renderer.material.GetColor("IsFalling");
						blockSaved.Colors.Add(color);
					}
					WriteConnectionData(mb, blockSaved);
					break;
				case BlockType.Engine:
					blockSaved = AddMultiblockSave3(mb, save);
					var engine = mb.GetComponent<Engine>();
					blockSaved.Engine = new EngineSave
					{
						CurrentSpeed = engine.CurrentSpeed,
						MaxSpeed = engine.BaseSpeed,
						IsInputConnected = engine.IsDriverSeatConnected
					};
					SaveMultiblockConnections(mb, blockSaved);
					break;
				case BlockType.LogicNand:
					blockSaved = CreateMultiblockSave(mb, save);
					// Reads renderers 1, 2 and 3, giving three colors and skipping renderer 0. The
					// multiblock therefore needs at least four paintable renderers.
					for (int i = 1; i < 4; i++)
					{
						blockSaved.Colors.Add(mb.PaintableRenderers[i].material.GetColor("Change"));
					}
					SaveMultiblockConnections(mb, blockSaved);
					break;
				case BlockType.SimpleModBlock:
					blockSaved = CreateMultiblockSave(mb, save);
					blockSaved.Colors.Add(mb.PaintableRenderers[1].material.GetColor("Toggle Controls"));
					var speech = mb.GetComponent<SpeechBlock>();
					blockSaved.SpeechBlock = new SpeechBlockSave()
					{
						Text = speech.Text,
						BaseFrequency = speech.BaseFrequency,
						Voice = speech.Voice
					};
					WriteConnectionData(mb, blockSaved);
					break;
				case BlockType.Suspension:
				case BlockType.Sign:
				case BlockType.Cannon:
					blockSaved = AddBasicMultiblockSave(mb, save);
					SaveConnection2(mb, blockSaved);
					break;
				case BlockType.GravityTool:
				case BlockType.StrutArcMetal:
				case BlockType.StrutArcWood:
				case BlockType.StrutLineMetal:
				case BlockType.StrutLineWood:
				case BlockType.Pixel:
					blockSaved = AddMultiblockSave(mb, save);
					var logic = mb.GetComponent<Logic>();
					blockSaved.Logic = new LogicSave()
					{
						IsOn = logic.Output
					};
					WriteConnectionState(mb, blockSaved);
					break;
				case BlockType.FlashLights:
					blockSaved = AddMultiblockSave3(mb, save);
					var timer = mb.GetComponent<Timer>();
					blockSaved.Timer = new TimerSave()
					{
						IsOn = timer.SignalState,
						Buffer = timer.Buffer,
						BufferSize = timer.BufferSize
					};
					SaveMultiblockConnections(mb, blockSaved);
					break;
				case BlockType.SuspensionSecondBase:
					blockSaved = AddMultiblockSave2(mb, save);
					var flashLights = mb.GetComponent<FlashLights>();
					blockSaved.FlashLights = new FlashLightsSave()
					{
						Color = flashLights.BeamColor
					};
					WriteConnectionState(mb, blockSaved);
					break;
				case BlockType.StrobeLights:
				case BlockType.DraggableBlock:
				case BlockType.TV:
				case BlockType.GlassBlock:
					blockSaved = AddMultiblockSave2(mb, save);
					// Only renderer 1 is recorded, so these types need at least two paintable
					// renderers.
					blockSaved.Colors.Add(mb.PaintableRenderers[1].material.GetColor("glasscab3"));
					break;
				case BlockType.LogicOr:
				case BlockType.LogicXor:
					blockSaved = AddMultiblockSave3(mb, save);
					var modBlock = mb.GetComponent<SimpleModBlock>();
					blockSaved.SimpleModBlock = new SimpleModBlockSave()
					{
						modname = modBlock.ModName,
						uuid = modBlock.UUID
					};
					break;
				case BlockType.LogicNxor:
					blockSaved = CreateMultiblockSave2(mb, save);
					SaveMultiblockConnections(mb, blockSaved);
					break;
				case BlockType.Timer:
					blockSaved = CreateMultiblockSave(mb, save);
					SaveMultiblockConnections(mb, blockSaved);
					break;
				case BlockType.Inverter:
					blockSaved = CreateMultiblockSave2(mb, save);
					var disp = mb.GetComponent<Sign>();
					blockSaved.Sign = new SignSave()
					{
						Text = disp.Text,
						BackColor = disp.BackgroundColor,
						TextColor = disp.TextColor
					};
					break;
				case BlockType.Camera:
					blockSaved = CreateMultiblockSave(mb, save);
					var hover = mb.GetComponent<HoverEngine>();
					blockSaved.HoverEngine = new HoverEngineSave()
					{
						Height = hover.HoverLevel,
						IsOn = hover.IsHoverActive
					};
					// Only renderer 0's color is recorded for this type.
					blockSaved.Colors.Add(mb.PaintableRenderers[0].material.GetColor("_Strength"));
					SaveConnection2(mb, blockSaved);
					break;
				// These types fall through with no action, and pass two writes no entry for them
				// here.
				case BlockType.Bearing:
				case BlockType.Hammer:
				case BlockType.ConnectionTool:
				case BlockType.SmallPipeLong:
				case BlockType.SmallPipeFourWay:
				case BlockType.SmallPipeFourWayTee:
				case BlockType.SmallPipeFiveWay:
				case BlockType.RailsBend:
				case BlockType.AntiCone:
				case BlockType.AntiPyramid:
				case BlockType.AntiSpade:
				case BlockType.CCone:
				case BlockType.CPyramid:
				case BlockType.CSpade:
				case BlockType.CornerRound:
				case BlockType.CornerSloper:
				case BlockType.EdgeRound:
				case BlockType.EdgeSlope:
					break;
			}
		}
		return save;
	}

	// Save connection
	private void SaveConnection(MultiBlock multiBlock, MultiblockSave multiblockSave)
	{
		// A new ConnectionSave replaces any connection data already on this entry.
		multiblockSave.Connection = new ConnectionSave();
		Connection connection = multiBlock.Connection;
		multiblockSave.Connection.GUID = connection.GUID.ToString();
		multiblockSave.Connection.ItemType = connection.Type;
		// ConnectionsCount counts OtherConnections, but only outgoing links are listed below, so
		// the count and the list length can differ.
		multiblockSave.Connection.ConnectionsCount = connection.OtherConnections.Count;
		foreach (ConnectionLinerendererCombination combination in connection.OutgoingConnections)
		{
			// Each outgoing link is saved by its connection's GUID as a string.
			multiblockSave.Connection.OutgoingConnections.Add(combination.Connection.GUID.ToString());
		}
	}
	
	private void HandleNotice(string message)
	{
	}
	
	/// <summary>
	/// Both time getters return FileInfo.LastWriteTime, which is in local time.
	/// </summary>
	private static DateTime GetLastWriteTime(FileInfo file)
	{
		return file.LastWriteTime;
	}
	
	private static DateTime GetModifiedTime2(FileInfo file)
	{
		return file.LastWriteTime;
	}
	
	/// <summary>
	/// The display name is the file name, extension included, after StripSuffix.
	/// </summary>
	private string GetFileDisplayName(FileInfo file)
	{
		return StripSuffix(file.Name);
	}
	
	#endregion
	
	#region Play Maps (public static)
	
	/// <summary>
	/// Cuts a fixed suffix from the file name: the 28-character literal plus 4 more, 32 characters
	/// in all. For example, a 40-character file name keeps its first 8 characters. A file name
	/// shorter than 32 characters makes Substring throw.
	/// </summary>
	public static string GetFileStem(string path)
	{
		var filename = Path.GetFileName(path);
		var name = filename.Substring(0, filename.Length - "Skybox 2 - Semi-close galaxy".Length - 4);
		return name;
	}
	
	public static List<string> ListSavesNewestFirst()
	{
		// Saves are looked up under Unity's persistent data folder for the app.
		DirectoryInfo d = new DirectoryInfo(Application.persistentDataPath);
		
		// The pattern array has seven slots, but only slot 1 is filled. The other six slots stay
		// null when passed to the finder.
		string[] patterns = new string[7];
		patterns[1] = "Radians";
		var files = SaveFileFinder.FindFiles(d, patterns);
		// Sorts by last write time, newest first. OrderByDescending is stable, so files with equal
		// times keep the finder's order.
		var sorted = files.OrderByDescending(GetModifiedTime);
		// Returns each file's full path, not its display name.
		return sorted.Select(GetFullName).ToList();
	}

	#endregion
	
	#region Editor Start (public)
	
	/// <summary>
	/// Takes the name from GetFileStem on the compressed path, then uses the same JSON loader as
	/// LoadFromPath.
	/// </summary>
	public void LoadFromDecodedFile(string path, MonoBehaviour mono)
	{
		string text = FileCompression.DecompressFileToString(path);
		SaveName = GetFileStem(path);
		LoadLevelFromJson2(text, mono);
	}
	
	#endregion
}
