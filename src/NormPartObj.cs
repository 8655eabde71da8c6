/*
 * Runs one pooled visual effect particle. Reset wakes it with a sprite sheet, motion and starting
 * alpha. Update moves it each frame, applies the scale change and alpha cap of its effect type and
 * fades it. Die puts it back to sleep and tells NormPartObjManager. The Asleep flag gates Update
 * and Draw, so a sleeping object does no work until it is reset.
 */
namespace Chronoblast
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public partial class NormPartObj
    {
        public Vector2 Position;
        public Vector2 Direction;

        public eEffectObjType EffectType;
        public Sprite Sprite;
        public float Velocity;
        public float Rotation;
        public byte Alpha;
        public bool Asleep;
        /// <summary>
        /// Number of Update calls that pass between alpha decrements, counted by alphaTicker; with
        /// the value 3 set for stasisbombBIG, decay happens on every fourth call.
        /// </summary>
        private int alphaDelay;
        private int alphaTicker;

        public NormPartObj()
        {
            Sprite = new Sprite(Config.nulltexture);
            Position = new Vector2(0, 0);
            Asleep = true;
        }

        /// <summary>
        /// Tests the given particle rather than this one; the borders are inclusive, so with a 300
        /// pixel margin an X of exactly -300 already counts as off screen.
        /// </summary>
        public bool CheckOffScreen(NormPartObj mEffect, int screenBorderPixels)
        {
            //Check if particle is off screen, if it is add additional border pixels
            if (mEffect.Position.X <= -screenBorderPixels) //Left
            {
                return true;
            }
            if (mEffect.Position.X >= Config.ScreenWidth + screenBorderPixels) //Right
            {
                return true;
            }
            if (mEffect.Position.Y <= -screenBorderPixels) //Top
            {
                return true;
            }
            if (mEffect.Position.Y >= Config.ScreenHeight + screenBorderPixels) //Bottom
            {
                return true;
            }
            return false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if(Asleep) return;
            // The clamp writes back to the field, so after one draw the alpha that Update decays
            // from is never above 120, whatever cap the effect type sets.
            if (Alpha > 120)
                Alpha = 120;
            Sprite.DrawWithAlpha(spriteBatch, Position, Rotation, 0.5f, 255, 255, 255, Alpha, 0);
        }

        public void Update(float lrStep)
        {
            if(Asleep) return;
            int lnAlphaDecay = 0;
            Move(Direction, Velocity);

            // Each effect type caps alpha, changes the sprite scale by a fixed amount per call and
            // sets the decay per tick. For an explosion capped at 90 with decay 5, alpha steps 85,
            // 80 down to 5 over 17 ticks, the fallback then takes it to 4, 3, 2 and 1, and the
            // 22nd tick calls Die.
            if (EffectType == eEffectObjType.explosion)
            {
                if (Alpha > 90) Alpha = 90;
                Sprite.mrScale -= 0.07f;
                lnAlphaDecay = 5;
            }
            else if (EffectType == eEffectObjType.shockwavesmall) //SHOCKWAVE
            {
                if (Alpha > 60) Alpha = 60;
                Sprite.mrScale += 0.001f;
                lnAlphaDecay = 1;
            }
            else if (EffectType == eEffectObjType.shockwavemini) //SHOCKWAVE
            {
                if (Alpha > 120) Alpha = 120;
                Sprite.mrScale += 0.07f;
                lnAlphaDecay = 5;
            }
            else if (EffectType == eEffectObjType.stasisbomb)
            {
                if (Alpha > 250) Alpha = 250;
                Sprite.mrScale += 0.2f;
                lnAlphaDecay = 5;
            }
            else if (EffectType == eEffectObjType.stasisbombBIG)
            {
                if (Alpha > 120) Alpha = 120;
                Sprite.mrScale += 0.25f;
                lnAlphaDecay = 3;
                alphaDelay = 3;
            }
            else if (EffectType == eEffectObjType.stasisbombBIGSlow)
            {
                if (Alpha > 180) Alpha = 180;
                // Growth continues only while the scale is positive, so a zero or negative scale
                // stays where it is.
                if (Sprite.mrScale > 0) Sprite.mrScale += 0.1f;
                lnAlphaDecay = 1;
            }
            else if (EffectType == eEffectObjType.stasisimplode)
            {
                // While a stasis cycle runs, the scale is pinned at 25 and the decay stays 0, so
                // alpha holds unless it is already 0, in which case the fallback calls Die; once
                // the cycle ends, the sprite shrinks and fades by 5 per tick.
                if (World.StasisCycle <= 0)
                {
                    Sprite.mrScale -= 0.25f;
                    lnAlphaDecay = 5;
                }
                else
                    Sprite.mrScale = 25;
            }

            // Update keeps running after Die here; the Asleep guard in Die stops the alpha
            // fallback below from notifying the manager a second time.
            if (CheckOffScreen(this, 300))
            {
                Die();
            }

            alphaTicker++;
            if (alphaTicker > alphaDelay)
            {
                alphaTicker = 0;
                // Computed as an int so that a decay larger than alpha gives a negative value
                // instead of wrapping the byte.
                int lnCalcAlpha = Alpha - lnAlphaDecay;
                if (lnCalcAlpha > 0) //If calculated alpha is greater then 0 set alpha and draw following
                {
                    //Set Alpha
                    Alpha = (byte)lnCalcAlpha;
                }
                else
                {
                    //Or.. try again with a slower decay... else DIE!
                    lnCalcAlpha = Alpha - 1;
                    if (lnCalcAlpha > 0) //If calculated alpha is greater then 0 set alpha and draw following
                    {
                        //Set Alpha
                        Alpha = (byte)lnCalcAlpha;
                    }
                    else
                    {
                        Die();
                    }
                }
            }
            this.Sprite.Update(Game1.timeStep);
        }



        //Destroy item
        public void Die()
        {
            if (!Asleep)
            {
                Asleep = true;
                NormPartObjManager.ParticleDiedTrigger(this);
            }
        }


        //Create item
        public void Reset(SpriteSheet mSpriteSheet, Vector2 mPosition, Vector2 mDirection, float mSpeed, eEffectObjType mEffect, byte mAlpha)
        {
            Asleep = false;
            Sprite.SetSpriteSheet(mSpriteSheet);
            Position = mPosition;
            Direction = mDirection;
            Velocity = mSpeed;
            Rotation = 0;
            Alpha = mAlpha;
            EffectType = mEffect;
            // Cleared so that a reused object that was last a stasisbombBIG decays on every call
            // again.
            alphaDelay = 0;
            if (EffectType == eEffectObjType.explosion)
            {
                Sprite.RemoveOnLoop = true;
                Sprite.Asleep = false;
            }
            else
            {
                Sprite.RemoveOnLoop = false;
                Sprite.Asleep = false;
            }

        }

        public void Move(Vector2 direction, float velocity)
        {
            // Direction is not normalised here, so its length scales the speed along with
            // velocity.
            Position += direction * velocity * Game1.timeStep;
        }

        public void SetSpriteSheet(SpriteSheet mSpriteSheet)
        {
            Sprite.SetSpriteSheet(mSpriteSheet);
        }
    }
}
