using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using CrossSums.Enumerations;
using CrossSums.Networking;
using CrossSums.SaveData;
using Engine.Components;
using Engine.Interfaces;
using Engine.Managers;
using Engine.Textures;
using Texture = Engine.Textures.Texture;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Storage;

namespace CrossSums
{
	/// <summary>
	/// The gameplay screen is where the actual 'playing' gets handled.
	/// </summary>
	internal class GameplayScreen : GameScreen
	{
		#region Variables

		/// <summary>
		/// This is the currently active network session.
		/// </summary>
		private NetworkSession networkSession = null;

		private SaveData.CrossSumsSolution _Solution;
		private int _SelectionIndex;
		private SelectionModes _SelectionMode;

		private Random random = new Random();

		private static readonly TimeSpan _WarningFadeInTime = TimeSpan.FromSeconds(0.25f);
		private static readonly TimeSpan _WarningShowTime = TimeSpan.FromSeconds(2f);
		private static readonly TimeSpan _WarningFadeOutTime = TimeSpan.FromSeconds(0.5f);

		private List<WarningMessage> _WarningMessages;

		private class WarningMessage
		{
			public int Index;
			public TimeSpan Age;
			public WarningMessage(int index)
			{
				Index = index;
				Age = TimeSpan.Zero;
			}
		}

		#endregion

		#region Initialization

		private ThreadManager LoadThreadManager = new ThreadManager();
		private int loadAttempts;
		private Exception loadException;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GameplayScreen(NetworkSession networkSession)
		{
			this.networkSession = networkSession;

			TransitionOnTime = TimeSpan.FromSeconds(1.5);
			TransitionOffTime = TimeSpan.FromSeconds(0.5);

			networkSession.AllowJoinInProgress = false;

			_WarningMessages = new List<WarningMessage>();

			LoadThreadManager.OnItemComplete += new ThreadManager.ItemCompleteHandler(LoadThreadManager_OnItemComplete);

			HoverModeEntered += new EventHandler<PlayerIndexEventArgs>(OnHoverModeEntered);
			HoverModeExited += new EventHandler<PlayerIndexEventArgs>(OnHoverModeExited);
			SelectionModeEntered += new EventHandler<PlayerIndexEventArgs>(OnSelectionModeEntered);
			SelectionModeExited += new EventHandler<PlayerIndexEventArgs>(OnSelectionModeExited);
			PuzzleCompleted += new EventHandler<PlayerIndexEventArgs>(OnPuzzleCompleted);
		}

		/// <summary>
		/// Queues the loading of this screen's content on a background thread.
		/// </summary>
		public override void LoadContent()
		{
			LoadThreadManager.QueueItem(OnBeginLoad);
		}

		private void OnBeginLoad(object stateInfo)
		{
			base.LoadContent();

			FontManager.AddFont("Cell", @"Fonts/CellFont");
			FontManager.AddFont("Sum", @"Fonts/SumFont");

			bool FinishedAddingTextures = false;
			TextureManager.AddTexture(new Texture(ScreenManager.Game, TextureResources.CellBackground), TextureResources.CellBackground);
			TextureManager.AddTexture(new Texture(ScreenManager.Game, TextureResources.CellHover), TextureResources.CellHover);
			TextureManager.AddTexture(new Texture(ScreenManager.Game, TextureResources.SumBottom), TextureResources.SumBottom);
			TextureManager.AddTexture(new Texture(ScreenManager.Game, TextureResources.SumLeft), TextureResources.SumLeft);
			TextureManager.AddTexture(new Texture(ScreenManager.Game, TextureResources.SumRight), TextureResources.SumRight);
			TextureManager.AddTexture(new Texture(ScreenManager.Game, TextureResources.SumTop), TextureResources.SumTop);

			while (!FinishedAddingTextures)
			{
				FinishedAddingTextures = TextureManager.GetTexture(TextureResources.CellBackground).ReadyToRender &&
					TextureManager.GetTexture(TextureResources.CellHover).ReadyToRender &&
					TextureManager.GetTexture(TextureResources.SumBottom).ReadyToRender && 
					TextureManager.GetTexture(TextureResources.SumLeft).ReadyToRender &&
					TextureManager.GetTexture(TextureResources.SumRight).ReadyToRender &&
					TextureManager.GetTexture(TextureResources.SumTop).ReadyToRender;

				Thread.Sleep(100);
			}

			// Get session properties
			SessionProperties sessionProperties = new SessionProperties(ref networkSession);

			if (sessionProperties.GameType == GameTypes.NewGame)
			{
				_Solution = GetSolution(sessionProperties.Rating, sessionProperties.Width, sessionProperties.Height);

				sessionProperties.SolutionID = _Solution.ID;
				sessionProperties.Rating = _Solution.Rating;
				sessionProperties.WriteProperties(ref networkSession);

				SaveGame.SolutionID = _Solution.ID;
				SaveGame.Rating = _Solution.Rating;
				SaveGame.Width = _Solution.Width;
				SaveGame.Height = _Solution.Height;
				SaveGame.ClearGrid();
			}
			else if (sessionProperties.GameType == GameTypes.Continuation)
			{
				_Solution = GetSolution(SaveGame.SolutionID, SaveGame.Rating, SaveGame.Width, SaveGame.Height);
			}

			char[] _SolutionGrid = _Solution.Grid.ToCharArray();

			while (_SolutionGrid[_SelectionIndex] == '.')
				_SelectionIndex++;

			IsDoneLoading = true;
		}

		private CrossSumsSolution GetSolution(int rating, int width, int height)
		{
			SolutionCollection solutions = GetSolutionCollection(rating, width, height);

			return solutions[random.Next(0, solutions.Count)];
		}

		private CrossSumsSolution GetSolution(int id, int rating, int width, int height)
		{
			foreach (CrossSumsSolution solution in GetSolutionCollection(rating, width, height))
				if (solution.ID == id)
					return solution;

			return null;
		}

		private SolutionCollection GetSolutionCollection(int rating, int width, int height)
		{
			SolutionCollection solutions;

			GameData<SolutionCollection> currentGameData = FindGameData(rating, width, height);

			solutions = currentGameData.Data;
			return solutions;
		}

		private Storage.GameData<SolutionCollection> FindGameData(int rating, int width, int height)
		{
			GameData<SolutionCollection> currentGameData = null;
			while (currentGameData == null || currentGameData.Data == null || currentGameData.Data.Count == 0)
			{
				currentGameData = new GameData<SolutionCollection>(@"CrossSums.Puzzles._" + width + @"x" + height + @"." + rating + @".xml");
				currentGameData.Assembly = System.Reflection.Assembly.GetExecutingAssembly();
				currentGameData.Load(null);

				if (rating >= 1 && rating <= 25)
				{
					rating = random.Next(1, 26);
				}
				else if (rating >= 26 && rating <= 50)
				{
					rating = random.Next(26, 51);
				}
				else if (rating >= 51 && rating <= 75)
				{
					rating = random.Next(51, 76);
				}
				else if (rating >= 76 && rating <= 100)
				{
					rating = random.Next(76, 101);
				}
			}
			return currentGameData;
		}

		/// <summary>
		/// Unloads graphics content for this screen.
		/// </summary>
		public override void UnloadContent()
		{
		}

		#endregion

		#region Update

		/// <summary>
		/// Updates the state of the game. Unlike most of the other screens, the
		/// gameplay screen keeps running even when it isn't the top screen.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			// The load failed: show the error once and go back to the main menu.
			if (loadException != null)
			{
				if (!IsExiting)
				{
					NetworkSessionComponent.LeaveSessionWithoutConfirmation(ScreenManager, ControllingPlayer.Value, delegate()
					{
						LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen(NetworkSessionType.Local));
					});
					ScreenManager.AddScreen(new NetworkErrorScreen(loadException), ControllingPlayer);
				}
				return;
			}

			// Are we the active screen?
			bool isActive = IsActive;

			if (networkSession != null && !IsExiting)
			{
				// Network sessions need to be updated frequently. This is 
				// done inside our simulation loop, so should happen at 
				// around 60 hertz. The networking code will take care of 
				// delaying or speeding up updates as necessary to keep 
				// everything running smoothly.
				if (networkSession.SessionState != NetworkSessionState.Lobby)
					UpdateNetworkSession();

				if (IsActive && !otherScreenHasFocus && !coveredByOtherScreen && _Solution.Grid == SaveGame.Grid)
				{
					if (PuzzleCompleted != null)
						PuzzleCompleted(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
				}
			}

			int i = 0;
			while (i < _WarningMessages.Count)
			{
				WarningMessage msg = _WarningMessages[i];

				msg.Age += gameTime.ElapsedGameTime;

				if (msg.Age >= _WarningShowTime + _WarningFadeOutTime)
				{
					_WarningMessages.Remove(msg);
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Updates the networking code, keeping the network state up to date.
		/// </summary>
		private void UpdateNetworkSession()
		{
			// Update the network session.
			networkSession.Update();
		}

		#endregion

		#region Handle Input

		/// <summary>
		/// Handles input for all local players.
		/// </summary>
		public override void HandleInput(InputState input)
		{
			if (input == null)
				throw new ArgumentNullException("input");

			if (loadException != null)  // Nothing loaded to play.
				return;

			// Loop as long as there are controllers to process.
			if (networkSession != null)
			{
				foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
				{
					if (!HandlePlayerInput(input, gamer.SignedInGamer.PlayerIndex))
						break;
				}
			}
		}

		/// <summary>
		/// Handles input for a player.
		/// </summary>
		private bool HandlePlayerInput(InputState input, PlayerIndex player)
		{
			// Pause the game
			if (input.IsPauseGame(player) || (!input.CurrentGamePadStates[(int)player].IsConnected && input.GamePadWasConnected[(int)player]))
			{
				ScreenManager.AddScreen(new PauseMenuScreen(networkSession), player);
				return false;
			}

			// Accept a hover
			PlayerIndex selectPlayer;
			if (input.IsMenuSelect(player, out selectPlayer))
			{
				switch (_SelectionMode)
				{
					case SelectionModes.Hovered:
						if (HoverModeExited != null)
							HoverModeExited(this, new PlayerIndexEventArgs(player));

						_SelectionMode = SelectionModes.Selected;
						if (SelectionModeEntered != null)
							SelectionModeEntered(this, new PlayerIndexEventArgs(player));
						break;
					case SelectionModes.Selected:
						if (SelectionModeExited != null)
							SelectionModeExited(this, new PlayerIndexEventArgs(player));

						_SelectionMode = SelectionModes.Hovered;
						if (HoverModeEntered != null)
							HoverModeEntered(this, new PlayerIndexEventArgs(player));
						break;
				}
			}

			char[] _SolutionGrid = _Solution.Grid.ToCharArray();

			if (input.IsMenuUp(player))
			{
				if (_SelectionMode == SelectionModes.Hovered)
				{
					AudioManager.AddCue("menu_move_3");
					AudioManager.PlayCue("menu_move_3");
					do
					{
						if (_SelectionIndex < _Solution.Width)
							_SelectionIndex = (_Solution.Width * _Solution.Height - _Solution.Width) + _SelectionIndex;
						else
							_SelectionIndex -= _Solution.Width;
					} while (_SolutionGrid[_SelectionIndex] == '.');
				}
				else
				{
					AudioManager.AddCue("menu_select_1");
					AudioManager.PlayCue("menu_select_1");
					char[] _Grid = SaveGame.Grid.ToCharArray();
					if (_Grid[_SelectionIndex] == '.')
					{
						_Grid[_SelectionIndex] = Convert.ToChar(1.ToString());
					}
					else
					{
						int num;
						try
						{
							num = int.Parse(_Grid[_SelectionIndex].ToString());
							if (num < 9)
							{
								_Grid[_SelectionIndex] = Convert.ToChar((num + 1).ToString());
							}
							else
							{
								_Grid[_SelectionIndex] = '.';
							}
						}
						catch (Exception)
						{
							_Grid[_SelectionIndex] = Convert.ToChar(1.ToString());
						}
					}
					SaveGame.Grid = new String(_Grid);
				}
			}

			if (input.IsMenuDown(player))
			{
				if (_SelectionMode == SelectionModes.Hovered)
				{
					AudioManager.AddCue("menu_move_3");
					AudioManager.PlayCue("menu_move_3");
					do
					{
						if (_SelectionIndex >= _Solution.Width * (_Solution.Height - 1))
							_SelectionIndex = _SelectionIndex % _Solution.Width;
						else
							_SelectionIndex += _Solution.Width;
					} while (_SolutionGrid[_SelectionIndex] == '.');
				}
				else
				{
					AudioManager.AddCue("menu_select_1");
					AudioManager.PlayCue("menu_select_1");
					char[] _Grid = SaveGame.Grid.ToCharArray();
					if (_Grid[_SelectionIndex] == '.')
					{
						_Grid[_SelectionIndex] = Convert.ToChar(9.ToString());
					}
					else
					{
						int num;
						try
						{
							num = int.Parse(_Grid[_SelectionIndex].ToString());
							if (num > 1)
							{
								_Grid[_SelectionIndex] = Convert.ToChar((num - 1).ToString());
							}
							else
							{
								_Grid[_SelectionIndex] = '.';
							}
						}
						catch (Exception)
						{
							_Grid[_SelectionIndex] = Convert.ToChar(9.ToString());
						}
					}
					SaveGame.Grid = new String(_Grid);
				}
			}

			// Only move if we're hovering
			if (input.IsMenuLeft(player) && _SelectionMode == SelectionModes.Hovered)
			{
				AudioManager.AddCue("menu_move_3");
				AudioManager.PlayCue("menu_move_3");
				do
				{
					if (_SelectionIndex % _Solution.Width == 0)
						_SelectionIndex = _SelectionIndex + _Solution.Width - 1;
					else
						_SelectionIndex--;
				} while (_SolutionGrid[_SelectionIndex] == '.');
			}

			// Only move if we're hovering
			if (input.IsMenuRight(player) && _SelectionMode == SelectionModes.Hovered)
			{
				AudioManager.AddCue("menu_move_3");
				AudioManager.PlayCue("menu_move_3");
				do
				{
					if (_SelectionIndex % _Solution.Width == _Solution.Width - 1)
						_SelectionIndex = _SelectionIndex - _Solution.Width + 1;
					else
						_SelectionIndex++;
				} while (_SolutionGrid[_SelectionIndex] == '.');
			}
			return true;
		}

		#endregion

		#region Draw

		/// <summary>
		/// Draws the gameplay screen.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			if (loadException != null)  // Nothing loaded to draw.
				return;

			Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

			Vector2 _BlockDimensions = new Vector2(36 * 2, 36 * 2);

			char[] _SolutionGrid = _Solution.Grid.ToCharArray();
			char[] _SaveGameGrid = SaveGame.Grid.ToCharArray();
			SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

			Color sumsColor = PlayerOptions.SumsBackgroundColor;
			sumsColor.A = TransitionAlpha;
			Color sumsNumberColor = PlayerOptions.SumsTextColor;
			sumsNumberColor.A = TransitionAlpha;
			Color textColor = PlayerOptions.CellTextColor;
			textColor.A = TransitionAlpha;
			Color cellColor = PlayerOptions.CellBackgroundColor;
			cellColor.A = TransitionAlpha;

			Color cellHoverColor = PlayerOptions.CellHoverColor;
			cellHoverColor.A = TransitionAlpha;
			Color cellSelectionColor = PlayerOptions.CellSelectionColor;
			cellSelectionColor.A = TransitionAlpha;
			Color menuSelectionColor = PlayerOptions.MenuSelectionColor;
			menuSelectionColor.A = TransitionAlpha;

			spriteBatch.Begin();

			bool renderingPossible = false;
			for (int i = 0; i < _SolutionGrid.Length; i++)
			{
				if (_SolutionGrid[i] != '.')
				{
					Rectangle cellRectangle = Helpers.GetCellRectangle(_Solution, i, _BlockDimensions, ScreenManager.GraphicsDevice.Viewport);

					renderingPossible = TextureManager.GetTexture(TextureResources.CellBackground).ReadyToRender;
					if (renderingPossible && i == _SelectionIndex && _SelectionMode == SelectionModes.Selected)
					{
						spriteBatch.Draw(TextureManager.GetTexture(TextureResources.CellBackground).BaseTexture as Texture2D, cellRectangle, cellSelectionColor);
					}
					else
					{
						bool hasWarningMessage = false;
						Color warningColor = Color.White;
						foreach (WarningMessage msg in _WarningMessages)
						{
							if (msg.Index == i)
							{
								hasWarningMessage = true;
								byte alpha = 255;

								if (msg.Age < _WarningFadeInTime)
									alpha = (byte)(255 * (msg.Age.TotalSeconds / _WarningFadeInTime.TotalSeconds));
								else if (msg.Age > _WarningShowTime)
									alpha = (byte)(255 * ((_WarningShowTime + _WarningFadeOutTime - msg.Age).TotalSeconds / _WarningFadeOutTime.TotalSeconds));
								warningColor = new Color(PlayerOptions.CellWarningColor.R, PlayerOptions.CellWarningColor.G, PlayerOptions.CellWarningColor.B, alpha);
								break;
							}
						}

						spriteBatch.Draw(TextureManager.GetTexture(TextureResources.CellBackground).BaseTexture as Texture2D, cellRectangle, cellColor);

						if (hasWarningMessage)
						{
							spriteBatch.Draw(TextureManager.GetTexture(TextureResources.CellBackground).BaseTexture as Texture2D, cellRectangle, warningColor);
						}
					}

					renderingPossible = TextureManager.GetTexture(TextureResources.CellHover).ReadyToRender;
					if (renderingPossible && i == _SelectionIndex && _SelectionMode == SelectionModes.Hovered)
						spriteBatch.Draw(TextureManager.GetTexture(TextureResources.CellHover).BaseTexture as Texture2D, cellRectangle, cellHoverColor);

					if (SaveGame.Grid[i] != '.')
						spriteBatch.DrawString(
							FontManager.GetFont("Cell"),
							SaveGame.Grid[i].ToString(),
							Helpers.GetCellTextLocation(FontManager.GetFont("Cell"), cellRectangle, _SolutionGrid[i].ToString()),
							textColor
						);

					SumLocations sumLocations = SumLocations.None;

					if (i < _Solution.Width)
					{
						sumLocations |= SumLocations.Above;
						sumLocations &= ~SumLocations.InvalidAbove;
					}
					else if (_SolutionGrid[i - _Solution.Width] == '.')
					{
						sumLocations |= SumLocations.Above;
						sumLocations &= ~SumLocations.InvalidAbove;
					}

					if (i >= _Solution.Width * (_Solution.Height - 1))
					{
						sumLocations |= SumLocations.Below;
						sumLocations &= ~SumLocations.InvalidBelow;
					}
					else if (_SolutionGrid[i + _Solution.Width] == '.')
					{
						sumLocations |= SumLocations.Below;
						sumLocations &= ~SumLocations.InvalidBelow;
					}

					if (i % _Solution.Width == 0)
					{
						sumLocations |= SumLocations.Left;
						sumLocations &= ~SumLocations.InvalidLeft;
					}
					else if (_SolutionGrid[i - 1] == '.')
					{
						sumLocations |= SumLocations.Left;
						sumLocations &= ~SumLocations.InvalidLeft;
					}

					if (i % _Solution.Width == _Solution.Width - 1)
					{
						sumLocations |= SumLocations.Right;
						sumLocations &= ~SumLocations.InvalidRight;
					}
					else if (_SolutionGrid[i + 1] == '.')
					{
						sumLocations |= SumLocations.Right;
						sumLocations &= ~SumLocations.InvalidRight;
					}

					if (Helpers.CheckFlag(sumLocations, SumLocations.Above))
					{
						Rectangle sumRectangle = Helpers.GetSumRectangle(SumLocations.Above, cellRectangle);

						renderingPossible = TextureManager.GetTexture(TextureResources.SumTop).ReadyToRender;
						if (renderingPossible)
							spriteBatch.Draw(TextureManager.GetTexture(TextureResources.SumTop).BaseTexture as Texture2D, sumRectangle, sumsColor);

						int sum = Helpers.GetSum(_Solution, i, SumLocations.Above);
						spriteBatch.DrawString(FontManager.GetFont("Sum"), sum.ToString(), Helpers.GetSumTextLocation(FontManager.GetFont("Sum"), SumLocations.Above, sumRectangle, sum.ToString()), sumsNumberColor);
					}
					if (Helpers.CheckFlag(sumLocations, SumLocations.Below))
					{
						Rectangle sumRectangle = Helpers.GetSumRectangle(SumLocations.Below, cellRectangle);

						renderingPossible = TextureManager.GetTexture(TextureResources.SumBottom).ReadyToRender;
						if (renderingPossible)
							spriteBatch.Draw(TextureManager.GetTexture(TextureResources.SumBottom).BaseTexture as Texture2D, sumRectangle, sumsColor);

						int sum = Helpers.GetSum(_Solution, i, SumLocations.Below);
						spriteBatch.DrawString(FontManager.GetFont("Sum"), sum.ToString(), Helpers.GetSumTextLocation(FontManager.GetFont("Sum"), SumLocations.Below, sumRectangle, sum.ToString()), sumsNumberColor);
					}
					if (Helpers.CheckFlag(sumLocations, SumLocations.Left))
					{
						Rectangle sumRectangle = Helpers.GetSumRectangle(SumLocations.Left, cellRectangle);

						renderingPossible = TextureManager.GetTexture(TextureResources.SumLeft).ReadyToRender;
						if (renderingPossible)
							spriteBatch.Draw(TextureManager.GetTexture(TextureResources.SumLeft).BaseTexture as Texture2D, sumRectangle, sumsColor);

						int sum = Helpers.GetSum(_Solution, i, SumLocations.Left);
						spriteBatch.DrawString(FontManager.GetFont("Sum"), sum.ToString(), Helpers.GetSumTextLocation(FontManager.GetFont("Sum"), SumLocations.Left, sumRectangle, sum.ToString()), sumsNumberColor);
					}
					if (Helpers.CheckFlag(sumLocations, SumLocations.Right))
					{
						Rectangle sumRectangle = Helpers.GetSumRectangle(SumLocations.Right, cellRectangle);

						renderingPossible = TextureManager.GetTexture(TextureResources.SumRight).ReadyToRender;
						if (renderingPossible)
							spriteBatch.Draw(TextureManager.GetTexture(TextureResources.SumRight).BaseTexture as Texture2D, sumRectangle, sumsColor);

						int sum = Helpers.GetSum(_Solution, i, SumLocations.Right);
						spriteBatch.DrawString(FontManager.GetFont("Sum"), sum.ToString(), Helpers.GetSumTextLocation(FontManager.GetFont("Sum"), SumLocations.Right, sumRectangle, sum.ToString()), sumsNumberColor);
					}
				}
			}

#if !WINDOWS

			if(IsActive)
			{
				SpriteFont controllerFont = FontManager.GetFont("ControllerSpriteFont");
				SpriteFont diagnosticFont = FontManager.GetFont("MenuFont");

				Vector2 controllerOffset = controllerFont.MeasureString(ControllerFont.A) * 0.75f;

				Vector2 bottomLeft = new Vector2(viewport.TitleSafeArea.Left + 15, viewport.TitleSafeArea.Top);
				Vector2 bottomRight = new Vector2(viewport.TitleSafeArea.Right - controllerOffset.X, viewport.TitleSafeArea.Bottom - controllerOffset.Y * 2.5f);
				Vector2 bottomRight2 = new Vector2(viewport.TitleSafeArea.Right - controllerOffset.X, viewport.TitleSafeArea.Bottom - controllerOffset.Y);

				Vector2 menuControllerOffset = new Vector2(viewport.TitleSafeArea.Right - controllerOffset.X, viewport.TitleSafeArea.Bottom - controllerOffset.Y);
				Color diagnosticColor = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

				_DPadTimer += gameTime.ElapsedGameTime;

				if (_SelectionMode == SelectionModes.Hovered)
				{
					Vector2 acceptSize = diagnosticFont.MeasureString(Resources.Edit);
					Vector2 acceptStringPosition = bottomRight2 + new Vector2(- acceptSize.X, controllerOffset.Y / 2f - acceptSize.Y / 2);
					spriteBatch.DrawString(diagnosticFont, Resources.Edit, acceptStringPosition, menuSelectionColor);

					Vector2 changeSize = diagnosticFont.MeasureString(Resources.Move);
					Vector2 changeStringPosition = bottomRight + new Vector2(- changeSize.X, controllerOffset.Y / 2f - changeSize.Y / 2);
					spriteBatch.DrawString(diagnosticFont, Resources.Move, changeStringPosition, menuSelectionColor);
					
					if (_DPadTimer > _DPadShowTime)
					{
						_DPadTimer = TimeSpan.Zero;
						if (_DPadCurrent == ControllerFont.DPadUp)
						{
							_DPadCurrent = ControllerFont.DPadRight;
						}
						else if (_DPadCurrent == ControllerFont.DPadRight)
						{
							_DPadCurrent = ControllerFont.DPadDown;
						}
						else if (_DPadCurrent == ControllerFont.DPadDown)
						{
							_DPadCurrent = ControllerFont.DPadLeft;
						}
						else
						{
							_DPadCurrent = ControllerFont.DPadUp;
						}
					}

					spriteBatch.DrawString(controllerFont, _DPadCurrent, bottomRight, diagnosticColor, 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);
				}
				else if (_SelectionMode == SelectionModes.Selected)
				{
					Vector2 acceptSize = diagnosticFont.MeasureString(Resources.Accept);
					Vector2 acceptStringPosition = bottomRight2 + new Vector2(- acceptSize.X, controllerOffset.Y / 2f - acceptSize.Y / 2);
					spriteBatch.DrawString(diagnosticFont, Resources.Accept, acceptStringPosition, menuSelectionColor);

					Vector2 changeSize = diagnosticFont.MeasureString(Resources.Change);
					Vector2 changeStringPosition = bottomRight + new Vector2(- changeSize.X, controllerOffset.Y / 2f - changeSize.Y / 2);
					spriteBatch.DrawString(diagnosticFont, Resources.Change, changeStringPosition, menuSelectionColor);
					if (_DPadTimer > _DPadShowTime)
					{
						_DPadTimer = TimeSpan.Zero;
						if (_DPadCurrent == ControllerFont.DPadUp)
						{
							_DPadCurrent = ControllerFont.DPadDown;
						}
						else
						{
							_DPadCurrent = ControllerFont.DPadUp;
						}
					}

					spriteBatch.DrawString(controllerFont, _DPadCurrent, bottomRight, diagnosticColor, 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);
				}

				spriteBatch.DrawString(controllerFont, ControllerFont.A, bottomRight2, diagnosticColor, 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);

			}
#endif

			spriteBatch.End();

			// If the game is transitioning on or off, fade it out to black.
			if (TransitionPosition > 0)
				ScreenManager.FadeBackBufferToBackgroundColor(255 - TransitionAlpha);
		}

		#endregion

		#region Events

		/// <summary>
		/// Called when LoadThreadManager has finished processing a MethodContainer.
		/// </summary>
		/// <param name="container">MethodContainer.</param>
		/// <param name="itemsRemaining">Number of items remaining to process.</param>
		private void LoadThreadManager_OnItemComplete(MethodContainer container, int itemsRemaining)
		{
			if (container.Exception != null)  // There was an exception while processing the method.
			{
				if (++loadAttempts < 3)
					LoadContent();        // Try again.
				else  // Every try failed: Update reports it and leaves the game.
				{
					loadException = container.Exception;
					IsDoneLoading = true;
				}
			}
		}

		#region HoverMode

		/// <summary>
		/// Handles HoverModeEntered.
		/// </summary>
		private void OnHoverModeEntered(object sender, PlayerIndexEventArgs e)
		{
		}

		/// <summary>
		/// Handles HoverModeExited.
		/// </summary>
		private void OnHoverModeExited(object sender, PlayerIndexEventArgs e)
		{
		}

		private event EventHandler<PlayerIndexEventArgs> HoverModeEntered;
		private event EventHandler<PlayerIndexEventArgs> HoverModeExited;

		#endregion

		#region SelectionMode

		/// <summary>
		/// Handles SelectionModeEntered.
		/// </summary>
		private void OnSelectionModeEntered(object sender, PlayerIndexEventArgs e)
		{
		}

		/// <summary>
		/// Handles SelectionModeExited.
		/// </summary>
		private void OnSelectionModeExited(object sender, PlayerIndexEventArgs e)
		{
			if (SaveGame.Grid[_SelectionIndex] != '.')
			{
				int[] _LeftRightGrid = Helpers.GetHorizontal(_SelectionIndex, _Solution, SaveGame);
				int[] _UpDownGrid = Helpers.GetVertical(_SelectionIndex, _Solution, SaveGame);

				bool _FoundDupe = false;

				for (int i = 0; i < _LeftRightGrid.Length; i++)
				{
					if (_LeftRightGrid[i] != _SelectionIndex && SaveGame.Grid[_LeftRightGrid[i]] == SaveGame.Grid[_SelectionIndex])
					{
						_WarningMessages.Add(new WarningMessage(_LeftRightGrid[i]));
						_FoundDupe = true;
					}
				}
				for (int i = 0; i < _UpDownGrid.Length; i++)
				{
					if (_UpDownGrid[i] != _SelectionIndex && SaveGame.Grid[_UpDownGrid[i]] == SaveGame.Grid[_SelectionIndex])
					{
						_WarningMessages.Add(new WarningMessage(_UpDownGrid[i]));
						_FoundDupe = true;
					}
				}

				if (_FoundDupe)
				{
					_WarningMessages.Add(new WarningMessage(_SelectionIndex));
					MessageDisplay.ShowMessage("No duplicates!");
				}
			}
		}

		private event EventHandler<PlayerIndexEventArgs> SelectionModeEntered;
		private event EventHandler<PlayerIndexEventArgs> SelectionModeExited;

		#endregion

		#region PuzzleCompleted

		private void OnPuzzleCompleted(object sender, PlayerIndexEventArgs e)
		{
			MessageBoxScreen messageBoxCompleted = new MessageBoxScreen(Resources.PuzzleCompleted, Resources.Continue, "");
			messageBoxCompleted.Accepted += new EventHandler<PlayerIndexEventArgs>(PuzzleCompletedMessageBoxAccepted);

			ScreenManager.AddScreen(messageBoxCompleted, e.PlayerIndex);
		}

		void PuzzleCompletedMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
		{
			NetworkSessionComponent.LeaveSessionWithoutConfirmation(ScreenManager, e.PlayerIndex, delegate()
			{
				SaveGame.ClearGrid();
				SaveGame.Height = 0;
				SaveGame.Width = 0;
				SaveGame.Rating = 0;
				SaveGame.SolutionID = 0;
				LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(), new MainMenuScreen(NetworkSessionType.Local));
			});
		}

		public event EventHandler<PlayerIndexEventArgs> PuzzleCompleted;

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Uses the base activity state when there is no network session,
		/// otherwise whether the screen is not exiting.
		/// </summary>
		private bool IsActive
		{
			get
			{
				return networkSession == null ? base.IsActive : !IsExiting;
			}
		}

		/// <summary>
		/// Used throughout the game for Save manipulation
		/// </summary>
		private CrossSumsSave SaveGame
		{
			get
			{
				return (ScreenManager.Game as CrossSumsGame).SaveGame.Data;
			}
		}

		#endregion

		private static readonly TimeSpan _DPadShowTime = TimeSpan.FromSeconds(1.25f);
		private TimeSpan _DPadTimer = TimeSpan.Zero;
		private string _DPadCurrent = ControllerFont.DPadUp;
	}
}
