/*
 * Test base class that creates a uniquely named temporary folder on construction and deletes it
 * with all its contents on Dispose, so test files never collide or remain.
 */
using System;
using System.IO;

namespace Tallenex.CommonInterfaces.Tests
{
    /// <summary>
    /// Gives each test class a fresh temporary folder and removes it afterwards.
    /// </summary>
    public abstract class TempFolder : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the GUID suffix gives every test its own
        /// empty folder.
        /// </summary>
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "tallenex-tests-" + Guid.NewGuid().ToString("N"));

        protected TempFolder()
        {
            Directory.CreateDirectory(Root);
        }

        protected string PathOf(string name)
        {
            return Path.Combine(Root, name);
        }

        public void Dispose()
        {
            // Deletes recursively, because tests leave subfolders and files behind.
            Directory.Delete(Root, true);
        }
    }

    public class Settings
    {
        public string Name { get; set; }
        public int Count { get; set; }
    }
}
