/*
 * Tests that data survives on disk and that the game reacts to storage and sign-in events. The
 * first test plays, changes options, exits, and then starts a second TestGame on the same SaveRoot
 * to check that everything was read back. The SaveData tests use their own temporary container to
 * check backups and writing only on change. GameData is checked against every embedded puzzle
 * file. The last two call the game's event handlers directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CrossSums.SaveData;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Storage;
using Xunit;

namespace CrossSums.Tests
{
    public class SaveTests
    {
        [Fact]
        public void OptionsAndProgressSurviveARestart()
        {
            string root;
            string grid;
            using (TestGame game = new TestGame())
            {
                // The root is kept so that the second game opens the files the first game wrote.
                root = game.SaveRoot;
                GameplayTests.NewGame(game, 0, 0);
                // Enter, Up, Up and Enter put a 2 in the start cell, which is what Contains("2")
                // checks after the restart.
                game.Press(Keys.Enter, Keys.Up, Keys.Up, Keys.Enter);
                grid = game.SaveGame.Data.Grid;
                game.PlayerOptions.Data.BackgroundColorName = "Olive";
                game.PlayerOptions.Data.BackgroundColor = Color.Olive;
                game.PlayerOptions.Data.BackgroundTexture = "Halftone";
                game.PlayerOptions.Data.IsMusicEnabled = false;
                game.PlayerOptions.Data.IsSFXEnabled = false;
                // Exit and FinishExit must write each file together with a .backup copy.
                game.Exit();
                game.FinishExit();
            }
            foreach (string file in new[] { "Cross Sums Options/PlayerOptions.xml", "Cross Sums Save Game/SaveGame.xml" })
            {
                Assert.True(File.Exists(Path.Combine(root, file)), file);
                Assert.True(File.Exists(Path.Combine(root, file + ".backup")), file + ".backup");
            }

            using (TestGame game = new TestGame(root))
            {
                MainMenuScreen menu = game.ToMainMenu();
                Assert.Equal(Color.Olive, game.PlayerOptions.Data.BackgroundColor);
                Assert.True(game.TextureManager.GetTexture("Halftone").ReadyToRender);
                Assert.Equal(grid, game.SaveGame.Data.Grid);
                Assert.Contains("2", grid);
                Assert.Contains("Continue Game", TestGame.Entries(menu));
                Assert.False(game.AudioManager.GetCue("Music Tracks").IsPlaying);
                game.AudioManager.PlayCue("menu_select_8");
                Assert.False(game.AudioManager.GetCue("menu_select_8").IsPlaying);
            }
        }

        static StorageContainer NewContainer()
        {
            // The storage root comes from an environment variable, so each call points it at a
            // fresh temporary folder. The variable is shared by the whole process.
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", Directory.CreateTempSubdirectory("crosssums").FullName);
            return new StorageDevice().OpenContainer("Cross Sums Save Game");
        }

        [Fact]
        public void ADamagedFileIsReadFromItsBackupAndRewritten()
        {
            StorageContainer container = NewContainer();
            string main = Path.Combine(container.Path, "SaveGame.xml");
            // The main file is cut off in the middle, so it can't be parsed. Loading must fall
            // back to the backup and write the main file again from it.
            File.WriteAllText(main + ".backup", "<CrossSumsSave><SolutionID>5011</SolutionID><Grid>1....</Grid></CrossSumsSave>");
            File.WriteAllText(main, "<CrossSumsSave><SolutionID>");

            SaveData<CrossSumsSave> save = new SaveData<CrossSumsSave>("SaveGame.xml");
            save.Load(container, null);

            Assert.Equal(5011, save.Data.SolutionID);
            Assert.Contains("<SolutionID>5011</SolutionID>", File.ReadAllText(main));
        }

        [Fact]
        public void WithNoFileNewDataIsMadeAndOnlyAChangeIsWritten()
        {
            StorageContainer container = NewContainer();
            string main = Path.Combine(container.Path, "SaveGame.xml");
            SaveData<CrossSumsSave> save = new SaveData<CrossSumsSave>("SaveGame.xml");
            int saved = 0;
            save.Saved += (sender, e) => saved++;

            // With no file, Load makes default data with SolutionID 0, and a Save of unchanged
            // data writes nothing.
            save.Load(container, null);
            save.Save(container, null);
            Assert.Equal(0, save.Data.SolutionID);
            Assert.False(File.Exists(main));

            save.Data.SolutionID = 8011;
            // A Load that follows an in-memory change keeps that change rather than resetting it.
            // After that, two Saves raise Saved only once, and the write leaves a backup as well.
            save.Load(container, null);
            Assert.Equal(8011, save.Data.SolutionID);
            save.Save(container, null);
            save.Save(container, null);
            Assert.Equal(1, saved);
            Assert.Contains("<SolutionID>8011</SolutionID>", File.ReadAllText(main));
            Assert.True(File.Exists(main + ".backup"));
        }

        [Fact]
        public void GameDataReadsEmbeddedPuzzlesThatKeepTheRules()
        {
            Assembly assembly = typeof(CrossSumsGame).Assembly;
            // There is no resource with rating 2, so Load leaves Data null instead of throwing.
            GameData<SolutionCollection> missing = new GameData<SolutionCollection>("CrossSums.Puzzles._5x5.2.xml") { Assembly = assembly };
            missing.Load(null);
            Assert.Null(missing.Data);

            foreach (int size in new[] { 5, 8 })
            {
                foreach (int rating in new[] { 1, 26, 51, 76 })
                {
                    // The names are built per size and band start, for example
                    // "CrossSums.Puzzles._8x8.51.xml". Each puzzle's rating must equal its file's
                    // band start, and its grid must hold size * size cells drawn from
                    // ".123456789".
                    GameData<SolutionCollection> data = new GameData<SolutionCollection>("CrossSums.Puzzles._" + size + "x" + size + "." + rating + ".xml") { Assembly = assembly };
                    data.Load(null);
                    Assert.NotEmpty(data.Data);
                    foreach (CrossSumsSolution puzzle in data.Data)
                    {
                        Assert.NotEqual(0, puzzle.ID);
                        Assert.Equal(rating, puzzle.Rating);
                        Assert.Equal(size * size, puzzle.Grid.Length);
                        Assert.All(puzzle.Grid, cell => Assert.Contains(cell, ".123456789"));
                        for (int i = 0; i < puzzle.Grid.Length; i++)
                        {
                            if (puzzle.Grid[i] == '.')
                                continue;
                            // Both runs through each digit cell are fetched with an empty save. A
                            // run passes only if its solution digits are all different.
                            SaveData.CrossSumsSave empty = new SaveData.CrossSumsSave();
                            foreach (int[] run in new[] { Helpers.GetHorizontal(i, puzzle, empty), Helpers.GetVertical(i, puzzle, empty) })
                                Assert.Equal(run.Length, run.Select(cell => puzzle.Grid[cell]).Distinct().Count());
                        }
                    }
                }
            }
        }

        [Fact]
        public void TheGameShutsDownWhenTheDeviceGoesOrIsNotChosen()
        {
            using (TestGame game = new TestGame())
            {
                StorageDeviceEventArgs disconnected = new StorageDeviceEventArgs();
                // The handlers are called directly, and each must answer Shutdown.
                game.DeviceDisconnected(null, disconnected);
                StorageDeviceEventArgs canceled = new StorageDeviceEventArgs();
                game.DeviceSelectorCancelled(null, canceled);

                Assert.Equal(StorageDeviceSelectorEventResponse.Shutdown, disconnected.EventResponse);
                Assert.Equal(StorageDeviceSelectorEventResponse.Shutdown, canceled.EventResponse);
            }
        }

        [Fact]
        public void SigningOutLeavesTheSessionForTheTitle()
        {
            using (TestGame game = new TestGame())
            {
                GameplayTests.NewGame(game, 0, 0);
                // A new game registers a NetworkSession service. Signing out player one must
                // remove it, close the gameplay screen and go back to the start screen.
                Assert.NotNull(game.Services.GetService(typeof(Microsoft.Xna.Framework.Net.NetworkSession)));

                game.SignedInGamer_SignedOut(null, new SignedOutEventArgs(Gamer.SignedInGamers[PlayerIndex.One]));

                game.WaitFor<StartScreen>();
                Assert.Null(game.Services.GetService(typeof(Microsoft.Xna.Framework.Net.NetworkSession)));
                Assert.DoesNotContain(game.ScreenManager.GetScreens(), screen => screen is GameplayScreen);
            }
        }
    }
}
