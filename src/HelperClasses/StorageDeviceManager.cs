/*
 * Holds the storage device the game saves to. When it initializes it shows the storage device
 * selector, and Device is the device chosen there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Seltano.HelperClasses
{
    public class StorageDeviceManager : GameComponent
    {
        public StorageDevice Device { get; private set; }

        public StorageDeviceManager(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            Guide.BeginShowStorageDeviceSelector(
                result => Device = Guide.EndShowStorageDeviceSelector(result), null);
            base.Initialize();
        }
    }
}
