/*
 * Tests the pause menu, the trial-mode main menu and continuing a saved game. SaveAGame writes
 * straight into the save data, and a game.Frame() call follows so the menu can rebuild its
 * entries. Guide.SimulateTrialMode is a static setting. It is left true for the other tests, and
 * the one test that clears it sets it back in a finally block.
 */
using System.IO;
using System.Linq;
using CrossSums.SaveData;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CrossSums.Tests
{
    public class PauseAndTrialTests
    {
        [Fact]
        public void ResumeReturnsToTheSameGridAndCursor()
        {
            using (TestGame game = new TestGame())
            {
                GameplayScreen screen = GameplayTests.NewGame(game, 0, 0);
                // This puts a 1 in the cell to the right of the start cell and ends editing, so
                // there is a change for Resume to keep.
                game.Press(Keys.Right, Keys.Enter, Keys.Up, Keys.Enter);
                int cursor = GameplayTests.Cursor(screen);
                string grid = game.SaveGame.Data.Grid;

                game.Press(Keys.Escape);
                PauseMenuScreen pause = game.WaitFor<PauseMenuScreen>();
                Assert.Equal("Paused", TestGame.Title(pause));
                Assert.Equal(new[] { "Resume Game", "Quit Game" }, TestGame.Entries(pause));
                game.Choose("Resume Game");

                // Resume must bring back the same screen instance, with the cursor and grid
                // unchanged.
                Assert.Same(screen, game.WaitFor<GameplayScreen>());
                Assert.Equal(cursor, GameplayTests.Cursor(screen));
                Assert.Equal(grid, game.SaveGame.Data.Grid);
            }
        }

        [Fact]
        public void QuitKeepsThePauseMenuOnNoAndLeavesOnYes()
        {
            using (TestGame game = new TestGame())
            {
                GameplayScreen screen = GameplayTests.NewGame(game, 0, 0);
                game.Press(Keys.Enter, Keys.Up, Keys.Enter);
                string grid = game.SaveGame.Data.Grid;

                game.Press(Keys.Escape);
                game.WaitFor<PauseMenuScreen>();
                game.Choose("Quit Game");
                // Escape on the quit box goes back to the pause menu, while Enter goes to the main
                // menu. Quitting keeps the save, so Continue Game is offered and the grid and ID
                // match the game that was left.
                Assert.Equal("Quit the Game?", game.WaitForMessage<MessageBoxScreen>());
                game.Press(Keys.Escape);
                game.WaitFor<PauseMenuScreen>();

                game.Choose("Quit Game");
                game.WaitFor<MessageBoxScreen>();
                game.Press(Keys.Enter);
                MainMenuScreen menu = game.WaitFor<MainMenuScreen>();

                Assert.Contains("Continue Game", TestGame.Entries(menu));
                Assert.Equal(grid, game.SaveGame.Data.Grid);
                Assert.Equal(GameplayTests.Solution(screen).ID, game.SaveGame.Data.SolutionID);
                Assert.Null(game.Services.GetService(typeof(Microsoft.Xna.Framework.Net.NetworkSession)));
            }
        }

        static void SaveAGame(TestGame game, int id, string grid)
        {
            // This writes a 5 x 5 save with rating 26, which matches the embedded _5x5.26 puzzle
            // file. The menu tests depend only on SolutionID being non-zero.
            CrossSumsSave save = game.SaveGame.Data;
            save.SolutionID = id;
            save.Rating = 26;
            save.Width = 5;
            save.Height = 5;
            save.Grid = grid;
        }

        [Fact]
        public void TrialMenuOffersPurchaseAndContinueOnlyWithASave()
        {
            using (TestGame game = new TestGame())
            {
                MainMenuScreen menu = game.ToMainMenu();
                Assert.Equal(new[] { "Single Player", "Options", "Purchase", "Exit" }, TestGame.Entries(menu));

                SaveAGame(game, 5261, new string('.', 25));
                // The menu picks up the save only after a frame. Continue Game appears right after
                // Single Player and goes away again once SolutionID is 0.
                game.Frame();
                Assert.Equal(new[] { "Single Player", "Continue Game", "Options", "Purchase", "Exit" }, TestGame.Entries(menu));

                game.SaveGame.Data.SolutionID = 0;
                game.Frame();
                Assert.DoesNotContain("Continue Game", TestGame.Entries(menu));
            }
        }

        [Fact]
        public void ContinueAndPurchaseInTrialEndAtTheRefusedMarketplace()
        {
            using (TestGame game = new TestGame())
            {
                game.ToMainMenu();
                SaveAGame(game, 5261, new string('.', 25));
                game.Frame();

                game.Choose("Continue Game");
                // In trial mode Continue Game shows an upsell box instead of loading. Escape, the
                // "Back to Main Menu" choice, returns to the menu.
                MessageBoxScreen upsell = game.WaitFor<MessageBoxScreen>();
                Assert.StartsWith("This sample is playing in trial mode", TestGame.Field<string>(upsell, "message"));
                Assert.Equal("Buy Full Game", TestGame.Field<string>(upsell, "aText"));
                Assert.Equal("Back to Main Menu", TestGame.Field<string>(upsell, "bText"));
                game.Press(Keys.Escape);
                game.WaitFor<MainMenuScreen>();

                game.Choose("Continue Game");
                game.WaitFor<MessageBoxScreen>();
                // Choosing "Buy Full Game" opens the marketplace. Here it refuses with a
                // privileges message, and the Purchase entry ends the same way.
                game.Press(Keys.Enter);
                Assert.Equal("You have insufficient privileges to start this game session.", game.WaitForMessage<MessageBoxScreen>());
                game.Press(Keys.Enter);
                game.WaitFor<MainMenuScreen>();

                game.Choose("Purchase");
                Assert.Equal("You have insufficient privileges to start this game session.", game.WaitForMessage<MessageBoxScreen>());
            }
        }

        [Fact]
        public void ContinueWhenPaidOpensTheSavedPuzzleWhichCanBeCompleted()
        {
            // Turning trial mode off is needed to load a save. Because the setting is shared by
            // every test, it is set back in finally even when an assertion fails.
            Guide.SimulateTrialMode = false;
            try
            {
                using (TestGame game = new TestGame())
                {
                    game.ToMainMenu();
                    SaveAGame(game, 9999, new string('.', 25));
                    game.Frame();
                    game.Choose("Continue Game");
                    // No puzzle has ID 9999, so continuing shows the network error screen and the
                    // save is left as it was.
                    Assert.Equal("An unexpected error has occurred.", game.WaitForMessage<NetworkErrorScreen>());
                    game.Press(Keys.Enter);
                    game.WaitFor<MainMenuScreen>();
                    Assert.Equal(9999, game.SaveGame.Data.SolutionID);

                    // A real puzzle is read from the same embedded resource the game uses. Its
                    // first digit cell is blanked, so a single entry completes it.
                    SolutionCollection puzzles = (SolutionCollection)new System.Xml.Serialization.XmlSerializer(typeof(SolutionCollection))
                        .Deserialize(typeof(CrossSumsGame).Assembly.GetManifestResourceStream("CrossSums.Puzzles._5x5.26.xml"));
                    CrossSumsSolution saved = puzzles[1];
                    int first = saved.Grid.IndexOfAny("123456789".ToCharArray());
                    string grid = saved.Grid.Substring(0, first) + "." + saved.Grid.Substring(first + 1);
                    SaveAGame(game, saved.ID, grid);
                    game.Frame();
                    // Purchase is left off the menu when not in trial mode.
                    Assert.DoesNotContain("Purchase", TestGame.Entries((MenuScreen)game.Top));

                    game.Choose("Continue Game");
                    GameplayScreen screen = game.WaitFor<GameplayScreen>();
                    Assert.Equal(saved.ID, GameplayTests.Solution(screen).ID);
                    Assert.Equal(grid, game.SaveGame.Data.Grid);

                    game.Press(Keys.Enter);
                    for (int digit = 0; digit < saved.Grid[first] - '0'; digit++)
                        game.Press(Keys.Up);
                    Assert.Equal("Puzzle Completed!", game.WaitForMessage<MessageBoxScreen>());
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
