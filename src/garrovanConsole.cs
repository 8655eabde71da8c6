/*
 * On-screen message log that wraps submitted text to the box width, keeps the newest lines, and
 * draws them over a translucent panel. It starts disabled, and SubmitMessage, Update and Draw all
 * return at once until mbDisabled is cleared from outside. Each submission restarts a hold timer.
 * When the timer runs out, Update fades the top line and then removes the oldest message,
 * repeating on a short timer until the list is empty.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public class garrovanConsole
    {

        SpriteFont mFont;

        Game1 mGame;
        Rectangle mTextbox;

        float mrTimer;
        int mUpdates;

        public List<String> maMessages;

        private String mLastAudioMessage = "";

        public bool mbDisabled = true;
        int mnMaxLines = 25;

        /// <summary>
        /// The constructor replaces this with linesToShow, so the stored list is capped at the
        /// number of lines drawn.
        /// </summary>
        int maxMessages = 100;
        byte mAlpha = 255;

        float mrMaxTimer = 7.0f;
        /// <summary>
        /// The constructor sets this to 0.5 whatever lrFontScale is passed.
        /// </summary>
        float mrFontScale = 0.5f;
        float mrWipeTimer = 0.25f;

        public garrovanConsole(Game1 lGame, SpriteFont lFont, int width, int height, int linesToShow, float lrFontScale)
        {
            this.mGame = lGame;
            this.mFont = lFont;

            this.mTextbox = new Rectangle(0, 0, width, height);
            this.mnMaxLines = linesToShow;

            maxMessages = mnMaxLines;

            maMessages = new List<string>();
            maMessages.Add("Console Initialised");

            mrFontScale = 0.5f;

            mbDisabled = true;

        }

        public void SubmitMessage(String lMessage)
        {
            if (mbDisabled == true) return;

            maMessages.Add(parseText(lMessage));
            mrTimer = mrMaxTimer;

        }

        /// <summary>
        /// Greedy word wrap: a word that would push the line past the box width starts a new line.
        /// Every word keeps a trailing space, and a first word wider than the box yields an empty
        /// first line.
        /// </summary>
        private String parseText(String text)
        {
            String line = String.Empty;
            String returnString = String.Empty;
            String[] wordArray = text.Split(' ');

            foreach (String word in wordArray)
            {
                // Scaled by mrFontScale to match the size Draw renders at.
                if (mFont.MeasureString(line + word).Length() * mrFontScale > mTextbox.Width)
                {
                    returnString = returnString + line + '\n';
                    line = String.Empty;
                }

                line = line + word + ' ';
            }

            return returnString + line;
        }

        public void Update(float lrStep)
        {
            if (mbDisabled == true) return;

            mUpdates++;

            //check for audio issues
            if (AudioManager.mbAudio_is_loaded == false)
            {

                String message = AudioManager.internalLoadText;
                message = "AUDIO: " + message + "@" + AudioManager.mbAudio_is_loaded;
                // Only mLastAudioMessage changes here; nothing is added to maMessages.
                if (message != mLastAudioMessage)
                {

                    mLastAudioMessage = message;
                }

            }
            // remove old messages
            if (maMessages.Count > maxMessages)
            {
                // Removes at most one message per Update, so a burst beyond the cap shrinks back
                // over several frames.
                maMessages.RemoveAt(0);
            }

            if (mrTimer > 0f)
            {
                mrTimer -= lrStep;
                mAlpha = 255;
            }
            else
            {
                if (mAlpha > 10)
                {
                    // Starting at 255 and falling by 10 per update, alpha reaches 5 after 25
                    // updates. The > 10 test keeps the byte from wrapping below zero.
                    mAlpha -= 10;
                }
                else
                {
                    if (maMessages.Count > 0)
                    {
                        maMessages.RemoveAt(0);
                        // The short wipe timer brings alpha back to 255 for 0.25 s before the next
                        // fade, so the remaining messages retire one at a time.
                        mrTimer = mrWipeTimer;
                    }
                }
            }




        }

        public void Draw(SpriteBatch lBatch)
        {
            if (mbDisabled == true) return;

            // Determine how many lines to display
            int lMax = maMessages.Count;
            // Only the newest mnMaxLines messages are drawn. The list can briefly hold more when
            // several were submitted since the last Update.
            int lMin = lMax - mnMaxLines;

            if (lMin < 0) lMin = 0;


            int xLocation = 16;
            int yLocation = 16;

            Vector2 pos = new Vector2(xLocation, yLocation);

            Color lCol = new Color(255, 255, 255, (int)mAlpha);



            // NonPremultiplied lets the alpha in the colours below fade the text and panel
            // directly.
            lBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            lBatch.Draw(Game1.fillTexture, mTextbox, new Color(0,0,50,60));
            for (int i = lMin; i < lMax; i++)
            {
                // Only the top drawn line fades. When the list holds no more than mnMaxLines
                // messages, that line is index 0, the one Update removes next.
                if (i == lMin)
                    mGame.DrawLeftAlignedString(mFont, pos, maMessages[i], lCol, mrFontScale, lBatch);
                else
                    mGame.DrawLeftAlignedString(mFont, pos, maMessages[i], Color.White, mrFontScale, lBatch);

                if (maMessages[i] != null)
                    pos.Y += mFont.MeasureString(maMessages[i]).Y * mrFontScale + 1;

            }
            lBatch.End();



        }

        public void DrawStringWithBox(SpriteBatch lBatch, SpriteFont lFont, Vector2 lPos, String lString, Color lCol, float lrScale)
        {
            if (Game1.GameState == eGameState.Loading || Game1.GameState == eGameState.SafeAreaCalibrate) return;

            if (lFont == null) return;
            // Half the measured size is the text centre. Passed as DrawString's origin, which is
            // in unscaled text space, it centres the string on lPos at any lrScale.
            Vector2 Size = lFont.MeasureString(lString) / 2;
            int pad = (int)(10 * lrScale);
            int width = (int)((Size.X * lrScale) * 2);

            Rectangle textContainer = new Rectangle((int)(lPos.X - (width / 2) - (pad)),
                                    (int)(lPos.Y - (Size.Y / 2)) - (pad),
                                    width + (pad * 2),
                                (int)(Size.Y) + (pad * 2));

            lBatch.DrawString(lFont, lString, lPos + new Vector2(0), lCol, 0.0f, Size, lrScale, SpriteEffects.None, 0.5f);
        }

    }
}
