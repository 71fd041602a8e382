using System;

namespace Storage
{
    /// <summary>Carries the response that a handler chooses for a storage device event.</summary>
    public class StorageDeviceEventArgs : EventArgs
    {
        public StorageDeviceSelectorEventResponse EventResponse { get; set; }
    }
}
