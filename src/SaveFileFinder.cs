/*
 * Lists a directory's files, without subfolders, whose names end with any of the given suffixes;
 * matching is case-sensitive.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class SaveFileFinder
{
	public static IEnumerable<FileInfo> FindFiles(DirectoryInfo directory, string[] endings)
	{
		return directory.GetFiles().Where(file => endings.Any(ending => file.Name.EndsWith(ending)));
	}
}
