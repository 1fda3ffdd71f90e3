#region Using Statements
using System;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace Seltano.HelperClasses
{
    /// <summary>
    /// Represents a StorageDevice Prompt Eventargs object
    /// </summary>
    public class StorageDevicePromptEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// Gets or Sets the PromptForDevice object
        /// </summary>
        public bool PromptForDevice { get; set; }
        #endregion
    }   // End of StorageDevicePromptEventArgs
}   // End of namespace
