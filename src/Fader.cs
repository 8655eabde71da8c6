/*
 * Draws a full-screen 1280 by 720 coloured overlay whose alpha rises and then falls according to
 * mInstruction. Update changes alpha by a fixed step on each call, independent of lrStep, and Draw
 * builds the colour from the byte fields and skips drawing while alpha is 10 or less.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Chronoblast
{
    public partial class Fader
    {
        Color mColor;

        public byte mAlpha = 1;
        public int mAlphaCalc;
        public byte mMaxAlpha;
        public byte mRed = 1;
        public byte mGreen = 1;
        public byte mBlue = 1;
        public eFaderInstruction mInstruction;
        public Rectangle mDrawRect = new Rectangle(0, 0, 1280, 720);

        public Fader()
        {
            mAlpha = 1;
            mRed = 1;
            mGreen = 1;
            mBlue = 1;
        }

        public void Update(float lrStep)
        {
            switch (mInstruction)
            {
                case eFaderInstruction.eNone:
                    break;

                case eFaderInstruction.eFadeIn:

                    {
                        // The sum goes through the int mAlphaCalc so it can pass mMaxAlpha, even
                        // 255, without byte wraparound; on passing mMaxAlpha it clamps and
                        // switches to fading out, so from 1 a maximum of 200 is reached after 199
                        // calls.
                        mAlphaCalc = mAlpha + 1;

                        if (mAlphaCalc > mMaxAlpha)
                        {
                            mAlphaCalc = mMaxAlpha;
                            mInstruction = eFaderInstruction.eFadeOut;
                        }

                        mAlpha = (byte)mAlphaCalc;

                        break;
                    }

                case eFaderInstruction.eFadeOut:

                    {
                        // Fading out drops 10 per call and floors at 1, not 0: from 25 it goes 15,
                        // 5, then 1, and stays at 1 while the instruction remains eFadeOut.
                        mAlphaCalc = mAlpha - 10;

                        if (mAlphaCalc < 0)
                            mAlphaCalc = 1;

                        mAlpha = (byte)mAlphaCalc;

                        break;
                    }
            }
        }

        public void Draw(SpriteBatch lBatch)
        {
            mColor.R = mRed;
            mColor.G = mGreen;
            mColor.B = mBlue;
            mColor.A = mAlpha;

            // At 10 or below nothing is drawn, so the last steps of a fade-out are already
            // invisible.
            if (mAlpha > 10)
                lBatch.Draw(Game1.fillTexture, mDrawRect, mColor);
        }
    }
}
