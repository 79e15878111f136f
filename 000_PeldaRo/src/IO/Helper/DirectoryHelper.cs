/*
 * Returns the full paths of a folder's files that match "*." plus the extension, or null rather
 * than an empty list when none match.
 */
using System.Collections.Generic;
using System.IO;

namespace PeldaRo.IO.Helper
{
    /// <summary>
    ///     目录帮助器
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>
        ///     获取目录下指定扩展名的文件全路径，没有时为null
        /// </summary>
        public static List<string> GetFiles(string folder, string extension)
        {
            string[] files = Directory.GetFiles(folder, "*." + extension);
            return files.Length == 0 ? null : new List<string>(files);
        }
    }
}
