/*
 * Stores an ISavable object of type T as XML in a named file inside a StorageContainer, plus a
 * ".backup" copy of it. Load reads the main file and falls back to the backup, then to a new T.
 * Whichever file loads successfully is rewritten into the other. Load subscribes to Data's
 * DataChanged event, which sets NeedsToSave. Save writes only when that flag is set. The write
 * time of the last loaded file lets Load skip files that have not changed since.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

using Microsoft.Xna.Framework.Storage;

namespace Storage {
    /// <summary>Provides a data structure for saving data.</summary>
    /// <typeparam name="T">The data inside of the save container.  This should be a serializable data structure.</typeparam>
    public class SaveData<T> : ISaveData where T : class, ISavable, new() {
        /// <summary>
        /// Both names are relative to the container path; for example, "save.xml" gives a backup
        /// named "save.xml.backup".
        /// </summary>
        private readonly string fileName, backupName;
        public T Data { get; private set; }

        /// <summary>True if it needs to save.</summary>
        public bool NeedsToSave { get; private set; }

        public string ContainerNameSuffix { get; set; }

        /// <summary>
        /// The write time of the file Data last came from. Because it starts at MinValue, any
        /// existing main file counts as newer before the first load.
        /// </summary>
        DateTime fileLoadTimestamp = DateTime.MinValue;

        /// <summary>Raised when the data has been loaded.</summary>
        public event EventHandler Loaded;

        /// <summary>Raised after data has been saved.</summary>
        public event EventHandler Saved;

        /// <summary>Initializes a new instance of the SaveData class, setting the file name to save.</summary>
        public SaveData(string fileName) {
            this.fileName = fileName;
            backupName = fileName + ".backup";
        }

        /// <summary>Checks to see if the files need to be loaded.  This is helpful when a device selector opens and cancels, but data has already been loaded.</summary>
        public bool NeedsToLoad(StorageContainer container) {
            var fullPath = Path.Combine(container.Path, fileName);
            // A main file written after the last load returns true, and an unchanged one returns
            // false. A missing main file always returns true, so Load still tries the backup or
            // new data.
            if (File.Exists(fullPath)) return File.GetLastWriteTime(fullPath).CompareTo(fileLoadTimestamp) > 0;
            return true;
        }

        public void Save(StorageContainer container, ILog log) {
            // The flag is set only by dataChanged, so newly loaded or newly created data is not
            // written until it raises DataChanged.
            if (NeedsToSave) {
                SaveMainFile(container, log);
                SaveBackupFile(container, log);
                // The flag is cleared only after both writes succeed; if either throws, it stays
                // true and a later Save retries.
                NeedsToSave = false;
                if (Saved != null) Saved(this, null);
            }
        }

        private void SaveMainFile(StorageContainer container, ILog log) {
            var fullPath = Path.Combine(container.Path, fileName);
            if (log != null) log.LogMessage("Saving main XML file {0}", fullPath);
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StreamWriter(fullPath, false))
                serializer.Serialize(writer, Data);
        }

        private void SaveBackupFile(StorageContainer container, ILog log) {
            var fullPath = Path.Combine(container.Path, backupName);
            if (log != null) log.LogMessage("Saving backup XML file {0}", fullPath);
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StreamWriter(fullPath, false))
                serializer.Serialize(writer, Data);
        }

        /// <summary>Loads saved data.</summary>
        public void Load(StorageContainer container, ILog log) {
            var fullPath = Path.Combine(container.Path, fileName);
            var fullBackupPath = Path.Combine(container.Path, backupName);
            if (!NeedsToLoad(container)) return;
            if (Data != null) Data.DataChanged -= dataChanged;

            if (File.Exists(fullPath)) {
                try {
                    LoadFromMainFile(fullPath, log);
                    fileLoadTimestamp = File.GetLastWriteTime(fullPath);
                    // Save the loaded data to the backup file as well.
                    SaveBackupFile(container, log);
                } catch (Exception e) {
                    if (log != null) log.LogException(e);
                    TryLoadingBackupFile(container, log, fullPath, fullBackupPath);
                }
            } else {
                TryLoadingBackupFile(container, log, fullPath, fullBackupPath);
            }

            if (Data != null) Data.DataChanged += dataChanged;
            if (Loaded != null) Loaded(this, null);
        }

        private void LoadFromMainFile(string fullPath, ILog log) {
            if (log != null) log.LogMessage("Loading main XML file {0}", fullPath);
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StreamReader(fullPath))
                Data = serializer.Deserialize(reader) as T;
        }

        private void LoadFromBackupFile(string fullBackupPath, ILog log) {
            if (log != null) log.LogMessage("Loading backup XML file {0}", fullBackupPath);
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StreamReader(fullBackupPath))
                Data = serializer.Deserialize(reader) as T;
        }

        private void TryLoadingBackupFile(StorageContainer container, ILog log, string fullPath, string fullBackupPath) {
            if (File.Exists(fullBackupPath)) {
                try {
                    LoadFromBackupFile(fullBackupPath, log);
                    // This records the backup's time, while NeedsToLoad compares against the main
                    // file, which is rewritten just after.
                    fileLoadTimestamp = File.GetLastWriteTime(fullBackupPath);
                    // Restore the main file from the backup data.
                    SaveMainFile(container, log);
                } catch (Exception e) {
                    if (log != null) {
                        log.LogException(e);
                        log.LogMessage("Creating new data for {0}", fullPath);
                    }
                    // Data is reset even when log is null; only the messages depend on it.
                    Data = new T();
                }
            } else if (Data == null) {
                if (log != null) {
                    log.LogMessage("Creating new data for {0}", fullPath);
                }
                Data = new T();
            }
        }

        /// <summary>
        /// Runs whenever the current Data raises DataChanged.
        /// </summary>
        private void dataChanged(object sender, EventArgs e) {
            NeedsToSave = true;
        }
    }
}
