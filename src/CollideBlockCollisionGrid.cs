/*
 * Buckets every entry of CollideBlock.CollideBlocks into a uniform grid and reports which blocks
 * lie in the 3x3 cells around a point or a block. Refresh rebuilds the flat m_grid array only
 * while mbDirty is set. Each GetNeighbourIndices call copies the neighbourhood's block indices
 * into that cell's fixed region of m_gridcache, records the copied count in the cell and returns
 * the region's start; the caller then reads lNumNeighbours entries from there. Later queries for
 * the same cell reuse that copy until a dirty Refresh clears m_grid.
 */
using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public class CollideBlockCollisionGrid
    {
        /// <summary>
        /// Sets the per-cell capacity: Refresh stores at most 31 blocks per cell. mnCellSize and
        /// the m_gridcache size are taken from this value when an instance is built.
        /// </summary>
        public static int mnMaxCellDepth = 32;
        public int[] m_grid;
        public int[,] m_gridAccesses;
        public int[] m_gridcache;
        public float CellSpace;
        public Rectangle Domain;
        public int Width;
        public int Height;
        public int mnArraySize;
        public bool mbDirty;
        private bool lbDump;
        /// <summary>
        /// Each cell takes 34 ints in m_grid: slot 0 holds its block count, slot 1 the cached
        /// neighbour count, and slots 2 onward the block indices.
        /// </summary>
        public int mnCellSize = mnMaxCellDepth + 2;
        private int mnCacheHits;
        private int mnCacheMisses;
        private Game1 mGame;

        public int NeighbourCount => 8;

        public CollideBlockCollisionGrid(float cellSpace, Rectangle domain, Game1 lGame)
        {
            CellSpace = cellSpace;
            Domain = domain;
            // Truncation drops any partial cell at the right and bottom edges, and positions there
            // are clamped into the last column or row.
            Width = (int)((float)Domain.Width / CellSpace);
            Height = (int)((float)Domain.Height / CellSpace);
            mGame = lGame;
            mnArraySize = Width * Height * mnCellSize;
            m_grid = new int[mnArraySize];
            m_gridAccesses = new int[Width, Height];
            // Each cell owns 32 * 9 = 288 cache entries, which is room for nine neighbour cells of
            // up to 31 blocks each.
            m_gridcache = new int[Width * Height * CollideBlockCollisionGrid.mnMaxCellDepth * 9];
            mbDirty = true;
            Refresh();
        }

        public void Refresh()
        {
            if (!mbDirty)
                return;
            mbDirty = false;
            mnCacheHits = 0;
            mnCacheMisses = 0;
            // Clearing also wipes every cached neighbour count, so each neighbourhood is rebuilt
            // on its next query.
            Array.Clear(m_grid, 0, mnArraySize);
            for (int index = 0; index < CollideBlock.CollideBlocks.Count; ++index)
            {
                if (CollideBlock.CollideBlocks[index] != null)
                {
                    // The raw position is divided by CellSpace, floored and clamped, so blocks
                    // outside the grid land in the border cells.
                    int cellX = (int)MathHelper.Clamp((float)Math.Floor((double)(CollideBlock.CollideBlocks[index].Position.X / CellSpace)), 0.0f, (float)(Width - 1));
                    int cellY = (int)MathHelper.Clamp((float)Math.Floor((double)(CollideBlock.CollideBlocks[index].Position.Y / CellSpace)), 0.0f, (float)(Height - 1));
                    // Stored so the block overload of GetNeighbourIndices can find the cell
                    // without recomputing it.
                    CollideBlock.CollideBlocks[index].mnGridX = cellX;
                    CollideBlock.CollideBlocks[index].mnGridY = cellY;
                    // Example with Width 10: cell (3,2) starts at 2*10*34 + 3*34 = 782.
                    int cellBase = cellY * Width * mnCellSize + cellX * mnCellSize;
                    int blockCount = m_grid[cellBase];
                    int newCount = blockCount + 1;
                    // Blocks beyond the cap are left out of the grid and are never reported as
                    // neighbours.
                    if (newCount < mnMaxCellDepth)
                    {
                        ++m_grid[cellBase];
                        m_grid[cellBase] = newCount;
                        // The first block in a cell has newCount 1, so it goes in slot cellBase +
                        // 2, after the count and cache slots.
                        int slot = cellBase + newCount + 1;
                        m_grid[slot] = index;
                    }
                }
            }
        }

        public int GetNeighbourIndices(Vector2 lPos, ref int lNumNeighbours)
        {
            int cellX = (int)MathHelper.Clamp((float)Math.Floor((double)(lPos.X / CellSpace)), 0.0f, (float)(Width - 1));
            int cellY = (int)MathHelper.Clamp((float)Math.Floor((double)(lPos.Y / CellSpace)), 0.0f, (float)(Height - 1));
            int gridX = cellX;
            int gridY = cellY;
            int countIndex = gridY * Width * mnCellSize + gridX * mnCellSize + 1;
            int cachedCount = m_grid[countIndex];
            // Example: with Width 10, cell (3,2) starts at (640 + 96) * 9 = 6624.
            int cacheStart = (gridY * Width * CollideBlockCollisionGrid.mnMaxCellDepth + gridX * CollideBlockCollisionGrid.mnMaxCellDepth) * 9;
            int cacheIndex = cacheStart;
            // A neighbourhood with no blocks stores 0, which reads as uncached, so empty areas are
            // rescanned and counted as misses on every call.
            if (cachedCount > 0)
            {
                lNumNeighbours = cachedCount;
                ++mnCacheHits;
                return cacheStart;
            }
            ++mnCacheMisses;
            // lNumNeighbours is not reset here, so a caller's nonzero value is added to the count;
            // the stored cache count holds only the entries found.
            for (int index1 = -1; index1 < 2; ++index1)
            {
                for (int index2 = -1; index2 < 2; ++index2)
                {
                    int nx = cellX + index1;
                    int ny = cellY + index2;
                    if (nx > -1 && nx < Width && ny > -1 && ny < Height)
                    {
                        ++m_gridAccesses[nx, ny];
                        int cellBase = ny * Width * mnCellSize + nx * mnCellSize;
                        int blockCount = m_grid[cellBase];
                        if (blockCount > 0)
                        {
                            int readIndex = cellBase + 2;
                            for (int index4 = 0; index4 < blockCount; ++index4)
                            {
                                m_gridcache[cacheIndex] = m_grid[readIndex];
                                ++cacheIndex;
                                ++readIndex;
                                ++lNumNeighbours;
                            }
                        }
                    }
                }
            }
            // Cells at the grid edge have fewer than nine neighbours in range. The count stored
            // here is what later cache hits return.
            m_grid[countIndex] = cacheIndex - cacheStart;
            return cacheStart;
        }

        public int GetNeighbourIndices(CollideBlock lcBlock, ref int lNumNeighbours)
        {
            // Unlike the position overload, this one starts the count at zero.
            lNumNeighbours = 0;
            // Uses the cell assigned at the last Refresh, so a block that has moved since then is
            // looked up in its old cell.
            int gridX = lcBlock.mnGridX;
            int gridY = lcBlock.mnGridY;
            int countIndex = gridY * Width * mnCellSize + gridX * mnCellSize + 1;
            int cachedCount = m_grid[countIndex];
            int cacheStart = (gridY * Width * CollideBlockCollisionGrid.mnMaxCellDepth + gridX * CollideBlockCollisionGrid.mnMaxCellDepth) * 9;
            int cacheIndex = cacheStart;
            if (cachedCount > 0)
            {
                lNumNeighbours = cachedCount;
                ++mnCacheHits;
                return cacheStart;
            }
            ++mnCacheMisses;
            for (int index1 = -1; index1 < 2; ++index1)
            {
                for (int index2 = -1; index2 < 2; ++index2)
                {
                    int nx = lcBlock.mnGridX + index1;
                    int ny = lcBlock.mnGridY + index2;
                    if (nx > -1 && nx < Width && ny > -1 && ny < Height)
                    {
                        ++m_gridAccesses[nx, ny];
                        int cellBase = ny * Width * mnCellSize + nx * mnCellSize;
                        int blockCount = m_grid[cellBase];
                        if (blockCount > 0)
                        {
                            int readIndex = cellBase + 2;
                            for (int index4 = 0; index4 < blockCount; ++index4)
                            {
                                m_gridcache[cacheIndex] = m_grid[readIndex];
                                ++cacheIndex;
                                ++readIndex;
                                ++lNumNeighbours;
                            }
                        }
                    }
                }
            }
            m_grid[countIndex] = lNumNeighbours;
            return cacheStart;
        }
    }
}
