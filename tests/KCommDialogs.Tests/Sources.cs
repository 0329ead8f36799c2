/*
 * Finds the solution folder by walking up from the test binaries, then lists source files of one
 * pattern in the CustomControls and KCommDialogsWPF folders, skipping build output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace KCommDialogs.Tests
{
    /// <summary>
    /// The sources of both parts, read as text.
    /// </summary>
    static class Sources
    {
        /// <summary>
        /// Found once, when the type is first used.
        /// </summary>
        public static readonly string Root = FindRoot();

        public static IEnumerable<string> Files(string pattern)
        {
            // The separators on both sides match only whole obj or bin folders, so generated files
            // under obj are not read.
            return new[] { "CustomControls", "KCommDialogsWPF" }
                .SelectMany(part => Directory.GetFiles(Path.Combine(Root, part), pattern, SearchOption.AllDirectories))
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar)
                         && !f.Contains(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar));
        }

        private static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            // At the drive root GetDirectoryName gives null, so a tree without the solution file
            // stops here with an exception.
            while (!File.Exists(Path.Combine(dir, "KCommDialogs.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}
