/*
 * Loads a tile map from a binary file into memory and serves tile indices from it. The file starts
 * with four 32-bit integers: map width, map height, tile width and tile height. After these come,
 * for each layer, lnDataFields integers per tile, where field 0 of each tile is its tile index.
 * The index accessors read the array that Load fills, and IsInitialised reports whether a load
 * completed.
 */
namespace Chronoblast
{
    using System;
    using System.IO;

    public class XNAMappyLoader
    {
        // Private members
        private BinaryReader mFileStream;
        /// <summary>
        /// Indexed as [x, y, layer, field], with x below mnMapX and y below mnMapY.
        /// </summary>
        private int[,,,] maTile;

        // Map/Tile sizes
        private int mnMapX;
        private int mnMapY;
        private int mnTileX;
        private int mnTileY;

        // Bool to say if map loaded ok
        private bool mbInitialised;
        enum eFormatIndex : int
        {
            eTileIndex = 0,
        }

        // Access methods
        public int GetMapX()
        {
            return (mnMapX);
        }

        public int GetMapY()
        {
            return (mnMapY);
        }

        public int GetTileX()
        {
            return (mnTileX);
        }

        public int GetTileY()
        {
            return (mnTileY);
        }

        public XNAMappyLoader()
        {
            mbInitialised = false;
        }

        public bool IsInitialised()
        {
            return (mbInitialised);
        }


        public void Load(string lLevelName, int lnLayers, int lnDataFields)
        {
            // Initialise stuff
            mnMapX = 32; mnMapY = 32; mnTileX = 32; mnTileY = 32;

            lLevelName = string.Format("{0}", lLevelName);

            // Open the file for reading
            mFileStream = new BinaryReader(new FileStream(lLevelName, FileMode.Open, FileAccess.Read));
            // The reader is opened before this try, so a missing file throws with the sizes
            // already set to 32 and mbInitialised unchanged.
            try
            {

            // Read the header
            mnMapX = mFileStream.ReadInt32();
            mnMapY = mFileStream.ReadInt32();
            mnTileX = mFileStream.ReadInt32();
            mnTileY = mFileStream.ReadInt32();

            // Any non-positive header size rejects the file before the array is allocated; the
            // finally block still closes the reader.
            if (mnMapX <= 0)
            {
                throw new System.Exception("Corrupted map file");
            }

            if (mnMapY <= 0)
            {
                throw new System.Exception("Corrupted map file");
            }

            if (mnTileX <= 0)
            {
                throw new System.Exception("Corrupted map file");
            }

            if (mnTileY <= 0)
            {
                throw new System.Exception("Corrupted map file");
            }

            // allocate the memory
            maTile = new int[mnMapX, mnMapY, lnLayers, lnDataFields];

            // Read in the whole file - messy nest loop follows I'm afraid
            for (int layer = 0; layer < lnLayers; layer++)
            {
                // Despite the loop names, the outer loop walks the first index up to mnMapX and
                // the inner loop the second index up to mnMapY, so for a 2 by 3 map the file order
                // is [0,0], [0,1], [0,2], [1,0], [1,1], [1,2].
                for (int y = 0; y < mnMapX; y++)
                {
                    for (int x = 0; x < mnMapY; x++)
                    {
                        // Read all the fields for this tile
                        for (int field = 0; field < lnDataFields; field++)
                        {
                            // Read int32 from the file
                            maTile[y, x, layer, field] = mFileStream.ReadInt32();
                            // Only field 0, the tile index, is checked, and it must not be
                            // negative.
                            if ((field == 0) && (maTile[y, x, layer, field] < 0))
                            {
                                throw new System.Exception("Corrupted map file");
                            }
                        }
                    }
                }
            }

            mbInitialised = true;
            }
            finally
            {
                mFileStream.Close();
            }
        }

        public void SetTileIndex(int x, int y, int lnMapLevel, int lnValue)
        {
            maTile[x, y, lnMapLevel, 0] = lnValue;
        }

        public int GetTileIndex(int x, int y, int lnMapLevel)
        {
            // Only x and y are range-checked; any position outside the map reads as 0, while
            // lnMapLevel is used as given.
            if ((x < 0))
            {
                return 0;
            }

            if ((y < 0))
            {
                return 0;
            }

            if ((x >= mnMapX))
            {
                return 0;
            }

            if ((y >= mnMapY))
            {
                // return 0 as an empty map element
                return 0;
            }

            return (maTile[x, y, lnMapLevel, 0]);
        }

        public int GetZeroBasedTileIndex(int x, int y, int lnMapLevel)
        {
            // Converts a stored index to zero-based without any checks, so a stored 5 gives 4 and
            // a stored 0 gives -1.
            return (maTile[x, y, lnMapLevel, 0] - 1);
        }

        public void Dispose()
        {
            // Destroy the allocated memory
            maTile = null;
        }
    }

}
