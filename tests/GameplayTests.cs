/*
 * Tests the game by driving a TestGame harness as a player would: they press keys, wait for a
 * given screen or message, and then read private fields by name to check the setup spinners, the
 * gameplay cursor, the save data and the duplicate warnings. NewGame goes from the main menu
 * through setup to a new puzzle. Solution and Cursor read the gameplay screen's state. Step
 * computes where the cursor should land, so a test can predict each move instead of hard-coding
 * indices. The pause, trial and save tests reuse NewGame, Solution and Cursor. Each test owns its
 * own TestGame inside a using block.
 */
using System.Collections.Generic;
using System.Linq;
using CrossSums.SaveData;
using Engine.Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace CrossSums.Tests
{
    public class GameplayTests
    {
        /// <summary>Records the messages shown, and shows them as the game would.</summary>
        class MessageRecorder : IMessageDisplay
        {
            public readonly List<string> Messages = new List<string>();
            public IMessageDisplay Inner;

            public void ShowMessage(string message)
            {
                Messages.Add(message);
                Inner.ShowMessage(message);
            }
        }

        /// <summary>
        /// Difficulty steps count Right presses from Easy, and size steps count Right presses after
        /// Down moves to the size spinner. For example, NewGame(game, 2, 1) picks Hard at 8 x 8.
        /// Call this only when no game is saved, because with a saved game Enter opens a
        /// confirmation box instead of starting play.
        /// </summary>
        internal static GameplayScreen NewGame(TestGame game, int difficultySteps, int sizeSteps)
        {
            game.ToMainMenu();
            game.Choose("Single Player");
            game.WaitFor<GameplaySetupScreen>();
            for (int i = 0; i < difficultySteps; i++)
                game.Press(Keys.Right);
            game.Press(Keys.Down);
            for (int i = 0; i < sizeSteps; i++)
                game.Press(Keys.Right);
            game.Press(Keys.Enter);
            return game.WaitFor<GameplayScreen>();
        }

        internal static CrossSumsSolution Solution(GameplayScreen screen)
        {
            // Reads the field by its private name, so renaming _Solution or _SelectionIndex in
            // GameplayScreen breaks every test that uses these helpers.
            return TestGame.Field<CrossSumsSolution>(screen, "_Solution");
        }

        internal static int Cursor(GameplayScreen screen)
        {
            return TestGame.Field<int>(screen, "_SelectionIndex");
        }

        /// <summary>Where the cursor lands after one step: wrapping at the edges and passing over blocks.</summary>
        static int Step(CrossSumsSolution solution, int index, int dx, int dy)
        {
            // Columns and rows wrap on their own, so moving left from column 0 stays in the same
            // row. Adding w before the modulo keeps the result non-negative: with index 0, dx -1
            // and w 5, x = (0 - 1 + 5) % 5 = 4. The loop keeps stepping while it lands on a '.'
            // block.
            int w = solution.Width, h = solution.Height;
            do
            {
                int x = (index % w + dx + w) % w, y = (index / w + dy + h) % h;
                index = y * w + x;
            } while (solution.Grid[index] == '.');
            return index;
        }

        [Fact]
        public void SetupSpinnersStepAndWrapBothWays()
        {
            using (TestGame game = new TestGame())
            {
                game.ToMainMenu();
                game.Choose("Single Player");
                GameplaySetupScreen setup = game.WaitFor<GameplaySetupScreen>();
                ListSpinnerEntry<string> difficulty = TestGame.Field<ListSpinnerEntry<string>>(setup, "difficultyListSpinnerEntry");
                ListSpinnerEntry<string> size = TestGame.Field<ListSpinnerEntry<string>>(setup, "sizeListSpinnerEntry");

                // The four Right presses show the four difficulties in order and then wrap back to
                // Easy. The Left press shows that wrapping also works backwards.
                List<string> seen = new List<string> { difficulty.SelectedItem };
                for (int i = 0; i < 4; i++)
                {
                    game.Press(Keys.Right);
                    seen.Add(difficulty.SelectedItem);
                }
                Assert.Equal(new[] { "Easy", "Medium", "Hard", "Extreme", "Easy" }, seen);
                game.Press(Keys.Left);
                Assert.Equal("Extreme", difficulty.SelectedItem);

                // Only two sizes are reached here: one Right press from the default gives 8 x 8
                // and the next wraps to 5 x 5.
                game.Press(Keys.Down, Keys.Right);
                Assert.Equal("8 x 8", size.SelectedItem);
                game.Press(Keys.Right);
                Assert.Equal("5 x 5", size.SelectedItem);
                game.Press(Keys.Left);
                Assert.Equal("8 x 8", size.SelectedItem);
            }
        }

        [Fact]
        public void SelectingStartsANewGameOfTheChosenSizeAndBand()
        {
            using (TestGame game = new TestGame())
            {
                // Two difficulty steps give the Hard band, whose ratings run from 51 to 75.
                // Starting the game must copy the ID, rating and width into the save, with a
                // 64-cell grid of '.' for an empty 8 x 8 board.
                GameplayScreen screen = NewGame(game, 2, 1);

                CrossSumsSave save = game.SaveGame.Data;
                CrossSumsSolution solution = Solution(screen);
                Assert.Equal(8, solution.Width);
                Assert.Equal(8, solution.Height);
                Assert.InRange(solution.Rating, 51, 75);
                Assert.Equal(solution.ID, save.SolutionID);
                Assert.Equal(solution.Rating, save.Rating);
                Assert.Equal(8, save.Width);
                Assert.Equal(new string('.', 64), save.Grid);
            }
        }

        [Fact]
        public void ASavedGameIsOverwrittenOnlyAfterYes()
        {
            using (TestGame game = new TestGame())
            {
                game.ToMainMenu();
                // A non-zero SolutionID is what makes the game treat a save as present. Escape on
                // the box must leave it untouched, and Enter must replace it with the new puzzle.
                game.SaveGame.Data.SolutionID = 77;
                game.Choose("Single Player");
                game.WaitFor<GameplaySetupScreen>();

                game.Press(Keys.Enter);
                Assert.StartsWith("A previously saved game exists.", game.WaitForMessage<MessageBoxScreen>());
                game.Press(Keys.Escape);
                game.WaitFor<GameplaySetupScreen>();
                Assert.Equal(77, game.SaveGame.Data.SolutionID);

                game.Press(Keys.Enter);
                game.WaitFor<MessageBoxScreen>();
                game.Press(Keys.Enter);
                GameplayScreen screen = game.WaitFor<GameplayScreen>();
                Assert.Equal(Solution(screen).ID, game.SaveGame.Data.SolutionID);
            }
        }

        [Fact]
        public void CursorMovesWrapsAndEditsTheSave()
        {
            using (TestGame game = new TestGame())
            {
                GameplayScreen screen = NewGame(game, 0, 0);
                CrossSumsSolution solution = Solution(screen);
                int start = Cursor(screen);
                // The cursor must start on a cell that takes a digit, not on a block.
                Assert.NotEqual('.', solution.Grid[start]);

                int expected = start;
                // The sequence Left, Up, Right, Down, Down moves around the start cell. Each
                // expected position comes from Step, so the moves that wrap around an edge or skip
                // blocks are checked too.
                foreach (var (key, dx, dy) in new[] { (Keys.Left, -1, 0), (Keys.Up, 0, -1), (Keys.Right, 1, 0), (Keys.Down, 0, 1), (Keys.Down, 0, 1) })
                {
                    game.Press(key);
                    expected = Step(solution, expected, dx, dy);
                    Assert.Equal(expected, Cursor(screen));
                }

                // Enter starts editing the cell. The digits cycle through '.', 1 to 9 and back, in
                // both directions, and each change shows up in the save grid at once: Up gives 1,
                // Down gives '.', Down again gives 9.
                game.Press(Keys.Enter, Keys.Up);
                Assert.Equal('1', game.SaveGame.Data.Grid[expected]);
                game.Press(Keys.Down);
                Assert.Equal('.', game.SaveGame.Data.Grid[expected]);
                game.Press(Keys.Down);
                Assert.Equal('9', game.SaveGame.Data.Grid[expected]);
                game.Press(Keys.Up);
                Assert.Equal('.', game.SaveGame.Data.Grid[expected]);
                // The second Enter ends editing, so the Right press moves the cursor instead of
                // changing the digit, and the 1 stays in the save.
                game.Press(Keys.Up, Keys.Enter, Keys.Right);
                Assert.Equal(Step(solution, expected, 1, 0), Cursor(screen));
                Assert.Equal('1', game.SaveGame.Data.Grid[expected]);
            }
        }

        [Fact]
        public void ADigitRepeatedInARunIsMarkedAndWarned()
        {
            using (TestGame game = new TestGame())
            {
                MessageRecorder recorder = new MessageRecorder { Inner = game.MessageDisplay };
                // The recorder is installed before the game starts, so any message shown during
                // play reaches it.
                game.MessageDisplay = recorder;
                GameplayScreen screen = NewGame(game, 0, 0);
                CrossSumsSolution solution = Solution(screen);
                int first = Cursor(screen);
                // The first cell has no cell before it in either direction, so it starts a run
                // across or down.
                bool across = solution.Grid[first + 1] != '.' && (first + 1) % solution.Width != 0;
                // The second cell is the next cell of the run: one to the right when the run goes
                // across, otherwise one row down. The Step assertion confirms the cursor will land
                // there.
                int second = across ? first + 1 : first + solution.Width;
                Assert.Equal(second, Step(solution, first, across ? 1 : 0, across ? 0 : 1));

                // Enter, Up and Enter put a 1 in the first cell. The arrow key moves to the second
                // cell, and Enter, Up and Enter put a 1 there too, so the run holds the same digit
                // twice.
                game.Press(Keys.Enter, Keys.Up, Keys.Enter, across ? Keys.Right : Keys.Down, Keys.Enter, Keys.Up, Keys.Enter);

                Assert.Equal(new[] { "No duplicates!" }, recorder.Messages);
                // The warning element type isn't named here, so its Index field is read by
                // reflection. The indices are sorted so the check doesn't depend on the order of
                // the warnings.
                IEnumerable<object> warnings = TestGame.Field<System.Collections.IEnumerable>(screen, "_WarningMessages").Cast<object>();
                Assert.Equal(new[] { first, second }, warnings.Select(w => (int)w.GetType().GetField("Index").GetValue(w)).OrderBy(i => i));
            }
        }

        [Fact]
        public void FillingTheSolutionCompletesThePuzzleAndClearsTheSave()
        {
            using (TestGame game = new TestGame())
            {
                // This starts a Medium game at 5 x 5. The save is then given the full solution
                // except the cell under the cursor, so filling that one cell completes the puzzle.
                GameplayScreen screen = NewGame(game, 1, 0);
                CrossSumsSolution solution = Solution(screen);
                int cursor = Cursor(screen);
                game.SaveGame.Data.Grid = solution.Grid.Substring(0, cursor) + "." + solution.Grid.Substring(cursor + 1);

                game.Press(Keys.Enter);
                // Each Up press raises the digit by one from '.'. For a solution digit '4', four
                // presses give 1, 2, 3 and then 4.
                for (int digit = 0; digit < solution.Grid[cursor] - '0'; digit++)
                    game.Press(Keys.Up);

                Assert.Equal("Puzzle Completed!", game.WaitForMessage<MessageBoxScreen>());
                game.Press(Keys.Enter);
                MainMenuScreen menu = game.WaitFor<MainMenuScreen>();
                // Completing the puzzle resets SolutionID to 0, which removes Continue Game from
                // the menu, and the network session service is taken down.
                Assert.Equal(0, game.SaveGame.Data.SolutionID);
                Assert.DoesNotContain("Continue Game", TestGame.Entries(menu));
                Assert.Null(game.Services.GetService(typeof(NetworkSession)));
            }
        }

        [Fact]
        public void AFailedSessionShowsTheNetworkError()
        {
            using (TestGame game = new TestGame())
            {
                game.ToMainMenu();
                // The setup screen is added directly with a SystemLink session type, which the
                // Single Player entry doesn't reach. Without a network, Enter should end on the
                // error screen.
                game.ScreenManager.AddScreen(new GameplaySetupScreen(NetworkSessionType.SystemLink), PlayerIndex.One);
                game.WaitFor<GameplaySetupScreen>();
                game.Press(Keys.Enter);

                Assert.Equal("The network is not available.", game.WaitForMessage<NetworkErrorScreen>());
            }
        }
    }
}
