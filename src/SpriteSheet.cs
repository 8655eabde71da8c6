/*
 * Registers every SpriteSheet in a static list as it is constructed, then fills them all in one
 * LoadContent pass. LoadContent loads the atlas and reads its text table into
 * SpriteSourceRectangles before walking a snapshot of the list. Packed sheets take the atlas and a
 * tile size from their table rectangle; the others load their own texture, and Normal sheets also
 * get a brightened copy. A sheet constructed after a LoadContent call is only filled by a later
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    /// <summary>
    /// A texture cut into TilesX by TilesY equal frames. Every sheet is built (as a Config static)
    /// before content exists; the constructor registers it and LoadContent later gives each one its
    /// texture and tile size. Packed sheets are cut from the shared atlas mPackedSprites.
    /// </summary>
    public class SpriteSheet
    {
        /// <summary>
        /// Guarded by its own lock on both add and copy, so a constructor running on any thread
        /// cannot interleave with the LoadContent snapshot.
        /// </summary>
        static readonly List<SpriteSheet> mAllSheets = new List<SpriteSheet>();

        public static Texture2D mPackedSprites;
        public static Dictionary<string, Rectangle> SpriteSourceRectangles = new Dictionary<string, Rectangle>();
        const string PACKED_ATLAS = @"Graphics\Packed\packed";
        /// <summary>
        /// Opened through TitleContainer with a path that includes the Content folder, whereas the
        /// atlas is loaded by the ContentManager relative to its root directory.
        /// </summary>
        const string PACKED_TABLE = "Content/Graphics/Packed/packed.txt";

        /// <summary>
        /// [0] is the sprite itself; [1] the damage-flash copy (sheets in Normal mode only).
        /// </summary>
        public Texture2D[] Textures = new Texture2D[2];
        public int TileWidth, TileHeight;
        public int TilesX, TilesY;
        public int FrameCount;
        /// <summary>Seconds per frame.</summary>
        public float FrameInterval;
        public SpriteSheetMode mode;
        public string assetName;

        public SpriteSheet(string assetName, int tilesX, int tilesY, float fps)
            : this(assetName, tilesX, tilesY, fps, SpriteSheetMode.Normal)
        {
        }

        public SpriteSheet(string assetName, int tilesX, int tilesY, float fps, SpriteSheetMode mode)
        {
            this.assetName = assetName;
            this.mode = mode;
            TilesX = tilesX;
            TilesY = tilesY;
            // For example, 4 by 2 tiles gives 8 frames, and an fps of 12 gives an interval of 1/12
            // s, about 0.083. An fps of 0 gives an infinite interval.
            FrameCount = tilesX * tilesY;
            FrameInterval = 1f / fps;
            lock (mAllSheets)
            {
                mAllSheets.Add(this);
            }
        }

        public static void LoadContent(Game1 game, ContentManager content, GraphicsDevice device)
        {
            mPackedSprites = content.Load<Texture2D>(PACKED_ATLAS);
            using (StreamReader lReader = new StreamReader(TitleContainer.OpenStream(PACKED_TABLE)))
            {
                string lLine;
                while ((lLine = lReader.ReadLine()) != null)
                {
                    // Fields are split on spaces or tabs with empty entries dropped. Only lines
                    // with exactly five fields, a name and four integers, are used, so blank or
                    // other lines are skipped. A later line with the same name overwrites an
                    // earlier one, and a field that is not a number throws from int.Parse.
                    string[] laParts = lLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (laParts.Length == 5)
                    {
                        SpriteSourceRectangles[laParts[0]] = new Rectangle(int.Parse(laParts[1]), int.Parse(laParts[2]), int.Parse(laParts[3]), int.Parse(laParts[4]));
                    }
                }
            }

            SpriteSheet[] laSheets;
            lock (mAllSheets)
            {
                // The loop works on a copy, so loading happens outside the lock.
                laSheets = mAllSheets.ToArray();
            }
            foreach (SpriteSheet lSheet in laSheets)
            {
                if (lSheet.mode == SpriteSheetMode.packed)
                {
                    // A packed sheet whose name is missing from the table throws
                    // KeyNotFoundException here.
                    Rectangle lRect = SpriteSourceRectangles[lSheet.assetName];
                    lSheet.Textures[0] = mPackedSprites;
                    // Integer division drops any remainder: a 100-pixel-wide rectangle cut into 3
                    // tiles gives a width of 33.
                    lSheet.TileWidth = lRect.Width / lSheet.TilesX;
                    lSheet.TileHeight = lRect.Height / lSheet.TilesY;
                    continue;
                }
                Texture2D lTexture = content.Load<Texture2D>(lSheet.assetName);
                lSheet.Textures[0] = lTexture;
                lSheet.TileWidth = lTexture.Width / lSheet.TilesX;
                lSheet.TileHeight = lTexture.Height / lSheet.TilesY;
                // Because of the null check, a sheet that already has a flash texture keeps it if
                // LoadContent runs again. Packed sheets and other modes get no flash texture.
                if (lSheet.mode == SpriteSheetMode.Normal && lSheet.Textures[1] == null)
                {
                    lSheet.Textures[1] = MakeDamageTexture(device, lTexture);
                }
            }
        }

        /// <summary>
        /// A copy of the texture brightened by Config.DamageBrightnessOffset, shown for a moment when
        /// the owner is hit.
        /// </summary>
        static Texture2D MakeDamageTexture(GraphicsDevice device, Texture2D lSource)
        {
            Color[] laPixels = new Color[lSource.Width * lSource.Height];
            lSource.GetData(laPixels);
            int lnOffset = Config.DamageBrightnessOffset;
            for (int i = 0; i < laPixels.Length; i++)
            {
                Color c = laPixels[i];
                // Each channel gains the offset scaled by alpha and is capped at 255, so fully
                // transparent pixels are unchanged and opaque ones get the whole offset. With an
                // offset of 100, an opaque pixel (200,50,0) becomes (255,150,100); at alpha 128
                // each channel gains 100*128/255, which is 50 in integer arithmetic.
                laPixels[i] = new Color(Math.Min(255, c.R + lnOffset * c.A / 255), Math.Min(255, c.G + lnOffset * c.A / 255), Math.Min(255, c.B + lnOffset * c.A / 255), (int)c.A);
            }
            Texture2D lDamage = new Texture2D(device, lSource.Width, lSource.Height);
            lDamage.SetData(laPixels);
            return lDamage;
        }
    }
}
