/*
 * Tests that drive the real game through TestGame, pressing keys a frame down and a frame up and
 * running frames until a screen is on top and fully active. They check the title screen, then
 * Press Start signing in, loading the options and showing the main menu. They also check that
 * accepting the exit box at either screen asks to exit and writes changed options, and that
 * declining it keeps the screen. Each test builds its own game inside a using block, with saves
 * going to a temporary folder.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace CrossSums.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleShowsAssemblyTitleAndPressStartWithMusic()
        {
            using (TestGame game = new TestGame())
            {
                StartScreen start = game.WaitFor<StartScreen>();

                Assert.Equal("Cross Sums", TestGame.Title(start));
                Assert.Equal(new[] { "Press Start" }, TestGame.Entries(start));
                Assert.True(game.AudioManager.GetCue("Music Tracks").IsPlaying);
            }
        }

        [Fact]
        public void PressStartSignsInLoadsTheSavesAndShowsTheMainMenu()
        {
            // The options file must exist before the game is built, because the constructor points
            // XNA_STORAGE_ROOT at this folder and the options are read when Start is pressed.
            string root = Directory.CreateTempSubdirectory("crosssums").FullName;
            Directory.CreateDirectory(Path.Combine(root, "Cross Sums Options"));
            File.WriteAllText(Path.Combine(root, "Cross Sums Options", "PlayerOptions.xml"),
                "<PlayerOptions><MenuTextColorName>Red</MenuTextColorName></PlayerOptions>");

            using (TestGame game = new TestGame(root))
            {
                MainMenuScreen menu = game.ToMainMenu();

                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
                Assert.Equal("Red", game.PlayerOptions.Data.MenuTextColorName);
                Assert.Equal(0, game.SaveGame.Data.SolutionID);
                Assert.Equal(new[] { "Single Player", "Options", "Purchase", "Exit" }, TestGame.Entries(menu));

                // Loading a fresh main menu should leave a new instance on top, since WaitFor
                // returns whichever MainMenuScreen is active on top.
                LoadingScreen.Load(game.ScreenManager, false, PlayerIndex.One, new BackgroundScreen(), null, new MainMenuScreen(NetworkSessionType.Local));
                Assert.NotSame(menu, game.WaitFor<MainMenuScreen>());
            }
        }

        [Fact]
        public void ExitAtTheTitleEndsTheGame()
        {
            using (TestGame game = new TestGame())
            {
                game.WaitFor<StartScreen>();
                game.Press(Keys.Escape);
                // WaitForMessage reads the box's private message field.
                Assert.Equal("Exit the Sample?", game.WaitForMessage<MessageBoxScreen>());

                game.Press(Keys.Enter);

                Assert.True(game.ExitRequested);
                // Accepting only sets the exit flag; FinishExit then runs OnExiting, as the
                // platform's loop would.
                game.FinishExit();
            }
        }

        [Fact]
        public void ExitFromTheMainMenuWritesTheChangedData()
        {
            using (TestGame game = new TestGame())
            {
                game.ToMainMenu();
                // The option is changed on the loaded data directly, so only the write on exit can
                // put Gold in the file.
                game.PlayerOptions.Data.MenuTitleColorName = "Gold";

                game.Choose("Exit");
                game.WaitFor<MessageBoxScreen>();
                game.Press(Keys.Enter);

                Assert.True(game.ExitRequested);
                game.FinishExit();
                string saved = File.ReadAllText(Path.Combine(game.SaveRoot, "Cross Sums Options", "PlayerOptions.xml"));
                Assert.Contains("<MenuTitleColorName>Gold</MenuTitleColorName>", saved);
            }
        }

        [Fact]
        public void DecliningEitherExitKeepsTheMenu()
        {
            using (TestGame game = new TestGame())
            {
                game.WaitFor<StartScreen>();
                game.Press(Keys.Escape);
                game.WaitFor<MessageBoxScreen>();
                // Escape declines the box, so the screen beneath it becomes active again.
                game.Press(Keys.Escape);
                game.WaitFor<StartScreen>();

                game.Press(Keys.Enter);
                game.WaitFor<MainMenuScreen>();
                game.Press(Keys.Escape);
                game.WaitFor<MessageBoxScreen>();
                game.Press(Keys.Escape);
                game.WaitFor<MainMenuScreen>();

                // Neither declined box set the exit flag.
                Assert.False(game.ExitRequested);
            }
        }
    }
}
