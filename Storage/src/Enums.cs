namespace Storage {
    /// <summary>Enumerator for Device Selector responses.</summary>
    public enum StorageDeviceSelectorEventResponse
    {
        None,
        Prompt,
        Force,
        Refresh,
        Shutdown,
    }

    /// <summary>Enumerator to select how many storage devices there are. Use the out of number.</summary>
    public enum HardwareThread
    {
        One = 1,
        Three = 3
        ,Four = 4
        ,Five = 5
        ,LeastUsed
        ,Player
    }
}
