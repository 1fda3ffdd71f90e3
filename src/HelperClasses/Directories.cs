/*
 * Builds the game's folder paths by joining the title's install location with fixed relative
 * subfolders. Each property recomputes its path on every read, and the private constructor stops
 * the class from being instantiated.
 */
namespace Seltano.HelperClasses
{
    using Microsoft.Xna.Framework.Storage;
    using System.IO;

    internal class Directories
    {
        public static readonly string GameBaseDirectory = StorageContainer.TitleLocation;
        public static string ContentDirectory
        {
            get { return Path.Combine(GameBaseDirectory, "Content"); }
        }
        public static string SoundsDirectory
        {
            get { return Path.Combine(GameBaseDirectory, @"Content\Audio"); }
        }
        public static string ScreenshotsDirectory
        {
            get { return Path.Combine(GameBaseDirectory, @"Screenshots"); }
        }

        private Directories() { }
    }
}
