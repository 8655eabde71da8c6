using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#pragma warning disable 1591 // Suppresses the warnings about missing commenting.
namespace Chronoblast
{
    public partial class Sprite
    {
        public Vector2 Origin;
        public Color mDrawColor = Color.White;
        public Color ShadowColor = new Color(0, 0, 0, 128);

        #region Declarations
        public SpriteSheet sheet;
        public int frame;
        public float frameTimeRemaining;

        public float mrEightDirAngle;
        public eSpriteDrawMode mSheetMode;
        public int mForcedSpriteIndex;

        public Rectangle mSourceRect;
        public int mnPackedXOffset;
        public int mnPackedYOffset;

        //frame bounds
        float lBorderX, lBorderY;

        /// <summary>
        /// Scale of the sprite when drawing. Default = 1f
        /// </summary>
        public float mrScale;

        public float mrAdditionalRotation; // added in EnemyConversions - useful for rotation of a ship at its death facing downwards :)

        public bool RemoveOnLoop; // added for EnemyExplodeAnim
        public bool Asleep; // when player neutered, and it hasnt exploded yet

        #region Properties
        /// <summary>
        /// Direct access to the width of each tile frame of the SpriteSheet
        /// </summary>
        public int Width { get { return sheet.TileWidth; } }
        /// <summary>
        /// Direct access to the height of each tile frame of the SpriteSheet
        /// </summary>
        public int Height { get { return sheet.TileHeight; } }
        /// <summary>
        /// Provides a direct reference to the Texture2D for the SpriteSheet.
        /// </summary>
        public Texture2D Texture
        {
            get
            {
                // Packed sheets always draw from the shared packed texture and ignore
                // TextureIndex.
                if (sheet.mode == SpriteSheetMode.packed) return SpriteSheet.mPackedSprites;
                else
                    return sheet.Textures[textureIndex];
            }
        }

        uint textureIndex = 0;
        public uint TextureIndex
        {
            get { return textureIndex; }
            set
            {   //there is the posibility of aliasing bugs in this scheme
                // An index that is out of range or points at a null texture is ignored, and the
                // previous index is kept.
                if (value < sheet.Textures.Length && sheet.Textures[value] != null)
                {
                    textureIndex = value;
                }
            }
        }
        #endregion


        #region Methods
        bool foo = false;
        Rectangle PackedSheetRect = new Rectangle(0, 0, 0, 0);
        public Rectangle FrameBounds()
        {
            // asceretain the x and y position of this sprite in the mother sprite sheet
            foo = false;
            // Frames run row-major. With TilesX 4 and 32 by 32 tiles, frame 6 starts at x 64, y
            // 32.
            int x = (frame % sheet.TilesX) * sheet.TileWidth;
            //we need the vertical height for packing, its the number of frames in this set divided by how many across, integer division, downwards round
            int y = (frame / sheet.TilesX) * sheet.TileHeight;

            //packed sprites use preloaded offsets (this is to avoid copying all the sprite rects 
            //to SpriteSheet, and also so its easy to change and we dont have to depend on packer settings that much
            if (sheet.mode == SpriteSheetMode.packed)
            {
                foo = true;
                // Packed sprites add their offset within the shared atlas.
                mSourceRect.X = x + mnPackedXOffset;
                mSourceRect.Y = y + mnPackedYOffset;
            }
            else
            {//draw as per normal, mode1-> single spritesheet textures

                mSourceRect.X = x;
                mSourceRect.Y = y;
            }
            mSourceRect.Width = sheet.TileWidth; //we define the desired section of the texture to use
                                                 //source rect allowed us to pick a tile from our sprite sheet texture
                                                 // an offset texture coordinate and width and height

            mSourceRect.Height = sheet.TileHeight;
            return mSourceRect; //finally, return the correct rectangle of texture coordinates
        }


        public void SetSpriteSheet(SpriteSheet spriteSheet)
        {
            // Offsets, mode, scale, frame and sleep state are all reset, so a reused sprite starts
            // clean.
            mnPackedXOffset = 0;
            mnPackedYOffset = 0;
            mSheetMode = eSpriteDrawMode.singlespritesheet;
            mrScale = 1f;
            sheet = spriteSheet;
            textureIndex = 0;

            if (sheet.mode == SpriteSheetMode.packed)
            {
                // The asset name must be a key in SpriteSheetSourceRectangles. The tile size
                // stored on the shared sheet is then overwritten. For example, a 256 by 64
                // rectangle with 8 by 2 tiles gives 32 by 32.
                PackedSheetRect = SpriteSheet.SpriteSourceRectangles[sheet.assetName];
                mnPackedXOffset = PackedSheetRect.X;
                mnPackedYOffset = PackedSheetRect.Y;
                sheet.TileWidth = PackedSheetRect.Width / sheet.TilesX;
                sheet.TileHeight = PackedSheetRect.Height / sheet.TilesY;
            }

            frameTimeRemaining = sheet.FrameInterval;
            // This runs after the tile size is recomputed, so the origin is the centre of the
            // packed tile. Integer division drops half pixels.
            Origin = new Vector2(spriteSheet.TileWidth / 2, spriteSheet.TileHeight / 2);
            mrAdditionalRotation = 0f;
            frame = 0;
            RemoveOnLoop = false;
            Asleep = false;
        }

        /// <summary>
        /// This function forces an animated sprite to use a specific sprite
        /// from a sprite sheet depending on what the angle is, in 8 directions
        /// This approximated angle is stored in mForcedSpriteIndex.
        /// </summary>
        public float Force8Dir(float lrAngle)
        {
            int lnSpriteToUse = 0;

            //whERE these are actually in enemy conversions file, but its inefficient to calc that twice, so has moved here
            if (lrAngle < 0) { lrAngle += 360; }

            //facing down
            if (lrAngle >= 247.5f && lrAngle < (292.5f))
            {
                lnSpriteToUse = 0;
            }
            else
                if (lrAngle >= (292.5f) && lrAngle < (337.5f))
                {//down right
                    lnSpriteToUse = 1;
                }
                else
                    if (lrAngle >= (337.5f) || lrAngle < (22.5f))
                    {//facing right
                        lnSpriteToUse = 2;
                    }
                    else
                        if (lrAngle >= (22.5f) && lrAngle < (67.5f))
                        { //facing up right
                            lnSpriteToUse = 3;
                        }
                        else
                            if (lrAngle >= (67.5f) && lrAngle < (112.5f))
                            { //facing up
                                lnSpriteToUse = 4;
                            }
                            else
                                if (lrAngle >= (112.5f) && lrAngle < (157.5f))
                                { //facing up left
                                    lnSpriteToUse = 5;
                                }
                                else
                                    if (lrAngle >= (157.5f) && lrAngle < (202.5f))
                                    { //facing left
                                        lnSpriteToUse = 6;
                                    }
                                    else
                                        if (lrAngle >= (202.5f) && lrAngle < (247.5f))
                                        { //facing down left
                                            lnSpriteToUse = 7;
                                        }
            // Switching to multispritesheet makes Update use the forced index instead of timed
            // animation.
            mSheetMode = eSpriteDrawMode.multispritesheet;
            mForcedSpriteIndex = lnSpriteToUse;

            return 0;
        }
        /// <summary>
        /// This uses 16 bands whose edges are not evenly spaced. 90 degrees gives 4 and 180 gives
        /// 8. An angle that falls in no band keeps index 0. The return value is always 0.
        /// </summary>
        public float Force16Dir(float lrAngle)
        {
            int lnSpriteToUse = 0;

            //whERE these are actually in enemy conversions file, but its inefficient to calc that twice, so has moved here
            if (lrAngle < 0) { lrAngle += 360; }

            //facing right
            if (lrAngle > 349.5f) { lnSpriteToUse = 0; }
            else
                if (lrAngle <= (22.5f)) { lnSpriteToUse = 0; }
                else
                    if (lrAngle > 22.5f && lrAngle <= (45f))
                    {//facing right 22.5
                        lnSpriteToUse = 1;
                    }
                    else
                        if (lrAngle > 45f && lrAngle <= (67.5f))
                        {//facing right 45
                            lnSpriteToUse = 2;
                        }
                        else
                            if (lrAngle > 67.5f && lrAngle <= (79f))
                            { //facing right 67.5
                                lnSpriteToUse = 3;
                            }
                            else
                                if (lrAngle > 79f && lrAngle <= (101.5f))
                                { //facing up 90
                                    lnSpriteToUse = 4;
                                }
                                else
                                    if (lrAngle > 101.5f && lrAngle <= (124f))
                                    { //facing up left 112.5
                                        lnSpriteToUse = 5;
                                    }
                                    else
                                        if (lrAngle > 124f && lrAngle <= (146.5f))
                                        { //facing up left 135
                                            lnSpriteToUse = 6;
                                        }
                                        else
                                            if (lrAngle > 146.5f && lrAngle <= (169f))
                                            { //facing left 157.5
                                                lnSpriteToUse = 7;
                                            }
                                            else
                                                if (lrAngle > 169f && lrAngle <= (191.5f))
                                                { //facing left 180
                                                    lnSpriteToUse = 8;
                                                }
                                                else
                                                    if (lrAngle > 191.5f && lrAngle <= (214))
                                                    { //facing down left 202.5
                                                        lnSpriteToUse = 9;
                                                    }
                                                    else
                                                        if (lrAngle > 214 && lrAngle <= (236.5))
                                                        { //facing down left 225
                                                            lnSpriteToUse = 10;
                                                        }
                                                        else
                                                            if (lrAngle > 236.5 && lrAngle <= (259))
                                                            { //facing down left 247.5
                                                                lnSpriteToUse = 11;
                                                            }
                                                            else
                                                                if (lrAngle > 259 && lrAngle <= (281.5))
                                                                { //facing down 270
                                                                    lnSpriteToUse = 12;
                                                                }
                                                                else
                                                                    if (lrAngle > 281.5 && lrAngle <= 304.5)
                                                                    { //facing down right 292.5
                                                                        lnSpriteToUse = 13;
                                                                    }
                                                                    else
                                                                        if (lrAngle > 304.5 && lrAngle <= 326)
                                                                        { //facing down right 315
                                                                            lnSpriteToUse = 14;
                                                                        }
                                                                        else
                                                                            if (lrAngle > 304.5 && lrAngle <= 349)
                                                                            { //facing down right 337.5
                                                                                lnSpriteToUse = 15;
                                                                            }
            mSheetMode = eSpriteDrawMode.multispritesheet;
            mForcedSpriteIndex = lnSpriteToUse;

            return 0;
        }

        public void ForceSpecificSprite(int lSpriteIndex)
        {
            mSheetMode = eSpriteDrawMode.multispritesheet;
            mForcedSpriteIndex = lSpriteIndex;
        }
        #endregion
        /// <summary>
        /// Sprite constructor for an animated sprite.
        /// </summary>
        /// <param name="spriteSheet">SpriteSheet</param>
        public Sprite(SpriteSheet spriteSheet)
        {
            mrScale = 1f;
            sheet = spriteSheet;
            frameTimeRemaining = sheet.FrameInterval;
            Origin = new Vector2(spriteSheet.TileWidth / 2, spriteSheet.TileHeight / 2);
            RemoveOnLoop = false;
            Asleep = false;
        }
        /// <summary>
        /// Method that returns true if the sprite is no longer on screen
        /// </summary>
        public bool CheckOffScreen(Sprite lSprite, Vector2 lPosition)
        {
            //if these bounds exactly match the screen dimensions
            //the game would delete sprites just offscreen during the spawn 
            //but before they are visible, wrecking the stage
            //adding a border fixes that
            lBorderX = lSprite.Origin.X + 10;
            lBorderY = lSprite.Origin.Y + 10;
            if (lPosition.X <= -lBorderX) return true;
            if (lPosition.X >= Config.ScreenWidth + lBorderX) return true;
            if (lPosition.Y <= -lBorderY) return true;
            if (lPosition.Y >= Config.ScreenHeight + lBorderY) return true;
            return false;
        }
        //overload for particles when activated, cant use Update during staggered particle death
        public void Update(float lrStep)
        {
            // A sleeping sprite keeps its frame and timer unchanged.
            if (Asleep) { return; }
            if (mSheetMode == eSpriteDrawMode.multispritesheet)
            {
                frame = mForcedSpriteIndex;
            }
            else
            {
                UpdateAnimatedStrip(lrStep);
            }
        }
        /// <summary>
        /// lrStep uses the same unit as FrameInterval. At most one frame advances per call, and any
        /// leftover time is dropped when the timer resets. A FrameCount of 0 never advances.
        /// </summary>
        public void UpdateAnimatedStrip(float lrStep)
        {
            frameTimeRemaining -= lrStep;
            if (frameTimeRemaining <= 0.0f && sheet.FrameCount > 0)
            {
                frame++;
                if (frame >= sheet.FrameCount)
                {
                    frame = 0;
                    // Wrapping back to frame 0 with RemoveOnLoop set puts the sprite to sleep,
                    // which stops all later updates and draws.
                    if (RemoveOnLoop)
                    {
                        Asleep = true;
                    }
                }
                frameTimeRemaining = sheet.FrameInterval;
            }
        }
        /// <summary>
        /// Draws an animated, scaling sprite.
        /// </summary>
        /// <param name="spriteBatch">Sprite Batch</param>
        /// <param name="position">Position</param>
        public void DrawWithAlpha(SpriteBatch spriteBatch, Vector2 position, float rotation, float layerdepth, byte r, byte g, byte b, byte Alpha, float lrScale, float lrLayerDepth)
        {
            if (Asleep) { return; }
            if (CheckOffScreen(this, position)) { return; }
            mDrawColor.R = r;
            mDrawColor.G = g;
            mDrawColor.B = b;
            mDrawColor.A = Alpha;
            // The drawn scale is mrScale times lrScale, and lrLayerDepth sets the depth.
            spriteBatch.Draw(Texture, position, FrameBounds(), mDrawColor,
                rotation + mrAdditionalRotation, Origin, mrScale * lrScale, SpriteEffects.None, lrLayerDepth);

        }
        public void DrawWithAlpha(SpriteBatch spriteBatch, Vector2 position, float rotation, float layerdepth, byte r, byte g, byte b, byte Alpha, float lrLayerDepth)
        {
            if (Asleep == true) { return; }
            // Only this overload skips the draw when the texture is null.
            if (Texture == null) return;
            if (CheckOffScreen(this, position)) { return; }
            mDrawColor.R = r;
            mDrawColor.G = g;
            mDrawColor.B = b;
            mDrawColor.A = Alpha;

            spriteBatch.Draw(Texture, position, FrameBounds(), mDrawColor,
                rotation + mrAdditionalRotation, Origin, mrScale,
                SpriteEffects.None, lrLayerDepth);
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 position, float rotation, float layerdepth, Color mColor)
        {
            if (Asleep == true) { return; }
            if (CheckOffScreen(this, position)) { return; }
            spriteBatch.Draw(Texture, position, FrameBounds(), mColor,
            rotation + mrAdditionalRotation, Origin, mrScale,
            SpriteEffects.None, layerdepth);
        }
        /// <summary>
        /// Draws the animated sprite.
        /// </summary>
        /// <param name="spriteBatch">Sprite Batch</param>
        /// <param name="position">Position</param>
        public void Draw(SpriteBatch spriteBatch, Vector2 position, float rotation, float layerdepth)
        {
            if (Asleep == true) { return; }
            if (CheckOffScreen(this, position)) { return; }


            spriteBatch.Draw(Texture, position, FrameBounds(), Color.White,
                rotation + mrAdditionalRotation, Origin, mrScale,
                    SpriteEffects.None, layerdepth);
        }
        public void DrawShadow(SpriteBatch spriteBatch, Vector2 position, float rotation, float layerdepth, bool lbGroundBasedShadow)
        {
            Vector2 lExtraOffset = Vector2.Zero;
            float lrScale = 1f;
            // A ground shadow sits 16 pixels lower at full size. Any other shadow is drawn at half
            // size 128 pixels lower. Both ignore mrScale.
            if (lbGroundBasedShadow == true)
            {
                lExtraOffset = new Vector2(0, 16);
            }
            else
            {
                lrScale = 0.5f;
                lExtraOffset = new Vector2(0, 128);
            }

            if (Asleep == true) { return; }
            if (CheckOffScreen(this, position)) { return; }
            spriteBatch.Draw(Texture, position + lExtraOffset, FrameBounds(), ShadowColor,
                rotation + mrAdditionalRotation, Origin, lrScale,
                    SpriteEffects.None, layerdepth);
        }
        public void DrawAddBloom(SpriteBatch spriteBatch, Vector2 position, float rotation, float layerdepth, byte r, byte g, byte b, byte Alpha)
        {
            if (Asleep == true) { return; }
            if (CheckOffScreen(this, position)) { return; }
            mDrawColor.R = r;
            mDrawColor.G = g;
            mDrawColor.B = b;
            mDrawColor.A = Alpha;
            // Bloom is always drawn at 1.25 scale, whatever mrScale is.
            spriteBatch.Draw(Texture, position, FrameBounds(), mDrawColor,
            rotation + mrAdditionalRotation, Origin, 1.25f,
                SpriteEffects.None, layerdepth);
        }


        #endregion
    }
}
#pragma warning restore 1591
