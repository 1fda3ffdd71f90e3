/*
 * Menu screen that lets the player cycle through three location options and draws the chosen one's
 * full-screen texture. On continue, it builds a level from BackgroundScreen.ModeIndex and loads
 * gameplay with a pool type picked by the location index. The two-argument constructor restores
 * the location from BackgroundScreen.LocationIndex, and UnloadContent writes it back. In trial
 * mode, locations 1 and 2 lead to the marketplace, a privilege message box or the sign-in guide
 * instead of loading. Back, cancel and quit all exit the screen and call the parent's GoBack.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Seltano.HelperClasses;
using Seltano.Sounds;

namespace Seltano
{
	public class GameLocationSelectionScreen : MenuScreen
	{
		PlayLocationsMenuScreen ParentScreen;
		
		/// <summary>
		/// Current location, cycled 0 to 2 by MenuToggle; it indexes
		/// ScreenManager.GameLocationOptionTextures in Draw and selects the pool type in
		/// OnContinue.
		/// </summary>
		int modeIndex;
		/// <summary>
		/// Set when OnContinue opens the sign-in guide; Update clears it once the guide is no
		/// longer visible.
		/// </summary>
		bool GuideWasPressed = false;

		public GameLocationSelectionScreen() : base("")
		{
            StartScreen();
		}

		public GameLocationSelectionScreen(ScreenManager screenManager, PlayLocationsMenuScreen parentScreen) : base("")
		{
			ScreenManager = screenManager;
			
			ParentScreen = parentScreen;
			ParentScreen.currentScreen = this;

            // Starts on the location saved by the last UnloadContent.
            modeIndex = BackgroundScreen.LocationIndex;

			StartScreen();
		}

        private void StartScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }

		private Texture2D[] GameLocationOptionTextures;

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
			
			// Once the guide has closed, base.Update runs a second time this frame with both focus
			// flags false, so the screen updates as if nothing covered it.
			if (GuideWasPressed)
			{
				if (Guide.IsVisible == false)
				{
					GuideWasPressed = false;
					base.Update(gameTime, false, false);
				}
			}
        }

		public override void HandleInput(InputState input)
		{
			if (input.MenuContinue)
				OnContinue();
			else if (input.MenuBack)
				OnBack();
            else if (input.MenuCancel)
            {
				OnCancel();
			}

			if (input.MenuToggle)
			{
				// Wraps around, so from 2 the value becomes (2+1)%3 = 0 and toggling cycles 0, 1,
				// 2, 0.
				modeIndex = (modeIndex + 1) % 3;
                Sound.Play("MenuShift");
			}

			if (input.MenuBuyGame)
			{
			}
		}

		protected override void OnContinue()
		{
            Sound.Play("ButtonClick1");
			// The level comes from BackgroundScreen.ModeIndex, not modeIndex: 0 gives Level1, and
			// 1 to 4 give Level2 with 240, 180, 120 and 90. Any other value leaves ChosenLevel as
			// it was.
			if (BackgroundScreen.ModeIndex == 0)
			{
				ParentScreen.ChosenLevel = new GameLogic.Level1(ScreenManager.Game);
			}
			else
			if (BackgroundScreen.ModeIndex == 1)
			{
				ParentScreen.ChosenLevel = new GameLogic.Level2(ScreenManager.Game,240f);
			}
			else
			if (BackgroundScreen.ModeIndex == 2)
			{
				ParentScreen.ChosenLevel = new GameLogic.Level2(ScreenManager.Game, 180f);
			}
			else
			if (BackgroundScreen.ModeIndex == 3)
			{
				ParentScreen.ChosenLevel = new GameLogic.Level2(ScreenManager.Game, 120f);
			}
			else
			if (BackgroundScreen.ModeIndex == 4)
			{
				ParentScreen.ChosenLevel = new GameLogic.Level2(ScreenManager.Game, 90f);
			}

			// modeIndex picks the pool type: 0 gives Seltano02, 1 gives Seltano03 and 2 gives
			// Seltano04; 1 and 2 load only outside trial mode.
			if (modeIndex == 0)
			{
				LoadingScreen.Load(ScreenManager, true, new GameplayScreens(ParentScreen.ChosenLevel, GameLogic.SeltanoPoolType.Seltano02));
			}
			else if (modeIndex == 1)
			{
				if (!Guide.IsTrialMode)
				{
					LoadingScreen.Load(ScreenManager, true, new GameplayScreens(ParentScreen.ChosenLevel, GameLogic.SeltanoPoolType.Seltano03));
				}
				else
				{
					// A signed-in gamer with purchase privilege gets the marketplace for the
					// preferred controller. One without that privilege gets a message box whose
					// cancel plays a click, and no gamer gets the sign-in guide. Any exception
					// plays the invalid-select sound instead.
					try
					{
						if (BackgroundScreen.SignedInGamer != null)
						{
							if (BackgroundScreen.SignedInGamer.Privileges.AllowPurchaseContent)
							{
								Guide.ShowMarketplace((PlayerIndex)BackgroundScreen.PreferredControllerIndex);
							}
							else
							{
								MessageBoxScreen messageBox = new MessageBoxScreen(ScreenManager.RequiredPrivilegeTexture, true);

								messageBox.Cancelled += ConfirmMessageBoxCancelled;

								ScreenManager.AddScreen(messageBox);
							}
						}
						else
						{
							Guide.ShowSignIn(1, false);
							// Records whether the guide actually opened, so Update can resume
							// normally after it closes.
							GuideWasPressed = Guide.IsVisible;
						}
					}
					catch (Exception)
					{
                        Sound.Play("InvalidSelect");
					}
				}
			}
			else if (modeIndex == 2)
			{
				// Same trial-mode handling as location 1, but loads Seltano04.
				if (!Guide.IsTrialMode)
				{
					LoadingScreen.Load(ScreenManager, true, new GameplayScreens(ParentScreen.ChosenLevel, GameLogic.SeltanoPoolType.Seltano04));
				}
				else
				{
					try
					{
						if (BackgroundScreen.SignedInGamer != null)
						{
							if (BackgroundScreen.SignedInGamer.Privileges.AllowPurchaseContent)
							{
								Guide.ShowMarketplace((PlayerIndex)BackgroundScreen.PreferredControllerIndex);
							}
							else
							{
								MessageBoxScreen messageBox = new MessageBoxScreen(ScreenManager.RequiredPrivilegeTexture, true);

								messageBox.Cancelled += ConfirmMessageBoxCancelled;

								ScreenManager.AddScreen(messageBox);
							}
						}
						else
						{
							Guide.ShowSignIn(1, false);
							GuideWasPressed = Guide.IsVisible;
						}
					}
					catch (Exception)
					{
                        Sound.Play("InvalidSelect");
					}
				}
			}
		}

		void ConfirmMessageBoxCancelled(object sender, EventArgs e)
		{
            Sound.Play("ButtonClick1");
		}

        /// <summary>
        /// OnBack, OnQuitScreen and OnCancel behave identically: exit, then hand control back to
        /// the parent.
        /// </summary>
        protected override void OnBack()
        {
			ExitScreen();
			ParentScreen.GoBack();
		}

        protected override void OnQuitScreen()
        {
			ExitScreen();
			ParentScreen.GoBack();
		}

		protected override void OnCancel()
		{
			ExitScreen();
			ParentScreen.GoBack();
		}

        public override void UnloadContent()
        {
			GameLocationOptionTextures = null;
			// Saves the selection so the next instance starts on it.
			BackgroundScreen.LocationIndex = modeIndex;
        }

        public override void Draw(GameTime gameTime)
        {
			Vector2 gameModeTitlePosition = new Vector2(0, 0);
			// Squaring eases the slide; at a TransitionPosition of 0.5 the offset is 0.25, which
			// moves 64 pixels left while transitioning on or 128 right otherwise.
			float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
			Vector2 buttonPosition = new Vector2(0, 0);
			if (ScreenState == ScreenState.TransitionOn)
			{
				gameModeTitlePosition.X -= transitionOffset * 256;
				buttonPosition.X -= transitionOffset * 256;
			}
			else
			{
				gameModeTitlePosition.X += transitionOffset * 512;
				buttonPosition.X += transitionOffset * 512;
			}

			Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
			Color backgroundColor = Color.White * (TransitionAlpha / 255f);
			// Only the X offset is applied; Y stays 0 and the texture is stretched to the viewport
			// size.
			Rectangle fullscreen = new Rectangle((int)buttonPosition.X, (int)buttonPosition.Y, viewport.Width, viewport.Height);
			ScreenManager.SpriteBatch.Begin();
			ScreenManager.SpriteBatch.Draw(ScreenManager.GameLocationOptionTextures[modeIndex], fullscreen, backgroundColor);
			ScreenManager.SpriteBatch.End();
		}
	}
}
