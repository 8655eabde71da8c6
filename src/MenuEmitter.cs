/*
 * Holds a static screen position and an update counter for the menu emitter. Update wraps the
 * counter on every fifth call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public static partial class MenuEmitter
    {
        public static Vector2 mPosition;

        public static int numUpdates;
        public static void Update(GameTime gameTime)
        {
            MenuEmitter.numUpdates++;
            if (MenuEmitter.numUpdates < 5)
                return;
            MenuEmitter.numUpdates = 0;
        }
        static MenuEmitter()
        {
            // The subtraction and halving are integer math done before the float conversion, so an
            // odd difference loses its half pixel.
            MenuEmitter.mPosition = new Vector2((float)((Config.ScreenWidth - 380) / 2), (float)(Config.ScreenHeight / 2));
            MenuEmitter.numUpdates = 0;
        }
    }
}
