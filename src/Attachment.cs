/*
 * A Ship subclass that adds nothing beyond a constructor passing the sprite sheet on to Ship.
 */
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public class Attachment : Ship
    {
        #region Constructors

        public Attachment(SpriteSheet spriteSheet)
            : base(spriteSheet)
        {
        }

        #endregion Constructors

    }
}
