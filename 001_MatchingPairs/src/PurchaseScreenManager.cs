/*
 * Runs the trial-version purchase screen. It returns to the main menu as soon as the game is not
 * in trial mode or B is pressed, and otherwise lets any of the four controllers press Y to open
 * the marketplace. Each Y press checks that pad's profile in order: signed in, signed in to Live,
 * then allowed to buy. A failed check falls back to the sign-in guide, and a forbidden purchase
 * also shows a timed not-privileged message. Draw renders the background layers, the prompt, and
 * whichever messages Update has switched on.
 */
#region Using Statements
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using MetaEngine.Graphics;
using MetaEngine;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;


#endregion
namespace Matching_Pairs {
	/// <summary>
	/// Purchase screen manager
	/// </summary>
	public class PurchaseScreenManager {
		private string BackGroundString;
		private Sprite backGroundSprite;
		private Sprite purchaseScreenSprite;
		private string message = "Profile does not have purchase privilege";
		private GamerServicesComponent gamerComponent;
		private bool showPlayerNotPrivilege = false;
		private bool isPrivileged = false;
		private bool isPrivileged2 = false;
		private bool playerOneConnected = false, playerTwoConnected = false;
		private bool showPlayerNotConnectedToLive = false,drawPressBOrBackToExit=false;
		private bool trialOver = false;
		private float timer = 0;
		/// <summary>
		/// This field is public and static, so it keeps its value across instances, and this class
		/// never resets it; once it reaches 2 seconds, Y is accepted.
		/// </summary>
		public static float startTimer = 0;
		private bool canPressY=false;


        private Game mpGame;
     /// <summary>
     /// Creates a new purchase screen
     /// </summary>
     /// <param name="game"></param>
     /// <param name="backgroundFileLocation"></param>
     /// <param name="content"></param>
		public PurchaseScreenManager(Game game, string backgroundFileLocation, ContentManager content) {
			backGroundSprite = new Sprite(content.Load<Texture2D>(backgroundFileLocation), Vector2.Zero);

			this.mpGame = game;
			purchaseScreenSprite = new Sprite(content.Load<Texture2D>("Menu//PurchaseScreen"), Vector2.Zero);
			
		}
		/// <summary>
		/// Updates the purchase screen
		/// </summary>
		/// <param name="gameTime"></param>
		public void Update(GameTime gameTime) {
			// Counting stops once the value reaches 3, and only the 2-second mark is tested.
			if (startTimer < 3) {
				startTimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
			}
			if (startTimer >= 2) {
				canPressY = true;
			}
			// A full, purchased game has nothing to buy, so the screen hands straight back to the
			// main menu.
			if (Guide.IsTrialMode) {

			}
			else {
				StateManager.ChangeState(GameState.MainMenu);
			}
			if (ControllerManager.bJustPressedAny)
				StateManager.ChangeState(GameState.MainMenu);

			//Player one gamepad point of view
			if (Guide.IsTrialMode) {
				// Y is read as held rather than just pressed, so this block runs every frame while
				// the button is down. The Guide.IsVisible checks keep a second marketplace or
				// sign-in window from being requested while one is already open.
				if (GamePad.GetState(PlayerIndex.One).Buttons.Y == ButtonState.Pressed && canPressY) {

					showPlayerNotConnectedToLive = false;

					if (Gamer.SignedInGamers[PlayerIndex.One] != null) {
						if (Gamer.SignedInGamers[PlayerIndex.One].IsSignedInToLive) {
							if (!Guide.IsVisible) {
								// Only a profile signed in to Live with purchase privilege reaches
								// the marketplace. A forbidden profile gets the message and the
								// sign-in guide, shown with one pane and limited to online
								// profiles.
								if (Gamer.SignedInGamers[PlayerIndex.One].Privileges.AllowPurchaseContent == true) {
									Guide.ShowMarketplace(PlayerIndex.One);
								}
								else {
									ShowPlayerNotPrivileged(PlayerIndex.One);
									showPlayerNotPrivilege = true;
									Guide.ShowSignIn(1, true);
								}
							}
						}
						else if (!Guide.IsVisible) {
							// When the profile is signed in locally but not to Live, the sign-in
							// guide is offered instead.
							Guide.ShowSignIn(1, true);
						}
					}
					else if (!Guide.IsVisible) {
						Guide.ShowSignIn(1, true);
					}
				}
			}

			//Player two gamepad point of view
			if (Guide.IsTrialMode) {
				// Same checks as for player one, applied to controller two.
				if (GamePad.GetState(PlayerIndex.Two).Buttons.Y == ButtonState.Pressed && canPressY) {
					showPlayerNotConnectedToLive = false;

					if (Gamer.SignedInGamers[PlayerIndex.Two] != null) {

						if (Gamer.SignedInGamers[PlayerIndex.Two].IsSignedInToLive) {
							if (!Guide.IsVisible) {
								if (Gamer.SignedInGamers[PlayerIndex.Two].Privileges.AllowPurchaseContent == true) {
									Guide.ShowMarketplace(PlayerIndex.Two);
								}
								else {
									ShowPlayerNotPrivileged(PlayerIndex.Two);
									showPlayerNotPrivilege = true;
									Guide.ShowSignIn(1, true);
								}
							}

						}
						else if (!Guide.IsVisible) {
							Guide.ShowSignIn(1, true);
						}


					}
					else if (!Guide.IsVisible) {
						Guide.ShowSignIn(1, true);
					}


				}
			}

			//player three gamepad point of view
			if (Guide.IsTrialMode) {
				// Same checks, applied to controller three.
				if (GamePad.GetState(PlayerIndex.Three).Buttons.Y == ButtonState.Pressed && canPressY) {
					showPlayerNotConnectedToLive = false;

					if (Gamer.SignedInGamers[PlayerIndex.Three] != null) {

						if (Gamer.SignedInGamers[PlayerIndex.Three].IsSignedInToLive) {
							if (!Guide.IsVisible) {
								if (Gamer.SignedInGamers[PlayerIndex.Three].Privileges.AllowPurchaseContent == true) {
									Guide.ShowMarketplace(PlayerIndex.Three);
								}
								else {
									ShowPlayerNotPrivileged(PlayerIndex.Three);
									showPlayerNotPrivilege = true;
									Guide.ShowSignIn(1, true);
								}
							}

						}
						else if (!Guide.IsVisible) {
							Guide.ShowSignIn(1, true);
						}


					}
					else if (!Guide.IsVisible) {
						Guide.ShowSignIn(1, true);
					}


				}
			}


			if (Guide.IsTrialMode) {
				// Same checks, applied to controller four.
				if (GamePad.GetState(PlayerIndex.Four).Buttons.Y == ButtonState.Pressed && canPressY) {
					showPlayerNotConnectedToLive = false;

					if (Gamer.SignedInGamers[PlayerIndex.Four] != null) {

						if (Gamer.SignedInGamers[PlayerIndex.Four].IsSignedInToLive) {
							if (!Guide.IsVisible) {

								if (Gamer.SignedInGamers[PlayerIndex.Four].Privileges.AllowPurchaseContent == true) {
									Guide.ShowMarketplace(PlayerIndex.Four);
								}
								else {
									ShowPlayerNotPrivileged(PlayerIndex.Four);
									showPlayerNotPrivilege = true;
									Guide.ShowSignIn(1, true);
								}
							}

						}
						else if (!Guide.IsVisible) {
							Guide.ShowSignIn(1, true);
						}


					}
					else if (!Guide.IsVisible) {
						Guide.ShowSignIn(1, true);
					}


				}
			}

			//Timer to hide the not privileged message
			if (showPlayerNotPrivilege) {
				// The not-privileged message stays up for 3 seconds; a new refusal while it is
				// shown sets the flag again but does not restart the count.
				timer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
				if (timer >= 3) {
					timer = 0;
					showPlayerNotPrivilege = false;
				}
			}

			//Evaluation Player check to exit Game with B button or BACK button
			if (!trialOver) {
				// B or Back on any of the four pads leaves the screen, whether or not that pad has
				// a signed-in profile.
				if (GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Pressed
					|| GamePad.GetState(PlayerIndex.Two).Buttons.B == ButtonState.Pressed
					|| GamePad.GetState(PlayerIndex.Three).Buttons.B == ButtonState.Pressed
					|| GamePad.GetState(PlayerIndex.Four).Buttons.B == ButtonState.Pressed
					|| GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed
					|| GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Pressed
					|| GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Pressed
					|| GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Pressed) {
					StateManager.ChangeState(GameState.MainMenu);
					showPlayerNotPrivilege = false;
				}
			}
			else {
				// In this branch the exit prompt is drawn, and any B press closes the game instead
				// of returning to the menu.
				drawPressBOrBackToExit = true;
				if (ControllerManager.bJustPressedAny)
					mpGame.Exit();
			}
		}

		public void ShowPlayerNotPrivileged(PlayerIndex playerIndex) {
			// For PlayerIndex.Two the text reads "Controller Two's profile does not have purchase
			// privilege".
			message = "Controller " + playerIndex.ToString() + "'s profile does not have purchase privilege";
		}

		/// <summary>
		/// Draws to the purchase screen
		/// </summary>
		/// <param name="spriteBatch"></param>
		/// <param name="gameTime"></param>
		public void Draw(CustomSpriteBatch spriteBatch, GameTime gameTime) {
			// Layers are drawn back to front: the colour layer first, then the background and the
			// purchase art, with the text last so it stays on top.
			ContentLoader.colorLayer.Draw(spriteBatch);
			if (backGroundSprite != null)
				backGroundSprite.Draw(spriteBatch);
			if (purchaseScreenSprite != null)
				purchaseScreenSprite.Draw(spriteBatch);

			
				spriteBatch.DrawString(ContentLoader.medFont, "Press Y To purchase game from marketplace"
					, new Vector2(300, 640), Color.Gold);
				if (showPlayerNotPrivilege) {
					spriteBatch.DrawString(ContentLoader.medFont, message, new Vector2(100, 40), Color.White);
					

				}
				if (drawPressBOrBackToExit) {
					spriteBatch.DrawString(ContentLoader.largeFont, "Press B or Back To Exit Game",
					new Vector2(300, 650),Color.Red);
				}
			
		}

	}
}
