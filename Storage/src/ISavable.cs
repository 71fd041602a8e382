using System;

namespace Storage
{
    /// <summary>Interface referring to classes that compose GameDataSave.</summary>
    public interface ISavable
    {
        /// <summary>Raised when the data has changed.</summary>
        event EventHandler DataChanged;
    }
}
