/*
 * Gives each test its own directory under the temp folder and deletes it with everything inside on
 * Dispose.
 */
using System;
using System.IO;

namespace Torlafen.Tests
{
    /// <summary>A fresh directory under the system temp folder, removed on Dispose.</summary>
    sealed class TempDir : IDisposable
    {
        public readonly string Path;

        public TempDir()
        {
            // The "N" format gives 32 hex digits with no hyphens, so test classes running in
            // parallel get separate directories.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "torlafen-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string File(string name) => System.IO.Path.Combine(Path, name);

        public void Dispose()
        {
            // Only IOException, such as from a file still in use, is swallowed; other errors still
            // fail the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
