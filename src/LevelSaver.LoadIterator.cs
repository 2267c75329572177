/*
 * Turns a built structure into save data, and loads a saved level from JSON or from a downloaded,
 * compressed file. ConvertRoot walks a root's block matrix, saving every bearing it meets and
 * collecting each distinct multiblock. It then builds one MultiblockSave per multiblock, adding
 * state that depends on its ItemType. LoadLevel parses a LevelSave, keeps it as CurrentLevel,
 * checks its version and starts the world load. LoadIterator works as a two-step coroutine: the
 * first MoveNext starts a WWW request, and the second passes the decompressed result to LoadLevel
 * or reports the request's error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UnityEngine.Rendering;

public partial class LevelSaver
{
	private RootSave ConvertRoot(Root root)
	{
		RootSave rootSave = new RootSave();
		rootSave.GUID = root.GUID.ToString();
		// The list is attached to rootSave before anything is added, so whatever later goes into
		// rootSave.Multiblocks ends up in this same list object.
		List<MultiblockSave> list = new List<MultiblockSave>();
		rootSave.Multiblocks = list;
		Root.PointBlockDictionary matrix = root.GetMatrix();
		// A multiblock covering several points shows up once per point in the matrix, so the
		// Contains check keeps one entry. For example, a block spanning 3 points is added once.
		// The list keeps the order in which each was first met, and that order becomes the save
		// order.
		List<MultiBlock> list2 = new List<MultiBlock>();
		foreach (Point key in matrix.Keys)
		{
			Block block = matrix[key];
			// These tests use the objects' implicit bool conversion, so a missing multiblock or
			// bearing is simply skipped.
			if (block.MultiBlock && !list2.Contains(block.MultiBlock))
			{
				list2.Add(block.MultiBlock);
			}
			// All six bearing slots are checked on their own, so one block can add anywhere from
			// zero to six bearing saves. DownBearing is saved with BearingSide.Bottom.
			if (block.BackBearing)
			{
				this.SaveBearing(block.BackBearing, BearingSide.Back, block, rootSave);
			}
			if (block.ForwardBearing)
			{
				this.SaveBearing(block.ForwardBearing, BearingSide.Forward, block, rootSave);
			}
			if (block.LeftBearing)
			{
				this.SaveBearing(block.LeftBearing, BearingSide.Left, block, rootSave);
			}
			if (block.RightBearing)
			{
				this.SaveBearing(block.RightBearing, BearingSide.Right, block, rootSave);
			}
			if (block.UpBearing)
			{
				this.SaveBearing(block.UpBearing, BearingSide.Up, block, rootSave);
			}
			if (block.DownBearing)
			{
				this.SaveBearing(block.DownBearing, BearingSide.Bottom, block, rootSave);
			}
		}
		foreach (MultiBlock multiBlock in list2)
		{
			// Each handled case first builds the base entry with CreateMultiblockSave2 and then
			// adds its type's own sub-object, colours and connection data. The types grouped near
			// the end only break, and any type not listed matches no case, because there is no
			// default. Neither gets extra state here.
			switch (multiBlock.ItemType)
			{
				case BlockType.DuckPond:
				case BlockType.SmallPipeCross:
				case BlockType.StrutArcMetal:
				case BlockType.StrutLineMetal:
				case BlockType.Barrel:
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
					this.CreateMultiblockSave2(multiBlock, rootSave);
					break;
				
				case BlockType.PushButton:
				{
					MultiblockSave multiblockSave = this.CreateMultiblockSave2(multiBlock, rootSave);
					PushButton component = multiBlock.GetComponent<PushButton>();
					multiblockSave.PushButton = new PushButtonSave
					{
						IsOn = component.IsOn,
						Index = component.Index
					};
					this.WriteConnectionData(multiBlock, multiblockSave);
					break;
				}
				// The save field names differ from the runtime ones: MaxForce takes the engine's
				// Throttle.
				case BlockType.Thruster:
				{
					MultiblockSave multiblockSave2 = this.CreateMultiblockSave2(multiBlock, rootSave);
					JetEngine component2 = multiBlock.GetComponent<JetEngine>();
					multiblockSave2.Thruster = new ThrusterSave
					{
						MaxForce = component2.Throttle,
						IsOn = component2.IsEngineOn,
						IsInputConnected = component2.IsDriverSeatConnected
					};
					this.WriteConnectionData(multiBlock, multiblockSave2);
					break;
				}
				case BlockType.Switch:
				{
					MultiblockSave multiblockSave3 = this.CreateMultiblockSave2(multiBlock, rootSave);
					Switcher component3 = multiBlock.GetComponent<Switcher>();
					multiblockSave3.Switch = new SwitchSave
					{
						IsOn = component3.IsOn,
						Index = component3.Index
					};
					this.WriteConnectionData(multiBlock, multiblockSave3);
					break;
				}
				case BlockType.Sensor:
				{
					MultiblockSave multiblockSave4 = this.CreateMultiblockSave2(multiBlock, rootSave);
					Sensor component4 = multiBlock.GetComponent<Sensor>();
					multiblockSave4.Sensor = new SensorSave
					{
						SwitchMode = component4.SwitchMode,
						RayLength = component4.RayLength,
						IsOn = component4.IsOn
					};
					this.WriteConnectionData(multiBlock, multiblockSave4);
					break;
				}
				case BlockType.DriverSeat:
				{
					MultiblockSave multiblockSave5 = this.CreateMultiblockSave2(multiBlock, rootSave);
					DriverSeat component5 = multiBlock.GetComponent<DriverSeat>();
					multiblockSave5.DriverSeat = new DriverSeatSave
					{
						WheelRotation = component5.WheelRotation
					};
					// One colour is stored per paintable renderer, read from "_SecondaryColor".
					// Colours is therefore positional and follows the order of PaintableRenderers.
					// Reading Renderer.material gives each renderer its own material instance.
					foreach (Renderer renderer in multiBlock.PaintableRenderers)
					{
						Color color = renderer.material.GetColor("_SecondaryColor");
						multiblockSave5.Colors.Add(color);
					}
					this.WriteConnectionData(multiBlock, multiblockSave5);
					break;
				}
				case BlockType.Engine:
				{
					// MaxSpeed is filled from BaseSpeed, not from CurrentSpeed.
					MultiblockSave multiblockSave6 = this.CreateMultiblockSave2(multiBlock, rootSave);
					Engine component6 = multiBlock.GetComponent<Engine>();
					multiblockSave6.Engine = new EngineSave
					{
						CurrentSpeed = component6.CurrentSpeed,
						MaxSpeed = component6.BaseSpeed,
						IsInputConnected = component6.IsDriverSeatConnected
					};
					this.WriteConnectionData(multiBlock, multiblockSave6);
					break;
				}
				case BlockType.Controller:
				{
					MultiblockSave multiblockSave7 = this.CreateMultiblockSave2(multiBlock, rootSave);
					// The Controller is searched for in children too, so it may sit on a child
					// object of the multiblock.
					Controller componentInChildren = multiBlock.GetComponentInChildren<Controller>();
					multiblockSave7.Controller = new ControllerSave
					{
						CurrentPosition = componentInChildren.CurrentPosition,
						IsInputConnected = componentInChildren.IsInputConnected,
						IsLooped = componentInChildren.IsLooped,
						IsOn = componentInChildren.SignalActive,
						Speed = componentInChildren.Speed,
						Bearings = new List<BearingInfoSave>()
					};
					this.WriteConnectionData(multiBlock, multiblockSave7);
					// Each bearing entry keeps its Label as connectionGUID and a cloned copy of
					// its Values array. Because the copy is separate, later changes to the live
					// controller do not change the saved tasks.
					foreach (Controller.BearingEntry bearingEntry in componentInChildren.Bearings)
					{
						multiblockSave7.Controller.Bearings.Add(new BearingInfoSave
						{
							connectionGUID = bearingEntry.Label,
							Tasks = (int[])bearingEntry.Values.Clone()
						});
					}
					break;
				}
				// These types save colours only, with no connection data.
				case BlockType.WheelPlane:
				case BlockType.WheelMilitary:
				case BlockType.Corner:
				case BlockType.Cube:
				case BlockType.Edge:
				case BlockType.Inner:
				{
					MultiblockSave multiblockSave8 = this.CreateMultiblockSave2(multiBlock, rootSave);
					foreach (Renderer renderer2 in multiBlock.PaintableRenderers)
					{
						Color color2 = renderer2.material.GetColor("_SecondaryColor");
						multiblockSave8.Colors.Add(color2);
					}
					break;
				}
				
				// This type saves both colours and the same ThrusterSave shape as a Thruster.
				case BlockType.VK1_A_Jet:
				{
					MultiblockSave multiblockSave9 = this.CreateMultiblockSave2(multiBlock, rootSave);
					foreach (Renderer renderer3 in multiBlock.PaintableRenderers)
					{
						Color color3 = renderer3.material.GetColor("_SecondaryColor");
						multiblockSave9.Colors.Add(color3);
					}
					JetEngine component7 = multiBlock.GetComponent<JetEngine>();
					multiblockSave9.Thruster = new ThrusterSave
					{
						MaxForce = component7.Throttle,
						IsOn = component7.IsEngineOn,
						IsInputConnected = component7.IsDriverSeatConnected
					};
					this.WriteConnectionData(multiBlock, multiblockSave9);
					break;
				}
				// Exactly two colours are saved. The second one comes from renderer 2 under
				// GraphicsTier.Tier1 and from renderer 1 otherwise. So Tier1 needs at least three
				// renderers and other tiers need two.
				case BlockType.SciFiCab:
				{
					MultiblockSave multiblockSave10 = this.CreateMultiblockSave2(multiBlock, rootSave);
					multiblockSave10.Colors.Add(multiBlock.PaintableRenderers[0].material.GetColor("_SecondaryColor"));
					if (Graphics.activeTier == GraphicsTier.Tier1)
					{
						multiblockSave10.Colors.Add(multiBlock.PaintableRenderers[2].material.GetColor("_SecondaryColor"));
					}
					else
					{
						multiblockSave10.Colors.Add(multiBlock.PaintableRenderers[1].material.GetColor("_SecondaryColor"));
					}
					break;
				}
				case BlockType.StrobeLights:
				{
					MultiblockSave multiblockSave11 = this.CreateMultiblockSave2(multiBlock, rootSave);
					// The loop needs at least seven paintable renderers and saves exactly seven
					// colours, indexed 0 to 6.
					for (int i = 0; i < 7; i++)
					{
						multiblockSave11.Colors.Add(multiBlock.PaintableRenderers[i].material.GetColor("_SecondaryColor"));
					}
					this.WriteConnectionData(multiBlock, multiblockSave11);
					break;
				}
				
				case BlockType.SpeechBlock:
				{
					// Only the first renderer's colour is stored, followed by the speech settings.
					MultiblockSave multiblockSave12 = this.CreateMultiblockSave2(multiBlock, rootSave);
					multiblockSave12.Colors.Add(multiBlock.PaintableRenderers[0].material.GetColor("_SecondaryColor"));
					SpeechBlock component8 = multiBlock.GetComponent<SpeechBlock>();
					multiblockSave12.SpeechBlock = new SpeechBlockSave
					{
						Text = component8.Text,
						BaseFrequency = component8.BaseFrequency,
						Voice = component8.Voice
					};
					this.WriteConnectionData(multiBlock, multiblockSave12);
					break;
				}
				// These save just the base entry and their connection data.
				case BlockType.Pixel:
				case BlockType.Beacon:
				case BlockType.Cannon:
				{
					MultiblockSave multiblockSave13 = this.CreateMultiblockSave2(multiBlock, rootSave);
					this.WriteConnectionData(multiBlock, multiblockSave13);
					break;
				}
				case BlockType.LogicAnd:
				case BlockType.LogicOr:
				case BlockType.LogicXor:
				case BlockType.LogicNand:
				case BlockType.LogicNor:
				case BlockType.LogicNxor:
				{
					// The six gate types share one Logic component and one save shape. Only the
					// current Output is stored, as IsOn.
					MultiblockSave multiblockSave14 = this.CreateMultiblockSave2(multiBlock, rootSave);
					Logic component9 = multiBlock.GetComponent<Logic>();
					multiblockSave14.Logic = new LogicSave
					{
						IsOn = component9.Output
					};
					this.WriteConnectionData(multiBlock, multiblockSave14);
					break;
				}
				case BlockType.Timer:
				{
					MultiblockSave multiblockSave15 = this.CreateMultiblockSave2(multiBlock, rootSave);
					Timer component10 = multiBlock.GetComponent<Timer>();
					// The timer's buffer contents are saved along with its size.
					multiblockSave15.Timer = new TimerSave
					{
						IsOn = component10.SignalState,
						Buffer = component10.Buffer,
						BufferSize = component10.BufferSize
					};
					this.WriteConnectionData(multiBlock, multiblockSave15);
					break;
				}
				case BlockType.FlashLights:
				{
					MultiblockSave multiblockSave16 = this.CreateMultiblockSave2(multiBlock, rootSave);
					FlashLights component11 = multiBlock.GetComponent<FlashLights>();
					multiblockSave16.FlashLights = new FlashLightsSave
					{
						Color = component11.BeamColor
					};
					this.WriteConnectionData(multiBlock, multiblockSave16);
					break;
				}
				// Glass reads "_Color" instead of "_SecondaryColor", and only from the first
				// renderer.
				case BlockType.GlassCab1:
				case BlockType.GlassCab2:
				case BlockType.GlassCab3:
				case BlockType.GlassBlock:
				{
					MultiblockSave multiblockSave17 = this.CreateMultiblockSave2(multiBlock, rootSave);
					multiblockSave17.Colors.Add(multiBlock.PaintableRenderers[0].material.GetColor("_Color"));
					break;
				}
				case BlockType.SimpleModBlock:
				case BlockType.WheelModBlock:
				{
					// Mod blocks keep their mod name and UUID, with no colours or connection data.
					MultiblockSave multiblockSave18 = this.CreateMultiblockSave2(multiBlock, rootSave);
					SimpleModBlock component12 = multiBlock.GetComponent<SimpleModBlock>();
					multiblockSave18.SimpleModBlock = new SimpleModBlockSave
					{
						modname = component12.ModName,
						uuid = component12.UUID
					};
					break;
				}
				// For TV and Camera, only the base entry and connection data are saved.
				case BlockType.TV:
				{
					MultiblockSave multiblockSave19 = this.CreateMultiblockSave2(multiBlock, rootSave);
					ScreenTexture component13 = multiBlock.GetComponent<ScreenTexture>();
					this.WriteConnectionData(multiBlock, multiblockSave19);
					break;
				}
				case BlockType.Camera:
				{
					MultiblockSave multiblockSave20 = this.CreateMultiblockSave2(multiBlock, rootSave);
					SecurityCamera component14 = multiBlock.GetComponent<SecurityCamera>();
					this.WriteConnectionData(multiBlock, multiblockSave20);
					break;
				}
				case BlockType.Sign:
				{
					// The sign keeps its text and two colours, but no connection data.
					MultiblockSave multiblockSave21 = this.CreateMultiblockSave2(multiBlock, rootSave);
					Sign component15 = multiBlock.GetComponent<Sign>();
					multiblockSave21.Sign = new SignSave
					{
						Text = component15.Text,
						BackColor = component15.BackgroundColor,
						TextColor = component15.TextColor
					};
					break;
				}
				case BlockType.HoverEngine:
				{
					// HoverLevel is saved as Height.
					MultiblockSave multiblockSave22 = this.CreateMultiblockSave2(multiBlock, rootSave);
					HoverEngine component16 = multiBlock.GetComponent<HoverEngine>();
					multiblockSave22.HoverEngine = new HoverEngineSave
					{
						Height = component16.HoverLevel,
						IsOn = component16.IsHoverActive
					};
					multiblockSave22.Colors.Add(multiBlock.PaintableRenderers[0].material.GetColor("_SecondaryColor"));
					this.WriteConnectionData(multiBlock, multiblockSave22);
					break;
				}
				// These types get no MultiblockSave at all.
				case BlockType.Bearing:
				case BlockType.Nothing:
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
					{
						break;
					}
			}
		}
		return rootSave;
	}

	/// <summary>
	/// ReferenceLoopHandling.Error makes serialization throw on a reference cycle instead of
	/// quietly skipping it. With IgnoreSerializableAttribute set to false, [Serializable] types are
	/// serialized through their fields. The two added converters handle dictionaries and Point
	/// values.
	/// </summary>
	private JsonSerializerSettings CreateJsonSettings()
	{
		JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings
		{
			ReferenceLoopHandling = ReferenceLoopHandling.Error,
			ContractResolver = new DefaultContractResolver
			{
				IgnoreSerializableAttribute = false
			}
		};
		jsonSerializerSettings.Converters.Add(new DictionaryJsonConverter());
		jsonSerializerSettings.Converters.Add(new PointJsonConverter());
		return jsonSerializerSettings;
	}

	/// <summary>
	/// Searches Application.persistentDataPath with SaveFileFinder and a fixed pattern array. It
	/// orders the results by lastWriteTimeSelector, largest first, and maps them with nameSelector.
	/// Both delegates are created once into static fields and reused on later calls. A search that
	/// finds nothing returns an empty list.
	/// </summary>
	public static List<string> ListContainerFilesNewestFirst()
	{
		IEnumerable<FileInfo> files = SaveFileFinder.FindFiles(new DirectoryInfo(Application.persistentDataPath), new string[]
		{
			"OnFirstTick", "container", null, null, null, null, null, null
		});
		if (lastWriteTimeSelector == null)
		{
			lastWriteTimeSelector = new Func<FileInfo, DateTime>(GetModifiedTime);
		}
		IOrderedEnumerable<FileInfo> ordered = files.OrderByDescending(lastWriteTimeSelector);
		if (nameSelector == null)
		{
			nameSelector = new Func<FileInfo, string>(GetFullName);
		}
		return ordered.Select(nameSelector).ToList<string>();
	}

	private static DateTime GetLastWriteTime4(FileInfo file)
	{
		// FileInfo.LastWriteTime is expressed in local time.
		return file.LastWriteTime;
	}

	public void LoadLevel(string json, MonoBehaviour host)
	{
		// CurrentLevel is set before the version check, so even a rejected file replaces it.
		LevelSave levelSave = JsonConvert.DeserializeObject<LevelSave>(json, this.CreateDefaultSerializerSettings());
		this.CurrentLevel = levelSave;
		// Only version 4 is accepted. A version 3 file, for example, gets a status message and
		// loading stops there.
		if (levelSave.Version != 4)
		{
			this.ReportStatus(string.Format("Mismatched Saver Version. Current Version is {0} but you're trying to open file which has version {1}", 4, levelSave.Version));
			return;
		}
		string mapName = levelSave.MapName;
		// Enum.Parse is case-sensitive and throws if MapName is not a WorldId name or is null.
		SceneLoader.WorldId name = (SceneLoader.WorldId)Enum.Parse(typeof(SceneLoader.WorldId), mapName);
		// HasUnsavedChanges is raised before the world load begins.
		this.HasUnsavedChanges = true;
		SceneLoader.StartWorldLoad(name, host);
	}

	/// <summary>
	/// Nothing runs until the returned enumerator is stepped, for example by a coroutine runner.
	/// </summary>
	private IEnumerator LoadLevelRoutine(string json, MonoBehaviour host)
	{
		return new LevelSaver.LoadIterator
		{
			json = json,
			host = host,
			owner = this
		};
	}
	// The level routine's iterator: downloads the level at the address in json (a Build Battle upload, compressed) and loads it
	private class LoadIterator : IEnumerator
	{
		/// <summary>
		/// Passed to the WWW constructor as the request URL.
		/// </summary>
		public string json;

		public MonoBehaviour host;

		public LevelSaver owner;

		/// <summary>
		/// This is null before the first step. That null doubles as the iterator's "not started"
		/// state.
		/// </summary>
		private WWW request;

		public object Current
		{
			get { return request; }
		}

		/// <summary>
		/// The first call starts the request and returns true. The next call handles the result and
		/// returns false, which ends the routine.
		/// </summary>
		public bool MoveNext()
		{
			if (request == null)
			{
				request = new WWW(json);
				return true;
			}
			// A null or empty error means success: the bytes are decompressed to a string and
			// handed to LoadLevel.
			if (string.IsNullOrEmpty(request.error))
			{
				owner.LoadLevel(FileCompression.DecompressBytesToString(request.bytes), host);
			}
			else
			{
				// On failure, the request's error text becomes the status message.
				owner.ReportStatus(request.error);
			}
			return false;
		}

		public void Reset()
		{
			// Clearing the request makes the next MoveNext start a new download.
			request = null;
		}
	}
}
