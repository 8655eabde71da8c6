/*
 * Simulates one pooled sprite particle. Init sets it up once and leaves it inactive. Activate
 * loads a start position, momentum, lifetime and texture, and resets most tuning fields to
 * defaults. Update then advances it each step until its life runs out or its scale drops below
 * zero. Callers set fields such as mRotSpeed, mbFaceDir, mrScaleRate or mGravityDir after Activate
 * and before the first Update, because Activate resets them. Update reads the shared pause and
 * slow-motion state from World, and mbActive is the only signal that the particle is live.
 */
namespace Chronoblast
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Runtime.CompilerServices;

    public partial class PG2DParticle
    {
        public Color mDrawColor;
        /// <summary>
        /// Pixel centre of the sprite texture, set by Activate; a 64x32 texture gives (32, 16).
        /// </summary>
        public Vector2 mSpriteTextureOrigin;

        // Fields
        private float mAspectRatio;
        private ContentManager mContent;
        public Vector3 mPos;
        public Vector3 mMomentum;
        public bool mbActive;
        public Model mModel;
        public float mrRotation;
        public Texture2D mSpriteTexture;
        public Rectangle mSourceRectangle;
        public float mrScale;
        /// <summary>
        /// Time after activation at which alpha starts to fall. Activate sets it to half the
        /// lifespan.
        /// </summary>
        public float mrFadeAfter;
        public float mrAlpha;
        public int mArrayIndex;
        public float mrBaseAlpha;
        public float mrMaxScale;
        public float mrScaleRate;
        public Vector4 mColor;
        public Vector4 mColorMod;
        public float mRotSpeed;
        public float mrFriction;
        public bool mbGravity;
        private bool mbFriction;
        /// <summary>
        /// Remaining life, counted down by the scaled step. mrOriginalLife keeps the starting
        /// value, which the fade ratio needs.
        /// </summary>
        private float mrLifeSpan;
        private float mrOriginalLife;
        /// <summary>
        /// While positive, Update only counts this down, so the particle neither moves nor ages.
        /// Activate does not reset it, so a value left from an earlier use carries over.
        /// </summary>
        public float mrDelay;
        public bool mbHadUpdate;
        public Vector3 mGravityDir;
        public BasicEffect mBasicEffect;
        /// <summary>
        /// When set, Update reflects the particle off the horizontal line Y = WhereIsZeroY.
        /// </summary>
        public bool mbBounceOffZeroY;
        public bool mbFaceDir;
        public float WhereIsZeroY;

        // Methods
        public void Particle()
        {
            this.mbActive = false;
        }

        /// <summary>
        /// Update calls this every step while mbFaceDir is set, so the rotation keeps following the
        /// momentum as friction and gravity change it.
        /// </summary>
        public void SetFaceDirOn()
        {
            this.mbFaceDir = true;
            Vector2 vector = new Vector2(this.mMomentum.X, this.mMomentum.Y);
            // Only zero momentum takes the else branch and gets rotation 0.
            if ((vector.X != 0f) || (vector.Y != 0f))
            {
                vector.Normalize();
                this.mrRotation = this.VectorToAngle(vector);
            }
            else
            {
                this.mrRotation = 0f;
            }
        }

        public void Activate(Vector3 lStartPos, Vector3 lMomentum, bool lbGravity, bool lbFriction, float lLifeSpan, Texture2D lSpriteTexture, float lrScale)
        {
            this.mPos = lStartPos;
            this.mMomentum = lMomentum;
            this.mbGravity = lbGravity;
            this.mbFriction = lbFriction;
            this.mrLifeSpan = lLifeSpan;
            this.mrOriginalLife = lLifeSpan;
            // Seeds the rotation from the start position, so particles spawned at different places
            // start at different angles; (3, 4, 0) gives 7 radians.
            this.mrRotation = this.mPos.X + this.mPos.Y;
            this.mSpriteTexture = lSpriteTexture;
            // A texture with only one mip level is rejected. A null texture is allowed but leaves
            // mbActive false below.
            if ((this.mSpriteTexture != null) && (this.mSpriteTexture.LevelCount == 1))
            {
                throw new Exception("Enable mip maps before adding a texture to the particle system!");
            }
            if (this.mSpriteTexture != null)
            {
                this.mSpriteTextureOrigin = new Vector2(((float) this.mSpriteTexture.Width) / 2f, ((float) this.mSpriteTexture.Height) / 2f);
                // The texture size is passed as both the sheet size and the frame size, with frame
                // 0, so the source rectangle covers the whole texture.
                this.mSourceRectangle = XNAUVCoord.GetSprite(this.mSpriteTexture.Width, this.mSpriteTexture.Height, this.mSpriteTexture.Width, this.mSpriteTexture.Height, 0);
            }
            this.mrScale = lrScale;
            this.mbActive = this.mSpriteTexture != null;
            this.mModel = null;
            this.mbFaceDir = false;
            this.mColor = Vector4.One;
            this.mrBaseAlpha = 0f;
            this.mRotSpeed = 0f;
            // With a lifespan of 2, fading starts once 1 unit of life is left (see Update).
            this.mrFadeAfter = lLifeSpan / 2f;
            this.mrFriction = 0.98f;
            this.mrAlpha = 255f;
            this.mrMaxScale = lrScale * 2f;
            this.mrScaleRate = 0f;
            // This replaces the downward gravity set by Init, so a particle with mbGravity on does
            // not accelerate until mGravityDir is set again.
            this.mGravityDir = new Vector3(0f, 0f, 0f);
            this.mbHadUpdate = false;
        }

        public void Init(ContentManager lContent, float lAspectRatio)
        {
            this.mAspectRatio = lAspectRatio;
            this.mContent = lContent;
            // Activate overwrites this default with zero.
            this.mGravityDir = new Vector3(0f, -5f, 0f);
            this.mbActive = false;
            this.mbBounceOffZeroY = false;
        }

        /// <summary>
        /// Returns an angle in radians in the range (-pi/2, 3pi/2). Atan only covers the right
        /// half-plane, so pi is added when X is negative: (1, 1) gives pi/4 and (-1, 0) gives pi.
        /// When X is 0, the result is pi/2 for positive Y and 3pi/2 otherwise.
        /// </summary>
        private float VectorToAngle(Vector2 lVector)
        {
            float num = 0f;
            if (lVector.X != 0f)
            {
                num = (float) Math.Atan((double) (lVector.Y / lVector.X));
                if (lVector.X < 0f)
                {
                    num += 3.1415927f;
                }
                return num;
            }
            if (lVector.Y > 0f)
            {
                return 1.5707964f;
            }
            return 4.712389f;
        }

        public void Update(float lrStep)
        {
            if (World.mbPaused)
            {
                return;
            }
            if (this.mbActive)
            {
                // The step is scaled by the global slow-motion factor and doubled under a forced
                // slowdown. Every time-based quantity below then uses the scaled value.
                lrStep *= World.SlowMoAssist;
                if (World.ForcedSlowDown)
                {
                    lrStep *= 2f;
                }
                if (this.mrDelay > 0f)
                {
                    this.mrDelay -= lrStep;
                }
                else
                {
                    this.mbHadUpdate = true;
                    this.mPos += this.mMomentum * lrStep;
                    // Face-direction mode and constant spin both write mrRotation, so they cannot
                    // be combined.
                    if (this.mbFaceDir && (this.mRotSpeed != 0f))
                    {
                        throw new Exception("Please choose rotation speed OR FaceDir!");
                    }
                    if (this.mbFaceDir)
                    {
                        this.SetFaceDirOn();
                    }
                    else
                    {
                        this.mrRotation += this.mRotSpeed;
                    }
                    if (this.mbFriction)
                    {
                        // Friction is applied once per call and is not scaled by the step, so its
                        // effect depends on how often Update runs.
                        this.mMomentum *= this.mrFriction;
                    }
                    this.mrLifeSpan -= lrStep;
                    if (this.mrLifeSpan <= 0f)
                    {
                        this.mbActive = false;
                    }
                    else
                    {
                        // Alpha stays at its start value until the remaining life drops below
                        // original minus fadeAfter, then falls linearly to 0. With life 2 and
                        // fadeAfter 1, a remaining life of 0.5 gives 255 * 0.5 / 1 = 127.5.
                        if (this.mrLifeSpan < (this.mrOriginalLife - this.mrFadeAfter))
                        {
                            this.mrAlpha = 255f * (this.mrLifeSpan / (this.mrOriginalLife - this.mrFadeAfter));
                        }
                        this.mColor += this.mColorMod * lrStep;
                        // Growth stops once the scale passes the cap and is then clamped to it. A
                        // negative rate can shrink the particle below zero, which deactivates it
                        // immediately and skips the bounce and gravity steps.
                        if (this.mrScale <= this.mrMaxScale)
                        {
                            this.mrScale += this.mrScaleRate * lrStep;
                            if (this.mrScale > this.mrMaxScale)
                            {
                                this.mrScale = this.mrMaxScale;
                            }
                            if (this.mrScale < 0f)
                            {
                                this.mbActive = false;
                                return;
                            }
                        }
                        // Only a particle that is past the line and still moving further along +Y
                        // bounces. Momentum Y of 4 becomes -3, and the position snaps back onto
                        // the line.
                        if (this.mbBounceOffZeroY && ((this.mPos.Y > this.WhereIsZeroY) && (this.mMomentum.Y > 0f)))
                        {
                            this.mMomentum.Y = -this.mMomentum.Y;
                            this.mMomentum.Y *= 0.75f;
                            this.mPos.Y = this.WhereIsZeroY;
                        }
                        // Gravity is added after the bounce, so a reflected particle still picks
                        // up this step's gravity.
                        if (this.mbGravity)
                        {
                            this.mMomentum += this.mGravityDir * lrStep;
                        }
                    }
                }
            }
        }
    }
}
