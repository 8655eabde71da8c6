/*
 * Unit tests of the map loader's file layout and of how a sprite steps through its sheet's frames.
 * They run in the "Game" collection, whose tests xUnit runs one at a time.
 */
using System;
using System.IO;
using Chronoblast;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class CoreTests
    {
        private static string WriteMap(params int[] laValues)
        {
            string lPath = Path.GetTempFileName();
            using (BinaryWriter lWriter = new BinaryWriter(File.Create(lPath)))
            {
                foreach (int lnValue in laValues)
                {
                    lWriter.Write(lnValue);
                }
            }
            return lPath;
        }

        [Fact]
        public void MapLoaderReadsColumnsOfEachLayerAndRejectsShortOrCorruptFiles()
        {
            // A 2x1 map, 8 layers of 1 field: layer 3 holds 5 then 7.
            int[] laMap = new int[4 + 16];
            laMap[0] = 2; laMap[1] = 1; laMap[2] = 64; laMap[3] = 64;
            // With two fields per layer after the four header values, layer 3 starts at index 4 +
            // 3×2 = 10. Its values are read back less one: 5 gives 4 and 7 gives 6.
            laMap[4 + 6] = 5;
            laMap[4 + 7] = 7;
            XNAMappyLoader lLoader = new XNAMappyLoader();
            lLoader.Load(WriteMap(laMap), 8, 1);
            Assert.True(lLoader.IsInitialised());
            Assert.Equal(4, lLoader.GetZeroBasedTileIndex(0, 0, 3));
            Assert.Equal(6, lLoader.GetZeroBasedTileIndex(1, 0, 3));

            XNAMappyLoader lShort = new XNAMappyLoader();
            // Six values where twenty are needed run out mid-file, and the loader must then not
            // report itself initialised.
            Assert.Throws<EndOfStreamException>(() => lShort.Load(WriteMap(2, 1, 64, 64, 0, 0), 8, 1));
            Assert.False(lShort.IsInitialised());
            // Assert.Throws matches the exact type, so a zero first header value must throw a
            // plain Exception.
            Assert.Throws<Exception>(() => new XNAMappyLoader().Load(WriteMap(0, 1, 64, 64), 8, 1));
        }

        [Fact]
        public void SpriteStepsThroughItsSheetsFramesAtItsInterval()
        {
            Sprite lSprite = new Sprite(Config.Explosion);
            float lrInterval = Config.Explosion.FrameInterval;
            // Two half intervals add up to one full interval, so the frame advances on the second
            // call, not the first.
            lSprite.UpdateAnimatedStrip(lrInterval / 2);
            Assert.Equal(0, lSprite.frame);
            lSprite.UpdateAnimatedStrip(lrInterval / 2);
            Assert.Equal(1, lSprite.frame);
            Assert.Equal(Config.Explosion.TileWidth, lSprite.FrameBounds().X);
            for (int i = 1; i < Config.Explosion.FrameCount; i++)
            {
                // The remaining FrameCount − 1 steps bring the frame back to 0: for the 44-frame
                // explosion, 1 + 43 = 44 wraps.
                lSprite.UpdateAnimatedStrip(lrInterval);
            }
            Assert.Equal(0, lSprite.frame);
        }
    }
}
