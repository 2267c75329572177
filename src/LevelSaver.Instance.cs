/*
 * Turns the live scene into a versioned level document and reads one back. SaveCurrentLevel
 * gathers the player pose, quick-access slots, the ground root and certain top-level roots into a
 * LevelSave, serializes it with Json.NET settings that add dictionary and point converters, writes
 * it compressed, and then deletes a file at a second path. Roots, bearings, multiblocks and
 * connections are copied into save records that point at each other by GUID strings, not by object
 * references. Loading deserializes, checks the version, keeps the result in CurrentLevel and
 * starts a world-loading routine on a MonoBehaviour the caller supplies. One lazily created
 * instance in Instance2 is shared by Instance and GetInstance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Photon.Pun;
using UnityEngine;

public partial class LevelSaver {
	/// <summary>
	/// ReferenceLoopHandling.Ignore skips a property that would loop back to an object already
	/// being written, where the default would throw. IgnoreSerializableAttribute = false makes
	/// types marked [Serializable] serialize by their fields.
	/// </summary>
	JsonSerializerSettings CreateSerializerSettings2() {
		JsonSerializerSettings settings = new JsonSerializerSettings {
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver {
				IgnoreSerializableAttribute = false
			}
		};

		// Json.NET uses the first converter in the list whose CanConvert accepts a type, so this
		// order matters if both converters claim the same type.
		settings.Converters.Add(new DictionaryJsonConverter());
		settings.Converters.Add(new PointJsonConverter());

		return settings;
	}

	/// <summary>
	/// Builds on BuildRootSave5's record and adds the local pose and mass. The root must have a
	/// Rigidbody, or reading mass throws. Joint data is written only when a ConfigurableJoint is
	/// present, and that joint's object must then carry an InitialRotation.
	/// </summary>
	RootSave BuildRootSave2(Root root) {
		RootSave save = BuildRootSave5(root);
		save.Position = root.transform.localPosition;
		save.Rotation = root.transform.localRotation;
		Rigidbody rigidbody = root.GetComponent<Rigidbody>();
		save.Mass = rigidbody.mass;

		ConfigurableJoint joint = root.GetComponent<ConfigurableJoint>();

		if (joint) {
			if (root.MultiblockAttachedToBearing) {
				save.MultiblockAttachedToBearingGUID = root.MultiblockAttachedToBearing.GUID.ToString();
			}

			save.Joint = new JointSave {
				Anchor = joint.anchor,
				AngularXDrive = joint.angularXDrive,
				AngularYZDrive = joint.angularYZDrive,
				AngularXMotion = joint.angularXMotion,
				AngularYMotion = joint.angularYMotion,
				AngularZMotion = joint.angularZMotion,
				Axis = joint.axis,
				ConnectedAnchor = joint.connectedAnchor,
				SecondaryAxis = joint.secondaryAxis,
				TargetRotation = joint.targetRotation,
				InitialRotation = joint.GetComponent<InitialRotation>().Rotation,
				InitialPosition = joint.GetComponent<InitialRotation>().Position
			};

			// A joint with no connectedBody is attached to the world, so ConnectedBodyGUID stays
			// unset. A body with no Root is likewise left unrecorded.
			if (joint.connectedBody) {
				Root connectedRoot = joint.connectedBody.GetComponent<Root>();

				if (connectedRoot) {
					save.Joint.ConnectedBodyGUID = connectedRoot.GUID.ToString();
				}
			}
		}

		return save;
	}

	void ReportStatus(string message) {
		// Writes the message to the Unity console at error level.
		Debug.LogError(message);
	}

	/// <summary>
	/// Appends one bearing record for the given side of a block. The connection is looked up under
	/// bearing.RootObject. ConnectionsCount counts OtherConnections, while the GUID list is built
	/// from OutgoingConnections, so the two numbers can differ.
	/// </summary>
	void AddBearingSave(GameObject bearingObject, BearingSide side, Block block, RootSave rootSave) {
		Bearing bearing = bearingObject.GetComponentInChildren<Bearing>();
		var bearingSave = new BearingSave {
			BlockPoint = block.PointInRoot,
			Position = bearingObject.transform.localPosition,
			Rotation = bearingObject.transform.localRotation,
			Side = side,
			Multiplier = block.GetMultiplierBySide(side),
			Index = bearing.Index,
			IsNeutral = bearing.IsNeutral,
			IsControlledByEngine = bearing.IsControlledByEngine,
			IsControlledBySeat = bearing.IsControlledBySeat
		};

		bearingSave.Connection = new ConnectionSave();
		Connection connection = bearing.RootObject.GetComponentInChildren<Connection>();
		bearingSave.Connection.GUID = connection.GUID.ToString();
		bearingSave.Connection.ItemType = connection.Type;
		bearingSave.Connection.ConnectionsCount = connection.OtherConnections.Count;

		foreach (var c in connection.OutgoingConnections) {
			bearingSave.Connection.OutgoingConnections.Add(c.Connection.GUID.ToString());
		}

		// Only a side that actually has a joint gets a joint GUID. The joint's object must have a
		// Root, or reading GUID throws.
		ConfigurableJoint joint = block.GetJointBySide(side);

		if (joint) {
			ApplyJointGuid(joint.gameObject.GetComponent<Root>().GUID.ToString(), side, bearingSave);
		}

		rootSave.Bearings.Add(bearingSave);
	}

	static DateTime GetLastWriteTime3(FileInfo file) {
		return file.LastWriteTime;
	}

	public void StartLoadCoroutine(string path, MonoBehaviour runner) {
		// The coroutine runs on the runner, so it stops if that object is deactivated or
		// destroyed.
		runner.StartCoroutine(LoadLevelRoutine(path, runner));
	}

	void ClearStatus(string message) {
	}

	/// <summary>
	/// Creates the shared object on first access. It uses the same Instance2 field as GetInstance,
	/// so both return the same object.
	/// </summary>
	public static LevelSaver Instance {
		get {
			if (Instance2 == null) {
				Instance2 = new LevelSaver();
			}

			return Instance2;
		}
	}

	void LogWarning(string message) {
	}

	/// <summary>
	/// Writes one ConnectionSave per connection, in the multiblock's own order, and appends each to
	/// multiblockSave.Connections.
	/// </summary>
	void SaveConnections(MultiBlock multiblock, MultiblockSave multiblockSave) {
		foreach (var connection in multiblock.Connections) {
			var connectionSave = new ConnectionSave();
			connectionSave.GUID = connection.GUID.ToString();
			connectionSave.ItemType = connection.Type;
			connectionSave.ConnectionsCount = connection.OtherConnections.Count;

			foreach (var c in connection.OutgoingConnections) {
				connectionSave.OutgoingConnections.Add(c.Connection.GUID.ToString());
			}

			multiblockSave.Connections.Add(connectionSave);
		}
	}

	public static string GetBaseFileName(string path) {
		string f = Path.GetFileName(path);
		// Removes the literal's length plus 5 characters from the end of the file name. A name
		// shorter than that makes Substring throw ArgumentOutOfRangeException.
		string e = f.Substring(0, f.Length - (4 + "gzip decompression: success ").Length - 1);
		return e;
	}

	JsonSerializerSettings CreateDefaultSerializerSettings() {
		JsonSerializerSettings settings = new JsonSerializerSettings {
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver {
				IgnoreSerializableAttribute = false
			}
		};

		settings.Converters.Add(new DictionaryJsonConverter());
		settings.Converters.Add(new PointJsonConverter());

		return settings;
	}

	void ApplyJointGuid(string guid, BearingSide side, BearingSave bearingSave) {
		// BearingSide.Bottom fills DownJointGUID. A side that is not listed leaves every GUID
		// field unchanged.
		switch (side) {
			case BearingSide.Back:
				bearingSave.BackJointGUID = guid;
				break;
			case BearingSide.Forward:
				bearingSave.ForwardJointGUID = guid;
				break;
			case BearingSide.Left:
				bearingSave.LeftJointGUID = guid;
				break;
			case BearingSide.Right:
				bearingSave.RightJointGUID = guid;
				break;
			case BearingSide.Up:
				bearingSave.UpJointGUID = guid;
				break;
			case BearingSide.Bottom:
				bearingSave.DownJointGUID = guid;
				break;
		}
	}

	/// <summary>
	/// Searches persistentDataPath for files ending in either suffix, sorts them in descending
	/// order of the key GetModifiedTime2 returns, and maps each one through GetFileFullPath.
	/// </summary>
	public static List<string> ListSaveFilesByDate() {
		return SaveFileFinder.FindFiles(new DirectoryInfo(Application.persistentDataPath), new string[] { "_sss.txt", "_ets.txt" })
			.OrderByDescending(GetModifiedTime2)
			.Select(GetFileFullPath)
			.ToList();
	}

	/// <summary>
	/// The record is added to rootSave before it is returned, so connections the caller adds later
	/// land in the object already held in the list.
	/// </summary>
	MultiblockSave CreateMultiblockSave(MultiBlock multiblock, RootSave rootSave) {
		var multiblockSave = new MultiblockSave {
			IsGrounded = multiblock.IsGrounded,
			ItemType = multiblock.ItemType,
			Position = multiblock.transform.localPosition,
			Rotation = multiblock.transform.localRotation,
			GUID = multiblock.GUID.ToString()
		};

		rootSave.Multiblocks.Add(multiblockSave);
		return multiblockSave;
	}

	public static LevelSaver GetInstance() {
		if (Instance2 == null) {
			Instance2 = new LevelSaver();
		}

		return Instance2;
	}

	public static string GetFileStem2(string path) {
		string f = Path.GetFileName(path);
		// "barrel" has 6 characters, so 10 are removed from the end. A 15-character name keeps its
		// first 5.
		string e = f.Substring(0, f.Length - (4 + "barrel").Length - 0);
		return e;
	}

	void AssignJointGuid(string guid, BearingSide side, BearingSave bearingSave) {
		switch (side) {
			case BearingSide.Back:
				bearingSave.BackJointGUID = guid;
				break;
			case BearingSide.Forward:
				bearingSave.ForwardJointGUID = guid;
				break;
			case BearingSide.Left:
				bearingSave.LeftJointGUID = guid;
				break;
			case BearingSide.Right:
				bearingSave.RightJointGUID = guid;
				break;
			case BearingSide.Up:
				bearingSave.UpJointGUID = guid;
				break;
			case BearingSide.Bottom:
				bearingSave.DownJointGUID = guid;
				break;
		}
	}

	public static string TrimFileName(string path) {
		string f = Path.GetFileName(path);
		// Skips the first character and keeps f.Length - 16 characters. For a 20-character name
		// that is characters 1 through 4, so 15 are dropped from the end.
		string e = f.Substring(1, f.Length - (1 + "_EmissionColor").Length - 1);
		return e;
	}

	public void StartLoading(string path, MonoBehaviour runner) {
		runner.StartCoroutine(LoadLevelRoutine(path, runner));
	}

	void NotifyError(string message) {
	}

	void StoreConnections(MultiBlock multiblock, MultiblockSave multiblockSave) {
		foreach (var connection in multiblock.Connections) {
			var connectionSave = new ConnectionSave();
			connectionSave.GUID = connection.GUID.ToString();
			connectionSave.ItemType = connection.Type;
			connectionSave.ConnectionsCount = connection.OtherConnections.Count;

			foreach (var c in connection.OutgoingConnections) {
				connectionSave.OutgoingConnections.Add(c.Connection.GUID.ToString());
			}

			multiblockSave.Connections.Add(connectionSave);
		}
	}

	/// <summary>
	/// Substring(1, num) takes num characters starting at index 1, so the 'I' is included. For
	/// "xabIc", num is 3 and the result is "abI". With no 'I', num is -1 and Substring throws.
	/// </summary>
	string ExtractSegment(string text) {
		int num = text.IndexOf('I');
		string result = text.Substring(1, num);
		return result;
	}

	/// <summary>
	/// Same search as ListSaveFilesByDate, but in the order the finder returns the files.
	/// </summary>
	public List<string> ListSaveFiles() {
		return SaveFileFinder.FindFiles(new DirectoryInfo(Application.persistentDataPath), new string[] { "_sss.txt", "_ets.txt" })
			.Select(new Func<FileInfo, string>(GetSaveNameFromFile))
			.ToList();
	}

	public static string GetNameWithoutSuffix(string path) {
		string f = Path.GetFileName(path);
		// Removes the literal's length plus 4 characters from the end of the file name, and throws
		// for shorter names.
		string e = f.Substring(0, f.Length - (3 + "by Alex Sampler\n<color=#ff0>x.example/sam</color>").Length - 1);
		return e;
	}

	public void BeginLoading(string path, MonoBehaviour runner) {
		runner.StartCoroutine(LoadLevelRoutine(path, runner));
	}

	public static string GetSaveNameFromFile(string path) {
		string f = Path.GetFileName(path);
		// "_sss.txt" is 8 characters long, so 13 are removed in all. A 20-character name keeps its
		// first 7, and a name under 13 characters throws.
		string e = f.Substring(0, f.Length - (4 + "_sss.txt").Length - 1);
		return e;
	}

	public void LoadLevelFromJson(string json, MonoBehaviour runner) {
		var sj = JsonConvert.DeserializeObject<LevelSave>(json, this.CreateSerializerSettings3());

		// CurrentLevel is set before the version check, so a rejected document still stays in it.
		this.CurrentLevel = sj;

		// Only versions 3 and 5 are accepted. Any other version is reported and nothing further is
		// loaded.
		if (sj.Version != 3 && sj.Version != 5) {
			this.ReportStatus(string.Format("cannon", 7, sj.Version));
			return;
		}

		var mapName = sj.MapName;
		SceneLoader.WorldId map =
			(SceneLoader.WorldId) Enum.Parse(typeof(SceneLoader.WorldId), mapName);
		this.HasUnsavedChanges = true;
		SceneLoader.StartWorldRoutine(map, runner);
	}

	public string SaveCurrentLevel() {
		// QuickAccess is copied into a new list, so later slot changes do not alter the saved
		// level. InDriverSeat is true only while the camera mode is Car.
		var level = new LevelSave {
			Version = 5,
			MapName = this.MapName,
			PlayerPosition = this.PlayerTransform.position,
			PlayerRotation = this.PlayerTransform.rotation,
			QuickAccess = new List<int>(this.QuickAccess.Slots),
			GroundRoot = this.ConvertRoot(this.MainRoot),
			InDriverSeat = this.PartSelector.currentMode == VehicleCameraController.ViewMode.Car
		};

		// In the seat, the current camera target must carry a MultiBlock, whose GUID identifies
		// the seat.
		if (level.InDriverSeat) {
			Transform currentSeat = this.PartSelector.currentTarget;
			MultiBlock currentSeatMultiblock = currentSeat.GetComponent<MultiBlock>();
			level.DriverSeatGUID = currentSeatMultiblock.GUID.ToString();
			level.DriverSeatCameraMode = this.PartSelector.CarUIObject.GetComponent<CarUI>().CurrentCameraMode;
		}

		var gameObjects = UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects();

		// Only scene-root objects with exactly this name are saved as dynamic roots. Nested
		// objects and objects without a Root are skipped.
		foreach (var gameObject in gameObjects) {
			if (gameObject.name == "strut-line-metal") {
				var root = gameObject.GetComponent<Root>();

				if (root) {
					level.DynamicRoots.Add(this.BuildRootSaveForBackup(root));
				}
			}
		}

		var serialized = JsonConvert.SerializeObject(level,
			Formatting.Indented,
			this.CreateSerializerSettings());
		object[] p = new object[8];
		p[0] = "mailto:";
		p[1] = 2;
		p[2] = "ZlibStream";
		p[7] = this.SaveName;
		// string.Concat turns null array slots into empty strings, so the unset slots add nothing
		// to the path.
		string oldPath = string.Concat(p);
		object[] q = new object[7];
		q[0] = "no lang: ";
		q[1] = this.SaveName;
		q[2] = "Mouse Y";
		q[5] = 4;
		q[6] = "Controller: ";
		string savePath = string.Concat(q);

		FileCompression.CompressTextToFile(serialized, savePath);

		// The file at the other path is deleted only after the compressed write call has returned.
		if (File.Exists(oldPath)) {
			File.Delete(oldPath);
		}

		return savePath;
	}

	string ExtractBeforeMarker(string text) {
		// Returns the text before the first 'E'. That is empty if 'E' comes first, and Substring
		// throws if there is none.
		int num = text.IndexOf('E');
		string result = text.Substring(0, num);
		return result;
	}

	string ExtractBeforeSeparator(string text) {
		// Same as ExtractBeforeMarker, but cuts at the first 'l'.
		int num = text.IndexOf('l');
		string result = text.Substring(0, num);
		return result;
	}

	void ShowMessage(string message) {
	}

	/// <summary>
	/// Key selector for sorting files by last write time.
	/// </summary>
	static DateTime GetFileWriteTime(FileInfo file) {
		return file.LastWriteTime;
	}

	static string GetFullPath(FileInfo file) {
		return file.FullName;
	}

	/// <summary>
	/// Produces the same records as SaveConnections.
	/// </summary>
	void WriteConnections(MultiBlock multiblock, MultiblockSave multiblockSave) {
		foreach (var connection in multiblock.Connections) {
			var connectionSave = new ConnectionSave();
			connectionSave.GUID = connection.GUID.ToString();
			connectionSave.ItemType = connection.Type;
			connectionSave.ConnectionsCount = connection.OtherConnections.Count;

			foreach (var c in connection.OutgoingConnections) {
				connectionSave.OutgoingConnections.Add(c.Connection.GUID.ToString());
			}

			multiblockSave.Connections.Add(connectionSave);
		}
	}

	/// <summary>
	/// Same side-to-field mapping as ApplyJointGuid.
	/// </summary>
	void ApplyBearingGuid(string guid, BearingSide side, BearingSave bearingSave) {
		switch (side) {
			case BearingSide.Back:
				bearingSave.BackJointGUID = guid;
				break;
			case BearingSide.Forward:
				bearingSave.ForwardJointGUID = guid;
				break;
			case BearingSide.Left:
				bearingSave.LeftJointGUID = guid;
				break;
			case BearingSide.Right:
				bearingSave.RightJointGUID = guid;
				break;
			case BearingSide.Up:
				bearingSave.UpJointGUID = guid;
				break;
			case BearingSide.Bottom:
				bearingSave.DownJointGUID = guid;
				break;
		}
	}
}
