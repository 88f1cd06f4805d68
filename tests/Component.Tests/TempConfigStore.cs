using System;
using System.IO;
using Sydefen.Utils.ConfigDBManager;

namespace Component.Tests
{
    /// <summary>
    /// Test helper in place of the runtime's configuration database: a configuration store in a
    /// folder of its own under the temp folder, removed again on Dispose.
    /// </summary>
    public sealed class TempConfigStore : IDisposable
    {
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "ComponentTests_" + Guid.NewGuid().ToString("N"));

        public TempConfigStore()
        {
            Directory.CreateDirectory(_Folder);
            Manager = new ConfigDbAccessManager();
            Manager.Initialize(Path.Combine(_Folder, "RunTimeConfig.EisDB"));
        }

        public ConfigDbAccessManager Manager { get; private set; }

        public void Dispose()
        {
            Manager.Dispose();
            try
            {
                Directory.Delete(_Folder, true);
            }
            catch (IOException)
            {
                // SQLite may still hold the file for a moment; the temp folder is cleaned later.
            }
        }
    }
}
