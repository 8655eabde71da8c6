/*
 * Checks that the game's sprite sheets and other assets load from the Content folder with the
 * sizes the drawing code relies on, using a real graphics device. An xUnit collection fixture,
 * LoadedContent, builds one ContentTestGame, creates its device without running the game loop and
 * loads every sheet once. Every test in the "Content" collection then reads the same static
 * sheets. ConfigSheets finds the sheets by reflection over Config's static fields, so a new sheet
 * is covered without being listed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Chronoblast;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A bare Game whose only job is to own a real GraphicsDevice (needs a display: run under xvfb-run).
    /// </summary>
    public sealed class ContentTestGame : Game
    {
        /// <summary>
        /// The GraphicsDeviceManager registers itself with the game passed to it; the fixture keeps
        /// this field to create the device directly.
        /// </summary>
        public readonly GraphicsDeviceManager Graphics;

        public ContentTestGame()
        {
            Graphics = new GraphicsDeviceManager(this);
            // Asset names below resolve under this folder, so "Tahoma" loads Content/Tahoma.xnb.
            Content.RootDirectory = "Content";
        }
    }

    /// <summary>
    /// Creates the device once and runs SpriteSheet.LoadContent over every sheet Config builds.
    /// </summary>
    public sealed class LoadedContent : IDisposable
    {
        public readonly ContentTestGame Game;

        public LoadedContent()
        {
            // Touching Config runs its static initialisers, which register every sheet.
            Assert.NotNull(Config.Explosion);
            // Must come before LoadContent, so that textures left by an earlier game in the same
            // process are not kept as if already loaded.
            ForgetLoadedTextures();
            Game = new ContentTestGame();
            ((IGraphicsDeviceManager)Game.Graphics).CreateDevice();
            Assert.NotNull(Game.GraphicsDevice);
            SpriteSheet.LoadContent(null, Game.Content, Game.GraphicsDevice);
        }

        public void Dispose()
        {
            // The game goes first; its disposal makes the loaded textures unusable, and the next
            // line then drops them.
            Game.Dispose();
            ForgetLoadedTextures();
        }

        /// <summary>
        /// The sheets are statics shared with the other tests' game: drop textures that belong to
        /// another device (or to this one once disposed) so each LoadContent starts clean.
        /// </summary>
        static void ForgetLoadedTextures()
        {
            foreach ((string _, SpriteSheet s) in ContentTests.ConfigSheets())
            {
                // Keeps each Textures array at its length but nulls every slot, such as a normal
                // and a damage texture.
                Array.Clear(s.Textures, 0, s.Textures.Length);
            }
            // The packed atlas and its table of rectangles are statics as well, so they are reset
            // with the sheets.
            SpriteSheet.mPackedSprites = null;
            SpriteSheet.SpriteSourceRectangles.Clear();
        }
    }

    /// <summary>
    /// xUnit creates one LoadedContent before the first test of this collection, hands it to every
    /// test class constructor in it and disposes it after the last test.
    /// </summary>
    [CollectionDefinition("Content")]
    public class ContentCollection : ICollectionFixture<LoadedContent>
    {
    }

    [Collection("Content")]
    public class ContentTests
    {
        readonly LoadedContent mContent;

        public ContentTests(LoadedContent content)
        {
            mContent = content;
        }

        /// <summary>Every SpriteSheet held by a Config static field or array.</summary>
        internal static IEnumerable<(string, SpriteSheet)> ConfigSheets()
        {
            // NonPublic is included, so private static sheets count too. A sheet in a static array
            // is named by field and index, such as "mAlphaLaser[2]", and null array slots are
            // skipped.
            foreach (FieldInfo f in typeof(Config).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.GetValue(null) is SpriteSheet s)
                {
                    yield return (f.Name, s);
                }
                else if (f.GetValue(null) is SpriteSheet[] a)
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (a[i] != null)
                        {
                            yield return (f.Name + "[" + i + "]", a[i]);
                        }
                    }
                }
            }
        }

        [Fact]
        public void Content_MultiTileSheetGetsTileSizeFromTexture()
        {
            SpriteSheet s = Config.Explosion;
            Texture2D t = s.Textures[0];
            Assert.NotNull(t);
            // The explosion is one row of 44 tiles, so a texture 2816 pixels wide gives tiles 64
            // wide, each as tall as the texture.
            Assert.Equal(44, s.TilesX);
            Assert.Equal(t.Width / 44, s.TileWidth);
            Assert.Equal(t.Height, s.TileHeight);
            Assert.Equal(44, s.FrameCount);
            // Both values are rounded to five decimal places before comparing, which absorbs float
            // error in one thirtieth of a second.
            Assert.Equal(1f / 30f, s.FrameInterval, 5);
        }

        [Fact]
        public void Content_EverySheetHasTextureAndWholeTiles()
        {
            int n = 0;
            foreach ((string name, SpriteSheet s) in ConfigSheets())
            {
                n++;
                Texture2D t = s.Textures[0];
                Assert.True(t != null, name + " has no texture");
                Assert.True(s.TileWidth > 0 && s.TileHeight > 0, name + " has an empty tile");
                // A packed sheet's texture is the shared atlas, which is larger than any one
                // sheet, so its whole-tile check is made against its rectangle in the next test.
                if (s.mode == SpriteSheetMode.packed)
                {
                    continue;
                }
                Assert.True(s.TileWidth * s.TilesX == t.Width, name + ": width " + t.Width + " is not " + s.TilesX + " tiles");
                Assert.True(s.TileHeight * s.TilesY == t.Height, name + ": height " + t.Height + " is not " + s.TilesY + " tiles");
            }
            // Guards against a vacuous pass: if reflection stopped finding the Config fields, the
            // loop above would check nothing.
            Assert.True(n > 200, "only " + n + " sheets found");
        }

        [Fact]
        public void Content_PackedSheetsAreCutFromTheAtlasTable()
        {
            Texture2D atlas = SpriteSheet.mPackedSprites;
            Assert.NotNull(atlas);
            Rectangle bounds = new Rectangle(0, 0, atlas.Width, atlas.Height);

            SpriteSheet turret = Config.EnemyMechaTankTurret;
            Rectangle r = SpriteSheet.SpriteSourceRectangles["ENEMY_mechatank_turret"];
            Assert.Same(atlas, turret.Textures[0]);
            // The turret's rectangle holds 8 tiles in one row: a rectangle 512 wide gives tiles 64
            // wide, as tall as the rectangle.
            Assert.Equal(r.Width / 8, turret.TileWidth);
            Assert.Equal(r.Height, turret.TileHeight);

            Rectangle grid = SpriteSheet.SpriteSourceRectangles["BlueGrid"];
            Assert.Equal(grid.Width / 8, Config.BlueProjectileGridSheet.TileWidth);
            // The blue grid is cut as 8 by 8 tiles from its rectangle.
            Assert.Equal(grid.Height / 8, Config.BlueProjectileGridSheet.TileHeight);

            foreach ((string name, SpriteSheet s) in ConfigSheets())
            {
                if (s.mode != SpriteSheetMode.packed)
                {
                    continue;
                }
                Assert.True(SpriteSheet.SpriteSourceRectangles.TryGetValue(s.assetName, out Rectangle sr), name + ": no rectangle for " + s.assetName);
                // Rectangle.Contains with a rectangle is true only when it lies entirely inside
                // the atlas.
                Assert.True(bounds.Contains(sr), name + ": rectangle outside the atlas");
                Assert.True(sr.Width % s.TilesX == 0 && sr.Height % s.TilesY == 0, name + ": rectangle is not whole tiles");
                Assert.Same(atlas, s.Textures[0]);
            }
        }

        [Fact]
        public void Content_NormalSheetGetsBrighterDamageTexture()
        {
            SpriteSheet s = Config.GRACE_P1;
            Assert.Equal(SpriteSheetMode.Normal, s.mode);
            Texture2D t = s.Textures[0], d = s.Textures[1];
            Assert.NotNull(d);
            Assert.NotSame(t, d);
            Assert.Equal(t.Width, d.Width);
            Assert.Equal(t.Height, d.Height);
            // Each array is sized to the texture's pixel count, which GetData fills exactly.
            Color[] a = new Color[t.Width * t.Height], b = new Color[d.Width * d.Height];
            t.GetData(a);
            d.GetData(b);
            Assert.True(b[0].R >= a[0].R && b[0].A == a[0].A);
            // The first pixel must get strictly redder unless it is already at 255 or fully
            // transparent. A red of 200 must become more than 200, while a pixel with alpha 0 may
            // stay unchanged.
            Assert.True(b[0].R > a[0].R || a[0].R == 255 || a[0].A == 0);
        }

        [Fact]
        public void Content_SizeDependentTexturesAreLargeEnough()
        {
            // Particle textures need mipmaps (PG2DParticle); fixed source rectangles need room.
            Assert.True(Config.mSmallGlow.Textures[0].LevelCount > 1);
            Assert.True(Config.mShipExplo.Textures[0].Width >= 512 && Config.mShipExplo.Textures[0].Height >= 512);
            Assert.True(Config.FlashLight.Textures[0].Width >= 512 && Config.FlashLight.Textures[0].Height >= 720);
            foreach (SpriteSheet s in Config.mMegaLaser_AKANE)
            {
                Assert.True(s.Textures[0].Width >= 560 && s.Textures[0].Height >= 800, s.assetName);
            }
            foreach (SpriteSheet s in Config.mAlphaLaser)
            {
                Assert.True(s.Textures[0].Height >= 720, s.assetName);
            }
            ContentManager c = mContent.Game.Content;
            // These names mix backslashes and forward slashes, so a successful load shows both
            // forms resolve on this platform.
            foreach (string n in new[] { @"Graphics\Particles\parts\smallpart", @"Graphics\Particles\parts\waterfroth", @"Graphics\Particles\parts\smokeblob" })
            {
                Assert.True(c.Load<Texture2D>(n).LevelCount > 1, n);
            }
            Texture2D strip = c.Load<Texture2D>(@"Graphics\HUD\Portraits\facestrip");
            Assert.True(strip.Width >= 4 * 245 && strip.Height >= 438);
            Texture2D far = c.Load<Texture2D>("LEVEL_far0");
            Assert.Equal(720, far.Height);
        }

        [Fact]
        public void Content_OtherKindsLoadByTheCodesNames()
        {
            ContentManager c = mContent.Game.Content;
            Assert.NotNull(c.Load<SpriteFont>("Tahoma"));
            Assert.NotNull(c.Load<Texture2D>(@"Graphics\BackgroundArt\ActionLines/blue"));
            Assert.NotNull(c.Load<Texture2D>(@"Graphics\Loading\splash"));
            Assert.NotNull(c.Load<SoundEffect>("Sounds/charAkane/akane_death01"));
            Assert.NotNull(c.Load<SoundEffect>("Sounds/killstreak/killstreak12"));
            Assert.NotNull(c.Load<Song>("Music/menu"));
        }
    }
}
