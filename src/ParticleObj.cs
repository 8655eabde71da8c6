/*
 * Runs one pooled, white-tinted particle that flies in a straight line and fades out. Reset wakes
 * it at alpha 254. Update moves it and subtracts AlphaDec scaled to 60 Hz frames, twice as fast
 * during a stasis cycle. Die returns it to sleep and notifies ParticleObjManager. Draw turns the
 * direction into a sprite angle only when Update has seen the direction change.
 */
namespace Chronoblast
{
    using System;
    using System.Threading;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;


    public partial class ParticleObj
    {
        public Vector2 Position;
        public Vector2 Direction;
        Vector2 mLastDirection;

        private Thread mtParticleThread;
        private Random rnd;
        public bool mbDirtyDirection; //Has the velocity changed since calculating the sprite angle
        public Sprite Sprite;
        public float ScaleChange;
        public byte AlphaDec;
        public float spriteRot;
        public float Velocity;
        public float Rotation;
        public byte Alpha;
        public bool Asleep;
        public int mnIndex;
        public byte mcRed;
        public byte mcGreen;
        public byte mcBlue;

        public ParticleObj()
        {
            rnd = new Random();
            Sprite = new Sprite(Config.nulltexture);
            Position = new Vector2(0, 0);
            Asleep = true;
        }

        public bool CheckOffScreen(ParticleObj mEffect, int screenBorderPixels)
        {
            //Check if particle is off screen, if it is add additional border pixels
            if (mEffect.Position.X <= -screenBorderPixels) { //Left
                return true;
            }
            if (mEffect.Position.X >= Config.ScreenWidth + screenBorderPixels) { //Right
                return true;
            }
            if (mEffect.Position.Y <= -screenBorderPixels) { //Top
                return true;
            }
            if (mEffect.Position.Y >= Config.ScreenHeight + screenBorderPixels) { //Bottom
                return true;
            }
            return false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Asleep) return;
                // The angle adds a quarter turn to Atan2: a direction straight up, (0,-1), gives
                // 0, and a direction to the right, (1,0), gives π/2.
                if (mbDirtyDirection == true)
                {
                    //Precalculate the sprite angle
                    spriteRot = (float)(Math.Atan2(Direction.Y, Direction.X) + Math.PI / 2);
                    mbDirtyDirection = false;
                }
                Sprite.DrawWithAlpha(spriteBatch, Position, spriteRot, 0, mcRed,mcGreen,mcBlue, Alpha, 0);
        }

        public void Update()
        {
            if (Asleep) return;
            // Velocity is measured per 1/60 s frame: a timeStep of 1/60 multiplies it by 1, and a
            // timeStep of 1/30 multiplies it by 2.
            Position += Direction * Velocity * (Game1.timeStep*60);
            int lnNewAlpha;
            if (World.StasisCycle <= 0)
            {
                // The int cast comes after the multiply, so a step shorter than 1/60 s still
                // decays by its share of AlphaDec.
                lnNewAlpha = Alpha - (int)(AlphaDec * (Game1.timeStep * 60));
            }
            else
            {
                // With AlphaDec 5 at a 1/60 s step, this takes 10 alpha per call instead of 5.
                int lnDecayVal = (int)(AlphaDec * (Game1.timeStep * 60) * 2); // 2x (0.020)
                lnNewAlpha = Alpha - lnDecayVal;
            }


            // Execution continues after Die; the Asleep guard in Die keeps a later Die call in the
            // same frame from notifying the manager again.
            if (CheckOffScreen(this, 64)) { Die(); }


            // Comparing before storing mLastDirection means that changes made to the public
            // Direction field from outside still trigger a new angle.
            if (Direction != mLastDirection)
                mbDirtyDirection = true;

            mLastDirection = Direction;

            // lnNewAlpha is an int, so a decay past zero shows up as zero or negative and kills
            // the particle instead of wrapping the byte.
            if (lnNewAlpha > 0)
            {
                //Alpha minus some value
                Alpha = (byte)lnNewAlpha;
            }
            else
            {
                //Alpha is 0, kill particle
                Die();
            }


            //Update Sprite
            Sprite.Update(Game1.timeStep);
        }

        //Destroy item
        public void Die()
        {
            if (!Asleep)
            {
                Asleep = true;
                ParticleObjManager.ParticleDiedTrigger(this);
            }
            if (mtParticleThread != null)
            {
                mtParticleThread.Join();
                mtParticleThread = null;
            }

        }

        //Create item
        public void Reset(SpriteSheet mSpriteSheet, Vector2 mPosition, Vector2 mDirection, float mSpeed, byte mAlphaDec, float scaleChange)
        {
            Asleep = false;
            Sprite.SetSpriteSheet(mSpriteSheet);
            Position = mPosition;
            Direction = mDirection;

            Velocity = mSpeed;
            spriteRot = 0;
            Alpha = 254;
            AlphaDec = mAlphaDec;
            ScaleChange = scaleChange;
            mcRed = 255;
            mcGreen = 255;
            mcBlue = 255;
            // Forced because the new Direction may equal mLastDirection from the previous use,
            // while spriteRot was just reset to 0.
            mbDirtyDirection = true;

            Sprite.RemoveOnLoop = false;
            Sprite.Asleep = false;

        }

        public void Move(Vector2 direction, float velocity)
        {
        }

        public void SetSpriteSheet(SpriteSheet mSpriteSheet)
        {
            Sprite.SetSpriteSheet(mSpriteSheet);
        }


    }
}
