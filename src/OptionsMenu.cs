/*
 * Runs the screen calibration menu. It copies scale and rotation from Config on construction,
 * reads one gamepad each Update, and adjusts the overall scale, the per-axis scales and the
 * rotation. Scale and rotation are written back to Config every frame. Every adjustment sets a
 * shared debounce flag, which blocks further adjustments until Update has counted the debounce
 * timer past its limit. Back or Start saves the screen settings and returns to the main menu, and
 * Draw shows the backdrop and the calibrator texture.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion
namespace Chronoblast
{
    public partial class OptionsMenu
    {
        Vector2 mvBarPos;
        Color baseColor;
        Color selectedColor;

        public GamePadState lState;
        bool mbWasUpPressed;
        bool mbWasDownPressed;
        bool mbWasLeftPressed;
        bool mbWasRightPressed;
        bool mbWasOKPressed;
        bool mbWasBackPressed;
        bool mbWasScaleUpPressed;
        bool mbWasScaleDownPressed;
        bool mbWasRotatePressed;
        bool mbWasSpriteFlipPressed;

        int mnChosenMenuItem;

        /// <summary>
        /// Number of selectable entries; MoveMenu keeps mnChosenMenuItem between 0 and mnMenuMax -
        /// 1.
        /// </summary>
        int mnMenuMax = 3;

        /// <summary>
        /// Bounds for currentScale, enforced by ScaleDown and ScaleUp; GetSliderXOffset maps the
        /// same range onto the slider width.
        /// </summary>
        public float minScale;
        public float maxScale;

        public float currentScale;
        public float currentRotation;
        /// <summary>
        /// Update clears the debounce flag once mnDebounceTimer exceeds this value.
        /// </summary>
        public int mnDebounce;
        int mnDebounceTimer;

        public Texture2D mSliderTex;
        public Texture2D mSliderSelectTex;

        private Game1 mGame;
        private SpriteFont menuFont;
        /// <summary>
        /// Counter cycled by Debounce; MoveMenu acts only when it wraps to zero.
        /// </summary>
        int mnMoveDeBouncer;
        int mnDebounceSpeed;
        public bool mbDebounce;
        /// <summary>
        /// Update skips this many frames after construction, so a button still held from the
        /// previous screen does not act.
        /// </summary>
        public int initialDelay;

        public OptionsMenu(ContentManager mcContent, Game1 lGame)
        {
            minScale = 0.25f;
            maxScale = 2.0f;
            currentScale = 0.80f;
            mnDebounce = 30;
            

            mvBarPos = new Vector2(Config.ScreenWidth / 2 - 144, 250);
            
            baseColor = Color.White;
            selectedColor = Color.OrangeRed;
            mnDebounceSpeed = 10;
            initialDelay = 30;

            mbWasUpPressed = false;
            mbWasDownPressed = false;
            mbWasLeftPressed = false;
            mbWasRightPressed = false;
            mbWasOKPressed = false;
            mbWasBackPressed = false;
            mbWasScaleUpPressed = false;
            mbWasScaleDownPressed = false;
            mbWasRotatePressed = false;
            mbWasSpriteFlipPressed = false;

            mnChosenMenuItem = 0;

            mGame = lGame;
            menuFont = mcContent.Load<SpriteFont>("Tahoma");

            mSliderTex = mcContent.Load<Texture2D>("Graphics/Menus/Options/slider");
            mSliderSelectTex = mcContent.Load<Texture2D>("Graphics/Menus/Options/sliderindicator");

            // Starts from the values already in Config, so the first ApplySettings in Update
            // writes them back unchanged.
            GetCurrentSettings();
        }

        /// <summary>
        /// Writes Config directly, while ApplySettings copies currentScale and currentRotation into
        /// Config every frame; call GetCurrentSettings after this to keep the reset values.
        /// </summary>
        public void ResetConditions()
        {
            Config.mrScreenScale = 0.80f;
            Config.mrScreenRotation = 0.0f;
            Config.mrScreenScaleX = 1.0f;
            Config.mrScreenScaleY = 1.0f;
        }

        public void GetCurrentSettings()
        {
            currentScale = Config.mrScreenScale;
            currentRotation = Config.mrScreenRotation;

        }

        /// <summary>
        /// Only the overall scale and the rotation pass through these fields; ScaleX and ScaleY
        /// write the per-axis scales to Config themselves.
        /// </summary>
        public void ApplySettings()
        {
            Config.mrScreenScale = currentScale;
            Config.mrScreenRotation = currentRotation;

        }

        public void SaveSettings()
        {
        }

        public void Update(GameTime gameTime, PlayerIndex lnPlayerIndex)
        {
            bool UpRequest = false;
            bool DownRequest = false;
            bool LeftRequest = false;
            bool RightRequest = false;
            bool okPressed = false;
            bool cancelPressed = false;
            bool ScaleUpRequest = false;
            bool ScaleDownRequest = false;
            bool flipSpritesRequest = false;
            bool rotateRequest = false;

            //Handle initial delay situations (not pushing an unselected option when entering menu)
            if (initialDelay > 0)
            {
                initialDelay -= 1;
                return;
            }

            // The circular dead zone is applied before the 0.5 stick thresholds below, so a stick
            // must be pushed past half way to count.
            lState = GamePad.GetState(lnPlayerIndex, GamePadDeadZone.Circular);

            // Check for Gamepad Inputs
            rotateRequest = lState.IsButtonDown(Buttons.X);
            UpRequest = (lState.ThumbSticks.Left.Y > 0.5f) |
                (lState.DPad.Up == ButtonState.Pressed);
            DownRequest = (lState.ThumbSticks.Left.Y < -0.5f) |
                (lState.DPad.Down == ButtonState.Pressed);
            LeftRequest = (lState.ThumbSticks.Left.X < -0.5f) |
                (lState.DPad.Left == ButtonState.Pressed);
            RightRequest = (lState.ThumbSticks.Left.X > 0.5f) |
                (lState.DPad.Right == ButtonState.Pressed);
            ScaleUpRequest = lState.IsButtonDown(Buttons.A);
            ScaleDownRequest = lState.IsButtonDown(Buttons.B);
            cancelPressed = (lState.IsButtonDown(Buttons.Back) | lState.IsButtonDown(Buttons.Start));
            flipSpritesRequest = lState.IsButtonDown(Buttons.Y);

            // Process Input
            if (rotateRequest)
            {
                // Rotation is edge-triggered: holding X rotates once, because mbWasRotatePressed
                // stays true on later frames. The scale inputs below have no such check and repeat
                // while held, paced only by the debounce.
                if (!mbWasRotatePressed)
                {
                    if (!mbDebounce)
                    {
                        RotateLeft();
                    }
                }
            }
            // Each adjusting call sets mbDebounce, so when several inputs are held only the first
            // in this order acts on a frame: rotate, left, right, up, down, B, A. Left and right
            // change the horizontal scale, up and down the vertical, and A and B the overall
            // scale.
            if (LeftRequest)
            {
                if (!mbDebounce)
                {
                    ScaleX(-(0.01f));
                }
            }
            if (RightRequest)
            {
                if (!mbDebounce)
                {
                    ScaleX(0.01f);
                }
            }
            if (UpRequest)
            {
                if (!mbDebounce)
                {
                    ScaleY(0.01f);
                }
            }
            if (DownRequest)
            {
                if (!mbDebounce)
                {
                    ScaleY(-(0.01f));
                }
            }
            if (ScaleDownRequest)
            {
                if (!mbDebounce)
                {
                    ScaleDown();
                }
            }
            if (ScaleUpRequest)
            {
                if (!mbDebounce)
                {
                    ScaleUp();
                }
            }

            // Runs on every frame after the initial delay, so Config follows currentScale and
            // currentRotation even when nothing changed.
            ApplySettings();

            if (cancelPressed)
            {
                // The screen settings are saved before the state switches to the main menu.
                mGame.mSaveManager.SaveScreenSettings();
                mGame.SetGameState(eGameState.MainMenu);
            }


            // Tick Away for Debounce
            if (mbDebounce)
            {
                // The adjusting frame itself brings the timer to 1, so with mnDebounce 30 the flag
                // clears 30 frames later and the next adjustment can come 31 frames after the
                // last; the sound marks the release.
                mnDebounceTimer++;
                if(mnDebounceTimer > mnDebounce)
                {
                    mbDebounce = false;
                    mnDebounceTimer = 0;

                    AudioManager.PlaySound(SoundType.MissileLock);
                }
            }

            // Final close-outs

            mbWasUpPressed = UpRequest;
            mbWasDownPressed = DownRequest;
            mbWasLeftPressed = LeftRequest;
            mbWasRightPressed = RightRequest;
            mbWasOKPressed = okPressed;
            mbWasBackPressed = cancelPressed;
            mbWasRotatePressed = rotateRequest;
            mbWasSpriteFlipPressed = flipSpritesRequest;
        }

        public void FlipSprites()
        {
            // Toggles the clear-sprite setting and starts the same debounce as a scale step.
            Config.UseClearSprites = !Config.UseClearSprites;
            AudioManager.PlaySound(SoundType.menuswitch);
            mbDebounce = true;
            mnDebounceTimer = 0;
        }

        public void RotateLeft()
        {
            // Subtracts 90 and wraps negative angles by adding 360, so 0 becomes 270; the counter
            // throws after 9000 passes, which only a very large negative angle could reach.
            currentRotation -= 90;

            int Counter = 0;

            while (currentRotation < 0)
            {
                currentRotation += 360;
                Counter++;
                if (Counter > 9000)
                {
                    throw (new Exception("RotateLeft"));
                }
            }
            mbDebounce = true;
            // Starting the timer at -30 lengthens the wait: with mnDebounce 30, the next
            // adjustment comes 61 frames later instead of 31.
            mnDebounceTimer = -30;
        }

        public void ScaleX(float lrAmount)
        {
            Config.mrScreenScaleX += lrAmount;
            // Clamped to 0.5 to 3.0; for example 2.995 + 0.01 = 3.005 becomes 3.0.
            if (Config.mrScreenScaleX > 3.0f)
            {
                Config.mrScreenScaleX = 3.0f;
            }
            if (Config.mrScreenScaleX < 0.5f)
            {
                Config.mrScreenScaleX = 0.5f;
            }
            mbDebounce = true;
            mnDebounceTimer = 0;
        }

        public void ScaleY(float lrAmount)
        {
            Config.mrScreenScaleY += lrAmount;
            // Same 0.5 to 3.0 clamp as ScaleX, applied to the vertical axis.
            if (Config.mrScreenScaleY > 3.0f)
            {
                Config.mrScreenScaleY = 3.0f;
            }
            if (Config.mrScreenScaleY < 0.5f)
            {
                Config.mrScreenScaleY = 0.5f;
            }
            mbDebounce = true;
            mnDebounceTimer = 0;
        }

        public void RotateRight()
        {
            // Subtracts 360 only while the angle is above 360, so 270 becomes 360 rather than 0,
            // and 360 becomes 450 and then 90.
            currentRotation += 90;

            int Counter = 0;
            while (currentRotation > 360)
            {
                currentRotation -= 360;
                Counter++;
                if (Counter > 9000)
                {
                    throw (new Exception("RotateLeft"));
                }
            }
            mbDebounce = true;
            mnDebounceTimer = 0;
        }

        public void ScaleDown()
        {
            // Steps of 0.01, clamped at minScale; from 0.80 it takes about 55 steps to reach 0.25.
            currentScale -= 0.01f;
            if (currentScale < minScale)
            {
                currentScale = minScale;
            }
            mbDebounce = true;
            mnDebounceTimer = 0;
        }

        public void ScaleUp()
        {
            // Steps of 0.01, clamped at maxScale; from 0.80 about 120 steps reach 2.0.
            currentScale += 0.01f;
            if (currentScale > maxScale)
            {
                currentScale = maxScale;
            }
            mbDebounce = true;
            mnDebounceTimer = 0;
        }

        public void Debounce()
        {
            // Counts from 0 to mnDebounceSpeed - 1 and wraps, so with a speed of 10 the counter is
            // zero on every tenth call.
            mnMoveDeBouncer++;
            mnMoveDeBouncer %= mnDebounceSpeed;
        }

        public void MoveMenu(eMenuDirection leMenuDirection)
        {
            // The counter advances before the check, so a move happens only on calls where it
            // wraps to zero: the first call after construction does nothing and the tenth moves.
            Debounce();
            if (mnMoveDeBouncer > 0)
            {
                return;
            }

            switch (leMenuDirection)
            {
                case eMenuDirection.Up:
                    {
                        if (mnChosenMenuItem > 0)
                        {
                            mnChosenMenuItem -= 1;
                        }
                        break;

                    }

                case eMenuDirection.Down:
                    {
                        // Keeps the selection at most mnMenuMax - 1, which is 2.
                        if (mnChosenMenuItem < (mnMenuMax - 1))
                        {
                            mnChosenMenuItem += 1;
                        }
                        break;

                    }
            }
        }

        public void UpdateSelectedMenu()
        {
        }

        public void UseMenuItem(int lnMenuIndex, PlayerIndex lnPlayerIndex)
        {

            switch (lnMenuIndex)
            {
                // Claims the first free player slot for the calling controller, clears particles,
                // and sets hard skill, danmaku and arcade mode before resetting and opening the
                // character select screen.
                case 0:
                    // 1 Player Arcade version
                    int nnSlot = Player.GetFirstAvailablePlayer();
                    Player.PlayerActive[nnSlot] = true;
                    Player.Players[nnSlot].ControllerIndex = lnPlayerIndex;
                    Player.Players[nnSlot].slotIndex = (PlayerIndex)nnSlot;
                    ParticleObjManager.CleanAll();
                    Game1.mGameSkill = eSkillSetting.hard;
                    Game1.mbDanmakuEnabled = true;
                    GameModeManager.SetGameMode(eGameModes.arcade);
                    Game1.CharSelectScreen.Reset();
                    mGame.SetGameState(eGameState.CharSelect);
                    break;

                case 2:
                    // Exit

                    Game1.QuitGame(mGame);
                    break;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Both images are shifted right by the vertical border width; the backdrop is tinted
            // black and cropped to the menu background rectangle.
            Vector2 tempPos = new Vector2(Config.VertBorderWidth + 0,0);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            spriteBatch.Draw(mGame.mBackdrop.mCityFar, new Vector2(Config.VertBorderWidth, 0), mGame.mMenuBackgroundrect, Color.Black);

            spriteBatch.Draw(Config.mOptionsCalibrator.Textures[0], tempPos, Color.White);

            spriteBatch.End();
        }

        /// <summary>
        /// Maps current linearly from min..max onto 0..slider width: 0.80 in the range 0.25..2.0
        /// gives 0.55 / 1.75 ≈ 0.314 of the width.
        /// </summary>
        private float GetSliderXOffset(float current, float min, float max)
        {
            float currentLower;

            currentLower = current - min;

            currentLower /= max - min;

            float sliderOffset = mSliderTex.Width * currentLower;

            return(sliderOffset);
        }

    }
}
