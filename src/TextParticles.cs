/*
 * Animates one pooled floating text label. Update fades it by one alpha step per call, drifts it
 * sideways according to the owning player and enlarges it. Die returns it to TextParticleManager.
 * DrawStringWithShadow draws it centred with a black drop shadow.
 */
namespace Chronoblast
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;


    public partial class TextParticles
    {
        public Vector2 mPosition;
        public Vector2 mDirection;
        public Color mColor;

        public SpriteFont mFont;
        public string mText;
        public float mVelocity;
        public float mScale;
        public byte mAlpha;
        public bool Asleep;
        public int mnPlayerOwner;

        public void Reset()
        {
            mFont = Game1.font;
            mText = "";
            mColor = Color.White;
            mPosition = Vector2.Zero;
            mDirection = Vector2.Zero;
            mVelocity = 0;
            mAlpha = 255;
            Asleep = false;
            mScale = 1;
        }

        public TextParticles()
        {
            mFont = Game1.font;
            mText = "";
            mColor = Color.White;
            mPosition = Vector2.Zero;
            mDirection = Vector2.Zero;
            mScale = 1;
            mAlpha = 255;
        }

        public void Update(float lrStep)
        {
            if(Asleep) return;
            // Starting from 255, the 246th call leaves alpha at 9 and calls Die; the rest of this
            // Update still runs.
            mAlpha -=1;
            if (mAlpha < 10) { Die();}

            // Owner 0 drifts left and owner 1 drifts right; any other owner keeps whatever X
            // direction was already set.
            if (mnPlayerOwner == 0)
                mDirection.X = -1;
            if (mnPlayerOwner == 1)
                mDirection.X = 1;

            mPosition += mDirection * mVelocity * (lrStep*60);

            mScale += 0.01f;
        }

        //Destroy item
        public void Die()
        {
            Asleep = true;
            TextParticleManager.ParticleDiedTrigger(this);
        }

        public void DrawStringWithShadow(SpriteBatch lSpriteBatch)
        {
            float lnRescale = mScale;
            // Using half the measured size as the origin puts mPosition at the text centre, so the
            // growing scale expands the text evenly.
            Vector2 lOrigin = mFont.MeasureString(this.mText) / 2; //Default Centered?
            // The shadow is offset 4 pixels right and down per unit of scale, and it is drawn
            // first so the coloured text lies over it.
            lSpriteBatch.DrawString(mFont, mText, mPosition + new Vector2(lnRescale*4), new Color(0, 0, 0, (int)mAlpha), 0.0f, lOrigin, lnRescale, SpriteEffects.None, 0.5f);
            lSpriteBatch.DrawString(mFont, mText, mPosition + new Vector2(0), new Color(mColor.R,mColor.G,mColor.B,mAlpha), 0.0f, lOrigin, lnRescale, SpriteEffects.None, 0.5f);
        }
    }
}
