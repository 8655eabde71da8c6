/*
 * Keeps static state for an on-screen help prompt placed at the horizontal centre, 100 pixels
 * above the bottom edge. HelpTriggered uses a running call count to choose which help context to
 * pass to DoHelp. Update first runs helpTimer down in seconds and then fades mAlpha.
 */
namespace Chronoblast
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public static partial class HUDHowTo
    {
        static Vector2 mScreenPos;

        public static float posX;
        public static float posY;
        public static float helpTimer;
        public static byte mAlpha;
        public static Sprite mSprite;
        public static int HelpCounter;

        //Constructor
        static HUDHowTo()
        {
            posX = Config.ScreenWidth / 2; //Centered
            posY = Config.ScreenHeight - 100;
            helpTimer = 0;
            mAlpha = 0;
            mScreenPos = new Vector2(posX, posY);
            mSprite = new Sprite(Config.nulltexture);
            HelpCounter = 0;
        }

        public static void Update(GameTime gameTime)
        {
            // Fading starts only once helpTimer is zero or below, one alpha step per call, and it
            // stops at 10.
            if (helpTimer > 0)
            {
                helpTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            else if (mAlpha > 10)
            {
                mAlpha--;
            }
        }

        public static void HelpTriggered()
        {
            // Only the first two calls choose a context, fire and then stasis; the counter keeps
            // rising after that, so later calls choose none.
            if (HelpCounter == 0)
                DoHelp(eHOWTO.fire);
            if (HelpCounter == 1)
                DoHelp(eHOWTO.stasis);
            HelpCounter++;
        }

        public static void DoHelp(eHOWTO mContext)
        {

        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            
        }
    }

}
