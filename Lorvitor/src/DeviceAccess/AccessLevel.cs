namespace DeviceAccess {
    /// <summary>
    /// State of a key session. DeviceCache.CheckAccessLevel lets a session through when its state
    /// is at most the level asked for, so Unlocked comes first.
    /// </summary>
    internal enum AccessLevel {
        Unlocked = 0,
        Guest = 1,
        Locked = 2,
        None = 3,
    }
}
