/*
 * Runs the tutorial as a popup that hands control to a chain of sixteen FlipPageScreen pages, each
 * built on demand from matching TutorialText and TutorialTextures entries. The first Update call
 * opens page one. After that, each page carries its own event wiring: paging forward adds the next
 * page and then exits the current one, paging backward does the same with the previous page, and
 * cancelling plays a sound and exits the help screen. Since the page that raised the event exits
 * right after adding its neighbour, one page stays open after each step, and a revisited page is
 * always a newly built screen. Every page uses the same layout: a fixed 432-pixel square picture
 * at the right of the title-safe area, with a text box filling the space to its left.
 */
#region Using veracity
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion Using veracity

namespace CrossSums
{
    /// <summary>
    /// Help screen, showing the tutorial as a series of flip pages.
    /// </summary>
    class HelpScreen : GameScreen
    {
        /// <summary>
        /// Ensures the first tutorial page is opened only once.
        /// </summary>
        private bool isFirstRun = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        public HelpScreen()
        {
            // The zero transition times apply to this help screen only; each FlipPageScreen it
            // opens is a separate screen with whatever timings its own class sets.
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        public override void LoadContent()
        {
            // Nothing is loaded here, because text and pictures are passed to each FlipPageScreen
            // as it is built, so the screen reports itself loaded at once.
            IsDoneLoading = true;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
            bool coveredByOtherScreen)
        {
            // The base update runs on every call, while the first-page step below runs only on the
            // first.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Upon the menu first loading, open the first tutorial page
            if (isFirstRun)
            {
                // The flag is cleared before the page is opened, so page one is added once however
                // many more times Update is called on this screen.
                isFirstRun = false;
                // Calls the page-one builder directly rather than through an event, passing this
                // screen as sender; no page builder reads sender. Reading ControllingPlayer.Value
                // assumes a controlling player was given when the help screen was added, and that
                // index then travels through every later page.
                FirstTutorialEntrySelected(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
            }
        }

        /// <summary>
        /// Event handler for when the user selects the back menu entry.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            //play the 'nope' sound!
            AudioManager.AddCue("menu_wrong_2");
            // The cue is registered with AddCue and then played by the same name on every cancel.
            AudioManager.PlayCue("menu_wrong_2");

            // ExitScreen acts on this help screen, not on the flip page that raised Cancelled,
            // whatever page the user was on.
            ExitScreen();
        }

        /// <summary>
        /// Event handler for when the user has pressed the [B] button.
        /// This allows us to press the back button to exit the tutorial.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            // Every page's Cancelled event is routed through this adapter, so overriding the
            // virtual PlayerIndex overload changes cancel behaviour for all sixteen pages at once.
            // Only the event's player index is passed on.
            OnCancel(e.PlayerIndex);
        }
        
        private void CloseFlipPage(object sender, PlayerIndexEventArgs e)
        {
            // The as-cast expects the sender to be the FlipPageScreen raising ForwardPaged or
            // BackwardPaged. This handler is subscribed only to those events on pages built below;
            // a sender of any other type would leave fpsCaller null and make the next line throw.
            FlipPageScreen fpsCaller = sender as FlipPageScreen;
            // It is subscribed after the neighbour-opening handler, so with ordinary multicast
            // order it runs second, and the neighbour page is already added when this page is told
            // to exit.
            fpsCaller.ExitScreen();
        }

        /// <summary>
        /// Builds and shows page one. It is called once from Update and again as page two's
        /// BackwardPaged handler; in both cases only e.PlayerIndex is used.
        /// </summary>
        private void FirstTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The layout is recomputed from the current viewport each time a page is built, so if
            // the title-safe area changes, the next page built follows it.
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            // The same 10-pixel gap separates the picture from the title-safe edges, the text from
            // the left edge, and the text from the picture.
            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            // Width and height are set before Location because the X coordinate below reads
            // pictureArea.Width. With the order swapped it would read 0, and the picture's left
            // edge would sit only 10 pixels inside the right side of the title-safe area.
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            // Example: a title-safe area at X 64, Y 36, width 1152 and height 648 has Right 1216,
            // so the picture's top-left is (1216 - 432 - 10, 36 + 64 + 10) = (774, 110) and its
            // bottom edge is 542. The rectangle has a fixed size, so a safe area under 516 pixels
            // tall (64 + 432 + 2 * 10) puts its bottom past the lower margin.
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            // The text starts level with the picture, 64 + 10 pixels below the top of the
            // title-safe area and 10 pixels in from its left edge.
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            // The width runs from the text's left edge to one border short of the picture, which
            // equals the title-safe width minus 462 (432 + 3 * 10). In the example that is 774 -
            // 10 - 74 = 690, and a safe area 462 pixels wide or narrower gives zero or a negative
            // width. Location must be set first because Left is read here.
            textArea.Width = pictureArea.Left - border - textArea.Left;
            // The height reaches the lower margin of the title-safe area rather than the picture's
            // bottom. In the example that is 684 - 10 - 110 = 564 against the picture's 432, and
            // the text box is taller than the picture whenever the safe area is more than 516
            // pixels high.
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            // The fifth argument counts 1 to 16 along the chain of builders, and the sixth is 16
            // in every one. Page one pairs text _01 with texture _01, and each later builder steps
            // both suffixes together.
            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._01,
                textArea,
                TutorialTextures._01,
                pictureArea,
                1,
                16);

            // Page one subscribes no BackwardPaged handler, so nothing in this class reacts to
            // paging back from the first page.
            fpsTutorial.Cancelled += OnCancel;
            // Opening page two is subscribed before CloseFlipPage, so page two is added before
            // page one is told to exit.
            fpsTutorial.ForwardPaged += SecondTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;

            // The page gets the player index from the event arguments, which Update took from
            // ControllingPlayer, so the whole chain stays with that player.
            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page two is the first page wired in both directions: forward leads to page three, and
        /// backward builds a fresh page one.
        /// </summary>
        private void SecondTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            // Apart from the _02 content and the position value 2, the arguments and layout match
            // page one.
            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._02,
                textArea,
                TutorialTextures._02,
                pictureArea,
                2,
                16);

            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += ThirdTutorialEntrySelected;
            // Paging backward adds a new page-one screen, not the one closed earlier. That rebuilt
            // page again has no backward handler, and its forward handler builds another fresh
            // page two.
            fpsTutorial.BackwardPaged += FirstTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            // CloseFlipPage is attached once to each event, so each raised ForwardPaged or
            // BackwardPaged exits this page one time.
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page three links back to page two and forward to page four. Like every page from two to
        /// fifteen, it has four paging subscriptions plus Cancelled.
        /// </summary>
        private void ThirdTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._03,
                textArea,
                TutorialTextures._03,
                pictureArea,
                3,
                16);

            // Cancelling from page three, as from any page, goes through OnCancel with the event's
            // player index and exits the help screen.
            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += FourthTutorialEntrySelected;
            fpsTutorial.BackwardPaged += SecondTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Builds page four from the _04 entries at position 4, between page three and page five.
        /// </summary>
        private void FourthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // If the viewport changed since page three was built, this page picks up the new
            // title-safe area while page three keeps the rectangles it was given.
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._04,
                textArea,
                TutorialTextures._04,
                pictureArea,
                4,
                16);

            fpsTutorial.Cancelled += OnCancel;
            // Forward from page four builds page five, subscribed ahead of CloseFlipPage so page
            // five is added first.
            fpsTutorial.ForwardPaged += FifthTutorialEntrySelected;
            fpsTutorial.BackwardPaged += ThirdTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page five is reached from page one by four forward steps, each of which builds a new
        /// screen and exits the previous one.
        /// </summary>
        private void FifthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            // The position value equals the page's place in the chain in every builder.
            // Renumbering a page means changing the text suffix, the texture suffix and this value
            // together, plus the links in the neighbouring builders.
            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._05,
                textArea,
                TutorialTextures._05,
                pictureArea,
                5,
                16);

            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += SixthTutorialEntrySelected;
            fpsTutorial.BackwardPaged += FourthTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page six links forward to seven and back to five.
        /// </summary>
        private void SixthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._06,
                textArea,
                TutorialTextures._06,
                pictureArea,
                6,
                16);

            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += SeventhTutorialEntrySelected;
            // The backward link to page five mirrors page five's forward link to this builder;
            // every adjacent pair in the chain is linked both ways like this.
            fpsTutorial.BackwardPaged += FifthTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page seven links forward to eight and back to six, with the _07 content at position 7.
        /// </summary>
        private void SeventhTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._07,
                textArea,
                TutorialTextures._07,
                pictureArea,
                7,
                16);

            // Cancelled is subscribed on each newly built page, including pages rebuilt by paging
            // back, so cancelling works on whichever page is open.
            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += EighthTutorialEntrySelected;
            fpsTutorial.BackwardPaged += SixthTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page eight is reached forward from page seven or backward from page nine.
        /// </summary>
        private void EighthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._08,
                textArea,
                TutorialTextures._08,
                pictureArea,
                8,
                16);

            fpsTutorial.Cancelled += OnCancel;
            // The forward link uses NinethTutorialEntrySelected as spelled. Renaming that method
            // also means updating this subscription and page ten's backward subscription.
            fpsTutorial.ForwardPaged += NinethTutorialEntrySelected;
            fpsTutorial.BackwardPaged += SeventhTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page nine links forward to ten and back to eight, with the _09 content at position 9.
        /// </summary>
        private void NinethTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._09,
                textArea,
                TutorialTextures._09,
                pictureArea,
                9,
                16);

            fpsTutorial.Cancelled += OnCancel;
            // Forward from page nine builds page ten before this page exits.
            fpsTutorial.ForwardPaged += TenthTutorialEntrySelected;
            fpsTutorial.BackwardPaged += EighthTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page ten links forward to eleven and back to nine; from here, six forward steps remain
        /// before the last page.
        /// </summary>
        private void TenthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._10,
                textArea,
                TutorialTextures._10,
                pictureArea,
                10,
                16);

            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += EleventhTutorialEntrySelected;
            // Backward from page ten goes to page nine through the handler spelled
            // NinethTutorialEntrySelected.
            fpsTutorial.BackwardPaged += NinethTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page eleven links forward to twelve and back to ten, with the _11 content at position
        /// 11.
        /// </summary>
        private void EleventhTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._11,
                textArea,
                TutorialTextures._11,
                pictureArea,
                11,
                16);

            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += TwelfthTutorialEntrySelected;
            fpsTutorial.BackwardPaged += TenthTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page twelve links forward to thirteen and back to eleven, with the _12 content at
        /// position 12.
        /// </summary>
        private void TwelfthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._12,
                textArea,
                TutorialTextures._12,
                pictureArea,
                12,
                16);

            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += ThirteenthTutorialEntrySelected;
            // Each backward step builds the previous page from its builder rather than restoring a
            // closed one, so a page's state is not kept when the user pages away and back.
            fpsTutorial.BackwardPaged += EleventhTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page thirteen links forward to fourteen and back to twelve, with the _13 content at
        /// position 13.
        /// </summary>
        private void ThirteenthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._13,
                textArea,
                TutorialTextures._13,
                pictureArea,
                13,
                16);

            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += FourteenthTutorialEntrySelected;
            fpsTutorial.BackwardPaged += TwelfthTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page fourteen links forward to fifteen and back to thirteen, with the _14 content at
        /// position 14.
        /// </summary>
        private void FourteenthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._14,
                textArea,
                TutorialTextures._14,
                pictureArea,
                14,
                16);

            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.ForwardPaged += FifteenthTutorialEntrySelected;
            fpsTutorial.BackwardPaged += ThirteenthTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page fifteen is the last page with a forward link, and its forward handler builds the
        /// final page.
        /// </summary>
        private void FifteenthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._15,
                textArea,
                TutorialTextures._15,
                pictureArea,
                15,
                16);

            fpsTutorial.Cancelled += OnCancel;
            // Forward from page fifteen builds page sixteen, which then ends the chain.
            fpsTutorial.ForwardPaged += SixteenthTutorialEntrySelected;
            fpsTutorial.BackwardPaged += FourteenthTutorialEntrySelected;
            fpsTutorial.ForwardPaged += CloseFlipPage;
            fpsTutorial.BackwardPaged += CloseFlipPage;

            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }

        /// <summary>
        /// Page sixteen ends the chain: it passes 16 as both position and total, and subscribes
        /// only BackwardPaged and Cancelled.
        /// </summary>
        private void SixteenthTutorialEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            const int border = 10;

            //Define where the picture will go... 432 is a highly PERSONAL number.
            Rectangle pictureArea = new Rectangle();
            pictureArea.Width = 432;
            pictureArea.Height = 432;
            pictureArea.Location = new Point(viewport.TitleSafeArea.Right - pictureArea.Width - border,
                            viewport.TitleSafeArea.Top + 64 + border);

            Rectangle textArea = new Rectangle();
            textArea.Location = new Point(viewport.TitleSafeArea.Left + border,
                            viewport.TitleSafeArea.Top + 64 + border);
            textArea.Width = pictureArea.Left - border - textArea.Left;
            textArea.Height = viewport.TitleSafeArea.Bottom - border - textArea.Top;

            FlipPageScreen fpsTutorial = new FlipPageScreen(
                TutorialText._16,
                textArea,
                TutorialTextures._16,
                pictureArea,
                16,
                16);

            // With no ForwardPaged handler, nothing in this class reacts to paging forward from
            // the last page. Leaving the tutorial from here goes through Cancelled, which exits
            // the help screen, or back through page fifteen.
            fpsTutorial.Cancelled += OnCancel;
            fpsTutorial.BackwardPaged += FifteenthTutorialEntrySelected;
            // Backward from page sixteen builds page fifteen and then exits this page, in the same
            // order as every other backward step.
            fpsTutorial.BackwardPaged += CloseFlipPage;

            // Like every other page, it is added for the player index carried in the event that
            // opened it.
            ScreenManager.AddScreen(fpsTutorial, e.PlayerIndex);
        }
    }
}
