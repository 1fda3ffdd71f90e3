#region Using Statements
using System;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace Seltano.HelperClasses
{
    /// <summary>
    /// Represents a StorageDevice event Args object
    /// </summary>
    public class StorageDeviceEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// Gets or sets the EventResponse
        /// </summary>
        public StorageDeviceSelectorEventResponse EventResponse { get; set; }
        #endregion
    }   // End of StorageDeviceEventArgs
}   // End of namespace
