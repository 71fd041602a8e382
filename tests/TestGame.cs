using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrossSums.Tests
{
    /// <summary>
    /// Runs the real game a frame at a time: each frame advances game time by a fixed step, and
    /// keys are held through MonoGame's own keyboard state, which InputState reads.
    /// </summary>
    sealed class TestGame : CrossSumsGame
    {
        static readonly MethodInfo SetKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly FieldInfo ShouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly MethodInfo RunQueuedGraphicsWork = typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
        static readonly TimeSpan Step = TimeSpan.FromSeconds(1.0 / 30);

        TimeSpan total;

        public string SaveRoot { get; private set; }

        /// <summary>Starts a game whose saves go to the folder; a new folder when none is given.</summary>
        public TestGame(string saveRoot = null)
        {
            SaveRoot = saveRoot ?? Directory.CreateTempSubdirectory("crosssums").FullName;
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", SaveRoot);
            Hold();
            RunOneFrame();
        }

        public ScreenManager ScreenManager
        {
            get { return Components.OfType<ScreenManager>().Single(); }
        }

        public GameScreen Top
        {
            get { return ScreenManager.GetScreens().LastOrDefault(); }
        }

        public bool ExitRequested
        {
            get { return (bool)ShouldExit.GetValue(this); }
        }

        /// <summary>What the platform's loop does once Exit was asked for.</summary>
        public void FinishExit()
        {
            OnExiting(this, new ExitingEventArgs());
        }

        public void Frame()
        {
            total += Step;
            // The platform's loop runs the graphics work that loading threads hand to this thread.
            RunQueuedGraphicsWork.Invoke(null, null);
            GameTime gameTime = new GameTime(total, Step);
            Update(gameTime);
            Draw(gameTime);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        static void Hold(params Keys[] keys)
        {
            SetKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>Presses and releases each key in turn, a frame down and a frame up.</summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Hold(key);
                Frame();
                Hold();
                Frame();
            }
        }

        /// <summary>Runs frames until the condition holds; loading threads get real time meanwhile.</summary>
        public void RunUntil(Func<bool> condition, string what)
        {
            DateTime deadline = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out waiting for " + what + "; screens: " +
                    string.Join(", ", ScreenManager.GetScreens().Select(s => s.GetType().Name + " " + s.ScreenState)));
                Frame();
                Thread.Sleep(2);
            }
        }

        /// <summary>Runs until a screen of the type is on top and fully on.</summary>
        public T WaitFor<T>() where T : GameScreen
        {
            RunUntil(() => Top is T && Top.ScreenState == ScreenState.Active, typeof(T).Name);
            return (T)Top;
        }

        /// <summary>Runs until a message box of the type is on top, and gives its message.</summary>
        public string WaitForMessage<T>() where T : MessageBoxScreen
        {
            return Field<string>(WaitFor<T>(), "message");
        }

        /// <summary>From the title screen to the main menu, as a player pressing Start.</summary>
        public MainMenuScreen ToMainMenu()
        {
            WaitFor<StartScreen>();
            Press(Keys.Enter);
            return WaitFor<MainMenuScreen>();
        }

        /// <summary>Selects the menu entry with the text, moving down to it.</summary>
        public void Choose(string entry)
        {
            MenuScreen menu = (MenuScreen)Top;
            List<string> entries = Entries(menu);
            Assert.Contains(entry, entries);
            for (int i = Selected(menu); i != entries.IndexOf(entry); i = Selected(menu))
                Press(Keys.Down);
            Press(Keys.Enter);
        }

        public static List<string> Entries(MenuScreen menu)
        {
            IList<MenuEntry> entries = (IList<MenuEntry>)typeof(MenuScreen).GetProperty("MenuEntries", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
            return entries.Select(entry => entry.Text).ToList();
        }

        public static string Title(MenuScreen menu)
        {
            return (string)typeof(MenuScreen).GetProperty("MenuTitle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
        }

        static int Selected(MenuScreen menu)
        {
            return (int)typeof(MenuScreen).GetProperty("SelectedEntry", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
        }

        /// <summary>A private field of one of the game's objects.</summary>
        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Releases the keys but keeps the window and its device: disposing the platform quits SDL,
        /// which now and then never returns under Xvfb. The next test's game opens its own window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Hold();
        }
    }
}
