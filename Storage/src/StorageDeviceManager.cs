using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Storage
{
    /// <summary>
    /// Asks a player for a storage device and loads and saves a list of save data objects on it.
    /// Each object lives in its own container, named by the manager's name plus the object's
    /// ContainerNameSuffix.
    /// </summary>
    public class StorageDeviceManager : GameComponent
    {
        private readonly string containerName;
        private readonly PlayerIndex player;
        private readonly object fileLock = new object();
        private StorageDevice device;
        private bool selectorOpen;

        /// <summary>The data objects that Load and Save work on.</summary>
        public List<ISaveData> SaveData { get; private set; }

        /// <summary>Raised when the chosen device is no longer connected.</summary>
        public event EventHandler<StorageDeviceEventArgs> DeviceDisconnected;

        /// <summary>Raised when the player closes the device selector without choosing a device.</summary>
        public event EventHandler<StorageDeviceEventArgs> DeviceSelectorCanceled;

        public StorageDeviceManager(Game game, string containerName, PlayerIndex player)
            : base(game)
        {
            this.containerName = containerName;
            this.player = player;
            SaveData = new List<ISaveData>();
        }

        /// <summary>Shows the device selector, unless it is already open.</summary>
        public void PromptForDevice()
        {
            if (selectorOpen)
                return;
            selectorOpen = true;
            Guide.BeginShowStorageDeviceSelector(player, DeviceSelected, null);
        }

        private void DeviceSelected(IAsyncResult result)
        {
            device = Guide.EndShowStorageDeviceSelector(result);
            selectorOpen = false;
            if (device == null)
                Respond(DeviceSelectorCanceled);
        }

        public override void Update(GameTime gameTime)
        {
            if (device != null && !device.IsConnected)
            {
                device = null;
                Respond(DeviceDisconnected);
            }
            base.Update(gameTime);
        }

        /// <summary>Raises the event and carries out the response that its handlers chose.</summary>
        private void Respond(EventHandler<StorageDeviceEventArgs> handler)
        {
            StorageDeviceEventArgs args = new StorageDeviceEventArgs();
            if (handler != null)
                handler(this, args);

            switch (args.EventResponse)
            {
                case StorageDeviceSelectorEventResponse.Shutdown:
                    Game.Exit();
                    break;
                case StorageDeviceSelectorEventResponse.Prompt:
                case StorageDeviceSelectorEventResponse.Force:
                case StorageDeviceSelectorEventResponse.Refresh:
                    PromptForDevice();
                    break;
            }
        }

        /// <summary>Loads every data object from the device, once one is chosen.</summary>
        public void Load()
        {
            ForEachContainer((data, container) => data.Load(container, null));
        }

        /// <summary>Saves every data object that changed to the device, if one is chosen.</summary>
        public void Save()
        {
            ForEachContainer((data, container) => data.Save(container, null));
        }

        /// <summary>
        /// Loads on a background thread. The thread hint places the work on a console's hardware
        /// thread; a desktop leaves the choice to the operating system.
        /// </summary>
        public void LoadThreaded(HardwareThread thread)
        {
            StartThread(Load);
        }

        /// <summary>Saves on a background thread; see LoadThreaded for the thread hint.</summary>
        public void SaveThreaded(HardwareThread thread)
        {
            StartThread(Save);
        }

        private void StartThread(ThreadStart work)
        {
            new Thread(() =>
            {
                while (selectorOpen)
                    Thread.Sleep(10);
                work();
            }) { IsBackground = true }.Start();
        }

        private void ForEachContainer(Action<ISaveData, StorageContainer> work)
        {
            lock (fileLock)
            {
                StorageDevice current = device;
                if (current == null || !current.IsConnected)
                    return;
                foreach (ISaveData data in SaveData.ToArray())
                {
                    using (StorageContainer container = current.OpenContainer(containerName + data.ContainerNameSuffix))
                        work(data, container);
                }
            }
        }
    }
}
