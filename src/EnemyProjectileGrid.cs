/*
 * Buckets enemy projectiles into a uniform grid, so the neighbours of a point or a projectile can
 * be read from the 3x3 block of cells around it. Refresh rebuilds the buckets from
 * ProjectileObjManager.ActiveProjectiles when mbDirty is set, and stores list indices in them. The
 * two GetNeighbourIndices overloads gather the indices of the nine cells into m_gridcache and
 * return where that list starts. A non-empty gathered list is reused until the next rebuild. The
 * indices match ActiveProjectiles only while that list keeps the order it had at the last Refresh.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Chronoblast
{
    public class EnemyProjectileGrid
    {
        /// <summary>
        /// A cell holds at most mnMaxCellDepth - 1 indices (63 with 64). Each cell's block in
        /// m_gridcache has mnMaxCellDepth * 9 slots, enough for nine full cells.
        /// </summary>
        public static int mnMaxCellDepth = 64;

        // Grid data.
        public int[] m_grid;                // Array to hold indices.
        public int[,] m_gridAccesses;       // How many times each cell was accessed.
        /// <summary>
        /// Per cell, a block of mnMaxCellDepth * 9 slots (576) starts at ((y * Width + x) *
        /// mnMaxCellDepth) * 9. It holds the projectile indices from that cell and its in-range
        /// neighbours.
        /// </summary>
        public int[] m_gridcache;           // Cache the neighbour indices.

        // Number of items in the grid.
        public int mnNumItems;

        /// <summary>
        /// Cell layout in m_grid: slot 0 is the number of indices stored, slot 1 the cached
        /// neighbour count (0 means not cached), and slots 2 onward the indices. Cell (x, y) starts
        /// at (y * Width + x) * mnCellSize.
        /// </summary>
        public int mnCellSize = mnMaxCellDepth + 2;

        public float CellSpace;       // Space between grid elements.
        public Rectangle Domain;    // Domain of the grid, the area to be gridded.
        public int Width;         // Extent of the grid along the x axis.
        public int Height;        // Extent of the grid along the y axis.
        public int mnArraySize;        
        /// <summary>
        /// Refresh rebuilds only while this is true and then clears it, so it must be set again
        /// before each wanted rebuild.
        /// </summary>
        public bool mbDirty;
        private Game1 mGame;
        private bool lbDump;

        private int mnCacheHits;
        private int mnCacheMisses;

        // Parameters of the radial search pattern.
        public int NeighbourCount
        {
            // The radial search pattern is populated as follows:
            // 
            // 4 0 5
            // 1 x 2
            // 6 3 7
            // I.e there are 8 neighbours.
            get { return 8; }
        }

        /// <summary>
        /// Width and Height are truncated, so a partial row or column of cells at the far edges is
        /// dropped. A 1280 by 720 domain with CellSpace 64 gives 20 by 11 cells, an m_grid of 20 *
        /// 11 * 66 = 14520 ints, and an m_gridcache of 20 * 11 * 576 = 126720 ints.
        /// </summary>
        public EnemyProjectileGrid(float cellSpace, Rectangle domain, Game1 lGame)
        {
            // Store the parameters.
            this.CellSpace = cellSpace;
            this.Domain = domain;

            // Dimensions of the grid.
            this.Width = (int)(this.Domain.Width / this.CellSpace);
            this.Height = (int)(this.Domain.Height / this.CellSpace);

            mGame = lGame;

            // Allocate the grid.
            mnArraySize = (this.Width * this.Height) * mnCellSize;
            this.m_grid = new int[mnArraySize];
            m_gridAccesses = new int[this.Width, this.Height];

            m_gridcache = new int[Width * (Height * mnMaxCellDepth * 9)];

            mbDirty = true;

            Refresh();
        }

        // Updates grid with new projectiles.
        public void Refresh()
        {
            if (!mbDirty)
            {
                return;
            }
            mbDirty = false;
            int i, x, y;

            // Hit and miss counts restart with each rebuild. The Array.Clear below zeroes every
            // cell count and every slot 1, so all neighbour lists cached in m_gridcache are
            // dropped at once.
            mnCacheHits = 0;
            mnCacheMisses = 0;
            

            // Clear the grid.
            System.Array.Clear(m_grid, 0, mnArraySize);

            // Determine grid indices for each projectile. Put them into the cell.


            for (i = 0; i < ProjectileObjManager.ActiveProjectiles.Count; i++)
            {
                if (ProjectileObjManager.ActiveProjectiles[i] != null)
                {
                    
                    // Projectiles in their first two frames are left out of the grid and keep
                    // whatever mnGridX and mnGridY they last had.
                    if (ProjectileObjManager.ActiveProjectiles[i].frameLife >= 2)
                    {
                        // The position is divided by CellSpace, floored and clamped, so anything
                        // off the grid falls into an edge cell. With CellSpace 64, X = -10 gives
                        // floor(-0.16) = -1, clamped to 0, and X = 1300 on a 20-wide grid gives
                        // 20, clamped to 19.
                        x = (int)MathHelper.Clamp((float)Math.Floor(ProjectileObjManager.ActiveProjectiles[i].OffsetPos.X / this.CellSpace), 0, this.Width - 1);
                        y = (int)MathHelper.Clamp((float)Math.Floor(ProjectileObjManager.ActiveProjectiles[i].OffsetPos.Y / this.CellSpace), 0, this.Height - 1);
                        // Stored on the projectile for the ProjectileObj overload of
                        // GetNeighbourIndices, even when the cell below turns out to be full.
                        ProjectileObjManager.ActiveProjectiles[i].mnGridX = x;
                        ProjectileObjManager.ActiveProjectiles[i].mnGridY = y;

                        int cellIndex = y * Width * mnCellSize + x * mnCellSize;

                        int lnNumInCell = m_grid[cellIndex];
                        lnNumInCell++;
                        // A full cell drops further projectiles: with 63 stored, lnNumInCell
                        // becomes 64 and the index is not added.
                        if (lnNumInCell < mnMaxCellDepth)
                        {
                            m_grid[cellIndex]++;
                            m_grid[cellIndex] = lnNumInCell;
                            // The index goes to slot lnNumInCell + 1, past the count and cache
                            // slots, so the first projectile lands at slot 2 and the 63rd at slot
                            // 64.
                            cellIndex += lnNumInCell;
                            cellIndex++;
                            m_grid[cellIndex] = i;
                            mnNumItems = i + 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the start of the neighbour list in m_gridcache for the cell that holds lPos, and
        /// sets lNumNeighbours to its length. A non-empty count in slot 1 is returned at once as a
        /// hit. Otherwise the nine cells are read and their indices copied in. An empty
        /// neighbourhood stores 0, so it is scanned again on every call. A scan adds to
        /// lNumNeighbours as passed in, so the value equals the count only when the caller passes
        /// 0.
        /// </summary>
        public int GetNeighbourIndices(Vector2 lPos, ref int lNumNeighbours)
        {
            // Determine the grid cell.
            int x = (int)MathHelper.Clamp(
                (float)Math.Floor(lPos.X / this.CellSpace),
                0,
                this.Width - 1);
            int y = (int)MathHelper.Clamp(
                (float)Math.Floor(lPos.Y / this.CellSpace),
                0,
                this.Height - 1);

            // Find all neighbours in the 3x3 pattern.
            int nxLow = x;
            int nyLow = y;

            int cellIndex = nyLow * Width * mnCellSize + nxLow * mnCellSize;

            cellIndex++;
            int lNumInCell = m_grid[cellIndex];

            // See if this configuration is already cached.
            int ci1 = (((nyLow * Width * mnMaxCellDepth) + (nxLow * mnMaxCellDepth))*9);
            int cIndex = ci1;
            if (lNumInCell > 0)
            {
                lNumNeighbours = lNumInCell;
                mnCacheHits++;
                return ci1;
            }
            mnCacheMisses++;
            // Find all relevant neighbours.
            for (int nx = -1; nx < 2; nx++)
            {
                // nx is the outer loop, so the list is gathered column by column from left to
                // right, each column from top to bottom. Cells off the grid are skipped, so edge
                // cells gather from fewer than nine cells.
                for (int ny = -1; ny < 2; ny++)
                {
                    int i = x + nx;
                    int j = y + ny;
                    // Don't check cells that are out of scope.
                    if (i > -1 && i < this.Width && j > -1 && j < this.Height)
                    {
                        m_gridAccesses[i, j]++;

                        cellIndex = j * Width * mnCellSize + i * mnCellSize;

                        int lNeighboursInCell = m_grid[cellIndex];
                        if (lNeighboursInCell > 0)
                        {
                            cellIndex += 2;
                            for (int ln = 0; ln < lNeighboursInCell; ln++)
                            {
                                m_gridcache[cIndex] = m_grid[cellIndex];
                                cIndex++;
                                cellIndex++;
                                lNumNeighbours += 1;
                            }
                        }
                    }
                }
            }
            // Slot 1 gets the number of entries actually written; only a later Refresh clears it.
            m_grid[nyLow * Width * mnCellSize + nxLow * mnCellSize+1] = cIndex - ci1;
            return ci1;
        }
        /// <summary>
        /// Works like the position overload, but starts from the cell Refresh stored on the
        /// projectile and first resets lNumNeighbours to 0, so the returned count and the cached
        /// count agree. For a projectile that Refresh skipped, that stored cell can be out of date.
        /// </summary>
        public int GetNeighbourIndices(ProjectileObj lcProjectile, ref int lNumNeighbours)
        {
            lNumNeighbours = 0;

            // Determine the grid cell.
            int x = lcProjectile.mnGridX;
            int y = lcProjectile.mnGridY;

            int cellIndex = y * Width * mnCellSize + x * mnCellSize;
            cellIndex++;
            int lNumInCell = m_grid[cellIndex];

            int ci1 = (((y * Width * mnMaxCellDepth) + (x * mnMaxCellDepth)) * 9);
            int cIndex = ci1;
            if (lNumInCell > 0)
            {
                lNumNeighbours = lNumInCell;
                mnCacheHits++;
                return ci1;
            }
            mnCacheMisses++;
            int i;
            int j;
            for (int nx = -1; nx < 2; nx++)
            {
                for (int ny = -1; ny < 2; ny++)
                {
                    i = lcProjectile.mnGridX + nx;
                    j = lcProjectile.mnGridY + ny;

                    // Don't check cells that are out of scope.
                    if (i > -1 && i < this.Width && j > -1 && j < this.Height)
                    {
                        m_gridAccesses[i, j]++;

                        cellIndex = j * Width * mnCellSize + i * mnCellSize;

                        int lNeighboursInCell = m_grid[cellIndex];
                        if (lNeighboursInCell > 0)
                        {
                            cellIndex += 2;
                            for (int ln = 0; ln < lNeighboursInCell; ln++)
                            {
                                m_gridcache[cIndex] = m_grid[cellIndex];
                                
                                cIndex++;
                                cellIndex++;
                                lNumNeighbours += 1;
                            }
                        }
                    }
                }
            }
            m_grid[y * Width * mnCellSize + x * mnCellSize + 1] = lNumNeighbours;
            return ci1;
        }

    }
}
