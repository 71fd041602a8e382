using System;
using System.Threading;

using CrossSums.SaveData;

using Engine.Components;
using Engine.Interfaces;
using Engine.Managers;
using Engine.Textures;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

using Storage;

using Texture = Engine.Textures.Texture;

namespace CrossSums
{
	public class CrossSumsGame : Game
	{
		#region Private Properties

		GraphicsDeviceManager graphics;
		ScreenManager screenManager;
		#endregion

		#region Public Properties

		public SaveData<PlayerOptions> PlayerOptions;
		public SaveData<CrossSumsSave> SaveGame;
		public StorageDeviceManager DeviceManager;
		public TextureManager TextureManager;
		public AudioManager AudioManager;
		public SpriteFontManager FontManager;
		#endregion

		#region Message Display Interface

		/// <summary>
		/// Implementation of the MessageDisplay interface.
		/// </summary>
		public IMessageDisplay MessageDisplay;
		#endregion

		#region Construction

		public CrossSumsGame()
		{
			Content.RootDirectory = "Content";

			graphics = new GraphicsDeviceManager(this);
			graphics.PreferredBackBufferWidth = 1280;
			graphics.PreferredBackBufferHeight = 720;
			screenManager = new ScreenManager(this);

			TextureManager = new TextureManager(this);
			Components.Add(TextureManager);

			AudioManager = new AudioManager(this);
			Components.Add(AudioManager);

			FontManager = new SpriteFontManager(this);
			Components.Add(FontManager);

			Components.Add(screenManager);

			MessageDisplay = new MessageDisplayComponent(this);
			Components.Add(MessageDisplay as MessageDisplayComponent);

			Components.Add(new GamerServicesComponent(this));

			screenManager.AddScreen(new BackgroundScreen(), null);
			screenManager.AddScreen(new StartScreen(), null);

			SignedInGamer.SignedOut += SignedInGamer_SignedOut;

			NetworkSession.InviteAccepted += new EventHandler<InviteAcceptedEventArgs>((sender, e) =>
			{
				NetworkSessionComponent.InviteAccepted(screenManager, e);
			});
		}

		/// <summary>
		/// Called when a gamer signs out.  We blow away any multiplayer sessions they are involved in.
		/// </summary>
		public void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
		{
			NetworkSessionComponent.LeaveSessionWithoutConfirmation(screenManager, e.Gamer.PlayerIndex,
				() =>
					{
						LoadingScreen.Load(screenManager, true, null, new BackgroundScreen(), new StartScreen());
					});
		}

		/// <summary>
		/// Load your graphics content.
		/// </summary>
		protected override void LoadContent()
		{
			base.LoadContent();

			FontManager.AddFont("ControllerSpriteFont", @"Textures/SpriteFont");
			FontManager.AddFont("MenuFont", @"Fonts/menuFont");

			bool allTexturesLoaded = false;
			TextureManager.AddTexture(new Texture(this, TextureResources.CellBackground), TextureResources.CellBackground);
			TextureManager.AddTexture(new Texture(this, TextureResources.CellHover), TextureResources.CellHover);
			TextureManager.AddTexture(new Texture(this, TextureResources.SumBottom), TextureResources.SumBottom);
			TextureManager.AddTexture(new Texture(this, TextureResources.SumLeft), TextureResources.SumLeft);
			TextureManager.AddTexture(new Texture(this, TextureResources.SumRight), TextureResources.SumRight);
			TextureManager.AddTexture(new Texture(this, TextureResources.SumTop), TextureResources.SumTop);

			while (!allTexturesLoaded)
			{
				allTexturesLoaded =
					TextureManager.GetTexture(TextureResources.CellBackground).ReadyToRender &&
					TextureManager.GetTexture(TextureResources.CellHover).ReadyToRender &&
					TextureManager.GetTexture(TextureResources.SumBottom).ReadyToRender &&
					TextureManager.GetTexture(TextureResources.SumLeft).ReadyToRender &&
					TextureManager.GetTexture(TextureResources.SumRight).ReadyToRender &&
					TextureManager.GetTexture(TextureResources.SumTop).ReadyToRender;
				Thread.Sleep(100);
			}
		}
		#endregion

		#region IO

		/// <summary>
		/// Notifies the manager class that the selected device was disconnected.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">The arguments detailing the event.</param>
		public void DeviceDisconnected(object sender, StorageDeviceEventArgs e)
		{
#if XBOX360
			e.EventResponse = StorageDeviceSelectorEventResponse.Refresh;
#else
			e.EventResponse = StorageDeviceSelectorEventResponse.Shutdown;
#endif

		}

		/// <summary>
		/// Handles the cancellation of the storage device selector.
		/// </summary>
		public void DeviceSelectorCancelled(object sender, StorageDeviceEventArgs e)
		{
#if XBOX360
			e.EventResponse = StorageDeviceSelectorEventResponse.Refresh;
#else
			e.EventResponse = StorageDeviceSelectorEventResponse.Shutdown;
#endif
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Overridden to save the data on the storage device before the game exits.
		/// </summary>
		/// <param name="sender">The object that triggered the overridden event.</param>
		/// <param name="args">The sender's corresponding arguments.</param>
		protected override void OnExiting(object sender, ExitingEventArgs args)
		{
			DeviceManager?.Save();
			base.OnExiting(sender, args);
		}

		/// <summary>
		/// Overridden to clear the backbuffer.
		/// </summary>
		/// <param name="gameTime">Time passed since the last call to Draw.</param>
		protected override void Draw(GameTime gameTime)
		{
			graphics.GraphicsDevice.Clear(Color.Black);
			base.Draw(gameTime);
		}
		#endregion
	}
}
