/*
 * Stand-in for XNA's Microsoft.Xna.Framework.Storage (the Xbox storage device), which MonoGame
 * 3.8 does not have. The one device is the user's data folder: a container is a real folder
 * named after it under $XDG_DATA_HOME/Seltano (~/.local/share/Seltano), or under the folder the
 * environment variable SELTANO_STORAGE names (tests point it at a temporary folder).
 */
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal static readonly StorageDevice Local = new StorageDevice();

        public bool IsConnected { get { return true; } }

        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetEnvironmentVariable("SELTANO_STORAGE");
            if (string.IsNullOrEmpty(root))
                root = System.IO.Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData), "Seltano");
            return new StorageContainer(Directory.CreateDirectory(
                System.IO.Path.Combine(root, titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path) { Path = path; }

        /// <summary>The folder the game's own files are installed in.</summary>
        public static string TitleLocation { get { return AppContext.BaseDirectory; } }

        public string Path { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose() { IsDisposed = true; }
    }
}
