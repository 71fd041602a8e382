/*
 * Tests the Options menu and each of its screens. ToOptions opens the menu, checks its four
 * entries every time and picks one. The help test turns the pages and checks that the text wraps.
 * The audio and colors tests check that a change takes effect at once while previewing, is kept
 * only after Yes on the "Save Changes?" box, and is undone by Escape. The credits test checks its
 * fixed list.
 */
using System.IO;
using Engine.Extensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CrossSums.Tests
{
    public class OptionsTests
    {
        static void ToOptions(TestGame game, string entry)
        {
            game.ToMainMenu();
            game.Choose("Options");
            OptionsScreen options = game.WaitFor<OptionsScreen>();
            // Every test here goes through this check, so adding or reordering an options entry
            // fails all four tests.
            Assert.Equal(new[] { "Help", "Audio", "Colors", "Credits" }, TestGame.Entries(options));
            game.Choose(entry);
        }

        [Fact]
        public void HelpPagesTurnWithTheShouldersAndEscapeReturnsToOptions()
        {
            using (TestGame game = new TestGame())
            {
                ToOptions(game, "Help");
                FlipPageScreen page = game.WaitFor<FlipPageScreen>();
                // Help opens on page 1 of 16, with the first tutorial text and a texture that is
                // ready to draw.
                Assert.Equal(1, TestGame.Field<int>(page, "pageNum"));
                Assert.Equal(16, TestGame.Field<int>(page, "numPages"));
                Assert.Equal(TutorialText._01, TestGame.Field<string>(page, "message"));
                Assert.True(game.TextureManager.GetTexture(TutorialTextures._01).ReadyToRender);
                Rectangle area = TestGame.Field<Rectangle>(page, "messageLocation");
                // The text is measured with the page's font and width, centered, with wrapping on.
                // A width from 1 up to the area width shows it fits, and a height above one line
                // spacing shows it wraps.
                Rectangle text = game.FontManager.GetFont("HelpFont").MeasureString(TutorialText._01, area.Width,
                    SpriteFontExtensions.TextAlignment.Center, true, Vector2.Zero);
                Assert.InRange(text.Width, 1, area.Width);
                Assert.True(text.Height > game.FontManager.GetFont("HelpFont").LineSpacing, "the page wraps onto more lines");

                // Right and Left turn the pages. A new FlipPageScreen is awaited after each press
                // before its page number is read.
                game.Press(Keys.Right);
                page = game.WaitFor<FlipPageScreen>();
                Assert.Equal(2, TestGame.Field<int>(page, "pageNum"));
                Assert.Equal(TutorialText._02, TestGame.Field<string>(page, "message"));
                game.Press(Keys.Left);
                page = game.WaitFor<FlipPageScreen>();
                Assert.Equal(1, TestGame.Field<int>(page, "pageNum"));

                // Escape leaves both help screens and goes back to Options.
                game.Press(Keys.Escape);
                game.WaitFor<OptionsScreen>();
                Assert.DoesNotContain(game.ScreenManager.GetScreens(), screen => screen is HelpScreen || screen is FlipPageScreen);
            }
        }

        [Fact]
        public void AudioSwitchesSoundAndAsksBeforeKeepingIt()
        {
            using (TestGame game = new TestGame())
            {
                ToOptions(game, "Audio");
                game.WaitFor<AudioScreen>();
                // The music cue plays on entry. Right on the first entry stops it at once, and
                // Down then Right switches sound effects off, so PlayCue starts nothing.
                Assert.True(game.AudioManager.GetCue("Music Tracks").IsPlaying);

                game.Press(Keys.Right);
                Assert.False(game.AudioManager.GetCue("Music Tracks").IsPlaying);
                game.Press(Keys.Down, Keys.Right);
                game.AudioManager.PlayCue("menu_select_8");
                Assert.False(game.AudioManager.GetCue("menu_select_8").IsPlaying);

                game.Press(Keys.Escape);
                // Enter on the box keeps the change, so the stored options now hold "Off" for both
                // music and sound effects.
                Assert.Equal("Save Changes?", game.WaitForMessage<MessageBoxScreen>());
                game.Press(Keys.Enter);
                game.WaitFor<OptionsScreen>();
                Assert.Equal("Off", game.PlayerOptions.Data.Music);
                Assert.False(game.PlayerOptions.Data.IsMusicEnabled);
                Assert.False(game.PlayerOptions.Data.IsSFXEnabled);

                game.Choose("Audio");
                game.WaitFor<AudioScreen>();
                // In the second round, switching music on plays it at once as a preview. Escape on
                // the box throws the change away, so the stored value is still Off and the cue
                // stops again.
                game.Press(Keys.Right);
                Assert.True(game.AudioManager.GetCue("Music Tracks").IsPlaying);
                game.Press(Keys.Escape);
                game.WaitFor<MessageBoxScreen>();
                game.Press(Keys.Escape);
                game.WaitFor<OptionsScreen>();
                Assert.Equal("Off", game.PlayerOptions.Data.Music);
                Assert.False(game.PlayerOptions.Data.IsMusicEnabled);
                Assert.False(game.AudioManager.GetCue("Music Tracks").IsPlaying);
            }
        }

        [Fact]
        public void ColorsPreviewRestoreAndSaveOnlyOnYes()
        {
            using (TestGame game = new TestGame())
            {
                ToOptions(game, "Colors");
                ColorsScreen colors = game.WaitFor<ColorsScreen>();
                Assert.Equal(12, TestGame.Entries(colors).Count);

                // Right, Down, Right changes the background texture and then the background
                // colour. Y resets both temporary fields to the defaults, Gradient and SteelBlue,
                // which differ from the values just chosen.
                game.Press(Keys.Right, Keys.Down, Keys.Right);
                Assert.NotEqual("Gradient", TestGame.Field<string>(colors, "tempBackgroundTexture"));
                Assert.NotEqual(Color.SteelBlue, TestGame.Field<Color>(colors, "tempBackgroundColor"));
                game.Press(Keys.Y);
                Assert.Equal("Gradient", TestGame.Field<string>(colors, "tempBackgroundTexture"));
                Assert.Equal(Color.SteelBlue, TestGame.Field<Color>(colors, "tempBackgroundColor"));

                // The cursor is still on the background colour entry, so Right picks the next
                // colour. It is kept as `chosen`, and Escape twice discards it, leaving SteelBlue
                // stored.
                game.Press(Keys.Right);
                Color chosen = TestGame.Field<Color>(colors, "tempBackgroundColor");
                game.Press(Keys.Escape);
                game.WaitFor<MessageBoxScreen>();
                game.Press(Keys.Escape);
                game.WaitFor<OptionsScreen>();
                Assert.Equal(Color.SteelBlue, game.PlayerOptions.Data.BackgroundColor);

                game.Choose("Colors");
                colors = game.WaitFor<ColorsScreen>();
                // The stored colour is still SteelBlue, so Down and Right from a fresh screen
                // reach the same colour as `chosen`. This time Enter keeps it.
                game.Press(Keys.Down, Keys.Right, Keys.Escape);
                game.WaitFor<MessageBoxScreen>();
                game.Press(Keys.Enter);
                game.WaitFor<OptionsScreen>();
                Assert.Equal(chosen, game.PlayerOptions.Data.BackgroundColor);
                string file = Path.Combine(game.SaveRoot, "Cross Sums Options", "PlayerOptions.xml");
                // The options file is written some time after the change, so the test runs frames
                // until the file contains the new colour name.
                game.RunUntil(() => File.Exists(file) && File.ReadAllText(file).Contains(game.PlayerOptions.Data.BackgroundColorName), "the options file");

                game.PlayerOptions.Data.CellWarningColorName = "Gold";
                game.PlayerOptions.Data.CellWarningColor = Color.Gold;
                // RestoreColorDefaults also resets the cell warning colour, back to Red.
                game.PlayerOptions.Data.RestoreColorDefaults();
                Assert.Equal("Red", game.PlayerOptions.Data.CellWarningColorName);
                Assert.Equal(Color.Red, game.PlayerOptions.Data.CellWarningColor);
            }
        }

        [Fact]
        public void CreditsListTheCreditsResources()
        {
            using (TestGame game = new TestGame())
            {
                ToOptions(game, "Credits");
                CreditsScreen credits = game.WaitFor<CreditsScreen>();
                // Credits shows exactly these two entries, and Escape goes back to Options.
                Assert.Equal(new[] { "Built with MonoGame", "Fonts: DejaVu Sans" }, TestGame.Entries(credits));
                game.Press(Keys.Escape);
                game.WaitFor<OptionsScreen>();
            }
        }
    }
}
