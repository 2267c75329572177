/*
 * Static helpers that gather the paths of files matching a search pattern, either directly in a
 * folder or in it and every subfolder, and delete them. Each delete method first fills a new
 * ArrayList through the matching collect method and then deletes each path in list order, so the
 * full listing is taken before any file is removed. CreateDirectoryIfMissing returns null when the
 * folder already exists and the new DirectoryInfo otherwise.
 */
using System.IO;
using System.Collections;

public static class DirectoryUtility
{
    public static System.IO.DirectoryInfo CreateDirectoryIfMissing(string path)
    {
        if (System.IO.Directory.Exists(path))
        {
            return null;
        }

        return System.IO.Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Recursive file listing method, sourced from:
    /// 
    /// http://msdn.microsoft.com/en-us/library/system.io.directory.getfiles.aspx
    /// </summary>
    public static void CollectFilesRecursive(string folder, string pattern, ref System.Collections.ArrayList files)
    {
        // Files of the current folder go into the list before any subfolder is visited, so parent
        // entries come ahead of nested ones.
        string[] foundFiles = System.IO.Directory.GetFiles(folder, pattern);
        files.AddRange(foundFiles);

        string[] subDirectories = System.IO.Directory.GetDirectories(folder);
        foreach (string subDirectory in subDirectories)
        {
            // Recursion is depth-first into the same list, adding one call frame per folder level.
            CollectFilesRecursive(subDirectory, pattern, ref files);            
        }
    }

    /// <summary>
    /// Lists the files matching the given pattern directly within the given folder.
    /// </summary>
    public static void CollectFiles(string folder, string pattern, ref System.Collections.ArrayList files)
    {
        string[] foundFiles = System.IO.Directory.GetFiles(folder, pattern);
        files.AddRange(foundFiles);
    }


    /// <summary>
    /// Deletes the given file pattern directly within the given folder.
    /// </summary>
    public static void DeleteFiles(string folder, string pattern)
    {
        System.Collections.ArrayList files = new System.Collections.ArrayList();
        CollectFiles(folder, pattern, ref files);

        foreach (object entry in files)
        {
            string filePath = (string)entry;
            // File.Delete throws on a file it cannot remove, which ends the loop and leaves the
            // remaining files in place.
            System.IO.File.Delete(filePath);
        }
    }

    /// <summary>
    /// Recursively deletes files
    /// </summary>
    public static void DeleteFilesRecursive(string folder, string pattern)
    {
        System.Collections.ArrayList files = new System.Collections.ArrayList();
        CollectFilesRecursive(folder, pattern, ref files);

        foreach (object entry in files)
        {
            string filePath = (string)entry;
            System.IO.File.Delete(filePath);
        }
    }
}
