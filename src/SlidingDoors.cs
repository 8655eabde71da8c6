/*
 * Animates a pair of door images across the screen. mPosition.X runs from -640, open, to 0,
 * closed; the left door is drawn at X and the right door at 640 - X. SetState starts a movement,
 * and Update steps it and settles the final state.
 */
namespace Chronoblast
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using Microsoft.Xna.Framework.Net;
    using Microsoft.Xna.Framework.Storage;

    public partial class SlidingDoors
    {
        Vector2 mPosition;

        //DOORS
        private Texture2D mDoorTex;
        private Game1 mGame;
        private eDoorState mState;
        private bool lbReady;

        public SlidingDoors(Game1 lGame)
        {
            mPosition = Vector2.Zero;
            mGame = lGame;
            mPosition.X = -640;
            mState = eDoorState.open;
            
        }

        public void LoadContent(ContentManager lContent)
        {
            mDoorTex = lContent.Load<Texture2D>("Graphics\\HUD\\slidingdoors");
            lbReady = true;
        }

        public void Update()
        {
            float lnDeltaX = 0;
            // Closing from -640 at 10 per call reaches 0 after 64 calls but reports closed only on
            // the 65th, when it overshoots and is clamped; opening at 20 per call reports open on
            // the 33rd.
            if (mState == eDoorState.opening)
                lnDeltaX = -20;
            if (mState == eDoorState.closing)
                lnDeltaX = 10;

            mPosition.X += lnDeltaX;
            
            if (mPosition.X > 0)
            {
                mPosition.X = 0;
                mState = eDoorState.closed;
            }
            if (mPosition.X < -640)
            {
                mPosition.X = -640;
                mState = eDoorState.open;
            }
        }

        public void SetState(eDoorState lState)
        {
            mState = lState;
        }

        public eDoorState GetState()
        {
            return mState;
        }

        public void Draw(SpriteBatch lBatch)
        {
            if (lbReady == false)
                return;

            Vector2 lVector = Vector2.Zero;
            // Draw opens and closes its own batch, so it must be called outside any other
            // Begin/End pair on the same SpriteBatch.
            lBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            lVector.X = mPosition.X;
            lVector.Y = 0;
            lBatch.Draw(mDoorTex, lVector, Color.White);
            // As X runs from -640 to 0, the right door moves from 1280 to 640.
            lVector.X = 640 - mPosition.X;
            lVector.Y = 0;
            lBatch.Draw(mDoorTex, lVector, Color.White);
            lBatch.End();
        }

    }

}
