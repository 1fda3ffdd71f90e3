/*
 * Reads and writes the GameData high scores as one XML file inside a storage container opened from
 * the game's storage device manager. Load opens the container on its first call, and Save writes
 * into that same container without opening it, so Load must run before Save. Load returns
 * default(GameData) when the file does not exist yet. UnLoad disposes the container.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System;

using Seltano.HelperClasses;

namespace Seltano
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class SaveGameStorage : Microsoft.Xna.Framework.GameComponent
    {
        /// <summary>
        /// This is the container name given to OpenContainer.
        /// </summary>
        private const string GameTitle = "Synevel's Pool Of seltano";

        private const string FileName = "HighScores9d.xml";

        SeltanoGame BGame;

        private StorageContainer container = null;

        public SaveGameStorage(Game game)
            : base(game)
        {

            BGame = Game.Services.GetService(typeof(SeltanoGame)) as SeltanoGame;

        }



        public void Save(GameData sg)
        {
            // The container is only ever assigned in Load, so it is null here if Load has not run.
            string filePath = Path.Combine(container.Path, FileName);

            // FileMode.Create truncates any existing file, so each save replaces the whole file.
            using (FileStream dataFile = File.Open(filePath, FileMode.Create))
            {
                XmlSerializer serialiser = new XmlSerializer(typeof(GameData));
                serialiser.Serialize(dataFile, sg);

                dataFile.Flush();
                dataFile.Close();
            }

        }


        /// <summary>
        /// Attempt to load game state from file, if present
        /// </summary>
        public GameData Load()
        {

            GameData sg;

            sg = default(GameData);

            // Lazy initialise StorageContainer
            if (container == null)
            {
                container = BGame.BStorageDeviceManager.Device.OpenContainer(GameTitle);
            }

            string filePath = Path.Combine(container.Path, FileName);

            // Check that there's some data to load first
            if (!File.Exists(filePath))
            {
                // When no save file exists, default(GameData) is returned without deserialising.
                return sg;
            }

            // The file is known to exist at this point and is opened read-only.
            using (FileStream data = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(GameData));
                sg = (GameData)serializer.Deserialize(data);

                data.Close();
            }

            return sg;

        }




        /// <summary>
        /// Releases the storage container if it is still open.
        /// </summary>
        public void UnLoad()
        {
            // The container is disposed only once. It stays assigned afterwards, so Load will not
            // open a new one.
            if (container != null && !container.IsDisposed)
            {
                container.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }

}
