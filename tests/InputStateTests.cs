/*
 * Sets chosen previous and current keyboard states for player slot 0 on an InputState. It checks
 * that the menu and action members fire only on the frame a key goes down, and that the shoulder,
 * trigger and camera members fire on every frame the key is held.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Seltano.Tests
{
    public class InputStateTests
    {
        static InputState Frames(Keys[] last, Keys[] current)
        {
            var input = new InputState();
            input.LastKeyboardStates[0] = new KeyboardState(last);
            input.CurrentKeyboardStates[0] = new KeyboardState(current);
            return input;
        }

        [Fact]
        public void NewPressMembersFireOnlyOnTheFirstFrameOfAPress()
        {
            // Nothing was down last frame and every key is down now, so each one is a new press.
            var pressed = Frames(new Keys[0], new[] { Keys.Enter, Keys.Tab, Keys.X, Keys.E, Keys.Up, Keys.Down, Keys.Left, Keys.Right });
            Assert.True(pressed.MenuSelect && pressed.MenuToggle && pressed.MenuBuyGame && pressed.MenuRightShoulder);
            Assert.True(pressed.ActionUp && pressed.ActionDown && pressed.ActionLeft && pressed.ActionRight);
            Assert.True(pressed.MenuUp && pressed.MenuDown);

            // The same keys are down on both frames, so none of the new-press members may fire.
            var held = Frames(new[] { Keys.Enter, Keys.Tab, Keys.X, Keys.E, Keys.Up }, new[] { Keys.Enter, Keys.Tab, Keys.X, Keys.E, Keys.Up });
            Assert.False(held.MenuSelect || held.MenuToggle || held.MenuBuyGame || held.MenuRightShoulder || held.ActionUp || held.MenuUp);
        }

        [Fact]
        public void HeldKeyMembersFireEveryFrameTheKeyIsDown()
        {
            // Q, Z and D stay down. D turns the camera by +1, and A alone turns it by -1.
            var held = Frames(new[] { Keys.Q, Keys.Z, Keys.D }, new[] { Keys.Q, Keys.Z, Keys.D });
            Assert.True(held.MenuLeftShoulder && held.MenuLeftTrigger);
            Assert.Equal(1f, held.CameraTurn);
            Assert.Equal(-1f, Frames(new Keys[0], new[] { Keys.A }).CameraTurn);
            // A key that was down last frame and is up now reads as not held.
            Assert.False(Frames(new[] { Keys.Q }, new Keys[0]).MenuLeftShoulder);
        }
    }
}
