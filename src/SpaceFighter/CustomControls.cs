/*
 * Keeps a top-left draw origin, zero after construction and set through SetDisplayPos, and a
 * visibility flag; Update and Draw return at once while the flag is false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SpaceFighter;

namespace SpaceFighter
{
        public partial class CustomControls
        {
            Vector2 mDrawBasePos;

            /// <summary>
            /// Starts false, so Update and Draw do nothing until it is set.
            /// </summary>
            public bool mbVisible;

            public void SetDisplayPos(Vector2 topLeftCorner)
            {
                mDrawBasePos = topLeftCorner;
            }

            public void Update()
            {
                if (mbVisible == false)
                {
                    return;
                }
            }

            public void Draw(SpriteBatch lBatch)
            {
                if (mbVisible == false)
                {
                    return;
                }
            }

            public CustomControls()
            {
                mDrawBasePos = Vector2.Zero;
            }
        }
}
