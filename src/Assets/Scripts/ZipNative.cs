/*
 * Wraps the native "zipw" library so the rest of the program can build, read, list and inspect zip
 * archives and compress or decompress raw byte buffers. Each public static method pins its managed
 * arrays with GCHandle, calls one or two native entry points, then frees the handles. Most archive
 * methods accept either a path on disk or, through fileBuffer, an archive already held in memory,
 * in which case the path argument is passed as null. Buffers the native side allocates are copied
 * into managed arrays and then returned through ReleaseBuffer. Entry listings and the
 * directory-add progress count live in static fields that every caller shares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Holds no instance state; every member that keeps data between calls is static, so concurrent
/// callers see and overwrite the same listing and progress fields.
/// </summary>
public class ZipNative
{
	/// <summary>
	/// Takes the entry count produced by ZipGetInfoA and fills two pinned uint arrays of that
	/// length with sizes and dates; the returned native text is read by ListEntriesWithOffsets as
	/// newline-separated names and must be freed with ReleaseBuffer.
	/// </summary>
	[DllImport("zipw", EntryPoint = "zipGetInfo")]
	internal static extern IntPtr ZipGetInfo(string zipArchive, int count, IntPtr sizes, IntPtr dates, IntPtr fileBuffer, int fileBufferSize);

	/// <summary>
	/// Frees memory that the native side allocated; the compress, decompress and listing wrappers
	/// call it on both success and failure paths, so on failure it can receive a zero pointer.
	/// </summary>
	[DllImport("zipw", EntryPoint = "releaseBuffer")]
	internal static extern void ReleaseBuffer(IntPtr buffer);

	[DllImport("zipw", EntryPoint = "zipGetEntrySize")]
	internal static extern int ZipGetEntrySize(string zipArchive, string entry, IntPtr fileBuffer, int fileBufferSize);

	[DllImport("zipw", EntryPoint = "zipEntryExists")]
	internal static extern bool ZipEntryExists(string zipArchive, string entry, IntPtr fileBuffer, int fileBufferSize);

	/// <summary>
	/// Writes the entry into the caller's pinned buffer of bufferSize bytes; the wrappers treat a
	/// return value of 1 as success.
	/// </summary>
	[DllImport("zipw", EntryPoint = "zipEntry2Buffer")]
	internal static extern int ZipEntry2Buffer(string zipArchive, string entry, IntPtr buffer, int bufferSize, IntPtr fileBuffer, int fileBufferSize, [MarshalAs(UnmanagedType.LPStr)] string password);

	[DllImport("zipw", EntryPoint = "zipEntry")]
	internal static extern int ZipEntry(string zipArchive, string entryName, string outPath, IntPtr fileBuffer, int fileBufferSize, IntPtr progress, [MarshalAs(UnmanagedType.LPStr)] string password);

	[DllImport("zipw", EntryPoint = "zipGetInfoA")]
	internal static extern int ZipGetInfoA(string zipArchive, IntPtr info, IntPtr fileBuffer, int fileBufferSize);

	[DllImport("zipw", EntryPoint = "zipGetTotalEntries")]
	internal static extern int ZipGetTotalEntries(string zipArchive, IntPtr fileBuffer, int fileBufferSize);

	[DllImport("zipw", EntryPoint = "zipGetTotalFiles")]
	internal static extern int ZipGetTotalFiles(string zipArchive, IntPtr fileBuffer, int fileBufferSize);

	[DllImport("zipw", EntryPoint = "zipBuf2File")]
	internal static extern bool ZipBuf2File(int level, string zipArchive, string entryName, IntPtr buffer, int bufferSize, string comment, [MarshalAs(UnmanagedType.LPStr)] string password, bool option);

	[DllImport("zipw", EntryPoint = "zipEX")]
	internal static extern int ZipEx(string zipArchive, string directory, IntPtr progressCounter, IntPtr fileBuffer, int fileBufferSize, IntPtr progress, [MarshalAs(UnmanagedType.LPStr)] string password);

	[DllImport("zipw", EntryPoint = "getEntryDateTime")]
	internal static extern uint GetEntryDateTime(string zipArchive, string entryName, IntPtr fileBuffer, int fileBufferSize);

	[DllImport("zipw", EntryPoint = "zipUnGzip")]
	internal static extern int ZipUnGzip(IntPtr source, int sourceSize, IntPtr output, int outputSize, bool hasHeader, bool hasFooter);

	/// <summary>
	/// This is the only import that states a calling convention; the other imports use the platform
	/// default.
	/// </summary>
	[DllImport("zipw", CallingConvention = CallingConvention.Cdecl, EntryPoint = "zsetPermissions")]
	internal static extern int SetPermissions(string filePath, string user, string group, string other);

	[DllImport("zipw", EntryPoint = "zipDeleteFile")]
	internal static extern int ZipDeleteFile(string zipArchive, string entryName, string tempArchive);

	/// <summary>
	/// Allocates the result on the native side and stores its length through outSize; callers treat
	/// a zero length or a zero pointer as failure.
	/// </summary>
	[DllImport("zipw", EntryPoint = "zipDecompressBuffer")]
	internal static extern IntPtr ZipDecompressBuffer(IntPtr source, int sourceSize, ref int outSize);

	[DllImport("zipw", EntryPoint = "zipCompressBuffer")]
	internal static extern IntPtr ZipCompressBuffer(IntPtr source, int sourceSize, int level, ref int outSize);

	[DllImport("zipw", EntryPoint = "zipUnGzip2")]
	internal static extern int ZipUnGzip2(IntPtr source, int sourceSize, IntPtr output, int outputSize);

	[DllImport("zipw", EntryPoint = "zipCD")]
	internal static extern int ZipCd(int level, string zipArchive, string sourceFile, string entryName, string comment, [MarshalAs(UnmanagedType.LPStr)] string password, bool option);

	[DllImport("zipw", EntryPoint = "zipValidateFile")]
	internal static extern bool ZipValidateFile(string zipArchive, IntPtr fileBuffer, int fileBufferSize);

	[DllImport("zipw", EntryPoint = "zipGzip")]
	internal static extern int ZipGzip(IntPtr source, int sourceSize, IntPtr output, int level, bool addHeader, bool addFooter);

	/// <summary>
	/// Passes the directory name, a pinned progress counter and an optional pinned progress array
	/// to ZipEx, and returns the native result unchanged.
	/// </summary>
	public static int CreateDirectoryEntry(string zipArchive, string directory, int[] progressCounter, byte[] fileBuffer = null, int[] progress = null, string password = null)
	{
		// Makes sure the name ends in "/". For example, "assets" becomes "assets/". An empty
		// string makes Substring throw, because Length - 1 is -1.
		if (directory.Substring(directory.Length - 1, 1) != "/")
		{
			directory += "/";
		}
		// Pinning keeps the garbage collector from moving the arrays while native code holds their
		// addresses; each handle is freed on every return path below.
		GCHandle gchandle = GCHandle.Alloc(progressCounter, GCHandleType.Pinned);
		// A one-element scratch array is created when the caller passes none, so the native call
		// always gets a valid address to write progress into.
		if (progress == null)
		{
			progress = new int[1];
		}
		GCHandle gchandle2 = GCHandle.Alloc(progress, GCHandleType.Pinned);
		int result;
		// In-memory mode: the archive path is replaced by null, and the pinned fileBuffer and its
		// length are passed instead.
		if (fileBuffer != null)
		{
			GCHandle gchandle3 = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			if (progress != null)
			{
				result = ZipNative.ZipEx(null, directory, gchandle.AddrOfPinnedObject(), gchandle3.AddrOfPinnedObject(), fileBuffer.Length, gchandle2.AddrOfPinnedObject(), password);
			}
			else
			{
				result = ZipNative.ZipEx(null, directory, gchandle.AddrOfPinnedObject(), gchandle3.AddrOfPinnedObject(), fileBuffer.Length, IntPtr.Zero, password);
			}
			gchandle3.Free();
			gchandle.Free();
			gchandle2.Free();
			return result;
		}
		if (progress != null)
		{
			result = ZipNative.ZipEx(zipArchive, directory, gchandle.AddrOfPinnedObject(), IntPtr.Zero, 0, gchandle2.AddrOfPinnedObject(), password);
		}
		else
		{
			result = ZipNative.ZipEx(zipArchive, directory, gchandle.AddrOfPinnedObject(), IntPtr.Zero, 0, IntPtr.Zero, password);
		}
		gchandle.Free();
		gchandle2.Free();
		return result;
	}

	/// <summary>
	/// Reads the last four bytes of source as a little-endian 32-bit value. For example, trailing
	/// bytes 0x10 0x27 0x00 0x00 give 10000. Values of 2^31 or more come back negative after the
	/// cast, and an array shorter than four bytes throws.
	/// </summary>
	public static int ReadTrailerInt(byte[] source)
	{
		int num = source.Length;
		uint num2 = ((uint)source[num - 4] & 255U) | (((uint)source[num - 3] & 255U) << 8) | (((uint)source[num - 2] & 255U) << 16) | (((uint)source[num - 1] & 255U) << 24);
		return (int)num2;
	}

	public ZipNative()
	{
	}

	/// <summary>
	/// Pins both arrays and passes output.Length as the capacity for the native call; the native
	/// result is returned without interpretation.
	/// </summary>
	public static int GunzipBuffer(byte[] source, byte[] output)
	{
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		GCHandle gchandle2 = GCHandle.Alloc(output, GCHandleType.Pinned);
		int result = ZipNative.ZipUnGzip2(gchandle.AddrOfPinnedObject(), source.Length, gchandle2.AddrOfPinnedObject(), output.Length);
		gchandle.Free();
		gchandle2.Free();
		return result;
	}

	/// <summary>
	/// Decompresses into a caller-supplied array and returns the number of bytes copied, or 0 when
	/// the native call produces nothing.
	/// </summary>
	public static int TryDecompressIntoBuffer(byte[] source, ref byte[] output, bool safe = true)
	{
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		int num = 0;
		IntPtr intPtr = ZipNative.ZipDecompressBuffer(gchandle.AddrOfPinnedObject(), source.Length, ref num);
		if (num == 0 || intPtr == IntPtr.Zero)
		{
			gchandle.Free();
			ZipNative.ReleaseBuffer(intPtr);
			return 0;
		}
		// When the result does not fit, safe mode discards it and returns 0; otherwise the copy is
		// cut short. For example, with a 1500-byte result and a 1024-byte output, safe gives 0 and
		// unsafe copies and returns 1024.
		if (num > output.Length)
		{
			if (safe)
			{
				gchandle.Free();
				ZipNative.ReleaseBuffer(intPtr);
				return 0;
			}
			num = output.Length;
		}
		// The native buffer is copied before it is released, so the returned bytes do not depend
		// on native memory.
		Marshal.Copy(intPtr, output, 0, num);
		gchandle.Free();
		ZipNative.ReleaseBuffer(intPtr);
		return num;
	}

	/// <summary>
	/// Same pin-call-free pattern as GunzipBuffer, but it forwards the hasHeader and hasFooter
	/// flags to the native call so it can read streams that lack either part.
	/// </summary>
	public static int GunzipWithOptions(byte[] source, byte[] output, bool hasHeader = true, bool hasFooter = true)
	{
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		GCHandle gchandle2 = GCHandle.Alloc(output, GCHandleType.Pinned);
		int result = ZipNative.ZipUnGzip(gchandle.AddrOfPinnedObject(), source.Length, gchandle2.AddrOfPinnedObject(), output.Length, hasHeader, hasFooter);
		gchandle.Free();
		gchandle2.Free();
		return result;
	}

	public static int SetFilePermissions(string filePath, string user, string group, string other)
	{
		return ZipNative.SetPermissions(filePath, user, group, other);
	}

	/// <summary>
	/// Reads one entry in two native calls: first its size, then its bytes into an array of exactly
	/// that size. Returns null if the size is not positive or the read does not return 1.
	/// </summary>
	public static byte[] ReadEntryStrict(string zipArchive, string entry, byte[] fileBuffer = null, string password = null)
	{
		// An empty password is treated as no password, so the native side receives null rather
		// than "".
		if (password == string.Empty)
		{
			password = null;
		}
		int num;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			num = ZipNative.ZipGetEntrySize(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		else
		{
			num = ZipNative.ZipGetEntrySize(zipArchive, entry, IntPtr.Zero, 0);
		}
		// A size of zero or below covers both a missing entry and an empty one; neither case gets
		// an array.
		if (num <= 0)
		{
			return null;
		}
		byte[] array = new byte[num];
		GCHandle gchandle2 = GCHandle.Alloc(array, GCHandleType.Pinned);
		int num2;
		if (fileBuffer != null)
		{
			GCHandle gchandle3 = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			num2 = ZipNative.ZipEntry2Buffer(null, entry, gchandle2.AddrOfPinnedObject(), num, gchandle3.AddrOfPinnedObject(), fileBuffer.Length, password);
			gchandle3.Free();
		}
		else
		{
			num2 = ZipNative.ZipEntry2Buffer(zipArchive, entry, gchandle2.AddrOfPinnedObject(), num, IntPtr.Zero, 0, password);
		}
		gchandle2.Free();
		if (num2 != 1)
		{
			return null;
		}
		return array;
	}

	/// <summary>
	/// Replaces an entry with a file from disk. It first removes any existing entry of that name,
	/// then appends the file through ZipCd with the level unclamped. It returns -3 if the removal
	/// step reports a negative code.
	/// </summary>
	public static int AddFileToArchive(string zipArchive, string entryName, string sourceFile, int level = 9, string comment = null, string password = null, bool option = false)
	{
		// A result of zero or above lets the add continue, so an archive without this entry still
		// gets the new one.
		int num = ZipNative.RemoveEntryWithTempFile(zipArchive, entryName);
		if (num < 0)
		{
			return -3;
		}
		if (password == string.Empty)
		{
			password = null;
		}
		if (comment == string.Empty)
		{
			comment = null;
		}
		return ZipNative.ZipCd(level, zipArchive, sourceFile, entryName, comment, password, option);
	}

	/// <summary>
	/// Returns a newly allocated array that exactly fits the decompressed data, or null when the
	/// native call yields no data.
	/// </summary>
	public static byte[] DecompressBuffer(byte[] source)
	{
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		int num = 0;
		IntPtr intPtr = ZipNative.ZipDecompressBuffer(gchandle.AddrOfPinnedObject(), source.Length, ref num);
		if (num == 0 || intPtr == IntPtr.Zero)
		{
			gchandle.Free();
			ZipNative.ReleaseBuffer(intPtr);
			return null;
		}
		byte[] array = new byte[num];
		Marshal.Copy(intPtr, array, 0, num);
		gchandle.Free();
		ZipNative.ReleaseBuffer(intPtr);
		return array;
	}

	/// <summary>
	/// Returns the native size value unchanged; zero or a negative value is passed through for the
	/// caller to interpret.
	/// </summary>
	public static int GetEntryLength(string zipArchive, string entry, byte[] fileBuffer = null)
	{
		int result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipGetEntrySize(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		else
		{
			result = ZipNative.ZipGetEntrySize(zipArchive, entry, IntPtr.Zero, 0);
		}
		return result;
	}

	/// <summary>
	/// Adds several files to one archive and returns the code from the last AddFileToZipFile call
	/// only, so earlier failures are not reported. It returns -3 for a null list, -4 when the entry
	/// name count differs and -10 when any source is missing.
	/// </summary>
	public static int AddMultipleFiles(int level, string zipArchive, string[] sourceFiles, int[] progress = null, bool append = false, string[] entryNames = null, string password = null, bool option = false)
	{
		if (sourceFiles == null)
		{
			return -3;
		}
		if (entryNames != null && entryNames.Length != sourceFiles.Length)
		{
			return -4;
		}
		// Every source is checked before anything is deleted, so a missing file leaves an existing
		// archive untouched.
		for (int i = 0; i < sourceFiles.Length; i++)
		{
			if (!File.Exists(sourceFiles[i]))
			{
				return -10;
			}
		}
		// Without append, the old archive is removed, and each file below is then added with
		// append set to true.
		if (!append && File.Exists(zipArchive))
		{
			File.Delete(zipArchive);
		}
		if (level < 0)
		{
			level = 0;
		}
		if (level > 9)
		{
			level = 9;
		}
		if (password == string.Empty)
		{
			password = null;
		}
		int num2 = 0;
		string[] array = null;
		// Default entry names drop every occurrence of the archive's folder from the source path.
		// For example, archive "/data/out.zip" and source "/data/img/a.png" give "/img/a.png",
		// which keeps the leading slash.
		string directoryName = Path.GetDirectoryName(zipArchive);
		if (entryNames == null)
		{
			array = new string[sourceFiles.Length];
			for (int j = 0; j < sourceFiles.Length; j++)
			{
				array[j] = string.IsNullOrEmpty(directoryName) ? sourceFiles[j] : sourceFiles[j].Replace(directoryName, string.Empty);
			}
		}
		else
		{
			array = entryNames;
		}
		// When the caller supplies entryNames, the array is used directly, so any null slot in it
		// is filled in with a derived name.
		for (int k = 0; k < sourceFiles.Length; k++)
		{
			if (array[k] == null)
			{
				array[k] = string.IsNullOrEmpty(directoryName) ? sourceFiles[k] : sourceFiles[k].Replace(directoryName, string.Empty);
			}
		}
		for (int l = 0; l < sourceFiles.Length; l++)
		{
			// The counter is bumped before each add, so progress[0] has already counted a file
			// while that file is still being written.
			if (progress != null)
			{
				progress[0]++;
			}
			num2 = ZipNative.AddFileToZipFile(level, zipArchive, sourceFiles[l], true, array[l], null, password, option);
		}
		directoryName = null;
		return num2;
	}

	/// <summary>
	/// Reads an entry into a caller-owned buffer without resizing it. Returns the entry size on
	/// success, -18 for a size of zero or below, -19 if the buffer is too small, or the native code
	/// when the read does not return 1.
	/// </summary>
	public static int ReadEntryIntoBuffer(string zipArchive, string entry, ref byte[] fixedBuffer, byte[] fileBuffer = null, string password = null)
	{
		if (password == string.Empty)
		{
			password = null;
		}
		int num;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			num = ZipNative.ZipGetEntrySize(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		else
		{
			num = ZipNative.ZipGetEntrySize(zipArchive, entry, IntPtr.Zero, 0);
		}
		if (num <= 0)
		{
			return -18;
		}
		// Only the first num bytes of fixedBuffer are written; any bytes beyond the entry size
		// keep their old contents.
		if (fixedBuffer.Length < num)
		{
			return -19;
		}
		GCHandle gchandle2 = GCHandle.Alloc(fixedBuffer, GCHandleType.Pinned);
		int num2;
		if (fileBuffer != null)
		{
			GCHandle gchandle3 = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			num2 = ZipNative.ZipEntry2Buffer(null, entry, gchandle2.AddrOfPinnedObject(), num, gchandle3.AddrOfPinnedObject(), fileBuffer.Length, password);
			gchandle3.Free();
		}
		else
		{
			num2 = ZipNative.ZipEntry2Buffer(zipArchive, entry, gchandle2.AddrOfPinnedObject(), num, IntPtr.Zero, 0, password);
		}
		gchandle2.Free();
		if (num2 != 1)
		{
			return num2;
		}
		return num;
	}

	/// <summary>
	/// Compresses source into output, resizing output to the exact compressed length. Returns false
	/// when the native call produces nothing.
	/// </summary>
	public static bool TryCompressIntoBuffer(byte[] source, ref byte[] output, int level)
	{
		if (level < 0)
		{
			level = 0;
		}
		// Levels are clamped to 0–10 here, while the archive-writing methods clamp to 0–9.
		if (level > 10)
		{
			level = 10;
		}
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		int i = 0;
		IntPtr intPtr = ZipNative.ZipCompressBuffer(gchandle.AddrOfPinnedObject(), source.Length, level, ref i);
		if (i == 0 || intPtr == IntPtr.Zero)
		{
			gchandle.Free();
			ZipNative.ReleaseBuffer(intPtr);
			return false;
		}
		Array.Resize<byte>(ref output, i);
		Marshal.Copy(intPtr, output, 0, i);
		gchandle.Free();
		ZipNative.ReleaseBuffer(intPtr);
		return true;
	}

	/// <summary>
	/// Returns the native validation result for a path or for an in-memory archive; result starts
	/// as false but is always overwritten by one of the two calls.
	/// </summary>
	public static bool IsArchiveValidAlt(string zipArchive, byte[] fileBuffer = null)
	{
		bool result = false;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipValidateFile(null, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
			return result;
		}
		result = ZipNative.ZipValidateFile(zipArchive, IntPtr.Zero, 0);
		return result;
	}

	/// <summary>
	/// Counts entries through ZipGetTotalEntries, while the CountArchiveFiles methods call
	/// ZipGetTotalFiles instead.
	/// </summary>
	public static int CountArchiveEntries(string zipArchive, byte[] fileBuffer = null)
	{
		int result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipGetTotalEntries(null, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		else
		{
			result = ZipNative.ZipGetTotalEntries(zipArchive, IntPtr.Zero, 0);
		}
		return result;
	}

	/// <summary>
	/// Like ReadEntryStrict, but it reuses the caller's array by resizing it to the entry size and
	/// returns the raw native code; ReadEntryStrict treats 1 as success. The array is resized
	/// before the read, so on a failed read the caller still holds a buffer of the new length.
	/// </summary>
	public static int ReadEntryResizedBytes(string zipArchive, string entry, ref byte[] buffer, byte[] fileBuffer = null, string password = null)
	{
		if (password == string.Empty)
		{
			password = null;
		}
		int num;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			num = ZipNative.ZipGetEntrySize(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		else
		{
			num = ZipNative.ZipGetEntrySize(zipArchive, entry, IntPtr.Zero, 0);
		}
		if (num <= 0)
		{
			return -18;
		}
		Array.Resize<byte>(ref buffer, num);
		GCHandle gchandle2 = GCHandle.Alloc(buffer, GCHandleType.Pinned);
		int result;
		if (fileBuffer != null)
		{
			GCHandle gchandle3 = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipEntry2Buffer(null, entry, gchandle2.AddrOfPinnedObject(), num, gchandle3.AddrOfPinnedObject(), fileBuffer.Length, password);
			gchandle3.Free();
		}
		else
		{
			result = ZipNative.ZipEntry2Buffer(zipArchive, entry, gchandle2.AddrOfPinnedObject(), num, IntPtr.Zero, 0, password);
		}
		gchandle2.Free();
		return result;
	}

	public static int SetPermissionsForEntry(string filePath, string user, string group, string other)
	{
		return ZipNative.SetPermissions(filePath, user, group, other);
	}

	/// <summary>
	/// Removes an entry by having the native side write a copy without it to zipArchive + ".tmp". A
	/// positive result swaps the copy in for the original; otherwise any leftover temp file is
	/// deleted. The native code is returned either way.
	/// </summary>
	public static int RemoveEntryWithTempFile(string zipArchive, string entryName)
	{
		string text = zipArchive + ".tmp";
		int num = ZipNative.ZipDeleteFile(zipArchive, entryName, text);
		// The original file is deleted before the move because File.Move does not overwrite an
		// existing target.
		if (num > 0)
		{
			File.Delete(zipArchive);
			File.Move(text, zipArchive);
		}
		else if (File.Exists(text))
		{
			File.Delete(text);
		}
		return num;
	}

	/// <summary>
	/// Counts files on disk in every subfolder; a missing directory makes Directory.GetFiles throw.
	/// </summary>
	public static int CountAllFiles(string directory)
	{
		string[] files = Directory.GetFiles(directory, "*", SearchOption.AllDirectories);
		int result = files.Length;
		files = null;
		return result;
	}

	/// <summary>
	/// Returns the compressed bytes in a new array of exact length, or null if compression yields
	/// nothing; the level is clamped to 0–10.
	/// </summary>
	public static byte[] CompressBytesClamped(byte[] source, int level)
	{
		if (level < 0)
		{
			level = 0;
		}
		if (level > 10)
		{
			level = 10;
		}
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		int num = 0;
		IntPtr intPtr = ZipNative.ZipCompressBuffer(gchandle.AddrOfPinnedObject(), source.Length, level, ref num);
		if (num == 0 || intPtr == IntPtr.Zero)
		{
			gchandle.Free();
			ZipNative.ReleaseBuffer(intPtr);
			return null;
		}
		byte[] array = new byte[num];
		Marshal.Copy(intPtr, array, 0, num);
		gchandle.Free();
		ZipNative.ReleaseBuffer(intPtr);
		return array;
	}

	/// <summary>
	/// Replaces zipArchive with an archive of every file under sourceDir, named relative to that
	/// folder and optionally prefixed with its own name. ProgressCounter counts the files added so
	/// another reader can poll it. Nothing happens if the directory does not exist.
	/// </summary>
	public static void AddDirectoryRecursive(string sourceDir, int level, string zipArchive, bool includeRoot = false, string password = null, bool option = false)
	{
		// Backslashes become forward slashes so the split and replace below see one separator
		// style.
		string text = sourceDir.Replace("\\", "/");
		if (Directory.Exists(text))
		{
			if (File.Exists(zipArchive))
			{
				File.Delete(zipArchive);
			}
			string[] array = text.Split(new char[]
			{
				'/'
			});
			// The last path segment becomes the root folder name; for "C:/a/b" it is "b".
			string text2 = array[array.Length - 1];
			string b = text2;
			// The shared counter is reset at the start of each run, so it reports progress for the
			// current call only.
			ZipNative.ProgressCounter = 0;
			if (level < 0)
			{
				level = 0;
			}
			if (level > 9)
			{
				level = 9;
			}
			foreach (string text3 in Directory.GetFiles(text, "*", SearchOption.AllDirectories))
			{
				// The source prefix is swapped for the root name. For example, "C:/a/b/c/d.txt"
				// becomes "b/c/d.txt", and when includeRoot is false the root and its slash are
				// stripped, leaving "c/d.txt".
				string text4 = text3.Replace(text, text2).Replace("\\", "/");
				if (!includeRoot)
				{
					text4 = text4.Substring(b.Length + 1);
				}
				// Each file is appended to the archive; the per-file result is ignored, so a
				// failed add does not stop the loop.
				ZipNative.AddFileToZipFile(level, zipArchive, text3, true, text4, null, password, option);
				int num = ZipNative.ProgressCounter;
				ZipNative.ProgressCounter = num + 1;
			}
		}
	}

	/// <summary>
	/// Decodes the entry's packed MS-DOS date and time. Values 0, 1 and 2 are treated as errors,
	/// and the method logs them and returns the current time instead.
	/// </summary>
	public static DateTime GetEntryDosTimestamp(string zipArchive, string entry, byte[] fileBuffer = null)
	{
		uint num = 0U;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			num = ZipNative.GetEntryDateTime(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		if (fileBuffer == null)
		{
			num = ZipNative.GetEntryDateTime(zipArchive, entry, IntPtr.Zero, 0);
		}
		// The high 16 bits hold the date and the low 16 bits the time. For example, date word
		// 21103 decodes to year 41+1980=2021, month 3 and day 15, and time word 21450 decodes to
		// 10:30 with 10*2=20 seconds.
		uint num2 = (num & 4294901760U) >> 16;
		uint num3 = num & 65535U;
		uint year = (num2 >> 9) + 1980U;
		uint month = (num2 & 480U) >> 5;
		uint day = num2 & 31U;
		uint hour = num3 >> 11;
		uint minute = (num3 & 2016U) >> 5;
		uint second = (num3 & 31U) * 2U;
		// This check runs after decoding, so a value that decodes to an out-of-range month or day
		// still reaches the DateTime constructor and throws there.
		if (num == 0U || num == 1U || num == 2U)
		{
			Debug.Log("Error in getting DateTime");
			return DateTime.Now;
		}
		return new DateTime((int)year, (int)month, (int)day, (int)hour, (int)minute, (int)second);
	}

	/// <summary>
	/// Compresses into a caller-supplied array and returns the native length plus 10 bytes for a
	/// header and 8 for a footer. For example, 100 with both flags gives 118, and 100 with neither
	/// gives 100.
	/// </summary>
	public static int CompressBufferWithOptions(byte[] source, byte[] output, int level, bool addHeader = true, bool addFooter = true)
	{
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		GCHandle gchandle2 = GCHandle.Alloc(output, GCHandleType.Pinned);
		int num = ZipNative.ZipGzip(gchandle.AddrOfPinnedObject(), source.Length, gchandle2.AddrOfPinnedObject(), level, addHeader, addFooter);
		gchandle.Free();
		gchandle2.Free();
		int num2 = 0;
		if (addHeader)
		{
			num2 += 10;
		}
		if (addFooter)
		{
			num2 += 8;
		}
		return num + num2;
	}

	/// <summary>
	/// Returns ZipGetTotalFiles for a path or an in-memory archive; CountArchiveFilesLegacy and
	/// CountArchiveFilesFallback make the same call.
	/// </summary>
	public static int CountArchiveFilesAlt(string zipArchive, byte[] fileBuffer = null)
	{
		int result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipGetTotalFiles(null, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		else
		{
			result = ZipNative.ZipGetTotalFiles(zipArchive, IntPtr.Zero, 0);
		}
		return result;
	}

	public static int SetPermissionsForItem(string filePath, string user, string group, string other)
	{
		return ZipNative.SetPermissions(filePath, user, group, other);
	}

	/// <summary>
	/// Writes a byte array as one entry through ZipBuf2File. Without append, any existing archive
	/// file is deleted first. The level is clamped to 0–9, and empty strings become null.
	/// </summary>
	public static bool AddBytesEntry(int level, string zipArchive, string entryName, byte[] buffer, bool append = false, string comment = null, string password = null, bool option = false)
	{
		if (!append && File.Exists(zipArchive))
		{
			File.Delete(zipArchive);
		}
		// The buffer is pinned before the argument checks and is freed only after the native
		// write.
		GCHandle gchandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
		if (level < 0)
		{
			level = 0;
		}
		if (level > 9)
		{
			level = 9;
		}
		if (password == string.Empty)
		{
			password = null;
		}
		if (comment == string.Empty)
		{
			comment = null;
		}
		bool result = ZipNative.ZipBuf2File(level, zipArchive, entryName, gchandle.AddrOfPinnedObject(), buffer.Length, comment, password, option);
		gchandle.Free();
		return result;
	}

	/// <summary>
	/// Adds one file from disk and returns the ZipCd result, or -10 if the source file is missing,
	/// in which case the archive is not touched.
	/// </summary>
	public static int AddFileToZipFile(int level, string zipArchive, string sourceFile, bool append = false, string entryName = "", string comment = null, string password = null, bool option = false)
	{
		if (!File.Exists(sourceFile))
		{
			return -10;
		}
		if (!append && File.Exists(zipArchive))
		{
			File.Delete(zipArchive);
		}
		// With no entry name given, the entry takes the source's bare file name; for example,
		// "/tmp/x/log.txt" gives "log.txt".
		if (entryName == string.Empty)
		{
			entryName = Path.GetFileName(sourceFile);
		}
		if (level < 0)
		{
			level = 0;
		}
		if (level > 9)
		{
			level = 9;
		}
		if (password == string.Empty)
		{
			password = null;
		}
		if (comment == string.Empty)
		{
			comment = null;
		}
		return ZipNative.ZipCd(level, zipArchive, sourceFile, entryName, comment, password, option);
	}

	public static byte[] DecompressBufferAlt(byte[] source)
	{
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		int num = 0;
		IntPtr intPtr = ZipNative.ZipDecompressBuffer(gchandle.AddrOfPinnedObject(), source.Length, ref num);
		if (num == 0 || intPtr == IntPtr.Zero)
		{
			gchandle.Free();
			ZipNative.ReleaseBuffer(intPtr);
			return null;
		}
		byte[] array = new byte[num];
		Marshal.Copy(intPtr, array, 0, num);
		gchandle.Free();
		ZipNative.ReleaseBuffer(intPtr);
		return array;
	}

	/// <summary>
	/// Passes the entry name and output path to the native ZipEntry call along with a pinned
	/// progress array. It returns -1 without calling if the folder of outPath does not exist, which
	/// includes a bare file name whose folder is "".
	/// </summary>
	public static int AddEntryFromFile(string zipArchive, string entryName, string outPath, byte[] fileBuffer = null, int[] progress = null, string password = null)
	{
		if (!Directory.Exists(Path.GetDirectoryName(outPath)))
		{
			return -1;
		}
		int result = -1;
		if (progress == null)
		{
			progress = new int[1];
		}
		GCHandle gchandle = GCHandle.Alloc(progress, GCHandleType.Pinned);
		if (fileBuffer != null)
		{
			GCHandle gchandle2 = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			if (progress != null)
			{
				result = ZipNative.ZipEntry(null, entryName, outPath, gchandle2.AddrOfPinnedObject(), fileBuffer.Length, gchandle.AddrOfPinnedObject(), password);
			}
			else
			{
				result = ZipNative.ZipEntry(null, entryName, outPath, gchandle2.AddrOfPinnedObject(), fileBuffer.Length, IntPtr.Zero, password);
			}
			gchandle2.Free();
			gchandle.Free();
			return result;
		}
		if (progress != null)
		{
			result = ZipNative.ZipEntry(zipArchive, entryName, outPath, IntPtr.Zero, 0, gchandle.AddrOfPinnedObject(), password);
		}
		else
		{
			result = ZipNative.ZipEntry(zipArchive, entryName, outPath, IntPtr.Zero, 0, IntPtr.Zero, password);
		}
		gchandle.Free();
		return result;
	}

	/// <summary>
	/// Returns the native existence check for a path or an in-memory archive; EntryExistsWithBytes,
	/// EntryExistsAlt and EntryExistsOfBytes make the same call.
	/// </summary>
	public static bool EntryExists(string zipArchive, string entry, byte[] fileBuffer = null)
	{
		bool result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipEntryExists(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
			return result;
		}
		result = ZipNative.ZipEntryExists(zipArchive, entry, IntPtr.Zero, 0);
		return result;
	}

	/// <summary>
	/// Same decompression as the single-argument overload, but it resizes the caller's array to the
	/// exact length and reports success as a bool.
	/// </summary>
	public static bool DecompressBuffer(byte[] source, ref byte[] output)
	{
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		int num = 0;
		IntPtr intPtr = ZipNative.ZipDecompressBuffer(gchandle.AddrOfPinnedObject(), source.Length, ref num);
		if (num == 0 || intPtr == IntPtr.Zero)
		{
			gchandle.Free();
			ZipNative.ReleaseBuffer(intPtr);
			return false;
		}
		Array.Resize<byte>(ref output, num);
		Marshal.Copy(intPtr, output, 0, num);
		gchandle.Free();
		ZipNative.ReleaseBuffer(intPtr);
		return true;
	}

	public static int CountArchiveFilesLegacy(string zipArchive, byte[] fileBuffer = null)
	{
		int result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipGetTotalFiles(null, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		else
		{
			result = ZipNative.ZipGetTotalFiles(zipArchive, IntPtr.Zero, 0);
		}
		return result;
	}

	/// <summary>
	/// Replaces an entry with in-memory bytes by removing any old entry and then appending through
	/// AddBytesEntry. Returns 1 on success, -5 if the removal reports a negative code, and -6 if
	/// the write fails.
	/// </summary>
	public static int AddBytesToArchive(string zipArchive, string entryName, byte[] data, int level = 9, string password = null, bool option = false)
	{
		int num = ZipNative.RemoveEntryWithTempFile(zipArchive, entryName);
		if (num < 0)
		{
			return -5;
		}
		if (ZipNative.AddBytesEntry(level, zipArchive, entryName, data, true, null, password, option))
		{
			return 1;
		}
		return -6;
	}

	public static int GetEntrySizeFromBytes(string zipArchive, string entry, byte[] fileBuffer = null)
	{
		int result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipGetEntrySize(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		else
		{
			result = ZipNative.ZipGetEntrySize(zipArchive, entry, IntPtr.Zero, 0);
		}
		return result;
	}

	/// <summary>
	/// Same behaviour and return codes as AddEntryFromFile.
	/// </summary>
	public static int AddEntryFromFileC(string zipArchive, string entryName, string outPath, byte[] fileBuffer = null, int[] progress = null, string password = null)
	{
		if (!Directory.Exists(Path.GetDirectoryName(outPath)))
		{
			return -1;
		}
		int result = -1;
		if (progress == null)
		{
			progress = new int[1];
		}
		GCHandle gchandle = GCHandle.Alloc(progress, GCHandleType.Pinned);
		if (fileBuffer != null)
		{
			GCHandle gchandle2 = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			if (progress != null)
			{
				result = ZipNative.ZipEntry(null, entryName, outPath, gchandle2.AddrOfPinnedObject(), fileBuffer.Length, gchandle.AddrOfPinnedObject(), password);
			}
			else
			{
				result = ZipNative.ZipEntry(null, entryName, outPath, gchandle2.AddrOfPinnedObject(), fileBuffer.Length, IntPtr.Zero, password);
			}
			gchandle2.Free();
			gchandle.Free();
			return result;
		}
		if (progress != null)
		{
			result = ZipNative.ZipEntry(zipArchive, entryName, outPath, IntPtr.Zero, 0, gchandle.AddrOfPinnedObject(), password);
		}
		else
		{
			result = ZipNative.ZipEntry(zipArchive, entryName, outPath, IntPtr.Zero, 0, IntPtr.Zero, password);
		}
		gchandle.Free();
		return result;
	}

	public static int SetPermissionsForFileB(string filePath, string user, string group, string other)
	{
		return ZipNative.SetPermissions(filePath, user, group, other);
	}

	/// <summary>
	/// Lists every entry into the shared static lists and returns the sum of all entry sizes.
	/// Returns -1 if the count query fails and -2 if the detail query returns no text.
	/// </summary>
	public static long ListEntriesWithOffsets(string zipArchive, string path = null, byte[] fileBuffer = null)
	{
		// The shared results are cleared first, so a failed call leaves them empty rather than
		// holding the previous listing.
		ZipNative.ListedNames.Clear();
		ZipNative.ListedSizes.Clear();
		ZipNative.ListedDates.Clear();
		ZipNative.PositiveEntries = 0;
		ZipNative.OtherEntries = 0;
		int num;
		// The first native call writes the entry count into array[0]; its return value num is
		// passed to the second call and must be positive to go on.
		int[] array = new int[1];
		GCHandle gchandle = GCHandle.Alloc(array, GCHandleType.Pinned);
		if (fileBuffer != null)
		{
			GCHandle gchandle2 = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			num = ZipNative.ZipGetInfoA(null, gchandle.AddrOfPinnedObject(), gchandle2.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle2.Free();
		}
		else
		{
			num = ZipNative.ZipGetInfoA(zipArchive, gchandle.AddrOfPinnedObject(), IntPtr.Zero, 0);
		}
		gchandle.Free();
		if (num <= 0)
		{
			return -1L;
		}
		IntPtr intPtr = IntPtr.Zero;
		// The size and date arrays are sized from array[0], which remains readable after its
		// handle is freed because the managed array itself is still referenced.
		uint[] array2 = new uint[array[0]];
		uint[] array3 = new uint[array[0]];
		GCHandle gchandle3 = GCHandle.Alloc(array2, GCHandleType.Pinned);
		GCHandle gchandle4 = GCHandle.Alloc(array3, GCHandleType.Pinned);
		if (fileBuffer != null)
		{
			GCHandle gchandle5 = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			intPtr = ZipNative.ZipGetInfo(null, num, gchandle3.AddrOfPinnedObject(), gchandle4.AddrOfPinnedObject(), gchandle5.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle5.Free();
		}
		else
		{
			intPtr = ZipNative.ZipGetInfo(zipArchive, num, gchandle3.AddrOfPinnedObject(), gchandle4.AddrOfPinnedObject(), IntPtr.Zero, 0);
		}
		if (intPtr == IntPtr.Zero)
		{
			gchandle3.Free();
			gchandle4.Free();
			return -2L;
		}
		// The native text holds one name per line. If it has fewer lines than the count,
		// ListedNames ends up shorter than ListedSizes and ListedDates.
		string s = Marshal.PtrToStringAuto(intPtr);
		StringReader stringReader = new StringReader(s);
		long num2 = 0L;
		for (int i = 0; i < array[0]; i++)
		{
			string item;
			if ((item = stringReader.ReadLine()) != null)
			{
				ZipNative.ListedNames.Add(item);
			}
			if (array2 != null)
			{
				ZipNative.ListedSizes.Add((long)((ulong)array2[i]));
				num2 += (long)((ulong)array2[i]);
				// Entries with size zero, such as empty files, are counted in OtherEntries. For
				// example, sizes 10, 0 and 5 give a total of 15, PositiveEntries 2 and
				// OtherEntries 1.
				if (array2[i] > 0U)
				{
					ZipNative.PositiveEntries++;
				}
				else
				{
					ZipNative.OtherEntries++;
				}
			}
			if (array3 != null)
			{
				ZipNative.ListedDates.Add((long)((ulong)array3[i]));
			}
		}
		stringReader.Close();
		stringReader.Dispose();
		gchandle3.Free();
		gchandle4.Free();
		// The native name buffer is released only after the reader has consumed the copied string.
		ZipNative.ReleaseBuffer(intPtr);
		array = null;
		array2 = null;
		array3 = null;
		return num2;
	}

	public static bool EntryExistsWithBytes(string zipArchive, string entry, byte[] fileBuffer = null)
	{
		bool result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipEntryExists(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
			return result;
		}
		result = ZipNative.ZipEntryExists(zipArchive, entry, IntPtr.Zero, 0);
		return result;
	}

	public static bool EntryExistsAlt(string zipArchive, string entry, byte[] fileBuffer = null)
	{
		bool result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipEntryExists(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
			return result;
		}
		result = ZipNative.ZipEntryExists(zipArchive, entry, IntPtr.Zero, 0);
		return result;
	}

	public static bool EntryExistsOfBytes(string zipArchive, string entry, byte[] fileBuffer = null)
	{
		bool result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipEntryExists(null, entry, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
			return result;
		}
		result = ZipNative.ZipEntryExists(zipArchive, entry, IntPtr.Zero, 0);
		return result;
	}

	public static int CountArchiveFilesFallback(string zipArchive, byte[] fileBuffer = null)
	{
		int result;
		if (fileBuffer != null)
		{
			GCHandle gchandle = GCHandle.Alloc(fileBuffer, GCHandleType.Pinned);
			result = ZipNative.ZipGetTotalFiles(null, gchandle.AddrOfPinnedObject(), fileBuffer.Length);
			gchandle.Free();
		}
		else
		{
			result = ZipNative.ZipGetTotalFiles(zipArchive, IntPtr.Zero, 0);
		}
		return result;
	}

	/// <summary>
	/// Despite the name, this calls ZipCompressBuffer with the level clamped to 0–10. It then
	/// applies the same fit-or-truncate rule as TryDecompressIntoBuffer and returns the number of
	/// bytes copied, or 0.
	/// </summary>
	public static int DecompressIntoBufferClamped(byte[] source, ref byte[] output, int level, bool safe = true)
	{
		if (level < 0)
		{
			level = 0;
		}
		if (level > 10)
		{
			level = 10;
		}
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		int num = 0;
		IntPtr intPtr = ZipNative.ZipCompressBuffer(gchandle.AddrOfPinnedObject(), source.Length, level, ref num);
		if (num == 0 || intPtr == IntPtr.Zero)
		{
			gchandle.Free();
			ZipNative.ReleaseBuffer(intPtr);
			return 0;
		}
		if (num > output.Length)
		{
			if (safe)
			{
				gchandle.Free();
				ZipNative.ReleaseBuffer(intPtr);
				return 0;
			}
			num = output.Length;
		}
		Marshal.Copy(intPtr, output, 0, num);
		gchandle.Free();
		ZipNative.ReleaseBuffer(intPtr);
		return num;
	}

	/// <summary>
	/// Same call as GunzipBuffer: both arrays are pinned and the ZipUnGzip2 result is returned
	/// unchanged.
	/// </summary>
	public static int Gunzip2IntoBuffer(byte[] source, byte[] output)
	{
		GCHandle gchandle = GCHandle.Alloc(source, GCHandleType.Pinned);
		GCHandle gchandle2 = GCHandle.Alloc(output, GCHandleType.Pinned);
		int result = ZipNative.ZipUnGzip2(gchandle.AddrOfPinnedObject(), source.Length, gchandle2.AddrOfPinnedObject(), output.Length);
		gchandle.Free();
		gchandle2.Free();
		return result;
	}

	/// <summary>
	/// Matches the library name written literally in each DllImport above.
	/// </summary>
	private const string LibraryName = "zipw";

	/// <summary>
	/// Set by ListEntriesWithOffsets to the number of listed entries whose size is above zero.
	/// </summary>
	public static int PositiveEntries;

	/// <summary>
	/// Set by ListEntriesWithOffsets to the number of listed entries whose size is zero.
	/// </summary>
	public static int OtherEntries;

	/// <summary>
	/// Filled by ListEntriesWithOffsets and replaced on each call, so it holds the most recent
	/// listing from any caller.
	/// </summary>
	public static List<string> ListedNames = new List<string>();

	/// <summary>
	/// Holds the entry sizes from the most recent listing, widened from uint to long.
	/// </summary>
	public static List<long> ListedSizes = new List<long>();

	/// <summary>
	/// Holds the raw packed date values from the most recent listing; GetEntryDosTimestamp shows
	/// how such a value is split into date and time fields.
	/// </summary>
	public static List<long> ListedDates = new List<long>();

	/// <summary>
	/// Reset to zero and then incremented once per file by AddDirectoryRecursive.
	/// </summary>
	public static int ProgressCounter = 0;

	/// <summary>
	/// Groups per-archive details such as version, flags, method, size, CRC, comment, password and
	/// the encrypted, compressed and extra-field markers in one value type.
	/// </summary>
	public struct ArchiveFileInfo
	{
		public int Version;

		public int Flags;

		public int Method;

		public int Size;

		public string Comment;

		public int Crc;

		public string Password;

		public bool IsEncrypted;

		public bool IsCompressed;

		public bool HasExtra;
	}
}
