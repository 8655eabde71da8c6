using Microsoft.Xna.Framework;

namespace Chronoblast
{
    /// <summary>
    /// This Class Will Allow Sprite MultiImaging Techniquesw
    /// It takes a given sprite, and as per spritesheets
    /// other games (such as castlevania) we can load a sprite bank
    /// These Functions will get the coordinate (texture grid index)
    /// for a given sprite index.
    /// </summary>
    public class XNAUVCoord
    {
        private Rectangle[] spritebank;
        public int mnMaxSprites;
        private int horsize, versize;

        public int HorizontalSpriteCount { get { return horsize; } }
        public int VerticalSpriteCount { get { return versize; } }

        public XNAUVCoord()
        {
            //just make a starting empty object
            spritebank = null;
            horsize = versize = 0;

        }
        /// <summary>
        /// Integer division drops any partial sprites at the edges. For example, a 130-pixel width
        /// with 16-pixel sprites gives 8 columns.
        /// </summary>
        public XNAUVCoord(int TexX, int TexY, int SpriteX, int SpriteY)
        {
            //example: 128 by 128 texture, and 16*16 sprites
            horsize = TexX / SpriteX; //horsize will store the number of sprites
            versize = TexY / SpriteY; //wide and high, i.e (8,8)
            spritebank = new Rectangle[horsize * versize];
            mnMaxSprites = horsize * versize;
            for (int k = 0; k < versize; k++) //vertical component
            {
                for (int I = 0; I < horsize; I++) //horizontal component
                {
                    spritebank[k * horsize + I] = new Rectangle(I * SpriteX, k * SpriteY, SpriteX, SpriteY);
                }
            }
            //example, in our 128x128, 8*8 sprite index
            //spritebank[35]
            //35/8 = 4
            //35-32(4*8) = 3
            //spritebank[4*8+3] = 4*SpriteHeight, 3*SpriteWidth
        }

        public Rectangle GetSprite(int SpriteIndex)
        {
            // Indices past the end are clamped to the last sprite. After the parameterless
            // constructor, the bank is null and its maximum is 0.
            if (SpriteIndex >= mnMaxSprites)
            {
                SpriteIndex = mnMaxSprites - 1;
            }
            return spritebank[SpriteIndex];
        }
        /// <summary>
        /// This computes the rectangle without a table and does no clamping. For a 128-pixel
        /// texture with 16-pixel sprites, index 27 is column 3, row 3, which is (48, 48).
        /// </summary>
        public static Rectangle GetSprite(int TexX, int TexY, int SpriteX, int SpriteY, int SpriteIndex)
        {
            int hInd = TexX / SpriteX; //horsize will store the number of sprites
            int vInd = TexY / SpriteY; //wide and high, i.e (8,8)
            //3*8 = 24 +3 = 27. i.e width*height + x
            int lX = SpriteIndex % hInd;
            int lY = SpriteIndex / hInd;
            Rectangle lrRect = new Rectangle(lX * SpriteX,
                                              lY * SpriteY,
                                              SpriteX,
                                              SpriteY);
            return lrRect;
        }
    }
}
