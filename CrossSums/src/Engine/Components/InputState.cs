using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Engine.Components
{
    /// <summary>
    /// Reads the gamepads and the keyboard once a frame and answers whether a menu action was just
    /// pressed. The keyboard belongs to PlayerIndex.One, and each pad control that the game reads
    /// has keys: arrows for the D-pad, Enter or Space for A, Escape for B, Y for Y, and Left and
    /// Right also for the shoulders.
    /// </summary>
    public class InputState
    {
        public const int MaxInputs = 4;

        private static readonly Dictionary<Buttons, Keys[]> ButtonKeys = new Dictionary<Buttons, Keys[]>
        {
            { Buttons.A, new[] { Keys.Enter, Keys.Space } },
            { Buttons.B, new[] { Keys.Escape } },
            { Buttons.Y, new[] { Keys.Y } },
            { Buttons.DPadUp, new[] { Keys.Up } },
            { Buttons.DPadDown, new[] { Keys.Down } },
            { Buttons.DPadLeft, new[] { Keys.Left } },
            { Buttons.DPadRight, new[] { Keys.Right } },
            { Buttons.LeftShoulder, new[] { Keys.Left } },
            { Buttons.RightShoulder, new[] { Keys.Right } },
        };

        public readonly KeyboardState[] CurrentKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];
        public readonly KeyboardState[] LastKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];

        /// <summary>Whether each pad has been connected at some time, so a pulled pad can pause the game.</summary>
        public readonly bool[] GamePadWasConnected = new bool[MaxInputs];

        /// <summary>Reads the latest state of the keyboard and the gamepads.</summary>
        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                CurrentKeyboardStates[i] = i == (int)PlayerIndex.One ? Keyboard.GetState() : new KeyboardState();
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                if (CurrentGamePadStates[i].IsConnected)
                    GamePadWasConnected[i] = true;
            }
        }

        /// <summary>
        /// Whether the key was pressed this frame. With a controlling player only that player's
        /// input counts; with null any player's does, and playerIndex tells whose it was.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                if ((controllingPlayer == null || controllingPlayer == playerIndex) &&
                    CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key))
                    return true;
            }
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        /// <summary>Whether the pad button, or a key that stands for it, was pressed this frame.</summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                if ((controllingPlayer == null || controllingPlayer == playerIndex) &&
                    CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button))
                    return true;
            }
            Keys[] keys;
            if (ButtonKeys.TryGetValue(button, out keys))
            {
                foreach (Keys key in keys)
                    if (IsNewKeyPress(key, controllingPlayer, out playerIndex))
                        return true;
            }
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
        }

        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex);
        }

        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Buttons.DPadUp, controllingPlayer);
        }

        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Buttons.DPadDown, controllingPlayer);
        }

        public bool IsMenuLeft(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Buttons.DPadLeft, controllingPlayer);
        }

        public bool IsMenuRight(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Buttons.DPadRight, controllingPlayer);
        }

        public bool IsMenuIncrease(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Buttons.RightShoulder, controllingPlayer);
        }

        public bool IsMenuDecrease(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Buttons.LeftShoulder, controllingPlayer);
        }

        /// <summary>Escape, or Start or Back on a pad, pauses the game.</summary>
        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex);
        }

        private bool IsNewPress(Buttons button, PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewButtonPress(button, controllingPlayer, out playerIndex);
        }
    }
}
