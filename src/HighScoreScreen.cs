/*
 * Shows one of eight high-score tables at a time, chosen by FILTER, over a slowly panning and
 * fading pilot portrait, and lets any keyboard or gamepad switch tables, scroll the rows or jump
 * to a signed-in player's entry. Update gathers input, moves FILTER and offset, and then clamps
 * offset with SanityCheck. Draw, which is called separately, animates the backdrop and calls
 * DrawScores to list up to eight rows starting at offset. FILTER, offset and backgroundShading are
 * the state the two paths share. Reset clears offset and the fade so the screen starts from its
 * first row and fades in again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Chronoblast
{
    public class HighScoreScreen
    {
        /// <summary>
        /// Frame count that Left and Right load into debounce after a table switch. Up and Down
        /// load a shorter fixed 5 instead, so scrolling repeats about twice as fast as switching
        /// tables while a direction is held.
        /// </summary>
        int debounceMax = 10;
        /// <summary>
        /// Counts down once per Update while it is above zero. A movement input acts only once it
        /// reaches zero, which turns a held direction into a steady repeat.
        /// </summary>
        int debounce;

        /// <summary>
        /// Top-left corner of the first score row. DrawScores resets X to left after every row.
        /// </summary>
        float left = 370;
        float top = 12;
        /// <summary>
        /// Added to Y after the 30-pixel step to the score line, so each row is 70 pixels tall.
        /// Eight rows starting at top 12 begin at 12, 82, … 502.
        /// </summary>
        float lineSpacing = 40;

        /// <summary>
        /// Index of the first row DrawScores shows in the current table. Update changes it by -1, 0
        /// or +1 per press, or sets it to a found player's position, and SanityCheck then clamps
        /// it.
        /// </summary>
        int offset;

        /// <summary>
        /// Call this before showing the screen again, so it opens at the first row and the portrait
        /// fades in from black.
        /// </summary>
        public void Reset()
        {
            offset = 0;
            backgroundShading = 0;
        }

        /// <summary>
        /// Number of rows drawn per page. The loops in DrawScores run from offset to offset +
        /// numScores - 1.
        /// </summary>
        int numScores = 8;

        /// <summary>
        /// Selects the table that is drawn and scrolled. Update treats its integer value as a
        /// position from 0 to 7 and moves it by one per Left or Right press.
        /// </summary>
        eHighScoreFilter FILTER = eHighScoreFilter.beginner_solo;

        Game1 mGame;

        GamePadState thisPad;
        KeyboardState thisKey;

        /// <summary>
        /// Set fresh in every Update when any keyboard or any of the four gamepads holds that
        /// input.
        /// </summary>
        bool DownPressed;
        bool RightPressed;
        bool UpPressed;
        bool LeftPressed;
        bool cancelPressed;
        bool acceptPressed;
        bool findPlayerPressed;

        /// <summary>
        /// Each Update stores the current pressed flags here at its end. wasCancel makes Cancel act
        /// only on the frame the press starts.
        /// </summary>
        bool wasFindPlayer;
        bool wasAccept;
        bool wasCancel;
        bool wasUp;
        bool wasDown;
        bool wasLeft;
        bool wasRight;

        /// <summary>
        /// Brightness of the portrait tint, from 0 to 100 out of 255. Draw raises it by one per
        /// call, so it fades in over 100 frames after a reset or a table change.
        /// </summary>
        byte backgroundShading;
        /// <summary>
        /// Horizontal start of the 245-pixel-wide source window panned across the face strip. Draw
        /// moves it by scrolldir each call.
        /// </summary>
        int scroller;
        /// <summary>
        /// Direction of the pan, either +1 or -1. Draw flips it at the ends.
        /// </summary>
        int scrolldir = 1;

        public HighScoreScreen(Game1 lGame)
        {
            mGame = lGame;
        }

        /// <summary>
        /// Draws the whole screen in one SpriteBatch Begin/End pair. Each call also advances the
        /// pan and the fade, so their speed follows the draw rate and not lrStep.
        /// </summary>
        public void Draw(SpriteBatch lBatch)
        {
            // The pan bounces. At 0 it turns forward and at 735 it turns back, so scroller stays
            // between 0 and 735 and the window slides back and forth. Reaching 735 and returning
            // takes 1470 frames.
            if (scroller <= 0)
            {
                scrolldir = 1;
            }

            if (scroller >= 735)
            {
                scrolldir = -1;
            }

            scroller += scrolldir;
            
            if (backgroundShading < 100)
            {
                backgroundShading++;
            }

            // The switch turns FILTER into a face-strip index (0 to 3, one per pair of tables) and
            // a SOLO or COOP label. If FILTER matched no case, strip 0 and an empty label would be
            // used.
            int whichChar = 0;

            string mode = "";

            switch (FILTER)
            {
                case eHighScoreFilter.beginner_solo:
                    whichChar = 0;
                    mode = "SOLO";
                    break;
                case eHighScoreFilter.beginner_coop:
                    whichChar = 0;
                    mode = "COOP";
                    break;
                case eHighScoreFilter.veteran_coop:
                    whichChar = 1;
                    mode = "COOP";
                    break;
                case eHighScoreFilter.veteran_solo:
                    whichChar = 1;
                    mode = "SOLO";
                    break;
                case eHighScoreFilter.demon_coop:
                    whichChar = 2;
                    mode = "COOP";
                    break;
                case eHighScoreFilter.demon_solo:
                    whichChar = 2;
                    mode = "SOLO";
                    break;
                case eHighScoreFilter.arrange_coop:
                    whichChar = 3;
                    mode = "COOP";
                    break;
                case eHighScoreFilter.arrange_solo:
                    whichChar = 3;
                    mode = "SOLO";
                    break;
            }

            // Immediate sort mode draws each sprite in call order. That order layers the backdrop,
            // then the portrait, then the scores, then the instructions and label.
            lBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            lBatch.Draw(mGame.mBackdrop.mCityFar, Vector2.Zero, Color.White);

            // Stretches a 245×438 slice of the strip into a 403×720 column placed 75 pixels right
            // of the border. The equal RGB tint darkens it until backgroundShading reaches 100.
            lBatch.Draw(Game1.CharSelectScreen.mFaceStrip[whichChar], new Rectangle((int)Config.VertBorderWidth + 75, 0, 403, 720),
                new Rectangle(scroller, 0, 245, 438), new Color((int)backgroundShading, (int)backgroundShading, (int)backgroundShading, 255));


            DrawScores(lBatch);

            // The instructions image sits at y 562, 10 pixels above the mode label at 572. The
            // label is centred horizontally through DrawStringWithBox.
            lBatch.Draw(Config.mHighScoreInstructions.Textures[0], new Vector2(Config.VertBorderWidth, 562), Color.White);

            mGame.DrawStringWithBox(lBatch, Game1.font, new Vector2(Config.ScreenWidth / 2, 572), mode, Color.White, 1);

            lBatch.End();
        }

        /// <summary>
        /// Draws up to numScores rows from the list that FILTER selects, starting at index offset.
        /// All eight cases share one row layout. A rank number sits at left, a pilot icon 64 pixels
        /// right of it, a style icon 69 pixels further and the gamer tag 132 pixels further. The
        /// score sits in orange 30 pixels below the tag. The coop cases split the tag into two
        /// names, and the solo cases draw it whole.
        /// </summary>
        public void DrawScores(SpriteBatch lBatch)
        {
            // drawPos is a local struct, so each call starts again at the top-left corner. Inside
            // the loops only X is reset per row, while Y keeps growing.
            Vector2 drawPos = new Vector2(left, top);

            string gamerTag = "";
            int whichChar = 0;
            string score = "";
            int whichIcon = 0;

            switch (FILTER)
            {
                case eHighScoreFilter.beginner_coop:
                    // The loop ends the whole method with return once i passes the end of the
                    // list, so a short list just shows fewer rows. For example, with 5 entries and
                    // offset 3, it draws ranks 4 and 5 and then stops.
                    for (int i = offset; i < offset + numScores; i++)
                    {
                        if (i >= mGame.mHighScoreManager.mHighScores_Easy.Count)
                        {
                            return;
                        }

                        // Skips negative indices. offset can be -1 when the list is empty, because
                        // SanityCheck then sets offset to Count - 1. In that case the next index,
                        // 0, is not below Count, and nothing is drawn.
                        if (i < 0)
                        {
                            continue;
                        }

                        // A null tag becomes an empty string before the split. Split then returns
                        // a one-element array, so names[0] always exists.
                        gamerTag = mGame.mHighScoreManager.mHighScores_Easy[i].mGamerTag ?? "";
                        string[] names = gamerTag.Split(new char[] { ',' });
                        score = "" + mGame.mHighScoreManager.mHighScores_Easy[i].mnRealScore;
                        // The record's pilot and difficulty values are used as direct indices into
                        // the icon arrays in Config.
                        whichChar = mGame.mHighScoreManager.mHighScores_Easy[i].mPilot;
                        whichIcon = mGame.mHighScoreManager.mHighScores_Easy[i].mDifficulty;


                        // Ranks are shown 1-based: list index 0 appears as "1".
                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + (i + 1), Color.White, 1.0f, lBatch);

                        drawPos.X += 64;

                        lBatch.Draw(Config.mHighScoreCharIcons[whichChar].Textures[0], drawPos, Color.White);

                        bool superStyle = mGame.mHighScoreManager.mHighScores_Easy[i].mSuperStyle != (int)eSuperStyle.coop;

                        drawPos.X += (float)(superStyle ? 69 : 69);

                        lBatch.Draw(Config.mHighScoreStyleIcons[whichIcon].Textures[0], drawPos, Color.White);

                        drawPos.X += (float)(superStyle ? 132 : 132);

                        // Two-part coop tags, split at the comma, are stacked 8 pixels above and 8
                        // pixels below the row line. Only the first two parts are drawn. A tag
                        // without a comma shows as a single name 8 pixels above.
                        mGame.DrawLeftAlignedString(Game1.font, drawPos + new Vector2(0, -8), names[0], Color.White, 1.0f, lBatch);
                        if (names.Length >= 2)
                        {
                            mGame.DrawLeftAlignedString(Game1.font, drawPos + new Vector2(0, 8), names[1], Color.White, 1.0f, lBatch);
                        }

                        // The score goes one line below the name. The lineSpacing step afterwards
                        // finishes the 70-pixel row.
                        drawPos.Y += 30;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + score, Color.Orange, 1.0f, lBatch);

                        drawPos.Y += lineSpacing;
                        drawPos.X = left;
                    }
                    break; 

                case eHighScoreFilter.beginner_solo:
                    for (int i = offset; i < offset + numScores; i++)
                    {
                        if (i >= mGame.mHighScoreManager.mHighScores_Easy_Super.Count)
                        {
                            return;
                        }

                        if (i < 0)
                        {
                            continue;
                        }

                        gamerTag = mGame.mHighScoreManager.mHighScores_Easy_Super[i].mGamerTag ?? "";
                        score = "" + mGame.mHighScoreManager.mHighScores_Easy_Super[i].mnRealScore;
                        whichChar = mGame.mHighScoreManager.mHighScores_Easy_Super[i].mPilot;
                        whichIcon = mGame.mHighScoreManager.mHighScores_Easy_Super[i].mDifficulty;


                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + (i + 1), Color.White, 1.0f, lBatch);

                        drawPos.X += 64;

                        lBatch.Draw(Config.mHighScoreCharIcons[whichChar].Textures[0], drawPos, Color.White);

                        bool superStyle = mGame.mHighScoreManager.mHighScores_Easy_Super[i].mSuperStyle != (int)eSuperStyle.coop;

                        drawPos.X += (float)(superStyle ? 69 : 69);

                        lBatch.Draw(Config.mHighScoreStyleIcons[whichIcon].Textures[0], drawPos, Color.White);

                        drawPos.X += (float)(superStyle ? 132 : 132);

                        // Solo tags are not split, so a comma in the tag is drawn as it is.
                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + gamerTag, Color.White, 1.0f, lBatch);

                        drawPos.Y += 30;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + score, Color.Orange, 1.0f, lBatch);

                        drawPos.Y += lineSpacing;
                        drawPos.X = left;
                    }

                    break;

                case eHighScoreFilter.veteran_coop:
                    for (int i = offset; i < offset + numScores; i++)
                    {
                        if (i >= mGame.mHighScoreManager.mHighScores_Standard.Count)
                        {
                            return;
                        }

                        if (i < 0)
                        {
                            continue;
                        }

                        gamerTag = mGame.mHighScoreManager.mHighScores_Standard[i].mGamerTag ?? "";
                        string[] names = gamerTag.Split(new char[] { ',' });
                        score = "" + mGame.mHighScoreManager.mHighScores_Standard[i].mnRealScore;
                        whichChar = mGame.mHighScoreManager.mHighScores_Standard[i].mPilot;
                        whichIcon = mGame.mHighScoreManager.mHighScores_Standard[i].mDifficulty;


                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + (i + 1), Color.White, 1.0f, lBatch);

                        drawPos.X += 64;

                        lBatch.Draw(Config.mHighScoreCharIcons[whichChar].Textures[0], drawPos, Color.White);

                        bool superStyle = mGame.mHighScoreManager.mHighScores_Standard[i].mSuperStyle != (int)eSuperStyle.coop;

                        drawPos.X += (float)(superStyle ? 69 : 69);

                        lBatch.Draw(Config.mHighScoreStyleIcons[whichIcon].Textures[0], drawPos, Color.White);

                        drawPos.X += (float)(superStyle ? 132 : 132);

                        mGame.DrawLeftAlignedString(Game1.font, drawPos + new Vector2(0, -8), names[0], Color.White, 1.0f, lBatch);
                        if (names.Length >= 2)
                        {
                            mGame.DrawLeftAlignedString(Game1.font, drawPos + new Vector2(0, 8), names[1], Color.White, 1.0f, lBatch);
                        }

                        drawPos.Y += 30;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + score, Color.Orange, 1.0f, lBatch);

                        drawPos.Y += lineSpacing;
                        drawPos.X = left;
                    }
                    break;

                case eHighScoreFilter.veteran_solo:
                    for (int i = offset; i < offset + numScores; i++)
                    {
                        if (i >= mGame.mHighScoreManager.mHighScores_Standard_Super.Count)
                        {
                            return;
                        }

                        if (i < 0)
                        {
                            continue;
                        }

                        gamerTag = mGame.mHighScoreManager.mHighScores_Standard_Super[i].mGamerTag ?? "";
                        score = "" + mGame.mHighScoreManager.mHighScores_Standard_Super[i].mnRealScore;
                        whichChar = mGame.mHighScoreManager.mHighScores_Standard_Super[i].mPilot;
                        whichIcon = mGame.mHighScoreManager.mHighScores_Standard_Super[i].mDifficulty;


                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + (i + 1), Color.White, 1.0f, lBatch);

                        drawPos.X += 64;

                        lBatch.Draw(Config.mHighScoreCharIcons[whichChar].Textures[0], drawPos, Color.White);

                        bool superStyle = mGame.mHighScoreManager.mHighScores_Standard_Super[i].mSuperStyle != (int)eSuperStyle.coop;

                        drawPos.X += (float)(superStyle ? 69 : 69);

                        lBatch.Draw(Config.mHighScoreStyleIcons[whichIcon].Textures[0], drawPos, Color.White);

                        drawPos.X += (float)(superStyle ? 132 : 132);

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + gamerTag, Color.White, 1.0f, lBatch);

                        drawPos.Y += 30;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + score, Color.Orange, 1.0f, lBatch);

                        drawPos.Y += lineSpacing;
                        drawPos.X = left;
                    }

                    break;

                case eHighScoreFilter.demon_coop:
                    for (int i = offset; i < offset + numScores; i++)
                    {
                        if (i >= mGame.mHighScoreManager.mHighScores_Hard.Count)
                        {
                            return;
                        }

                        if (i < 0)
                        {
                            continue;
                        }

                        gamerTag = mGame.mHighScoreManager.mHighScores_Hard[i].mGamerTag ?? "";
                        string[] names = gamerTag.Split(new char[] { ',' });
                        score = "" + mGame.mHighScoreManager.mHighScores_Hard[i].mnRealScore;
                        whichChar = mGame.mHighScoreManager.mHighScores_Hard[i].mPilot;
                        whichIcon = mGame.mHighScoreManager.mHighScores_Hard[i].mDifficulty;


                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + (i + 1), Color.White, 1.0f, lBatch);

                        drawPos.X += 64;

                        lBatch.Draw(Config.mHighScoreCharIcons[whichChar].Textures[0], drawPos, Color.White);

                        bool superStyle = mGame.mHighScoreManager.mHighScores_Hard[i].mSuperStyle != (int)eSuperStyle.coop;

                        drawPos.X += (float)(superStyle ? 69 : 69);

                        lBatch.Draw(Config.mHighScoreStyleIcons[whichIcon].Textures[0], drawPos, Color.White);

                        drawPos.X += (float)(superStyle ? 132 : 132);

                        mGame.DrawLeftAlignedString(Game1.font, drawPos + new Vector2(0, -8), names[0], Color.White, 1.0f, lBatch);
                        if (names.Length >= 2)
                        {
                            mGame.DrawLeftAlignedString(Game1.font, drawPos + new Vector2(0, 8), names[1], Color.White, 1.0f, lBatch);
                        }

                        drawPos.Y += 30;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + score, Color.Orange, 1.0f, lBatch);

                        drawPos.Y += lineSpacing;
                        drawPos.X = left;
                    }
                    break;

                case eHighScoreFilter.demon_solo:
                    for (int i = offset; i < offset + numScores; i++)
                    {
                        if (i >= mGame.mHighScoreManager.mHighScores_Hard_Super.Count)
                        {
                            return;
                        }

                        if (i < 0)
                        {
                            continue;
                        }

                        gamerTag = mGame.mHighScoreManager.mHighScores_Hard_Super[i].mGamerTag ?? "";
                        score = "" + mGame.mHighScoreManager.mHighScores_Hard_Super[i].mnRealScore;
                        whichChar = mGame.mHighScoreManager.mHighScores_Hard_Super[i].mPilot;
                        whichIcon = mGame.mHighScoreManager.mHighScores_Hard_Super[i].mDifficulty;


                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + (i + 1), Color.White, 1.0f, lBatch);

                        drawPos.X += 64;

                        lBatch.Draw(Config.mHighScoreCharIcons[whichChar].Textures[0], drawPos, Color.White);

                        bool superStyle = mGame.mHighScoreManager.mHighScores_Hard_Super[i].mSuperStyle != (int)eSuperStyle.coop;

                        drawPos.X += (float)(superStyle ? 69 : 69);

                        lBatch.Draw(Config.mHighScoreStyleIcons[whichIcon].Textures[0], drawPos, Color.White);

                        drawPos.X += (float)(superStyle ? 132 : 132);

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + gamerTag, Color.White, 1.0f, lBatch);

                        drawPos.Y += 30;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + score, Color.Orange, 1.0f, lBatch);

                        drawPos.Y += lineSpacing;
                        drawPos.X = left;

                    }

                    break;

                case eHighScoreFilter.arrange_coop:
                    for (int i = offset; i < offset + numScores; i++)
                    {
                        if (i >= mGame.mHighScoreManager.mHighScores_Expert.Count)
                        {
                            return;
                        }

                        if (i < 0)
                        {
                            continue;
                        }

                        gamerTag = mGame.mHighScoreManager.mHighScores_Expert[i].mGamerTag ?? "";
                        string[] names = gamerTag.Split(new char[] { ',' });
                        score = "" + mGame.mHighScoreManager.mHighScores_Expert[i].mnRealScore;
                        whichChar = mGame.mHighScoreManager.mHighScores_Expert[i].mPilot;
                        whichIcon = mGame.mHighScoreManager.mHighScores_Expert[i].mDifficulty;


                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + (i + 1), Color.White, 1.0f, lBatch);

                        drawPos.X += 64;

                        lBatch.Draw(Config.mHighScoreCharIcons[whichChar].Textures[0], drawPos, Color.White);


                        drawPos.X += 69;

                        lBatch.Draw(Config.mHighScoreStyleIcons[whichIcon].Textures[0], drawPos, Color.White);

                        drawPos.X += 132;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos + new Vector2(0, -8), names[0], Color.White, 1.0f, lBatch);
                        if (names.Length >= 2)
                        {
                            mGame.DrawLeftAlignedString(Game1.font, drawPos + new Vector2(0, 8), names[1], Color.White, 1.0f, lBatch);
                        }

                        drawPos.Y += 30;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + score, Color.Orange, 1.0f, lBatch);

                        drawPos.Y += lineSpacing;
                        drawPos.X = left;
                    }
                    break;

                case eHighScoreFilter.arrange_solo:
                    for (int i = offset; i < offset + numScores; i++)
                    {
                        if (i >= mGame.mHighScoreManager.mHighScores_Expert_Super.Count)
                        {
                            return;
                        }

                        if (i < 0)
                        {
                            continue;
                        }

                        gamerTag = mGame.mHighScoreManager.mHighScores_Expert_Super[i].mGamerTag ?? "";
                        score = "" + mGame.mHighScoreManager.mHighScores_Expert_Super[i].mnRealScore;
                        whichChar = mGame.mHighScoreManager.mHighScores_Expert_Super[i].mPilot;
                        whichIcon = mGame.mHighScoreManager.mHighScores_Expert_Super[i].mDifficulty;

                         
                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + (i + 1), Color.White, 1.0f, lBatch);

                        drawPos.X += 64;

                        lBatch.Draw(Config.mHighScoreCharIcons[whichChar].Textures[0], drawPos, Color.White);


                        drawPos.X += 69;

                        lBatch.Draw(Config.mHighScoreStyleIcons[whichIcon].Textures[0], drawPos, Color.White);

                        drawPos.X += 132;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + gamerTag, Color.White, 1.0f, lBatch);

                        drawPos.Y += 30;

                        mGame.DrawLeftAlignedString(Game1.font, drawPos, "" + score, Color.Orange, 1.0f, lBatch);

                        drawPos.Y += lineSpacing;
                        drawPos.X = left;
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws a cyan header row, POS then INFO then a mode title, starting at lDrawPos. It then
        /// moves lDrawPos down one lineSpacing and back to the given left. The left parameter hides
        /// the field of the same name here. Filters without a case get no title.
        /// </summary>
        private void RenderHeadings(float left, ref Vector2 lDrawPos, SpriteBatch lBatch)
        {
            mGame.DrawLeftAlignedString(Game1.font, lDrawPos, "POS", Color.Cyan, 1.0f, lBatch);

            lDrawPos.X += 64;

            mGame.DrawLeftAlignedString(Game1.font, lDrawPos, "INFO", Color.Cyan, 1.0f, lBatch);

            lDrawPos.X += 69;

            switch (FILTER)
            {
                case eHighScoreFilter.arrange_coop:
                    mGame.DrawLeftAlignedString(Game1.font, lDrawPos, "HELL COOP", Color.Cyan, 1.0f, lBatch);
                    break;

                case eHighScoreFilter.arrange_solo:
                    mGame.DrawLeftAlignedString(Game1.font, lDrawPos, "HELL SOLO", Color.Cyan, 1.0f, lBatch);
                    break;
                case eHighScoreFilter.beginner_coop:
                    mGame.DrawLeftAlignedString(Game1.font, lDrawPos, "EASY COOP", Color.Cyan, 1.0f, lBatch);
                    break;

                case eHighScoreFilter.beginner_solo:
                    mGame.DrawLeftAlignedString(Game1.font, lDrawPos, "EASY SOLO", Color.Cyan, 1.0f, lBatch);
                    break;

                case eHighScoreFilter.demon_coop:
                    mGame.DrawLeftAlignedString(Game1.font, lDrawPos, "NORMAL COOP", Color.Cyan, 1.0f, lBatch);
                    break;

                case eHighScoreFilter.demon_solo:
                    mGame.DrawLeftAlignedString(Game1.font, lDrawPos, "NORMAL SOLO", Color.Cyan, 1.0f, lBatch);
                    break;
            }

            lDrawPos.Y += lineSpacing;
            lDrawPos.X = left;
        }

        /// <summary>
        /// Runs once per frame. It merges input from the keyboard and all four gamepads, and
        /// applies at most one movement per frame in the order Left, Right, Down, Up. It then
        /// handles Cancel, stores the last-frame flags, applies any find-player jump and clamps
        /// offset. lrStep is not read. Cancel saves the high scores and returns to the main menu.
        /// </summary>
        public void Update(float lrStep)
        {
            mGame.ScrollMenuBackdrop();
            // The keyboard is read once, but its tests sit inside the pad loop. A key held on the
            // keyboard therefore sets the flag on the first pass, whatever pads are connected.
            thisKey = Keyboard.GetState();
            UpPressed = false;
            DownPressed = false;
            LeftPressed = false;
            RightPressed = false;
            cancelPressed = false;
            acceptPressed = false;
            findPlayerPressed = false;

            // These locals collect a find-player request from the X button. When several pads hold
            // X in the same frame, the highest pad index that has a signed-in gamer wins.
            bool doLastPosMagic = false;
            int magicNumber = 0;
            string pName = "";
            int pIndex = 0;

            for (int i = 0; i < 4; i++)
            {
                thisPad = GamePad.GetState((PlayerIndex)i);

                // A stick counts as a press only past half deflection (0.5) on either axis, which
                // keeps small stick drift from scrolling.
                if (thisKey.IsKeyDown(Keys.Up) || thisPad.IsButtonDown(Buttons.DPadUp) || thisPad.ThumbSticks.Left.Y > 0.5f)
                {
                    UpPressed = true;
                }

                if (thisKey.IsKeyDown(Keys.Down) || thisPad.IsButtonDown(Buttons.DPadDown) || thisPad.ThumbSticks.Left.Y < -0.5f)
                {
                    DownPressed = true;
                }

                if (thisKey.IsKeyDown(Keys.Left) || thisPad.IsButtonDown(Buttons.DPadLeft) || thisPad.ThumbSticks.Left.X < -0.5f)
                {
                    LeftPressed = true;
                }

                if (thisKey.IsKeyDown(Keys.Right) || thisPad.IsButtonDown(Buttons.DPadRight) || thisPad.ThumbSticks.Left.X > 0.5f)
                {
                    RightPressed = true;
                }

                if (thisKey.IsKeyDown(Keys.Escape) || thisPad.IsButtonDown(Buttons.B))
                {
                    cancelPressed = true;
                }

                if (thisKey.IsKeyDown(Keys.Enter) || thisPad.IsButtonDown(Buttons.A))
                {
                    acceptPressed = true;
                }

                if (thisPad.IsButtonDown(Buttons.X))
                {
                    // Only a pad whose PlayerIndex matches a signed-in gamer can start a jump, and
                    // that gamer's gamertag is the name searched for.
                    foreach (SignedInGamer lGamer in SignedInGamer.SignedInGamers)
                    {
                        if ((int)lGamer.PlayerIndex == i)
                        {
                            pName = lGamer.Gamertag;
                            pIndex = i;
                            doLastPosMagic = true;
                        }
                    }
                }
            }

            // curMaxScrollValue holds this frame's scroll step, which is -1, 0 or +1. offset is
            // added to it later and the sum is stored back, so it becomes the new offset.
            int curMaxScrollValue = 0;

            if (debounce > 0)
            {
                debounce--;
            }

            // Checks are in an else-if chain, so Left beats Right, which beats Down and Up, when
            // several are held.
            if (LeftPressed && debounce <= 0)
            {
                // Changing tables always returns to the top row.
                offset = 0;
                curMaxScrollValue = 0;
                int filt = (int)FILTER;
                filt--;

                // Left at position 0 stays at 0 and keeps the current fade. Any real move restarts
                // the portrait fade from black.
                if (filt < 0)
                {
                    filt = 0;
                }
                else
                {
                    backgroundShading = 0;
                }

                FILTER = (eHighScoreFilter)filt;
                // With this flag set, landing on either veteran table sends Left to beginner_solo
                // and Right to demon_coop, so those two tables are skipped.
                if (Game1.MB_DISABLE_NORMAL_COLLECTOR)
                {
                    if (FILTER == eHighScoreFilter.veteran_coop || FILTER == eHighScoreFilter.veteran_solo)
                        FILTER = eHighScoreFilter.beginner_solo;
                }

                debounce = debounceMax;
            }
            else if (RightPressed && debounce <= 0)
            {
                offset = 0;
                curMaxScrollValue = 0;
                int filt = (int)FILTER;
                filt++;
                // Without expert mode the filter stops at 5, so positions 6 and 7 cannot be
                // reached. In that case a Right press at 5 still restarts the fade, because 5 is
                // not above 7.
                if (!Config.mbExpertModeEnabled && filt > 5)
                    filt = 5;
                if (filt > 7)
                {
                    filt = 7;
                }
                else
                {
                    backgroundShading = 0;
                }
                FILTER = (eHighScoreFilter)filt;

                if (Game1.MB_DISABLE_NORMAL_COLLECTOR)
                {
                    if (FILTER == eHighScoreFilter.veteran_coop || FILTER == eHighScoreFilter.veteran_solo)
                        FILTER = eHighScoreFilter.demon_coop;
                }

                debounce = debounceMax;
            }
            else if (DownPressed && debounce <= 0)
            {
                // Down scrolls one row further and Up one row back. For example, offset 3 with
                // Down held gives 0 + 1 + 3 = 4 below.
                curMaxScrollValue = 0;
                curMaxScrollValue++;

                debounce = 5;
            }
            else if (UpPressed && debounce <= 0)
            {
                curMaxScrollValue = 0;
                curMaxScrollValue--;

                debounce = 5;
            }

            // Edge-triggered through wasCancel, so holding Cancel saves and leaves only once. The
            // rest of this Update still runs after SetGameState.
            if (cancelPressed && !wasCancel)
            {
                mGame.mSaveManager.SaveHighScores();

                mGame.SetGameState(eGameState.MainMenu);
            }

            
            curMaxScrollValue += offset;

            wasUp = UpPressed;
            wasDown = DownPressed;
            wasLeft = LeftPressed;
            wasRight = RightPressed;
            wasFindPlayer = findPlayerPressed;
            wasCancel = cancelPressed;
            wasAccept = acceptPressed;

            // offset now holds the scrolled value. A successful find-player jump below overrides
            // it.
            offset = curMaxScrollValue;

            if (doLastPosMagic)
            {
                // GetPlayerPosition is given the pad index, the gamertag and the current FILTER,
                // and -1 means no position was returned. Only a value other than -1 is used as the
                // new first row.
                magicNumber = mGame.mHighScoreManager.GetPlayerPosition(pIndex, pName, FILTER);

                if (magicNumber == -1)
                {
                    doLastPosMagic = false;
                }
            }

            if (doLastPosMagic)
            {
                offset = magicNumber;
            }

            // Clamps offset for the current table after every possible change, including a
            // find-player jump.
            SanityCheck();

        }

        /// <summary>
        /// Clamps offset to the list for the current FILTER. The first test caps it at Count - 1,
        /// so scrolling can go until only the last entry shows. For example, with 20 entries an
        /// offset of 25 becomes 19. The 999 cap is reached only when a list holds more than 1000
        /// entries. The else-if chain means the negative check runs only when offset is below Count
        /// - 1.
        /// </summary>
        public void SanityCheck()
        {
            switch (FILTER)
            {
                case eHighScoreFilter.beginner_coop:
                    // For an empty list, Count - 1 is -1, so any offset of -1 or more becomes -1
                    // and stays there. DrawScores skips negative indices.
                    if (offset >= mGame.mHighScoreManager.mHighScores_Easy.Count - 1)
                    {
                        offset = mGame.mHighScoreManager.mHighScores_Easy.Count - 1;
                    }
                    else if (offset > 999)
                    {
                        offset = 999;
                    }
                    else if (offset < 0)
                    {
                        offset = 0;
                    }

                    break;

                case eHighScoreFilter.beginner_solo:
                    if (offset >= mGame.mHighScoreManager.mHighScores_Easy_Super.Count - 1)
                    {
                        offset = mGame.mHighScoreManager.mHighScores_Easy_Super.Count - 1;
                    }
                    else if (offset > 999)
                    {
                        offset = 999;
                    }
                    else if (offset < 0)
                    {
                        offset = 0;
                    }

                    break;

                case eHighScoreFilter.veteran_coop:
                    if (offset >= mGame.mHighScoreManager.mHighScores_Standard.Count - 1)
                    {
                        offset = mGame.mHighScoreManager.mHighScores_Standard.Count - 1;
                    }
                    else if (offset > 999)
                    {
                        offset = 999;
                    }
                    else if (offset < 0)
                    {
                        offset = 0;
                    }
                    break;

                case eHighScoreFilter.veteran_solo:
                    if (offset >= mGame.mHighScoreManager.mHighScores_Standard_Super.Count - 1)
                    {
                        offset = mGame.mHighScoreManager.mHighScores_Standard_Super.Count - 1;
                    }
                    else if (offset > 999)
                    {
                        offset = 999;
                    }
                    else if (offset < 0)
                    {
                        offset = 0;
                    }

                    break;

                case eHighScoreFilter.demon_coop:
                    if (offset >= mGame.mHighScoreManager.mHighScores_Hard.Count - 1)
                    {
                        offset = mGame.mHighScoreManager.mHighScores_Hard.Count - 1;
                    }
                    else if (offset > 999)
                    {
                        offset = 999;
                    }
                    else if (offset < 0)
                    {
                        offset = 0;
                    }
                    break;

                case eHighScoreFilter.demon_solo:
                    if (offset >= mGame.mHighScoreManager.mHighScores_Hard_Super.Count - 1)
                    {
                        offset = mGame.mHighScoreManager.mHighScores_Hard_Super.Count - 1;
                    }
                    else if (offset > 999)
                    {
                        offset = 999;
                    }
                    else if (offset < 0)
                    {
                        offset = 0;
                    }
                    break;

                case eHighScoreFilter.arrange_coop:
                    if (offset >= mGame.mHighScoreManager.mHighScores_Expert.Count - 1)
                    {
                        offset = mGame.mHighScoreManager.mHighScores_Expert.Count - 1;
                    }
                    else if (offset > 999)
                    {
                        offset = 999;
                    }
                    else if (offset < 0)
                    {
                        offset = 0;
                    }
                    break;

                case eHighScoreFilter.arrange_solo:
                    if (offset >= mGame.mHighScoreManager.mHighScores_Expert_Super.Count - 1)
                    {
                        offset = mGame.mHighScoreManager.mHighScores_Expert_Super.Count - 1;
                    }
                    else if (offset > 999)
                    {
                        offset = 999;
                    }
                    else if (offset < 0)
                    {
                        offset = 0;
                    }
                    break;
            }
        }
    }
}
