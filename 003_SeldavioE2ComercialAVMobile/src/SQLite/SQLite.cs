using System;

namespace SQLite
{
    public enum NotifyTableChangedAction
    {
        Insert = 0,
        Update = 1,
        Delete = 2
    }

    /// <summary>
    /// Flags can be combined with bitwise OR, e.g. ReadWrite | Create = 6 opens the file and
    /// creates it if absent.
    /// </summary>
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1,
        ReadWrite = 2,
        Create = 4,
        NoMutex = 0x8000,
        FullMutex = 0x10000,
        SharedCache = 0x20000,
        PrivateCache = 0x40000,
        /// <summary>
        /// The Protection values are not single bits: 0x00300000 equals 0x00100000 | 0x00200000, so
        /// test them by equality on the masked value, not by HasFlag.
        /// </summary>
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000
    }
}
