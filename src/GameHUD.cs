/*
 * Draws the in-game heads-up display for up to two players and runs the small animations behind
 * it. Update moves the slide-in banner and the hyper banner, counts down the hyper timers, and
 * fades OverallAlpha while a ship is near the top of the screen. It also sets the two side anchors
 * in mrGrazePos and steps the sub-boss messages. DrawHuds then reads that state, along with static
 * data from ScoreManager, Player, Config and GameModeManager, to draw scores, chain counters,
 * meters, bomb slots and lives. Update must have run at least once before drawing, or the anchors
 * are still zero. Several draw methods advance their own blink counters, so those blink rates
 * follow how often they are drawn, not elapsed time.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{

    /// <summary>
    /// Holds the HUD's shared animation state as public fields, so other code can read or
    /// reposition it between frames.
    /// </summary>
    public class GameHUD
    {
        public Rectangle DrawRect = new Rectangle(1, 1, 1, 1);
        /// <summary>
        /// Filled in by DrawSpecials; slot 0 and slot 1 hold the combo bar rectangles for player
        /// one and player two.
        /// </summary>
        public Rectangle[] ManaBars = new Rectangle[4];
        /// <summary>
        /// Drives the slide-in banner. Update raises it toward 4 and uses its sign and the 2.0
        /// threshold to decide which way the banner moves.
        /// </summary>
        public float mToastyTimer = 0.0f;
        public Color mDrawCol = new Color(255, 255, 255, 255);
        /// <summary>
        /// X resting point of the banner, at the inner edge of the right border. The banner slides
        /// back here once the timer passes 2.
        /// </summary>
        public Vector2 mToastyRestPos = new Vector2(Config.ScreenWidth - Config.VertBorderWidth, 505.0f);
        public Vector2 mToastyPos = new Vector2(Config.ScreenWidth - Config.VertBorderWidth, 505.0f);
        /// <summary>
        /// Slid-in X for the banner, 80 pixels left of rest. ResetToasty moves it to 100 pixels
        /// left of rest.
        /// </summary>
        public Vector2 mToastyInPos = new Vector2(Config.ScreenWidth - Config.VertBorderWidth - 80.0f, 505.0f);
        public Rectangle mSideBarSrcRect = new Rectangle(0, 0, 64, 720);
        public int mPlayer1SideBarY = 0;
        public int mPlayer2SideBarY = 0;
        public Random rnd = new Random();
        /// <summary>
        /// Global HUD opacity used as the alpha of most HUD draws. Update lowers it toward 20 or
        /// raises it toward 250, in steps of 5.
        /// </summary>
        public Byte OverallAlpha = 255;
        /// <summary>
        /// Blink counter for the full rank meter. It goes up once per DrawRankMeter call.
        /// </summary>
        private int rankFlash = 0;
        /// <summary>
        /// Colour of the score text. DrawScore sets its alpha to OverallAlpha on every call, which
        /// undoes the alpha of 90 that DebugText leaves in it.
        /// </summary>
        public Color mTextCol = new Color(255, 255, 255, 255);
        public float Top = 500;
        public float Left = 50;
        /// <summary>
        /// Index 0 is the left anchor and index 1 the right anchor for the per-player HUD pieces.
        /// Update sets both on every call.
        /// </summary>
        public float[] mrGrazePos = new float[4];
        public float[] mrGrazeTimer = new float[4];
        /// <summary>
        /// Only index 0 is moved here: 40 pixels per update while its kill timer runs, and reset to
        /// -160 when the timer is not positive.
        /// </summary>
        public float[] mrHyperPos = new float[4];
        /// <summary>
        /// Counted down in seconds by Update for all four entries. A positive value means the
        /// matching hyper banner is showing.
        /// </summary>
        public float[] mrHyperKillTimer = new float[4];
        public int comboXAnimPos = 0;
        public Sprite mSubBossGet = new Sprite(Config.mSubBossGet);
        public Sprite mSubBossReady = new Sprite(Config.mSubBossReady);
        /// <summary>
        /// Starting position of the sub-boss "get" message, above the top of the screen. It slides
        /// down toward mSB_Get_RestY.
        /// </summary>
        public Vector2 mVec_SBGET = new Vector2(490, -106);
        /// <summary>
        /// Starting position of the sub-boss "ready" message, below the bottom of the screen. It
        /// slides up toward mSB_Ready_RestY.
        /// </summary>
        public Vector2 mVec_SBREADY = new Vector2(440, 880);
        public float mSB_Get_StartY = -106;
        public float mSB_Ready_StartY = 880;
        public float mSB_Get_RestY = 296;
        public float mSB_Ready_RestY = 360;
        /// <summary>
        /// Hold time for the sub-boss messages once either one has arrived. The messages leave
        /// after it reaches zero, and animation stops below -5.
        /// </summary>
        public float mrSB_MessageTimer = 2;
        /// <summary>
        /// Puts the banner back off screen at its right-border rest point and restarts its timer.
        /// The in-position is 100 pixels left of rest here, not the 80 set by the field defaults.
        /// </summary>
        public void ResetToasty()
        {
            mToastyRestPos = new Vector2(Config.ScreenWidth - Config.VertBorderWidth, 505.0f);
            mToastyPos = new Vector2(Config.ScreenWidth - Config.VertBorderWidth, 505.0f);
            mToastyInPos = new Vector2(Config.ScreenWidth - Config.VertBorderWidth - 100.0f, 505.0f);
            mToastyTimer = 0.0f;
        }
        /// <summary>
        /// Puts both sub-boss messages back off screen and resets their hold timer. This is needed
        /// before the next sub-boss, because AnimateSubBossWarning never moves them back by itself.
        /// </summary>
        public void ResetSubBossPos()
        {
            mVec_SBGET = new Vector2(490, -106);
            mVec_SBREADY = new Vector2(440, 880);
            mrSB_MessageTimer = 2;
        }
        public void Update(GameTime lrGameTime)
        {
            // Real elapsed seconds for this update. The hyper kill timers use it, while the banner
            // and sub-boss timers use Game1.trueTimeStep.
            float lrElapsedGameTime = (float)lrGameTime.ElapsedGameTime.TotalSeconds;
            //Animate in the toasty stuff
            if (mToastyTimer < 4.0f)
            {
                // Increments stop once the timer reaches 4, so it stays just above 4 until other
                // code changes it.
                mToastyTimer += 1 * Game1.trueTimeStep;
            }
            // Negative timer: the banner slides left 10 pixels per update until it passes
            // mToastyInPos.X. Past 2: it slides right 5 pixels per update back to rest. Between 0
            // and 2 it holds still.
            if (mToastyTimer < 0.0f)
            {
                if (mToastyPos.X > mToastyInPos.X)
                {
                    mToastyPos.X -= 10;
                }
            }
            else if (mToastyTimer > 2.0f && mToastyPos.X < mToastyRestPos.X)
            {

                mToastyPos.X += 5;
            }

            if (mrHyperKillTimer[0] > 0.0f)
            {
                // Slides the hyper banner right by 40 per update until it reaches mid-screen.
                // Starting from -160 with a 1280-wide screen, that takes 20 updates and stops at
                // 640.
                if (mrHyperPos[0] < Config.ScreenWidth / 2)
                {
                    mrHyperPos[0] += 40;
                }
            }
            else
            {
                mrHyperPos[0] = -160;
            }
            for (int i = 0; i < 4; ++i)
            {
                if (mrHyperKillTimer[i] > 0.0f)
                {
                    mrHyperKillTimer[i] -= lrElapsedGameTime;
                }
            }
            // True when any present ship among the first two has Y at or above 250, which is the
            // top band of the screen where the HUD sits.
            bool bShipAboveView = false;
            for (int i = 0; i < 2; ++i)
            {
                if (Player.Players[i].Ship != null)
                {
                    if (Player.Players[i].Ship.Position.Y <= 250)
                    {
                        bShipAboveView = true;
                    }
                }
            }
            if (bShipAboveView)
            {
                // The byte is only stepped by 5 inside these bounds, so it cannot wrap. From 255
                // it falls to 20 in 47 steps, and from 20 it climbs to 250 in 46 steps.
                if (OverallAlpha > 20)
                {
                    OverallAlpha -= 5;
                }
            }
            else
            {
                if (OverallAlpha < 250)
                {
                    OverallAlpha += 5;
                }
            }

            {

                // Inner edges of the left and right borders, pulled in by 10 pixels. Every
                // per-player draw method places its pieces relative to these two values.
                mrGrazePos[0] = Config.VertBorderWidth + 10;
                mrGrazePos[1] = (Config.ScreenWidth - Config.VertBorderWidth) - 10;
            }

            AnimateSubBossWarning();

        }
        /// <summary>
        /// Slides the sub-boss messages in, holds them, then sends them off screen. It does nothing
        /// while no sub-boss is active.
        /// </summary>
        public void AnimateSubBossWarning()
        {
            if (!Game1.LevelSubBoss.mbBossActive)
            {
                return;
            }
            bool mbSBGetDone = false;
            bool mbSBReadyDone = false;
            // The "get" message moves down 10 per update from -106. After 41 steps it is at 304,
            // the first value not below 296, and counts as arrived.
            if (mVec_SBGET.Y < mSB_Get_RestY)
            {
                mVec_SBGET.Y += 10;
            }
            else
            {
                mbSBGetDone = true;
            }
            // The "ready" message moves up 10 per update from 880 and counts as arrived at exactly
            // 360, after 52 steps.
            if (mVec_SBREADY.Y > mSB_Ready_RestY)
            {
                mVec_SBREADY.Y -= 10;
            }
            else
            {
                mbSBReadyDone = true;
            }

            // The hold timer starts as soon as either message has arrived, not both.
            if (mbSBGetDone || mbSBReadyDone)
            {
                // Once the timer is below -5 the method returns early, which freezes both messages
                // wherever the exit moved them.
                if (mrSB_MessageTimer < -5)
                {
                    return;
                }
                mrSB_MessageTimer -= 1 * Game1.trueTimeStep;
                // After the hold ends, each message moves 20 per update in its exit direction.
                // Because "get" now sits below its rest Y and "ready" above its rest Y, the
                // slide-in steps no longer pull them back.
                if (mrSB_MessageTimer <= 0)
                {
                    mVec_SBREADY.Y -= 20;
                    mVec_SBGET.Y += 20;
                }
            }
        }
        /// <summary>
        /// Draws the whole HUD in a fixed order, so later draws appear over earlier ones. The
        /// banner and the hyper banners come first, then the per-player scores and combo bars, the
        /// bottom bar, the boss bars, the sub-boss messages, and the rage meters and bomb slots.
        /// </summary>
        public void DrawHuds(SpriteBatch lSpriteBatch)
        {
            if (GameModeManager.mbBossAttack)
            {
                lSpriteBatch.Draw(Config.mToasty.Textures[0], mToastyPos, Color.White);
            }
            if (LevelManager.mbGameOver)
            {
                // On game over during play, only the banner (if boss attack is on) and the centred
                // failure image are drawn. The return skips every other HUD element.
                if (Game1.GameState == eGameState.Playing)
                {
                    // The origin of (270, 360) is used as the image's centre, so the image sits
                    // centred on the screen.
                    lSpriteBatch.Draw(Config.mFAIL.Textures[0], new Vector2(Config.ScreenWidth / 2, Config.ScreenHeight / 2), null, Color.White, 0,
                        new Vector2(270, 360), 1, SpriteEffects.None, 0);
                    return;
                }
            }
            if (ScoreManager.mbBossSeqAnimTriggered)
            {
                lSpriteBatch.Draw(Config.mTexHyperAnim1.Textures[0], ScoreManager.mBossSeqAnim, Color.White);
                lSpriteBatch.Draw(Config.mTexHyperAnim2.Textures[0], ScoreManager.mBossSeqAnim2, Color.White);

            }
            DrawPlayerHud(lSpriteBatch, PlayerIndex.One);
            DrawPlayerHud(lSpriteBatch, PlayerIndex.Two);
            DrawSpecials(lSpriteBatch, PlayerIndex.One);
            DrawSpecials(lSpriteBatch, PlayerIndex.Two);

            DrawHUDFG(lSpriteBatch, PlayerIndex.One);
            Game1.LevelBoss.DrawBossBar(lSpriteBatch);
            Game1.LevelSubBoss.DrawBossBar(lSpriteBatch);
            DrawSubBossShit(lSpriteBatch);

            DrawEnergyDots(lSpriteBatch);

            //Do show tutorial display
            if (Config.mbLaserWarning)
            {
                // The counter goes up once per DrawHuds call while the warning is on, so the
                // message timing depends on the draw rate.
                Config.mnLaserFlasher++;
            }
            // The text is hidden on every fifth call, when the counter divides by 5, which makes
            // it flicker. Once the counter passes 180 it is marked done and stops showing.
            if (Config.mnLaserFlasher % 5 != 0 && Config.mbLaserWarning && !Config.mbLaserWarningDone)
            {

                DrawStringWithShadow(new Vector2(Config.ScreenWidth / 2, 240), "PUSH BACK THE LASER WITH YOUR", Color.Yellow, 1.0f, lSpriteBatch);
                DrawStringWithShadow(new Vector2(Config.ScreenWidth / 2, 260), "OWN LASER! DO IT NOW!!", Color.Yellow, 1.0f, lSpriteBatch);
                if (Config.mnLaserFlasher > 180)
                {
                    Config.mbLaserWarningDone = true;
                }
            }

        }
        /// <summary>
        /// Builds a rank value from the stored meter plus fixed 40000 bonuses, then draws the fill
        /// as a share of ScoreManager.mnMaxRankMeter. At or past the maximum, the fill blinks
        /// between red and hot pink.
        /// </summary>
        public void DrawRankMeter(SpriteBatch lSpriteBatch)
        {
            float lnDrawRank = ScoreManager.mnRankMeter;
            float lnTempBonus = 40000;
            lnDrawRank += GameModeManager.mnNoMisses * lnTempBonus;
            lnDrawRank += GameModeManager.mnHYPER_RANK_BOOST * lnTempBonus;
            int lnAILevel = 0;
            // Every present ship overwrites lnAILevel, so the play style of the last present ship
            // decides the bonus.
            for (int i = 0; i < Player.Players.Length; ++i)
            {
                if (Player.Players[i].Ship == null)
                {
                    continue;
                }
                switch (Player.Players[i].Ship.mPlayStyle)
                {
                    case ePlayDifficulty.easy:
                        lnAILevel = 0;
                        break;
                    case ePlayDifficulty.normal:
                        lnAILevel = 1;
                        break;
                    case ePlayDifficulty.hard:
                        lnAILevel = 1;
                        break;
                    case ePlayDifficulty.expert:
                        lnAILevel = 7;
                        break;
                }
            }
            //giev the level bonus
            if (Config.CurrentLevel == (int)eLevels.LEVEL_3) lnDrawRank += lnTempBonus;
            if (Config.CurrentLevel == (int)eLevels.LEVEL_4) lnDrawRank += lnTempBonus * 2;
            if (Config.CurrentLevel == (int)eLevels.LEVEL_5) lnDrawRank += lnTempBonus * 3;

            lnDrawRank += lnAILevel * lnTempBonus;

            float lnMax = ScoreManager.mnMaxRankMeter;
            float lnPercentage = lnDrawRank / lnMax;
            // The width is truncated to an int, and the source rectangle crops the fill texture
            // from its left edge.
            int lnMeterWidth = (int)(Config.HUD_RankMeter.Textures[0].Width * lnPercentage);
            Rectangle lrFillRect = new Rectangle(0, 0, lnMeterWidth, Config.HUD_RankMeter.Textures[0].Height);
            rankFlash++;
            if (lnDrawRank < lnMax)
            {
                //draw the buggery
                lSpriteBatch.Draw(Config.HUD_RankMeter.Textures[0], new Vector2(Config.VertBorderWidth, 0), Color.White);
                lSpriteBatch.Draw(Config.HUD_RankFill.Textures[0], new Vector2(Config.VertBorderWidth, 0), lrFillRect, Color.White);
            }
            else//now flash draw things
            {
                //draw the buggery
                lSpriteBatch.Draw(Config.HUD_RankMeter.Textures[0], new Vector2(Config.VertBorderWidth, 0), Color.White);
                // One call in five draws red and the other four draw hot pink, so the blink speed
                // follows the draw rate.
                if (rankFlash % 5 == 0)
                {
                    lSpriteBatch.Draw(Config.HUD_RankFill.Textures[0], new Vector2(Config.VertBorderWidth, 0), lrFillRect, Color.Red);
                }
                else
                {
                    lSpriteBatch.Draw(Config.HUD_RankFill.Textures[0], new Vector2(Config.VertBorderWidth, 0), lrFillRect, Color.HotPink);
                }
            }
        }
        public void DrawSubBossShit(SpriteBatch lBatch)
        {
            mSubBossGet.Draw(lBatch, mVec_SBGET, 0, 0);
            mSubBossReady.Draw(lBatch, mVec_SBREADY, 0, 0);
        }
        /// <summary>
        /// The player index parameter is not used in this method's body.
        /// </summary>
        public void DrawHUDBG(SpriteBatch lSpriteBatch, PlayerIndex lPlayerIndex)
        {
            Vector2 DrawPos = Vector2.Zero;
            Vector2 lLifePos = Vector2.Zero;
            Vector2 lExtra = new Vector2(0, 688);
        }
        /// <summary>
        /// Draws the bottom bar foreground with its top edge at y 688.
        /// </summary>
        public void DrawHUDFG(SpriteBatch lSpriteBatch, PlayerIndex lPlayerIndex)
        {
            Vector2 lDrawPos = Vector2.Zero;
            Vector2 lLifePos = Vector2.Zero;
            lDrawPos = new Vector2(0, 688);

            lSpriteBatch.Draw(Config.HUDBottomBarFG.Textures[0], lDrawPos, Color.White);
        }
        public void DrawEnergyDots(SpriteBatch lSpriteBatch)
        {
            // In co-op, each present ship gets a rage meter and bomb slots. Otherwise only player
            // one's are drawn, and only while that ship exists.
            if (GameModeManager.mbCoopMode)
            {
                if (Player.Players[0].Ship != null)
                    DrawRageMeter(lSpriteBatch, 1, -32);
                if (Player.Players[1].Ship != null)
                    DrawRageMeter(lSpriteBatch, 2, -32);

                if (Player.Players[0].Ship != null)
                    DrawBombCount(lSpriteBatch, 1);
                if (Player.Players[1].Ship != null)
                    DrawBombCount(lSpriteBatch, 2);
                return;
            }
            else
            {
                if (Player.Players[0].Ship != null)
                {
                    DrawRageMeter(lSpriteBatch, 1, 0);
                    DrawBombCount(lSpriteBatch, 1);
                }
            }
        }
        /// <summary>
        /// Draws one player's rage background, a horizontal fill clamped to 100 percent, and the
        /// hyper level number. Player 1 is built out from the left anchor, player 2 in toward the
        /// right anchor.
        /// </summary>
        public void DrawRageMeter(SpriteBatch lSpriteBatch, int lnPlr, int verticalOffset)
        {
            Rectangle lRect = new Rectangle(0, 0, 0, 32);
            Vector2 lDrawPos;
            if (lnPlr == 1)
            {
                lDrawPos = new Vector2(mrGrazePos[0] + 70, 50);
                Vector2 lPos = new Vector2((int)mrGrazePos[0] + 5 + 30, 54);
                lDrawPos.X -= 30;


                lSpriteBatch.Draw(Config.HUD_HyperBG_P1.Textures[0], lPos, new Color(255, 255, 255, (int)OverallAlpha));
                Vector2 lFillPos = lPos + new Vector2(15, 66);
                float lBarWidth = 0;
                float lPercent = 0;
                float lrRage = ScoreManager.mrRageMeter[0];
                // Values above 100 are clamped. Example: rage 42.5 with a 200-pixel fill texture
                // gives 0.425 and an 85-pixel fill, truncated to an int.
                if (lrRage > 100) lrRage = 100;
                lPercent = lrRage / 100;
                lBarWidth = (Config.HUD_HyperFILL.Textures[0].Width) * lPercent;
                lRect.Width = (int)lBarWidth;
                lRect.Height = Config.HUD_HyperFILL.Textures[0].Height;

                float fRotation = MathHelper.ToRadians(0);
                Vector2 orgin = new Vector2(0, 0);

                // This counter goes up on every fill draw. Whenever the hyper level is above zero,
                // one draw in five is tinted red.
                rageFillDrawsP1++;
                float temp = 0;
                // A hyper level above zero draws the fill white, blinking red. At level zero the
                // fill is tinted green.
                if (ScoreManager.mnHyperLevel[0] > 0)
                {
                    if (rageFillDrawsP1 % 5 == 0)
                    {
                        lSpriteBatch.Draw(Config.HUD_HyperFILL.Textures[0], lFillPos, lRect, new Color(255, 0, 0, (int)OverallAlpha), fRotation, orgin, 1, SpriteEffects.None, temp);
                    }
                    else
                    {
                        lSpriteBatch.Draw(Config.HUD_HyperFILL.Textures[0], lFillPos, lRect, new Color(255, 255, 255, (int)OverallAlpha), fRotation, orgin, 1, SpriteEffects.None, temp);
                    }
                }
                else
                {
                    lSpriteBatch.Draw(Config.HUD_HyperFILL.Textures[0], lFillPos, lRect, new Color(120, 255, 120, (int)OverallAlpha), fRotation, orgin, 1, SpriteEffects.None, temp);

                }

                string lnAmount = "" + ScoreManager.mnHyperLevel[0];
                // Half the measured size is used as the origin, so the number is centred on the
                // given point inside the background.
                Vector2 center = MenuItem.mFont.MeasureString(lnAmount) / 2;
                lSpriteBatch.DrawString(MenuItem.mFont, lnAmount, lPos + new Vector2(137, 37),
                    Color.Yellow, 0, center, 1.5f, SpriteEffects.None, 0.0f);
            }
            if (lnPlr == 2)
            {
                lDrawPos = new Vector2(mrGrazePos[1] - 70, 50);
                // The background's own width is subtracted so that its right edge ends 35 pixels
                // inside the right anchor, mirroring player 1's placement.
                Vector2 lPos = new Vector2((int)mrGrazePos[1] - 5 - 30 - Config.HUD_HyperBG_P2.Textures[0].Width,
                    54);
                lDrawPos.X += 32;
                lSpriteBatch.Draw(Config.HUD_HyperBG_P2.Textures[0], lPos, new Color(255, 255, 255, (int)OverallAlpha));
                Vector2 lFillPos = lPos + new Vector2(15, 66);
                float lBarWidth = 0;
                float lPercent = 0;
                float lrRage = ScoreManager.mrRageMeter[1];
                if (lrRage > 100) lrRage = 100;
                lPercent = lrRage / 100;
                lBarWidth = Config.HUD_HyperFILL.Textures[0].Width * lPercent;
                lRect.Width = (int)lBarWidth;
                lRect.Height = Config.HUD_HyperFILL.Textures[0].Height;

                float fRotation = MathHelper.ToRadians(0);
                Vector2 orgin = new Vector2(0, 0);
                rageFillDrawsP1++;
                float temp = 0;
                if (ScoreManager.mnHyperLevel[1] > 0)
                {
                    if (rageFillDrawsP1 % 5 == 0)
                    {
                        lSpriteBatch.Draw(Config.HUD_HyperFILL.Textures[0], lFillPos, lRect, new Color(255, 0, 0, (int)OverallAlpha), fRotation, orgin, 1, SpriteEffects.None, temp);
                    }
                    else
                    {
                        lSpriteBatch.Draw(Config.HUD_HyperFILL.Textures[0], lFillPos, lRect, new Color(255, 255, 255, (int)OverallAlpha), fRotation, orgin, 1, SpriteEffects.None, temp);
                    }
                }
                else
                {
                    lSpriteBatch.Draw(Config.HUD_HyperFILL.Textures[0], lFillPos, lRect, new Color(120, 255, 120, (int)OverallAlpha), fRotation, orgin, 1, SpriteEffects.None, temp);
                }
                string lnAmount = "" + ScoreManager.mnHyperLevel[1];
                Vector2 center = MenuItem.mFont.MeasureString(lnAmount) / 2;
                lSpriteBatch.DrawString(MenuItem.mFont, lnAmount, lPos + new Vector2(44, 37),
                    Color.Yellow, 0, center, 1.5f, SpriteEffects.None, 0.0f);
            }
        }
        /// <summary>
        /// Draws six bomb slots in a row. Player 1's slots run rightward from x 380, and player 2's
        /// run leftward from near the right edge. Each step is the width of the energy-dot texture.
        /// </summary>
        public void DrawBombCount(SpriteBatch lSpriteBatch, int lnPlr)
        {
            Vector2 lDrawPos;
            if (lnPlr == 1)
            {
                lDrawPos = new Vector2(380, 690);
                for (int i = 0; i < 6; i++)
                {
                    // Slot states: full when the slot index is below the energy block count,
                    // closed when it is at or above bomb capacity, and open otherwise. Example: 2
                    // blocks and capacity 4 give full, full, open, open, closed, closed.
                    if (i <= ScoreManager.mnShieldBombEnergyBlocks[0] - 1)
                    {
                        // In max mode the full slots are tinted red.
                        if (ScoreManager.mbMaxMode[0])
                        {
                            lSpriteBatch.Draw(Config.HUDBOMBHATCHFULL.Textures[0], lDrawPos, Color.Red);
                        }
                        else
                        {
                            lSpriteBatch.Draw(Config.HUDBOMBHATCHFULL.Textures[0], lDrawPos, Color.White);
                        }
                    }
                    else if (i > Player.PlayerBombCapacity[0] - 1)
                    {
                        lSpriteBatch.Draw(Config.HUDBOMBHATCHCLOSED.Textures[0], lDrawPos, Color.White);
                    }
                    else
                    {
                        lSpriteBatch.Draw(Config.HUDBOMBHATCHOPEN.Textures[0], lDrawPos, Color.White);
                    }
                    lDrawPos.X += Config.HUDEnergyDot.Textures[0].Width;
                }
            }
            if (lnPlr == 2)
            {
                // The start x is based on a fixed 1280 width, not on Config.ScreenWidth.
                lDrawPos = new Vector2(1280 - Config.VertBorderWidth - 10 - 32, 690);
                for (int i = 0; i < 6; i++)
                {
                    if (i <= ScoreManager.mnShieldBombEnergyBlocks[1] - 1)
                    {
                        if (ScoreManager.mbMaxMode[1])
                        {
                            lSpriteBatch.Draw(Config.HUDBOMBHATCHFULL.Textures[0], lDrawPos, Color.Red);
                        }
                        else
                        {
                            lSpriteBatch.Draw(Config.HUDBOMBHATCHFULL.Textures[0], lDrawPos, Color.White);
                        }
                    }
                    else if (i > Player.PlayerBombCapacity[1] - 1)
                    {
                        lSpriteBatch.Draw(Config.HUDBOMBHATCHCLOSED.Textures[0], lDrawPos, Color.White);
                    }
                    else
                    {
                        lSpriteBatch.Draw(Config.HUDBOMBHATCHOPEN.Textures[0], lDrawPos, Color.White);
                    }
                    lDrawPos.X -= Config.HUDEnergyDot.Textures[0].Width;
                }
            }
        }
        /// <summary>
        /// Players that are not active get no lives and no score.
        /// </summary>
        public void DrawPlayerHud(SpriteBatch lSpriteBatch, PlayerIndex lPlayerIndex)
        {
            if (!Player.PlayerActive[(int)lPlayerIndex])
            {
                return;
            }
            DrawLivesAndDemoLogo(lSpriteBatch, lPlayerIndex);
            DrawScore(lSpriteBatch, lPlayerIndex);

        }
        /// <summary>
        /// Draws a player's score and gem sprite, then the kill-chain number and the stage counter
        /// as digit-strip sprites under the player's anchor. Player 2's digits are laid out right
        /// to left.
        /// </summary>
        public void DrawScore(SpriteBatch lSpriteBatch, PlayerIndex lPlayerIndex)
        {
            // With a debugger attached outside release mode, the projectile choke counter is shown
            // at the top centre in red.
            if (Debugger.IsAttached && !Game1.MB_RELEASE_MODE)
            {
                DrawStringWithShadow(new Vector2(Config.ScreenWidth / 2, 30), "" + World.mnProjectileChokeCounter, Color.Red, 2.0f, lSpriteBatch);
            }

            Vector2 lDrawPos = Vector2.Zero;
            Vector2 lLifePos = Vector2.Zero;
            // Brings the score text's alpha back in line with the HUD fade on every call.
            mTextCol.A = OverallAlpha;
            float lrMaxScoreX = Config.ScreenWidth - Config.VertBorderWidth - 10;

            int lnPlayerIndex = (int)lPlayerIndex;

            string lScore = "";

            if (lPlayerIndex == PlayerIndex.One) //PLAYER 1
            {
                lDrawPos = new Vector2(Config.VertBorderWidth + 64, 10);
                // The shown score is the real score plus the damage done.
                long lnDrawScore = ScoreManager.mnRealScore[0] + ScoreManager.mnDamageDone[0];
                string laScoreStr = "" + lnDrawScore;

                DrawLeftAligned(lDrawPos, laScoreStr, mTextCol, 1.0f, lSpriteBatch);

                if (Player.Players[0].Ship != null)
                {
                    // Sets the shared mDrawCol to purple while combo energy is below the maximum
                    // minus the combo window, and to green once it is within that window.
                    float lnMaxCombo = Player.Players[0].Ship.mrEnergyMax - Config.ComboWindow;
                    if (Player.Players[0].Ship.mrComboEnergy < lnMaxCombo)
                    {
                        mDrawCol.R = 221;
                        mDrawCol.G = 60;
                        mDrawCol.B = 221;
                        mDrawCol.A = OverallAlpha;
                    }
                    else
                    {
                        mDrawCol.R = 40;
                        mDrawCol.G = 240;
                        mDrawCol.B = 40;
                        mDrawCol.A = OverallAlpha;
                    }
                }

                lDrawPos = new Vector2(Config.VertBorderWidth + 32, 32);
                ScoreManager.mGemSprite[0].Draw(lSpriteBatch, lDrawPos, 0, 0);
                if (Player.Players[0].Ship != null)
                {
                    if (Player.Players[0].Ship.mbDying)
                    {
                        // A dying ship skips the chain and stage digits. The score above has
                        // already been drawn for player 1.
                        return;
                    }
                    if (ScoreManager.mnKillChainAmount[0] >= 0)
                    {
                        if (ScoreManager.mnKillChainAmount[0] > 99999)
                        {
                            // This clamp writes back into ScoreManager, so the stored chain never
                            // goes above five digits once it has been drawn.
                            ScoreManager.mnKillChainAmount[0] = 99999;
                        }
                        lDrawPos = new Vector2(mrGrazePos[0], 178);
                        lScore = "" + ScoreManager.mnKillChainAmount[0];
                        string lNum = "";
                        Rectangle _rect = new Rectangle(0, 0, 64, 64);
                        float temp = 0;
                        Color lCol = new Color(255, 255, 255, (int)OverallAlpha);
                        if (ScoreManager.mnStageCounter[0] >= 9999)
                        {
                            // At a stage counter of 9999 or more, the chain digits pulse. The blue
                            // channel follows |sin| of a phase that gains 0.05 per draw, and both
                            // players share that phase.
                            chainFlasher += .05f; ;
                            float lTemp = System.Convert.ToSingle(Math.Sin(chainFlasher));
                            if (lTemp < 0)
                            {
                                lTemp *= -1;
                            }
                            lCol.B = (byte)(255 * lTemp);
                        }
                        int lnSpritePos = 0;
                        for (int i = 0; i < lScore.Length; i++)
                        {
                            lNum = lScore.Substring(i, 1);
                            // Each digit picks its 64-pixel column in the strip texture: digit 0
                            // is column 0 and digit 9 is at x 576.
                            if (lNum == "0") lnSpritePos = 0;
                            else if (lNum == "1") lnSpritePos = 1;
                            else if (lNum == "2") lnSpritePos = 2;
                            else if (lNum == "3") lnSpritePos = 3;
                            else if (lNum == "4") lnSpritePos = 4;
                            else if (lNum == "5") lnSpritePos = 5;
                            else if (lNum == "6") lnSpritePos = 6;
                            else if (lNum == "7") lnSpritePos = 7;
                            else if (lNum == "8") lnSpritePos = 8;
                            else if (lNum == "9") lnSpritePos = 9;
                            _rect.X = lnSpritePos * 64;
                            // Longer numbers are drawn smaller. Example: "12345" gives scale 0.7,
                            // so each 64-pixel cell is drawn 44.8 pixels wide and the cells are
                            // spaced 38.5 pixels apart.
                            float lrScreenDiff = 1.2f - (0.1f * lScore.Length);
                            lSpriteBatch.Draw(Config.HUD_HollowStrip.Textures[0], lDrawPos + new Vector2(i * (55.0f * lrScreenDiff), 0), _rect,
                                lCol, temp, new Vector2(0, 0), lrScreenDiff, SpriteEffects.None, temp);
                        }
                        // The stage counter goes 32 pixels above the chain number.
                        lDrawPos += new Vector2(0, -32.0f);
                        lScore = "" + ScoreManager.mnStageCounter[0];
                        for (int i = 0; i < lScore.Length; i++)
                        {
                            lNum = lScore.Substring(i, 1);
                            if (lNum == "0") lnSpritePos = 0;
                            else if (lNum == "1") lnSpritePos = 1;
                            else if (lNum == "2") lnSpritePos = 2;
                            else if (lNum == "3") lnSpritePos = 3;
                            else if (lNum == "4") lnSpritePos = 4;
                            else if (lNum == "5") lnSpritePos = 5;
                            else if (lNum == "6") lnSpritePos = 6;
                            else if (lNum == "7") lnSpritePos = 7;
                            else if (lNum == "8") lnSpritePos = 8;
                            else if (lNum == "9") lnSpritePos = 9;
                            _rect.X = lnSpritePos * 64;
                            // Smaller base scale for the stage counter. Example: four digits give
                            // 0.35, with cells spaced 19.25 pixels apart.
                            float lrScreenDiff = 0.75f - (0.1f * lScore.Length);
                            lSpriteBatch.Draw(Config.HUD_NumberStrip.Textures[0], lDrawPos + new Vector2(i * (55.0f * lrScreenDiff), 0), _rect,
                                new Color(255, 51, 51, (int)OverallAlpha), temp, new Vector2(0, 0), lrScreenDiff, SpriteEffects.None, temp);
                        }
                    }
                }
            }
            else if (lPlayerIndex == PlayerIndex.Two)
            {
                string lNum = "";
                if (Player.Players[1].Ship != null)
                {
                    float lnMaxCombo = Player.Players[1].Ship.mrEnergyMax - Config.ComboWindow;
                    if (Player.Players[1].Ship.mrComboEnergy < lnMaxCombo)
                    {
                        mDrawCol.R = 221;
                        mDrawCol.G = 60;
                        mDrawCol.B = 221;
                        mDrawCol.A = OverallAlpha;
                    }
                    else
                    {
                        mDrawCol.R = 40;
                        mDrawCol.G = 240;
                        mDrawCol.B = 40;
                        mDrawCol.A = OverallAlpha;
                    }
                }
                lDrawPos = new Vector2(1280 - Config.VertBorderWidth - 32, 32);
                ScoreManager.mGemSprite[1].Draw(lSpriteBatch, lDrawPos, 0, 0);
                if (Player.Players[1].Ship != null)
                {
                    if (Player.Players[1].Ship.mbDying)
                    {
                        // For player 2 this early return also skips the score, since that score is
                        // drawn after the digits.
                        return;
                    }
                    if (ScoreManager.mnKillChainAmount[1] >= 0)
                    {
                        if (ScoreManager.mnKillChainAmount[1] > 99999)
                        {
                            ScoreManager.mnKillChainAmount[1] = 99999;
                        }
                        // The anchor is 64 pixels in from the right anchor, and each later digit
                        // is drawn further left.
                        lDrawPos = new Vector2(mrGrazePos[1] - 64, 178);
                        lScore = "" + ScoreManager.mnKillChainAmount[1];
                        lNum = "";
                        Rectangle _rect = new Rectangle(0, 0, 64, 64);
                        float temp = 0;
                        Color lCol = new Color(255, 255, 255, (int)OverallAlpha);
                        if (ScoreManager.mnStageCounter[1] >= 9999)
                        {
                            chainFlasher += .05f; ;
                            float lTemp = System.Convert.ToSingle(Math.Sin(chainFlasher));
                            if (lTemp < 0)
                            {
                                lTemp *= -1;
                            }
                            lCol.B = (byte)(255 * lTemp);
                        }
                        int lnSpritePos = 0;

                        int k = lScore.Length;
                        for (int i = lScore.Length - 1; i >= 0; i--)
                        {
                            // k counts digits from the right end of the number. The last digit
                            // sits at the anchor and earlier digits step left, which keeps the
                            // number right-aligned. Example: for "305", the 5 is at k 0, the 0 at
                            // k 1 and the 3 at k 2.
                            k = lScore.Length - i - 1;
                            lNum = lScore.Substring(i, 1);
                            if (lNum == "0") lnSpritePos = 0;
                            else if (lNum == "1") lnSpritePos = 1;
                            else if (lNum == "2") lnSpritePos = 2;
                            else if (lNum == "3") lnSpritePos = 3;
                            else if (lNum == "4") lnSpritePos = 4;
                            else if (lNum == "5") lnSpritePos = 5;
                            else if (lNum == "6") lnSpritePos = 6;
                            else if (lNum == "7") lnSpritePos = 7;
                            else if (lNum == "8") lnSpritePos = 8;
                            else if (lNum == "9") lnSpritePos = 9;
                            _rect.X = lnSpritePos * 64;
                            float lrScreenDiff = 1.2f - (0.1f * lScore.Length);
                            lSpriteBatch.Draw(Config.HUD_HollowStrip.Textures[0], lDrawPos - new Vector2(k * (55.0f * lrScreenDiff), 0), _rect,
                                lCol, temp, new Vector2(0, 0), lrScreenDiff, SpriteEffects.None, temp);
                        }
                        // The stage counter starts 32 pixels right of the chain anchor and 32
                        // pixels higher.
                        lDrawPos += new Vector2(32, -32.0f);
                        lScore = "" + ScoreManager.mnStageCounter[1];
                        for (int i = lScore.Length - 1; i >= 0; i--)
                        {
                            k = lScore.Length - i - 1;
                            lNum = lScore.Substring(i, 1);
                            if (lNum == "0") lnSpritePos = 0;
                            else if (lNum == "1") lnSpritePos = 1;
                            else if (lNum == "2") lnSpritePos = 2;
                            else if (lNum == "3") lnSpritePos = 3;
                            else if (lNum == "4") lnSpritePos = 4;
                            else if (lNum == "5") lnSpritePos = 5;
                            else if (lNum == "6") lnSpritePos = 6;
                            else if (lNum == "7") lnSpritePos = 7;
                            else if (lNum == "8") lnSpritePos = 8;
                            else if (lNum == "9") lnSpritePos = 9;
                            _rect.X = lnSpritePos * 64;
                            float lrScreenDiff = 0.75f - (0.1f * lScore.Length);
                            lSpriteBatch.Draw(Config.HUD_NumberStrip.Textures[0], lDrawPos - new Vector2(k * (55.0f * lrScreenDiff), 0), _rect,
                                new Color(255, 51, 51, (int)OverallAlpha), temp, new Vector2(0, 0), lrScreenDiff, SpriteEffects.None, temp);
                        }
                    }
                }
                // The score's right edge is placed 64 pixels in from the right score limit.
                lDrawPos = new Vector2(lrMaxScoreX - 64, 10);
                long lnDrawScore = ScoreManager.mnRealScore[lnPlayerIndex] + ScoreManager.mnDamageDone[lnPlayerIndex];
                string laScoreStr = "" + lnDrawScore;

                DrawRightAligned(lDrawPos, laScoreStr, mTextCol, 1.0f, lSpriteBatch);
            }
        }
        /// <summary>
        /// Draws a player's vertical combo-energy bar. The bar rises from a fixed bottom edge in
        /// proportion to combo energy over its maximum, up to 78 pixels tall.
        /// </summary>
        public void DrawSpecials(SpriteBatch lSpriteBatch, PlayerIndex lPlayerIndex)
        {
            if (lPlayerIndex == PlayerIndex.One)
            {
                if (Player.Players[0].Ship == null)
                {
                    return;
                }

                float lMaxCombo = Player.Players[0].Ship.mrEnergyMax;
                float lfMaxSide = 78;

                ManaBars[0].X = (int)mrGrazePos[0] + 5;
                ManaBars[0].Width = Config.HUD_Combo_Filler.Textures[0].Width;
                ManaBars[0].Y = 60;
                // The percentage is truncated to a whole number before it is used.
                float _lfPlayerEnPercent = (int)((Player.Players[0].Ship.mrComboEnergy / lMaxCombo) * 100);

                // Example: energy 30 of 120 gives 25 percent, so the bar is 19.5 tall, the top
                // offset is 59, and the bar spans y 119 to 138. The source rectangle starts 59
                // pixels down the texture so its bottom part lines up.
                float iEnBarHeight = (float)((lfMaxSide / 100) * _lfPlayerEnPercent);
                // There is always at least one pixel of bar, even at zero energy.
                if (iEnBarHeight < 1.0f) iEnBarHeight = 1.0f;
                int iHeight = (int)lfMaxSide - (int)iEnBarHeight;
                ManaBars[0].Height = (int)lfMaxSide - iHeight;
                ManaBars[0].Y = 60 + iHeight;
                // Cycles from 0 to 128 and back to 0. It goes up once per player drawn, so twice
                // per frame when both ships are present.
                comboXAnimPos++;
                if (comboXAnimPos > 128)
                {
                    comboXAnimPos = 0;
                }

                lSpriteBatch.Draw(Config.HUD_Combo_BG.Textures[0], new Vector2(ManaBars[0].X - 6, 54), new Color(255, 255, 255, (int)OverallAlpha));
                lSpriteBatch.Draw(Config.HUD_Combo_Filler.Textures[0], ManaBars[0],
                    new Rectangle(0, iHeight, 26, (int)iEnBarHeight), new Color(255, 255, 255, (int)OverallAlpha));
            }
            else if (lPlayerIndex == PlayerIndex.Two)
            {
                if (Player.Players[1].Ship == null)
                {
                    return;
                }

                float lMaxCombo = Player.Players[1].Ship.mrEnergyMax;
                float lfMaxSide = 78;


                // Player 2's bar is 32 pixels further left than player 1's is from its anchor,
                // because the right anchor is the outer edge.
                ManaBars[1].X = (int)mrGrazePos[1] + 5 - 32;
                ManaBars[1].Width = Config.HUD_Combo_Filler.Textures[0].Width;
                ManaBars[1].Y = 60;
                float _lfPlayerEnPercent = (int)((Player.Players[1].Ship.mrComboEnergy / lMaxCombo) * 100);

                float iEnBarHeight = (float)((lfMaxSide / 100) * _lfPlayerEnPercent);
                if (iEnBarHeight < 1.0f) iEnBarHeight = 1.0f;
                int iHeight = (int)lfMaxSide - (int)iEnBarHeight;
                ManaBars[1].Height = (int)lfMaxSide - iHeight;
                ManaBars[1].Y = 60 + iHeight;
                comboXAnimPos++;
                if (comboXAnimPos > 128)
                {
                    comboXAnimPos = 0;
                }

                lSpriteBatch.Draw(Config.HUD_Combo_BG.Textures[0], new Vector2(ManaBars[1].X - 6, 54), new Color(255, 255, 255, (int)OverallAlpha));
                lSpriteBatch.Draw(Config.HUD_Combo_Filler.Textures[0], ManaBars[1],
                    new Rectangle(0, iHeight, 26, (int)iEnBarHeight), new Color(255, 255, 255, (int)OverallAlpha));

            }
        }
        public void DrawGemCounters(SpriteBatch lBatch)
        {
            Vector2 lDrawPos = Vector2.Zero;
        }
        /// <summary>
        /// Returns a bar colour and writes a short label into lstrName based on the player's pilot
        /// class. Any class not listed gives white and the label "ENERGY". lstrName is assigned on
        /// every path.
        /// </summary>
        public Color SetBarColorByClass(int lPlayer, bool lbPrimary, ref string lstrName)
        {
            ePilotClass lCurrentClass = ePilotClass.INVALID_CLASS;
            if (lbPrimary)
            {
                lCurrentClass = Player.Players[lPlayer].Inventory.mPilotClass;
            }
            else
            {
                lCurrentClass = Player.Players[lPlayer].Inventory.mPilotClass;
            }
            switch (lCurrentClass)
            {
                case ePilotClass.Grace:
                    lstrName = "GRA";
                    return new Color(20, 240, 240, 255);
                case ePilotClass.Sacha:
                    lstrName = "SAS";
                    return new Color(20, 240, 20, 255);
                case ePilotClass.Akane:
                    lstrName = "AKA";
                    return new Color(240, 20, 20, 255);
                case ePilotClass.Valeria:
                    lstrName = "VAL";
                    return new Color(240, 20, 255, 255);
            }
            lstrName = "ENERGY";
            return Color.White;
        }
        /// <summary>
        /// In demo playback, draws only the pulsing demo message and returns. Otherwise draws one
        /// dot per remaining life beside the player's anchor.
        /// </summary>
        public void DrawLivesAndDemoLogo(SpriteBatch lBatch, PlayerIndex lPlayerIndex)
        {
            Vector2 lDrawPos = Vector2.Zero;
            // Recording a replay turns off the demo overlay.
            if (Config.DemoMode && !Config.mbRecordReplay)
            {
                demoflasher++;
                if (demoflasher % 5 == 0)
                {
                    // The phase gains one degree on every fifth call. Since this method runs once
                    // per active player, two players make the pulse run twice as fast.
                    demodraws += MathHelper.ToRadians(1);
                }
                // The absolute sine keeps the scale between 0 and 1. A full pulse covers 180
                // degrees, which is 900 calls.
                DemoScale = (float)Math.Sin(demodraws);
                if (DemoScale < 0)
                {
                    DemoScale *= -1;
                }
                lDrawPos = new Vector2(Config.ScreenWidth / 2, Config.ScreenHeight / 2);
                lBatch.Draw(Config.DEMO_MESSAGE.Textures[0], lDrawPos, null, Color.White, 0, new Vector2(160, 100), DemoScale, SpriteEffects.None, 0);
                return;
            }
            Vector2 LifePos = Vector2.Zero;
            if (lPlayerIndex == PlayerIndex.One)
            {
                lDrawPos = new Vector2(380, 656);

                LifePos = new Vector2(mrGrazePos[0] + 100, 146);

                // Player 1's life dots run rightward 18 pixels apart, and player 2's run leftward.
                // A lives count of zero or less draws no dots.
                for (int i = 0; i < Player.PlayerLives[0]; i++)
                {
                    lBatch.Draw(Config.HUDLifeDot.Textures[0], LifePos, new Color(255, 255, 255, (int)OverallAlpha));
                    LifePos.X += 18;
                }
            }
            if (lPlayerIndex == PlayerIndex.Two)
            {
                lDrawPos = new Vector2(1280 - Config.VertBorderWidth - 10, 656);
                LifePos = new Vector2(mrGrazePos[1] - 110, 146);
                for (int i = 0; i < Player.PlayerLives[1]; i++)
                {
                    lBatch.Draw(Config.HUDLifeDot.Textures[0], LifePos, new Color(255, 255, 255, (int)OverallAlpha));
                    LifePos.X -= 18;
                }
            }
        }
        /// <summary>
        /// Draws text centred on lPos, with a black shadow at half the text's alpha. The shadow is
        /// offset down and right by four times the scale.
        /// </summary>
        public void DrawStringWithShadow(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont font = Game1.font;
            Vector2 center = font.MeasureString(lString) / 2;
            // Both draws use a layer depth of 0.5, so the shadow drawn first stays under the text
            // only if the batch does not re-sort by depth.
            lSpriteBatch.DrawString(font, lString, lPos + new Vector2(lrScale * 4), new Color(0, 0, 0, lCol.A / 2), 0, center, lrScale, SpriteEffects.None, 0.5f);
            lSpriteBatch.DrawString(font, lString, lPos + new Vector2(0), lCol, 0, center, lrScale, SpriteEffects.None, 0.5f);
        }
        /// <summary>
        /// Draws text with its top-left corner at lPos, with a one-pixel-times-scale shadow at half
        /// alpha.
        /// </summary>
        public void DrawLeftAligned(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont font = Game1.font;
            Vector2 center = Vector2.Zero;
            lSpriteBatch.DrawString(font, lString, lPos + new Vector2(lrScale * 1), new Color(0, 0, 0, lCol.A / 2), 0, center, lrScale, SpriteEffects.None, 0.5f);
            lSpriteBatch.DrawString(font, lString, lPos + new Vector2(0), lCol, 0, center, lrScale, SpriteEffects.None, 0.5f);
        }
        public void DrawRightAligned(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont font = Game1.font;
            // Using the full measured width as the X origin puts the text's right edge at lPos.
            // The Y origin is zeroed so the top stays at lPos.Y.
            Vector2 center = font.MeasureString(lString);
            center.Y = 0;
            lSpriteBatch.DrawString(font, lString, lPos + new Vector2(lrScale * 1), new Color(0, 0, 0, lCol.A / 2), 0, center, lrScale, SpriteEffects.None, 0.5f);
            lSpriteBatch.DrawString(font, lString, lPos + new Vector2(0), lCol, 0, center, lrScale, SpriteEffects.None, 0.5f);
        }
        /// <summary>
        /// Prints projectile, ship and node counts in a column at x 370. It leaves mTextCol's alpha
        /// at 90 until DrawScore resets it.
        /// </summary>
        public void DebugText(SpriteBatch lBatch)
        {
            mTextCol.A = 90;
            Vector2 lPos = new Vector2(370, 200);
            string lString = "PEAK: " + World.mnPeakProjectiles + " !! " + World.mnProjectileChokeCounter;
            DrawLeftAligned(lPos, lString, mTextCol, 1f, lBatch);

            lPos = new Vector2(370, 250);
            lString = "PROJ: A(" + ProjectileObjManager.ActiveProjectiles.Count + ")I(" + ProjectileObjManager.InactiveProjectiles.Count + ")P" + ProjectileObjManager.PruneIndexes.Count + ")";
            DrawLeftAligned(lPos, lString, mTextCol, 1f, lBatch);

            lPos = new Vector2(370, 350);
            lString = "PLPROJ: (" + ProjectileObjManager.PlayerProjectileList.Count + ")";
            DrawLeftAligned(lPos, lString, mTextCol, 1f, lBatch);

            lPos = new Vector2(370, 400);
            lString = "n.PLPROJ: (" + ProjectileObjManager.ActivePlayer.Count + ")";
            DrawLeftAligned(lPos, lString, Color.Red, 1f, lBatch);

            lPos = new Vector2(370, 500);
            lString = "PLAYERSHIPS: " + PlayerShip.PlayerShips.Count;
            DrawLeftAligned(lPos, lString, mTextCol, 1f, lBatch);

            lPos = new Vector2(370, 600);
            lString = "Nodes: " + Node.Nodes.Count;
            DrawLeftAligned(lPos, lString, mTextCol, 1f, lBatch);
        }
        /// <summary>
        /// Returns the angle in radians from atan2, which ranges from -π to π. Example: (0, 1)
        /// gives π/2, which points down the screen when Y grows downward.
        /// </summary>
        public float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2((double)vector.Y, (double)vector.X);
        }

        // Convert an angle to a unit vector

        public Vector2 AngleToVector(float angle)
        {
            // The reverse of VectorToAngle: cos and sin give a vector of length 1. Example: angle
            // 0 gives (1, 0).
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
        /// <summary>
        /// Scale of the demo message, recomputed on each demo draw.
        /// </summary>
        float DemoScale = 1;
        /// <summary>
        /// Call counter for the demo message. Every fifth call advances the pulse phase.
        /// </summary>
        int demoflasher = 10;
        /// <summary>
        /// Pulse phase of the demo message, in radians.
        /// </summary>
        float demodraws = 0;
        /// <summary>
        /// Blink counter for the rage fill, advanced on each rage meter draw for either player.
        /// </summary>
        private int rageFillDrawsP1 = 0;
        private int rageFillDrawsP2 = 0;
        /// <summary>
        /// Phase of the chain-number blue pulse, shared by both players.
        /// </summary>
        float chainFlasher = 0;
    }


}
