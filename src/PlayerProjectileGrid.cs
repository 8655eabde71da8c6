/*
 * Buckets player projectiles into a uniform grid of cells CellSpace wide, and answers which
 * projectiles lie in the 3×3 block of cells around a point or a projectile. Refresh rebuilds the
 * buckets from ProjectileObjManager.ActivePlayer when mbDirty is set, then clears the flag. The
 * neighbour queries gather indices into m_gridcache and remember the count per cell until the next
 * Refresh. Each query returns a start offset into m_gridcache plus a count, and the values stored
 * there are indices into ActivePlayer.
 */
using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public class PlayerProjectileGrid
    {
        public static int mnMaxCellDepth = 32;
        /// <summary>
        /// Each cell takes mnCellSize ints in m_grid: slot 0 holds its projectile count, slot 1 the
        /// cached neighbour count, and slots 2 onward the projectile indices.
        /// </summary>
        public int mnCellSize = mnMaxCellDepth+2;

        public int[] m_grid;
        public int[,] m_gridAccesses;

        /// <summary>
        /// Neighbour lists of mnMaxCellDepth × 9 ints per cell, enough for nine full cells.
        /// </summary>
        public int[] m_gridcache;

        public int mnNumItems;

        public float CellSpace;

        public Rectangle Domain;

        public int Width;

        public int Height;

        public int mnArraySize;

        public bool mbDirty;

        public int NeighbourCount
        {
            get { return 8; }
        }

        private Game1 mGame;
        private bool lbDump = false;
        private int mnCacheHits;
        private int mnCacheMisses;
        
        public PlayerProjectileGrid(float cellSpace, Rectangle domain, Game1 lGame)
        {
            CellSpace = cellSpace;
            Domain = domain;
            // Example: CellSpace 64 over 1280 × 720 gives 20 × 11 cells (the fraction is dropped),
            // an m_grid of 7480 ints and a cache of 63360.
            Width = (int)(Domain.Width / CellSpace);
            Height = (int)(Domain.Height / CellSpace);
            mGame = lGame;
            mnArraySize = Width * Height * mnCellSize;
            m_grid = new int[mnArraySize];
            m_gridAccesses = new int[Width, Height];
            m_gridcache = new int[Width * Height * mnMaxCellDepth * 9];
            mbDirty = true;
            Refresh();
        }

        public void Refresh()
        {
            if (mbDirty)
            {
                mbDirty = false;
                mnCacheHits = 0;
                mnCacheMisses = 0;
                // Clearing also zeroes every cell's cached neighbour count, so queries after a
                // rebuild recompute their lists.
                Array.Clear(m_grid, 0, mnArraySize);
                for (int i = 0; i < ProjectileObjManager.ActivePlayer.Count; i++ )
                {
                    if (ProjectileObjManager.ActivePlayer[i] == null)
                    {

                    }
                    else
                    {
                        // Positions are floored to a cell and clamped, so anything outside the
                        // grid is bucketed in the nearest edge cell.
                        int xcell = (int)MathHelper.Clamp((float)Math.Floor((ProjectileObjManager.ActivePlayer[i].Position.X  / CellSpace)), 0f, Width - 1);
                        int ycell = (int)MathHelper.Clamp((float)Math.Floor((ProjectileObjManager.ActivePlayer[i].Position.Y / CellSpace)), 0f, Height - 1);
                        ProjectileObjManager.ActivePlayer[i].mnGridX = xcell;
                        ProjectileObjManager.ActivePlayer[i].mnGridY = ycell;
                        int arraypos = (ycell * Width * mnCellSize) + (xcell * mnCellSize);
                        int lnCount = m_grid[arraypos];
                        lnCount++;
                        // A cell keeps at most 31 indices; further projectiles in that cell are
                        // left out of the grid.
                        if (lnCount < mnMaxCellDepth)
                        {
                            m_grid[arraypos]++;
                            m_grid[arraypos] = lnCount;
                            // The index is written at base + count + 1, so the first one lands in
                            // slot 2.
                            arraypos += lnCount;
                            arraypos++;
                            m_grid[arraypos] = i;
                            mnNumItems = i +1;
                        }
                    }

                }
            }
        }

        public int GetNeighbourIndices(Vector2 lPos, ref int lNumNeighbours)
        {
            int xcell = (int)MathHelper.Clamp((float)Math.Floor((lPos.X / CellSpace)), 0f, Width - 1);
            int ycell = (int)MathHelper.Clamp((float)Math.Floor((lPos.Y / CellSpace)), 0f, Height - 1);
            int arraypos = (ycell * Width * mnCellSize) + (xcell * mnCellSize);
            arraypos++;
            // A non-zero count in slot 1 means this cell's list has already been built since the
            // last Refresh.
            int lnCachedCount = m_grid[arraypos];
            // Example: with 20 columns, cell (2, 10) starts at 10 × 20 × 288 + 2 × 288 = 58176.
            int cacheposroot = (ycell * Width * mnMaxCellDepth * 9) + (xcell * mnMaxCellDepth * 9);
            int cachepos = cacheposroot;
            // An empty neighbourhood stores 0, so it is rebuilt on every query rather than served
            // from the cache.
            if (lnCachedCount > 0)
            {
                lNumNeighbours = lnCachedCount;
                mnCacheHits++;
                return cacheposroot;
            }
            mnCacheMisses++;
            for (int i = -1; i < 2; i++)
            {
                for (int j = -1; j < 2; j++)
                {
                    int lnNeighbourX = xcell + i;
                    int lnNeighbourY = ycell + j;
                    // Edge cells skip neighbours that fall outside the grid.
                    if (lnNeighbourX > -1 && lnNeighbourX < Width && lnNeighbourY > -1 && lnNeighbourY < Height)
                    {
                        m_gridAccesses[lnNeighbourX, lnNeighbourY]++;
                        int lnNeighbourPos = lnNeighbourY * Width * mnCellSize + lnNeighbourX * mnCellSize;
                        int lnInCell = m_grid[lnNeighbourPos];
                        if (lnInCell > 0)
                        {
                            // Skips the count and cached-count slots to reach the indices.
                            lnNeighbourPos += 2;
                            for (int k = 0; k < lnInCell; k++)
                            {
                                m_gridcache[cachepos] = m_grid[lnNeighbourPos];
                                cachepos++;
                                lnNeighbourPos++;
                                lNumNeighbours++;
                            }
                        }
                    }
                }
            }
            // This overload does not zero lNumNeighbours, so on a miss it adds to the value passed
            // in; the count stored here is the number actually gathered.
            m_grid[arraypos] = cachepos - cacheposroot;
            return cacheposroot;
        }

        public int GetNeighbourIndices(ProjectileObj lcProjectile, ref int lNumNeighbours)
        {
            lNumNeighbours = 0;
            // Uses the cell recorded by the last Refresh rather than the projectile's current
            // position.
            int xcell = lcProjectile.mnGridX;
            int ycell = lcProjectile.mnGridY;
            int arraypos = (ycell * Width * mnCellSize) + (xcell * mnCellSize);
            arraypos++;
            int lnCachedCount = m_grid[arraypos];
            int cacheposroot = (ycell * Width * mnMaxCellDepth * 9) + (xcell * mnMaxCellDepth * 9);
            int cachepos = cacheposroot;
            if (lnCachedCount > 0)
            {
                lNumNeighbours = lnCachedCount;
                mnCacheHits++;
                return cacheposroot;
            }
            mnCacheMisses++;
            for (int i = -1; i < 2; i++)
            {
                for (int j = -1; j < 2; j++)
                {
                    int lnNeighbourX = lcProjectile.mnGridX + i;
                    int lnNeighbourY = lcProjectile.mnGridY + j;
                    if (lnNeighbourX > -1 && lnNeighbourX < Width && lnNeighbourY > -1 && lnNeighbourY < Height)
                    {
                        m_gridAccesses[lnNeighbourX, lnNeighbourY]++;
                        int lnNeighbourPos = lnNeighbourY * Width * mnCellSize + lnNeighbourX * mnCellSize;
                        int lnInCell = m_grid[lnNeighbourPos];
                        if (lnInCell > 0)
                        {
                            lnNeighbourPos += 2;
                            for (int k = 0; k < lnInCell; k++)
                            {
                                m_gridcache[cachepos] = m_grid[lnNeighbourPos];
                                cachepos++;
                                lnNeighbourPos++;
                                lNumNeighbours++;
                            }
                        }
                    }
                }
            }

            m_grid[arraypos] = lNumNeighbours;
            return cacheposroot;
        }
    }
}
