using QuariLix.Settings;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace QuariLix.Gaze.GazeDataExplorer
{
    /// <summary>
    /// Converts between absolute file paths and paths relative to a project folder, so a project
    /// can be moved together with its data files.
    /// </summary>
    class PathHelper
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
        static extern bool PathRelativePathTo(StringBuilder pszPath, string
        pszFrom, FileAttributes dwAttrFrom, string pszTo, FileAttributes
        dwAttrTo);
        
        /// <summary>
        /// Returns the path of a file relative to a folder path.
        /// </summary>
        public static string GetRelativePath(string absolutePath, string folderPath)
        {
            // The buffer must hold the relative path that the call writes, and 1024 characters
            // leaves room past the usual path limit.
            StringBuilder path = new StringBuilder(1024);
            bool isPathRelative = PathRelativePathTo(path, folderPath, FileAttributes.Directory, absolutePath, FileAttributes.Normal);
            // When no relative path exists, for example across drives, the absolute path is kept.
            return isPathRelative ? path.ToString() : absolutePath;
        }

        /// <summary>
        /// Returns the absolute path of a file given the relative path of the file and a folder path of the folder that contains the file.
        /// </summary>
        public static string GetAbsolutePath(string relativePath, string folderPath)
        {
            string combine = Path.Combine(folderPath, relativePath);
            // GetFullPath resolves ".." and "." segments, so "..\data\a.csv" under "C:\proj"
            // becomes "C:\data\a.csv", and keeps '#' and '%' in file names as they are.
            return Path.GetFullPath(combine);
        }
    }
}
