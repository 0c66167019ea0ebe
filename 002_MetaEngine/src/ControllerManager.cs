/*
 * Polls up to four gamepads and the keyboard on each call to Update, and turns the raw states into
 * static boolean flags that other code reads. "Pressed" flags are true while an input is held, and
 * "JustPressed" flags are true only on the call where the input goes from up to down. Each call
 * first copies the current pad, keyboard, stick and trigger readings into their "Old" copies and
 * then reads fresh ones, so edge detection compares two consecutive calls and Update should run
 * once per frame before any flag is read. Stick axes and triggers are zeroed below 0.5, so an
 * analogue input counts as a single press when it moves from rest past that threshold. The setup
 * methods bind physical pads to the playerOne and playerTwo slots when Start is pressed, and the
 * availability flags they set decide which per-player blocks of Update run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MetaEngine
{
    public class ControllerManager
    {
        /// <summary>
        /// Combined flags across players. Like the other Any flags, Update rewrites them only while
        /// player one or two is available, so at other times they keep their last value.
        /// </summary>
        public static bool rightTriggerJustPressedAny = false;
        public static bool rightTriggerPressedAny = false;
        /// <summary>
        /// Set by the setup methods. Update skips a player's Pressed and JustPressed blocks while
        /// that player's flag is false. Update itself also clears and restores playerTwoAvailable
        /// as the second pad disconnects and reconnects.
        /// </summary>
        public static bool playerOneAvailable = false;
        public static bool playerTwoAvailable = false;
        public static bool playerThreeAvailable = false;
        public static bool playerFourAvailable = false;
        /// <summary>
        /// Gate read by ControllerSetupPlayerOne and ControllerSetupPlayerTwo: while it is false,
        /// neither method binds a pad. Nothing in this class changes it.
        /// </summary>
        public static bool canPushbutton = true;
        /// <summary>
        /// Physical pad bound to each player slot. Until a setup method assigns one, each slot
        /// holds the enum default PlayerIndex.One, so before setup all four slots poll the same
        /// pad.
        /// </summary>
        public static PlayerIndex playerOne;
        public static PlayerIndex playerTwo;
        public static PlayerIndex playerThree;
        public static PlayerIndex playerFour;

        /// <summary>
        /// Current and previous reading for each slot. Update copies the current state into Old
        /// before polling, so each pair always spans two consecutive calls.
        /// </summary>
        public static GamePadState pad1State;
        public static GamePadState pad1OldState;
        public static GamePadState pad2State;
        public static GamePadState pad2OldState;
        public static GamePadState pad3State;
        public static GamePadState pad3OldState;
        public static GamePadState pad4State;
        public static GamePadState pad4OldState;

        /// <summary>
        /// Edge flags: true only on the Update call where the input went from released to pressed.
        /// On the next call they are false again, even if the input is still held.
        /// </summary>
        public static bool aJustPressed1;
        public static bool bJustPressed1;
        public static bool xJustPressed1;
        public static bool yJustPressed1;
        public static bool leftJustPressed1;
        public static bool rightJustPressed1;
        public static bool upJustPressed1;
        public static bool downJustPressed1;
        public static bool startJustPressed1;

        /// <summary>
        /// Bumper edges compare button states, while trigger edges compare the dead-zoned analogue
        /// values held further down.
        /// </summary>
        public static bool rightBumperJustPressed1;
        public static bool leftBumperJustPressed1;
        public static bool leftTriggerJustPressed1;
        public static bool rightTriggerJustPressed1;
        public static bool backJustPressed1;

        public static bool aJustPressed2;
        public static bool bJustPressed2;
        public static bool xJustPressed2;
        public static bool yJustPressed2;
        public static bool leftJustPressed2;
        public static bool rightJustPressed2;
        public static bool upJustPressed2;
        public static bool downJustPressed2;
        public static bool startJustPressed2;

        public static bool rightBumperJustPressed2;
        public static bool leftBumperJustPressed2;
        public static bool leftTriggerJustPressed2;
        public static bool rightTriggerJustPressed2;
        public static bool backJustPressed2;

        public static bool aJustPressed3;
        public static bool bJustPressed3;
        public static bool xJustPressed3;
        public static bool yJustPressed3;
        public static bool leftJustPressed3;
        public static bool rightJustPressed3;
        public static bool upJustPressed3;
        public static bool downJustPressed3;
        public static bool startJustPressed3;

        public static bool rightBumperJustPressed3;
        public static bool leftBumperJustPressed3;
        public static bool leftTriggerJustPressed3;
        public static bool rightTriggerJustPressed3;

        public static bool aJustPressed4;
        public static bool bJustPressed4;
        public static bool xJustPressed4;
        public static bool yJustPressed4;
        public static bool leftJustPressed4;
        public static bool rightJustPressed4;
        public static bool upJustPressed4;
        public static bool downJustPressed4;
        public static bool startJustPressed4;

        public static bool rightBumperJustPressed4;
        public static bool leftBumperJustPressed4;
        public static bool leftTriggerJustPressed4;
        public static bool rightTriggerJustPressed4;

        /// <summary>
        /// Any flags OR the per-player edge flags together. Some of them also add the edge of a
        /// keyboard key.
        /// </summary>
        public static bool aJustPressedAny;
        public static bool bJustPressedAny;
        public static bool xJustPressedAny;
        public static bool yJustPressedAny;
        public static bool leftJustPressedAny;
        public static bool rightJustPressedAny;
        public static bool upJustPressedAny;
        public static bool downJustPressedAny;
        public static bool startJustPressedAny;

        public static bool rightBumperJustPressedAny;
        public static bool leftBumperJustPressedAny;
        public static bool leftTriggerJustPressedAny;
        public static bool backJustPressedAny;

        /// <summary>
        /// Level flags, true for as long as the input is held.
        /// </summary>
        public static bool aPressed1;
        public static bool bPressed1;
        public static bool leftPressed1;
        public static bool rightPressed1;
        public static bool upPressed1;
        public static bool downPressed1;
        public static bool xPressed1;
        public static bool yPressed1;
        public static bool startPressed1;

        public static bool rightBumperPressed1;
        public static bool leftBumperPressed1;
        public static bool leftTriggerPressed1;
        public static bool rightTriggerPressed1;

        public static bool aPressed2;
        public static bool bPressed2;
        public static bool leftPressed2;
        public static bool rightPressed2;
        public static bool upPressed2;
        public static bool downPressed2;
        public static bool xPressed2;
        public static bool yPressed2;
        public static bool startPressed2;

        public static bool rightBumperPressed2;
        public static bool leftBumperPressed2;
        public static bool leftTriggerPressed2;
        public static bool rightTriggerPressed2;

        public static bool aPressed3;
        public static bool bPressed3;
        public static bool leftPressed3;
        public static bool rightPressed3;
        public static bool upPressed3;
        public static bool downPressed3;
        public static bool xPressed3;
        public static bool yPressed3;
        public static bool startPressed3;

        public static bool rightBumperPressed3;
        public static bool leftBumperPressed3;
        public static bool leftTriggerPressed3;
        public static bool rightTriggerPressed3;

        public static bool aPressed4;
        public static bool bPressed4;
        public static bool leftPressed4;
        public static bool rightPressed4;
        public static bool upPressed4;
        public static bool downPressed4;
        public static bool xPressed4;
        public static bool yPressed4;
        public static bool startPressed4;

        public static bool rightBumperPressed4;
        public static bool leftBumperPressed4;
        public static bool leftTriggerPressed4;
        public static bool rightTriggerPressed4;

        public static bool aPressedAny;
        public static bool bPressedAny;
        public static bool xPressedAny;
        public static bool yPressedAny;
        public static bool leftPressedAny;
        public static bool rightPressedAny;
        public static bool upPressedAny;
        public static bool downPressedAny;
        public static bool startPressedAny;

        public static bool rightBumperPressedAny;
        public static bool leftBumperPressedAny;
        public static bool leftTriggerPressedAny;


        /// <summary>
        /// Keyboard snapshot and its previous copy, used like the pad pairs. The keyboard is read
        /// through playerOne's index.
        /// </summary>
        public static KeyboardState keyState;
        public static KeyboardState keyStateOld;

        /// <summary>
        /// playerTwoSet records that ControllerSetupPlayerTwo has bound a pad. Update uses it to
        /// restore playerTwoAvailable when that pad reconnects.
        /// </summary>
        public static bool playerOneSet = false;
        public static bool playerTwoSet = false;

        /// <summary>
        /// Left stick positions for players one and two after the dead zone. The Old copies keep
        /// the dead-zoned value from the previous call, so an Old axis of exactly 0 means the stick
        /// was at rest.
        /// </summary>
        private static Vector2 leftStickPos1;
        private static Vector2 leftStickPos2;
		
		private static Vector2 leftStickOldPos1;
        private static Vector2 leftStickOldPos2;

        /// <summary>
        /// Right stick fields are declared alongside the left ones, but Update neither reads nor
        /// writes them.
        /// </summary>
        private static Vector2 rightStickPos1;
        private static Vector2 rightStickPos2;
		
		private static Vector2 rightStickOldPos1;
        private static Vector2 rightStickOldPos2;

        /// <summary>
        /// Trigger readings in the 0 to 1 range after the dead zone. The previous values sit
        /// alongside them for edge detection.
        /// </summary>
        private static float rightTriggerValue1;
        private static float leftTriggerValue1;
        private static float rightTriggerValue2;
        private static float leftTriggerValue2;
        private static float rightTriggerValue3;
        private static float leftTriggerValue3;
        private static float rightTriggerValue4;
        private static float leftTriggerValue4;

        private static float rightTriggerOldValue1;
        private static float leftTriggerOldValue1;
        private static float rightTriggerOldValue2;
        private static float leftTriggerOldValue2;
        private static float rightTriggerOldValue3;
        private static float leftTriggerOldValue3;
        private static float rightTriggerOldValue4;
        private static float leftTriggerOldValue4;

        /// <summary>
        /// The Game argument goes unused. All state lives in static members, so an instance carries
        /// nothing.
        /// </summary>
        public ControllerManager(Game game)
        {
        }

        /// <summary>
        /// Needs to run once per frame, before other code reads any flag. Calling it twice in one
        /// frame would make the Old and current states match, which clears every JustPressed flag
        /// for that frame.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            // Copy before reading. Without this step the Old states would equal the new ones, and
            // no JustPressed flag could ever become true.
            pad1OldState = pad1State;
            pad2OldState = pad2State;
            pad3OldState = pad3State;
            pad4OldState = pad4State;

            pad1State = GamePad.GetState(playerOne);
            pad2State = GamePad.GetState(playerTwo);
            pad3State = GamePad.GetState(playerThree);
            pad4State = GamePad.GetState(playerFour);

            keyStateOld = keyState;
            keyState = Keyboard.GetState(playerOne);

            // The Old stick copies take last call's values after their dead zone, which is what
            // makes the "Old == 0" tests below mean "was at rest".
            leftStickOldPos1 = leftStickPos1;
            leftStickOldPos2 = leftStickPos2;
			
            leftStickPos1 = pad1State.ThumbSticks.Left;
            leftStickPos2 = pad2State.ThumbSticks.Left;

            // Stick dead zone: an axis with magnitude below 0.5 becomes exactly 0. For example, X
            // = 0.3 becomes 0, while X = 0.7 or -0.7 is kept. The JustPressed tests depend on this
            // exact zero to tell rest from tilt.
            if (Math.Abs(leftStickPos1.Y) < .5f)
            {
                leftStickPos1.Y = 0;
            }


            if (Math.Abs(leftStickPos1.X) < .5f)
            {
                leftStickPos1.X = 0;
            }

            if (Math.Abs(leftStickPos2.Y) < .5f)
            {
                leftStickPos2.Y = 0;
            }


            if (Math.Abs(leftStickPos2.X) < .5f)
            {
                leftStickPos2.X = 0;
            }

            // Trigger Old values are copied here, before the fresh reads below, for the same
            // reason as the pad states.
            leftTriggerOldValue1 = leftTriggerValue1;
            leftTriggerOldValue2 = leftTriggerValue2;
            leftTriggerOldValue3 = leftTriggerValue3;
            leftTriggerOldValue4 = leftTriggerValue4;

            rightTriggerOldValue1 = rightTriggerValue1;
            rightTriggerOldValue2 = rightTriggerValue2;
            rightTriggerOldValue3 = rightTriggerValue3;
            rightTriggerOldValue4 = rightTriggerValue4;


            leftTriggerValue1 = pad1State.Triggers.Left;
            leftTriggerValue2 = pad2State.Triggers.Left;
            leftTriggerValue3 = pad3State.Triggers.Left;
            leftTriggerValue4 = pad4State.Triggers.Left;

            rightTriggerValue1 = pad1State.Triggers.Right;
            rightTriggerValue2 = pad2State.Triggers.Right;
            rightTriggerValue3 = pad3State.Triggers.Right;
            rightTriggerValue4 = pad4State.Triggers.Right;

            // Left triggers are read from the same pad states again just before their dead zone,
            // so the values match the ones read above.
            leftTriggerValue1 = pad1State.Triggers.Left;
            leftTriggerValue2 = pad2State.Triggers.Left;
            leftTriggerValue3 = pad3State.Triggers.Left;
            leftTriggerValue4 = pad4State.Triggers.Left;

            // Trigger dead zone: a pull below 0.5 counts as 0. Triggers report 0 to 1, so Math.Abs
            // changes nothing here and only mirrors the stick checks.
            if (Math.Abs(leftTriggerValue1) < .5f)
            {
                leftTriggerValue1 = 0;
            }
            if (Math.Abs(leftTriggerValue2) < .5f)
            {
                leftTriggerValue2 = 0;
            }
            if (Math.Abs(leftTriggerValue3) < .5f)
            {
                leftTriggerValue3 = 0;
            }
            if (Math.Abs(leftTriggerValue4) < .5f)
            {
                leftTriggerValue4 = 0;
            }

            // Right triggers are read again and given the same 0.5 dead zone.
            rightTriggerValue1 = pad1State.Triggers.Right;
            rightTriggerValue2 = pad2State.Triggers.Right;
            rightTriggerValue3 = pad3State.Triggers.Right;
            rightTriggerValue4 = pad4State.Triggers.Right;

            if (Math.Abs(rightTriggerValue1) < .5f)
            {
                rightTriggerValue1 = 0;
            }
            if (Math.Abs(rightTriggerValue2) < .5f)
            {
                rightTriggerValue2 = 0;
            }
            if (Math.Abs(rightTriggerValue3) < .5f)
            {
                rightTriggerValue3 = 0;
            }
            if (Math.Abs(rightTriggerValue4) < .5f)
            {
                rightTriggerValue4 = 0;
            }

            // Player one's edge flags come from pad1State. A also fires on an edge of the
            // keyboard's A key.
            if (playerOneAvailable)
            {
                aJustPressed1 = ((pad1State.Buttons.A == ButtonState.Pressed && pad1OldState.Buttons.A != ButtonState.Pressed) || (keyState.IsKeyDown(Keys.A) && keyStateOld.IsKeyUp(Keys.A)
                    )
                    );
                bJustPressed1 = (pad1State.Buttons.B == ButtonState.Pressed && pad1OldState.Buttons.B != ButtonState.Pressed);
                xJustPressed1 = (pad1State.Buttons.X == ButtonState.Pressed && pad1OldState.Buttons.X != ButtonState.Pressed);
                yJustPressed1 = (pad1State.Buttons.Y == ButtonState.Pressed && pad1OldState.Buttons.Y != ButtonState.Pressed);
                // A direction fires on a D-pad edge, on the stick passing 0.5 from rest, or on an
                // arrow key edge. Example: stick X moves from 0 to -0.8, so Old X is 0 and X <
                // -0.5, giving true. On the next call Old X is -0.8, not 0, so the flag stays
                // false until the stick returns inside the dead zone. Moving from -0.6 to -0.9
                // never fires again.
                leftJustPressed1 = ((pad1State.DPad.Left == ButtonState.Pressed && pad1OldState.DPad.Left != ButtonState.Pressed) || ((leftStickPos1.X < -.5f && leftStickOldPos1.X == 0) || (keyState.IsKeyDown(Keys.Left) && keyStateOld.IsKeyUp(Keys.Left)))
                    );
                rightJustPressed1 = ((pad1State.DPad.Right == ButtonState.Pressed && pad1OldState.DPad.Right != ButtonState.Pressed) || ((leftStickPos1.X > .5f && leftStickOldPos1.X == 0) || (keyState.IsKeyDown(Keys.Right) && keyStateOld.IsKeyUp(Keys.Right)))
                    );
                // Positive stick Y is treated as up, so Y > 0.5 counts as up and Y < -0.5 as down.
                upJustPressed1 = ((pad1State.DPad.Up == ButtonState.Pressed && pad1OldState.DPad.Up != ButtonState.Pressed) || ((leftStickPos1.Y > .5f && leftStickOldPos1.Y == 0) || (keyState.IsKeyDown(Keys.Up) && keyStateOld.IsKeyUp(Keys.Up)))
                    );
                downJustPressed1 = ((pad1State.DPad.Down == ButtonState.Pressed && pad1OldState.DPad.Down != ButtonState.Pressed) || ((leftStickPos1.Y < -.5f && leftStickOldPos1.Y == 0) || (keyState.IsKeyDown(Keys.Down) && keyStateOld.IsKeyUp(Keys.Down)))
                    );

                startJustPressed1 = (pad1State.Buttons.Start == ButtonState.Pressed && pad1OldState.Buttons.Start != ButtonState.Pressed);
                backJustPressed1 = (pad1State.Buttons.Back == ButtonState.Pressed && pad1OldState.Buttons.Back != ButtonState.Pressed);
                leftBumperJustPressed1 = (pad1State.Buttons.LeftShoulder == ButtonState.Pressed && pad1OldState.Buttons.LeftShoulder != ButtonState.Pressed);
                rightBumperJustPressed1 = (pad1State.Buttons.RightShoulder == ButtonState.Pressed && pad1OldState.Buttons.RightShoulder != ButtonState.Pressed);
                // The Old value must be exactly 0. For example, 0 to 0.7 sets the flag, but 0.7 to
                // 0.9 does not. A reading of exactly 0.5 survives the dead zone, since it is not
                // below 0.5, yet it does not count as pressed. As an Old value it blocks the next
                // press until the trigger drops back under 0.5.
                if (rightTriggerValue1 > .5f && rightTriggerOldValue1 == 0)
                {
                    rightTriggerJustPressed1 = true;
                }
                else
                {
                    rightTriggerJustPressed1 = false;
                }
                if (leftTriggerValue1 > .5f && leftTriggerOldValue1 == 0)
                {
                    leftTriggerJustPressed1 = true;
                }
                else
                {
                    leftTriggerJustPressed1 = false;
                }
            }


            // Same tests as player one, but using pad2State and the second stick. A has no
            // keyboard key here. The arrow keys do count, so one arrow key press sets both
            // players' direction edge flags.
            if (playerTwoAvailable)
            {
                aJustPressed2 = (pad2State.Buttons.A == ButtonState.Pressed && pad2OldState.Buttons.A != ButtonState.Pressed);
                bJustPressed2 = (pad2State.Buttons.B == ButtonState.Pressed && pad2OldState.Buttons.B != ButtonState.Pressed);
                xJustPressed2 = (pad2State.Buttons.X == ButtonState.Pressed && pad2OldState.Buttons.X != ButtonState.Pressed);
                yJustPressed2 = (pad2State.Buttons.Y == ButtonState.Pressed && pad2OldState.Buttons.Y != ButtonState.Pressed);
                leftJustPressed2 = ((pad2State.DPad.Left == ButtonState.Pressed && pad2OldState.DPad.Left != ButtonState.Pressed) || ((leftStickPos2.X < -.5f && leftStickOldPos2.X == 0) || (keyState.IsKeyDown(Keys.Left) && keyStateOld.IsKeyUp(Keys.Left)))
                    );
                rightJustPressed2 = ((pad2State.DPad.Right == ButtonState.Pressed && pad2OldState.DPad.Right != ButtonState.Pressed) || ((leftStickPos2.X > .5f && leftStickOldPos2.X == 0) || (keyState.IsKeyDown(Keys.Right) && keyStateOld.IsKeyUp(Keys.Right)))
                    );
                upJustPressed2 = ((pad2State.DPad.Up == ButtonState.Pressed && pad2OldState.DPad.Up != ButtonState.Pressed) || ((leftStickPos2.Y > .5f && leftStickOldPos2.Y == 0) || (keyState.IsKeyDown(Keys.Up) && keyStateOld.IsKeyUp(Keys.Up)))
                    );
                downJustPressed2 = ((pad2State.DPad.Down == ButtonState.Pressed && pad2OldState.DPad.Down != ButtonState.Pressed) || ((leftStickPos2.Y < -.5f && leftStickOldPos2.Y == 0) || (keyState.IsKeyDown(Keys.Down) && keyStateOld.IsKeyUp(Keys.Down)))
                    );
                startJustPressed2 = (pad2State.Buttons.Start == ButtonState.Pressed && pad2OldState.Buttons.Start != ButtonState.Pressed);
                backJustPressed2 = (pad2State.Buttons.Back == ButtonState.Pressed && pad2OldState.Buttons.Back != ButtonState.Pressed);
                leftBumperJustPressed2 = (pad2State.Buttons.LeftShoulder == ButtonState.Pressed && pad2OldState.Buttons.LeftShoulder != ButtonState.Pressed);
                rightBumperJustPressed2 = (pad2State.Buttons.RightShoulder == ButtonState.Pressed && pad2OldState.Buttons.RightShoulder != ButtonState.Pressed);
                if (rightTriggerValue2 > .5f && rightTriggerOldValue2 == 0)
                {
                    rightTriggerJustPressed2 = true;
                }
                else
                {
                    rightTriggerJustPressed2 = false;
                }
                if (leftTriggerValue2 > .5f && leftTriggerOldValue2 == 0)
                {
                    leftTriggerJustPressed2 = true;
                }
                else
                {
                    leftTriggerJustPressed2 = false;
                }
               
            }

            // Any edge flags are refreshed only while player one or two is available. The keyboard
            // edge for the matching key is ORed in, so a key press counts here even when no player
            // flag took it.
            if (playerOneAvailable || playerTwoAvailable)
            {
                aJustPressedAny = aJustPressed1 || aJustPressed2 || aJustPressed3 || aJustPressed4 || (keyState.IsKeyDown(Keys.A) && keyStateOld.IsKeyUp(Keys.A));
            }
            if (playerOneAvailable || playerTwoAvailable)
            {
                bJustPressedAny = bJustPressed1 || bJustPressed2 || bJustPressed3 || bJustPressed4 || (keyState.IsKeyDown(Keys.B) && keyStateOld.IsKeyUp(Keys.B));
            }
            if (playerOneAvailable || playerTwoAvailable)
            {
                xJustPressedAny = xJustPressed1 || xJustPressed2 || xJustPressed3 || xJustPressed4 || (keyState.IsKeyDown(Keys.X) && keyStateOld.IsKeyUp(Keys.X));
            }
            if (playerOneAvailable || playerTwoAvailable)
            {
                yJustPressedAny = yJustPressed1 || yJustPressed2 || yJustPressed3 || yJustPressed4 || (keyState.IsKeyDown(Keys.Y) && keyStateOld.IsKeyUp(Keys.Y));
            }
            if (playerOneAvailable || playerTwoAvailable)
            {
                leftJustPressedAny = leftJustPressed1 || leftJustPressed2 || leftJustPressed3 || leftJustPressed4 || (keyState.IsKeyDown(Keys.Left) && keyStateOld.IsKeyUp(Keys.Left));
            }
            if (playerOneAvailable || playerTwoAvailable)
            {
                rightJustPressedAny = rightJustPressed1 || rightJustPressed2 || rightJustPressed3 || rightJustPressed4 || (keyState.IsKeyDown(Keys.Right) && keyStateOld.IsKeyUp(Keys.Right));
            }
            if (playerOneAvailable || playerTwoAvailable)
            {
                upJustPressedAny = upJustPressed1 || upJustPressed2 || upJustPressed3 || upJustPressed4 || (keyState.IsKeyDown(Keys.Up) && keyStateOld.IsKeyUp(Keys.Up));
            }
            if (playerOneAvailable || playerTwoAvailable)
            {
                downJustPressedAny = downJustPressed1 || downJustPressed2 || downJustPressed3 || downJustPressed4 || (keyState.IsKeyDown(Keys.Down) && keyStateOld.IsKeyUp(Keys.Down));
            }
            // Bumper, back and trigger Any flags combine only players one and two and add no
            // keyboard key.
            if (playerOneAvailable || playerTwoAvailable)
            {
                leftBumperJustPressedAny = leftBumperJustPressed1 || leftBumperJustPressed2;
            }
            if (playerOneAvailable || playerTwoAvailable)
            {
                rightBumperJustPressedAny = rightBumperJustPressed1 || rightBumperJustPressed2;
            }
            // Start edges are tested directly on all four pad pairs, not through the per-player
            // flags, so a pad bound to slot three or four also counts.
            if (playerOneAvailable || playerTwoAvailable)
            {
                if ((pad1State.Buttons.Start == ButtonState.Pressed && pad1OldState.Buttons.Start != ButtonState.Pressed)
                || (pad2State.Buttons.Start == ButtonState.Pressed && pad2OldState.Buttons.Start != ButtonState.Pressed)
                || (pad3State.Buttons.Start == ButtonState.Pressed && pad3OldState.Buttons.Start != ButtonState.Pressed)
                || (pad4State.Buttons.Start == ButtonState.Pressed && pad4OldState.Buttons.Start != ButtonState.Pressed))
                {
                    startJustPressedAny = true;
                }
                else
                {
                    startJustPressedAny = false;
                }
            }
            // This block writes startJustPressedAny again, using the same pad tests plus an Enter
            // key edge. Its result is the one callers see.
            if (playerOneAvailable || playerTwoAvailable)
            {

                if ((pad1State.Buttons.Start == ButtonState.Pressed && pad1OldState.Buttons.Start != ButtonState.Pressed) ||
                    (pad2State.Buttons.Start == ButtonState.Pressed && pad2OldState.Buttons.Start != ButtonState.Pressed) ||
                    (pad3State.Buttons.Start == ButtonState.Pressed && pad3OldState.Buttons.Start != ButtonState.Pressed) ||
                    (pad4State.Buttons.Start == ButtonState.Pressed && pad4OldState.Buttons.Start != ButtonState.Pressed) ||
                    (keyState.IsKeyDown(Keys.Enter) && keyStateOld.IsKeyUp(Keys.Enter)))
                {
                    startJustPressedAny = true;
                }
                else
                {
                    startJustPressedAny = false;
                }
            }
            if (playerOneAvailable || playerTwoAvailable)
            {
                backJustPressedAny = backJustPressed1 || backJustPressed2;
                leftTriggerJustPressedAny = leftTriggerJustPressed1 || leftTriggerJustPressed2;
                rightTriggerJustPressedAny = rightTriggerJustPressed1 || rightTriggerJustPressed2;
            }

            // Player one's held flags combine the D-pad, the arrow keys and the stick past 0.5 in
            // either direction. With the 0.5 dead zone, a stick value of exactly 0.5 does not
            // count.
            if (playerOneAvailable)
            {
                aPressed1 = (pad1State.Buttons.A == ButtonState.Pressed || keyState.IsKeyDown(Keys.A));
                bPressed1 = (pad1State.Buttons.B == ButtonState.Pressed || keyState.IsKeyDown(Keys.B));
                leftPressed1 = (pad1State.DPad.Left == ButtonState.Pressed || keyState.IsKeyDown(Keys.Left) || leftStickPos1.X < -.5f);
                rightPressed1 = (pad1State.DPad.Right == ButtonState.Pressed || keyState.IsKeyDown(Keys.Right) || leftStickPos1.X > .5f);
                upPressed1 = (pad1State.DPad.Up == ButtonState.Pressed || leftStickPos1.Y > .5f || keyState.IsKeyDown(Keys.Up));
                downPressed1 = (pad1State.DPad.Down == ButtonState.Pressed || leftStickPos1.Y < -.5f || keyState.IsKeyDown(Keys.Down));
            }



            // Player two's held flags use only the pad. Left and right come from the D-pad alone,
            // while up and down also take the stick's Y axis.
            if (playerTwoAvailable)
            {
                aPressed2 = (pad2State.Buttons.A == ButtonState.Pressed);
                bPressed2 = (pad2State.Buttons.B == ButtonState.Pressed);
                leftPressed2 = (pad2State.DPad.Left == ButtonState.Pressed);
                rightPressed2 = (pad2State.DPad.Right == ButtonState.Pressed);
                upPressed2 = (pad2State.DPad.Up == ButtonState.Pressed || leftStickPos2.Y > .5f);
                downPressed2 = (pad2State.DPad.Down == ButtonState.Pressed || leftStickPos2.Y < -.5f);
            }

            // Any held flags OR the four players' level flags, under the same availability
            // condition as the edge flags.
            if (playerOneAvailable || playerTwoAvailable)
            {
                aPressedAny = aPressed1 || aPressed2 || aPressed3 || aPressed4;
            }

            if (playerOneAvailable || playerTwoAvailable)
            {
                bPressedAny = bPressed1 || bPressed2 || bPressed3 || bPressed4;
            }

            if (playerOneAvailable || playerTwoAvailable)
            {
                xPressedAny = xPressed1 || xPressed2 || xPressed3 || xPressed4;
            }

            if (playerOneAvailable || playerTwoAvailable)
            {
                yPressedAny = yPressed1 || yPressed2 || yPressed3 || yPressed4;
            }

            if (playerOneAvailable || playerTwoAvailable)
            {
                upPressedAny = upPressed1 || upPressed2 || upPressed3 || upPressed4;
            }

            if (playerOneAvailable || playerTwoAvailable)
            {
                downPressedAny = downPressed1 || downPressed2 || downPressed3 || downPressed4;
            }

            if (playerOneAvailable || playerTwoAvailable)
            {
                leftPressedAny = leftPressed1 || leftPressed2 || leftPressed3 || leftPressed4;
            }

            // rightPressedAny is refreshed on every call, whether or not any player is available.
            rightPressedAny = rightPressed1 || rightPressed2 || rightPressed3 || rightPressed4;

            if (playerOneAvailable || playerTwoAvailable)
            {
                // startPressedAny reads the Start button of all four pad states directly.
                startPressedAny = (pad1State.Buttons.Start == ButtonState.Pressed || pad2State.Buttons.Start == ButtonState.Pressed || pad3State.Buttons.Start == ButtonState.Pressed || pad4State.Buttons.Start == ButtonState.Pressed);
            }


            // In the two multiplayer modes, a disconnected second pad makes player two
            // unavailable. That stops player two's blocks above from running on later calls.
            if (StateManager.currentMode == GameMode.MultiPlayer || StateManager.currentMode == GameMode.MultiplayerSpeed)
            {
                if (!GamePad.GetState(playerTwo).IsConnected)
                {
                    playerTwoAvailable = false;
                }
            }

            // A pad bound by ControllerSetupPlayerTwo that reports connected restores player two
            // in any mode, so in multiplayer the flag follows the connection on each call. Both
            // checks poll GamePad again instead of using pad2State.
            if (GamePad.GetState(playerTwo).IsConnected && playerTwoSet)
            {
                playerTwoAvailable = true;
            }
        }

        /// <summary>
        /// Binds player one to whichever pad holds Start, or to pad One when Enter is down.
        /// keyState comes from the last Update, so Update must have run first. Checks run from One
        /// to Four and each match overwrites the previous one: if pads Two and Four both hold
        /// Start, playerOne ends as Four. Once player one is available, calling this throws
        /// NotImplementedException, so callers must check playerOneAvailable first.
        /// </summary>
        public static void MainControllerSetup(GameTime gameTime)
        {
            if (playerOneAvailable == false)
            {
            
                if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed || keyState.IsKeyDown(Keys.Enter))
                {
                    playerOne = PlayerIndex.One;
                    playerOneAvailable = true;
                }
                    
                if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed)
                {
                    playerOne = PlayerIndex.Two;
                    playerOneAvailable = true;
                }

                if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed)
                {
                    playerOne = PlayerIndex.Three;
                    playerOneAvailable = true;
                }

                if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed)
                {
                    playerOne = PlayerIndex.Four;
                    playerOneAvailable = true;
                }
            }
            else
            {
                throw new NotImplementedException("Player One is already available");
            }
        }

        /// <summary>
        /// Binds player one to a pad holding Start, without checking playerOneAvailable, so it can
        /// move player one to a different pad. Pads are tested from One to Four, so the last
        /// matching pad wins, and a pad already bound to player two is skipped.
        /// </summary>
        public static void ControllerSetupPlayerOne(GameTime gameTime)
        {
            if (canPushbutton)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed)
                {
                    // Player one skips the pad player two has claimed (playerTwo is One until
                    // then), unless player one's current pad (pad1State from the last Update)
                    // reports disconnected.
                    if (playerTwo != PlayerIndex.One || !playerTwoSet || pad1State.IsConnected == false)
                    {
                        playerOne = PlayerIndex.One;
                        playerOneAvailable = true;
                    }
                }
                    
                if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed)
                {
                    // Pads Two to Four need no playerTwoSet test. Before player two is set,
                    // playerTwo holds its default One, so the first condition already passes for
                    // them.
                    if (playerTwo != PlayerIndex.Two || pad1State.IsConnected == false)
                    {
                        playerOne = PlayerIndex.Two;
                        playerOneAvailable = true;
                    }
                }

                if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed)
                {
                    if (playerTwo != PlayerIndex.Three || pad1State.IsConnected == false)
                    {
                        playerOne = PlayerIndex.Three;
                        playerOneAvailable = true;
                    }
                }

                if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed)
                {
                    if (playerTwo != PlayerIndex.Four || pad1State.IsConnected == false)
                    {
                        playerOne = PlayerIndex.Four;
                        playerOneAvailable = true;
                    }
                }
            }
        }

        /// <summary>
        /// Binds player two to a pad holding Start, other than player one's pad, but only while
        /// player two is unavailable and canPushbutton is true. The last matching pad in
        /// One-to-Four order wins. Setting playerTwoSet lets Update bring player two back after a
        /// disconnect.
        /// </summary>
        public static void ControllerSetupPlayerTwo(GameTime gameTime)
        {
            if (canPushbutton && playerTwoAvailable == false)
            {

                // Example: with playerOne set to Two, holding Start on pads Two and Three binds
                // player two to Three, because pad Two is skipped as player one's.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed && playerOne != PlayerIndex.One)
                {
                    playerTwo = PlayerIndex.One;
                    playerTwoAvailable = true;
                    playerTwoSet = true;
                }

                if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed && playerOne != PlayerIndex.Two)
                {
                    playerTwo = PlayerIndex.Two;
                    playerTwoAvailable = true;
                    playerTwoSet = true;
                }

                if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed && playerOne != PlayerIndex.Three)
                {
                    playerTwo = PlayerIndex.Three;
                    playerTwoAvailable = true;
                    playerTwoSet = true;
                }

                if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed && playerOne != PlayerIndex.Four)
                {
                    playerTwo = PlayerIndex.Four;
                    playerTwoAvailable = true;
                    playerTwoSet = true;
                }
            }
        }
    }
}
