/*
 * Buckets the projectiles in ProjectileObjManager.ActiveProjectiles into a uniform grid by each
 * projectile's OffsetPos, and returns the projectiles in the 3x3 cells around a point or a
 * projectile. Refresh runs only while mbDirty is set. It clears m_grid, files each projectile's
 * list index in its cell, and records that cell on the projectile. GetNeighbourIndices gathers the
 * neighbourhood into that cell's block of m_gridcache and caches the count in the cell, so the
 * result is reused until the next Refresh clears it. The caller reads lNumNeighbours entries
 * starting at the returned offset.
 */
using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public class InefficientEnemyProjectileGrid
    {
        /// <summary>
        /// The guard current &lt; mnMaxCellDepth admits up to 799 projectiles per cell. m_gridcache
        /// grows as Width*Height*800*9 ints: a 10 by 10 grid already needs 720,000.
        /// </summary>
        public static int mnMaxCellDepth = 800;
        /// <summary>
        /// Per cell: slot 0 is the item count, slot 1 the cached neighbour count, followed by up to
        /// 799 projectile indices.
        /// </summary>
        public int mnCellSize = mnMaxCellDepth + 2;

        public int[] m_grid = null;
        public int[,] m_gridAccesses = null;
        public int[] m_gridcache = null;
        /// <summary>
        /// Set to one past the list index of the last projectile filed. Refresh does not reset it
        /// at the start, so a pass that files nothing keeps the earlier value.
        /// </summary>
        public int mnNumItems = 0;

        public float CellSpace;
        public Rectangle Domain;

        public int Width;
        public int Height;

        public int mnArraySize;
        /// <summary>
        /// Refresh acts only when this is true and clears it. Whoever moves projectiles sets it
        /// before calling Refresh, and the constructor sets it for the first fill.
        /// </summary>
        public bool mbDirty;

        public int NeighbourCount
        {
            get
            {
                return 8;
            }
        }

        private Game1 mGame;
        private bool lbDump = false;
        private int mnCacheHits = 0;
        private int mnCacheMisses = 0;

        public InefficientEnemyProjectileGrid(float cellSpace, Rectangle domain, Game1 lGame)
        {
            this.CellSpace = cellSpace;
            this.Domain = domain;

            // Width and Height truncate, and Domain's X and Y are not read, so cell 0 begins at
            // coordinate 0 and positions past the last whole cell clamp to the edge cells.
            this.Width = (int)(this.Domain.Width / this.CellSpace);
            this.Height = (int)(this.Domain.Height / this.CellSpace);
            mGame = lGame;
            mnArraySize = this.Width * this.Height * mnCellSize;
            m_grid = new int[mnArraySize];
            m_gridAccesses = new int[this.Width, this.Height];
            m_gridcache = new int[this.Width * this.Height * mnMaxCellDepth * 9];
            mbDirty = true;
            Refresh();
        }

        public void Refresh()
        {
            if (mbDirty == false)
                return;

            mbDirty = false;

            mnCacheHits = 0;
            mnCacheMisses = 0;
            // Zeroing the array also wipes each cell's cached neighbour count, invalidating
            // earlier query results.
            Array.Clear(m_grid, 0, mnArraySize);



            for (int iter = 0; iter < ProjectileObjManager.ActiveProjectiles.Count; ++iter)
            {
                if (ProjectileObjManager.ActiveProjectiles[iter] != null)
                {
                    // Cells come from OffsetPos, so a Vector2 query must be in the same
                    // coordinates to land in the same cells.
                    int x = (int)MathHelper.Clamp((float)Math.Floor(ProjectileObjManager.ActiveProjectiles[iter].OffsetPos.X / this.CellSpace), 0, Width - 1);
                    int y = (int)MathHelper.Clamp((float)Math.Floor(ProjectileObjManager.ActiveProjectiles[iter].OffsetPos.Y / this.CellSpace), 0, Height - 1);

                    ProjectileObjManager.ActiveProjectiles[iter].mnGridX = x;
                    ProjectileObjManager.ActiveProjectiles[iter].mnGridY = y;

                    // Example: with Width 10, cell (4,1) starts at 1*10*802 + 4*802 = 11228.
                    int index = y * Width * mnCellSize + x * mnCellSize;

                    int current = m_grid[index];
                    current++;
                    // The 800th and later projectiles of one cell are dropped from the grid,
                    // though their mnGridX and mnGridY are still set.
                    if (current < mnMaxCellDepth)
                    {

                        m_grid[index]++;

                        // Update the number of items in this particular grid cell.
                        // Cell[0] always contains how many items are in this cell.
                        m_grid[index] = current;
                        // Item n of the cell goes to base + n + 1, past the two header slots.
                        index += current;
                        index++;
                        // Add the object
                        m_grid[index] = iter;
                        mnNumItems = iter + 1;
                    }
                }
            }
        }

        /// <summary>
        /// lNumNeighbours is not reset here. A miss adds to the caller's value, while a hit
        /// overwrites it with the cached count.
        /// </summary>
        public int GetNeighbourIndices(Vector2 lPos, ref int lNumNeighbours)
        {

            int baseX = (int)MathHelper.Clamp((float)Math.Floor(lPos.X / this.CellSpace), 0, Width - 1);
            int baseY = (int)MathHelper.Clamp((float)Math.Floor(lPos.Y / this.CellSpace), 0, Height - 1);

            int gridx = baseX;
            int gridy = baseY;

            int index = gridy * Width * mnCellSize + gridx * mnCellSize;
            index++;
            // Slot 1 holds the count cached for this cell. Queries from either overload that map
            // to the same cell share it.
            int maxnum = m_grid[index];


            // Example: with Width 10, cell (4,1) gives (1*10*800 + 4*800)*9 = 100800.
            int nextIndex = (gridy * Width * mnMaxCellDepth + gridx * mnMaxCellDepth) * 9;
            int curIndex = nextIndex;


            //already know how many neighbours - return from precomputed cache
            if (maxnum > 0)
            {
                lNumNeighbours = maxnum;
                mnCacheHits++;
                return nextIndex;
            }

            // An empty neighbourhood caches 0, which reads as not computed, so such a cell is
            // rescanned on every call.
            mnCacheMisses++;

            for (int gridIterX = -1; gridIterX < 2; ++gridIterX)
            {
                for (int gridIterY = -1; gridIterY < 2; ++gridIterY)
                {
                    int x = baseX + gridIterX;
                    int y = baseY + gridIterY;

                    // Cells outside the grid are skipped, so an edge cell gathers from 6 cells and
                    // a corner cell from 4.
                    if (x > -1 && x < Width && y > -1 && y < Height)
                    {
                        m_gridAccesses[x, y]++;
                        int index2 = y * Width * mnCellSize + x * mnCellSize;
                        int num = m_grid[index2];
                        if (num > 0)
                        {
                            // Skip the two header slots to reach the stored projectile indices.
                            index2 += 2;
                            for (int i = 0; i < num; ++i)
                            {
                                m_gridcache[curIndex] = m_grid[index2];
                                curIndex++;
                                index2++;
                                lNumNeighbours++;
                            }
                        }
                    }

                }
            }
            //set num neighbours
            m_grid[index] = curIndex - nextIndex;

            return nextIndex;

        }

        public int GetNeighbourIndices(ProjectileObj lcProjectile, ref int lNumNeighbours)
        {
            // Zeroed first, so on a miss the cached count equals the number of entries copied.
            lNumNeighbours = 0;

            // The cell recorded by the last Refresh, already clamped there, so it reflects the
            // projectile's position at that Refresh.
            int baseX = (int)lcProjectile.mnGridX;
            int baseY = (int)lcProjectile.mnGridY;

            int gridx = baseX;
            int gridy = baseY;

            int index = gridy * Width * mnCellSize + gridx * mnCellSize;
            index++;
            int maxnum = m_grid[index];


            int nextIndex = (gridy * Width * mnMaxCellDepth + gridx * mnMaxCellDepth) * 9;
            int curIndex = nextIndex;


            //already know how many neighbours - return from precomputed cache
            if (maxnum > 0)
            {
                lNumNeighbours = maxnum;
                mnCacheHits++;
                return nextIndex;
            }

            mnCacheMisses++;

            for (int gridIterX = -1; gridIterX < 2; ++gridIterX)
            {
                for (int gridIterY = -1; gridIterY < 2; ++gridIterY)
                {
                    int x = lcProjectile.mnGridX + gridIterX;
                    int y = lcProjectile.mnGridY + gridIterY;

                    if (x > -1 && x < Width && y > -1 && y < Height)
                    {
                        m_gridAccesses[x, y]++;
                        int index2 = y * Width * mnCellSize + x * mnCellSize;
                        int num = m_grid[index2];
                        if (num > 0)
                        {
                            index2 += 2;
                            for (int i = 0; i < num; ++i)
                            {
                                m_gridcache[curIndex] = m_grid[index2];
                                curIndex++;
                                index2++;
                                lNumNeighbours++;
                            }
                        }
                    }

                }
            }
            //set num neighbours
            m_grid[index] = lNumNeighbours;

            return nextIndex;

        }

    }



}
