/*
 * Files the cash particles in CashBonusManager.ActiveParticles into a uniform grid of cells and
 * answers which particles lie in the 3x3 block of cells around a position or a particle. Refresh
 * runs only while mbDirty is set. It clears m_grid, stores each particle's list index in its cell,
 * and writes that cell back onto the particle as mnGridX and mnGridY. Each GetNeighbourIndices
 * call copies the neighbourhood into the cell's own block of m_gridcache and caches the count in
 * the cell, so later queries for that cell return at once until the next Refresh. Callers read
 * lNumNeighbours entries of m_gridcache starting at the returned offset.
 */
using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public class CashTokenCollisionGrid
    {
        /// <summary>
        /// Refresh's guard is current &lt; mnMaxCellDepth, so a cell holds at most 15 items. A full
        /// neighbourhood of 9 * 15 = 135 therefore fits the 16 * 9 = 144 cache slots each cell
        /// gets.
        /// </summary>
        public static int mnMaxCellDepth = 16;
        /// <summary>
        /// Cell layout in m_grid: slot 0 is the item count, slot 1 the cached neighbour count (0
        /// means not yet computed), and slots 2 onward are particle list indices.
        /// </summary>
        public int mnCellSize = mnMaxCellDepth + 2;

        public int[] m_grid = null;
        public int[,] m_gridAccesses = null;
        public int[] m_gridcache = null;

        public float CellSpace;
        public Rectangle Domain;

        public int Width;
        public int Height;

        public int mnArraySize;
        /// <summary>
        /// Refresh does nothing unless this is true and then clears it, so code that moves
        /// particles sets it before calling Refresh. The constructor sets it so that the first
        /// Refresh fills the grid.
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

        public CashTokenCollisionGrid(float cellSpace, Rectangle domain, Game1 lGame)
        {
            this.CellSpace = cellSpace;
            this.Domain = domain;

            // Width and Height truncate, and Domain's X and Y are never read: cell 0 starts at
            // coordinate 0. Example: a 1000 by 600 domain with CellSpace 64 gives 15 by 9 cells,
            // and positions past the last whole cell clamp into the edge cells.
            this.Width = (int)(this.Domain.Width / this.CellSpace);
            this.Height = (int)(this.Domain.Height / this.CellSpace);
            mGame = lGame;
            mnArraySize = this.Width * this.Height * mnCellSize;
            m_grid = new int[mnArraySize];
            m_gridAccesses = new int[this.Width, this.Height];
            // One block of mnMaxCellDepth * 9 ints per cell, enough for the items of the cell and
            // its eight neighbours.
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
            // Clearing also zeroes every slot-1 cached count, which invalidates all earlier
            // GetNeighbourIndices results.
            Array.Clear(m_grid, 0, mnArraySize);



            for (int iter = 0; iter < CashBonusManager.ActiveParticles.Count; ++iter)
            {
                if (CashBonusManager.ActiveParticles[iter] != null)
                {
                    // Floor then clamp files negative or out-of-domain positions under the nearest
                    // edge cell, so every cell index stays in range.
                    int x = (int)MathHelper.Clamp((float)Math.Floor(CashBonusManager.ActiveParticles[iter].Position.X / this.CellSpace), 0, Width - 1);
                    int y = (int)MathHelper.Clamp((float)Math.Floor(CashBonusManager.ActiveParticles[iter].Position.Y / this.CellSpace), 0, Height - 1);

                    CashBonusManager.ActiveParticles[iter].mnGridX = x;
                    CashBonusManager.ActiveParticles[iter].mnGridY = y;



                    // Example: with Width 15, cell (3,2) starts at 2*15*18 + 3*18 = 594, its slot
                    // 0.
                    int index = y * Width * mnCellSize + x * mnCellSize;

                    int current = m_grid[index];
                    current++;
                    // A particle that arrives when its cell already holds 15 is left out of the
                    // grid, though its mnGridX and mnGridY were still set above.
                    if (current < mnMaxCellDepth)
                    {

                        m_grid[index]++;

                        // Update the number of items in this particular grid cell.
                        // Cell[0] always contains how many items are in this cell.
                        m_grid[index] = current;
                        // The offset base + current + 1 skips the two header slots: the first item
                        // lands at base+2 and the fifteenth at base+16.
                        index += current;
                        index++;
                        // Add the object
                        m_grid[index] = iter;
                    }
                }
            }
        }

        /// <summary>
        /// lNumNeighbours is not reset here. On a miss it grows from the caller's value, while on a
        /// hit it is overwritten with the cached count.
        /// </summary>
        public int GetNeighbourIndices(Vector2 lPos, ref int lNumNeighbours)
        {

            int baseX = (int)MathHelper.Clamp((float)Math.Floor(lPos.X / this.CellSpace), 0, Width - 1);
            int baseY = (int)MathHelper.Clamp((float)Math.Floor(lPos.Y / this.CellSpace), 0, Height - 1);

            int gridx = baseX;
            int gridy = baseY;

            int index = gridy * Width * mnCellSize + gridx * mnCellSize;
            index++;
            // Slot 1 caches the neighbour count per cell, so both overloads share the result for
            // queries that fall in the same cell.
            int maxnum = m_grid[index];


            // Start of this cell's block in m_gridcache. Example: with Width 15, cell (3,2) gives
            // (2*15*16 + 3*16)*9 = 4752.
            int nextIndex = (gridy * Width * mnMaxCellDepth + gridx * mnMaxCellDepth) * 9;
            int curIndex = nextIndex;


            //already know how many neighbours - return from precomputed cache
            if (maxnum > 0)
            {
                lNumNeighbours = maxnum;
                mnCacheHits++;
                return nextIndex;
            }

            // An empty neighbourhood stores 0 below, which reads as not computed, so such cells
            // are rescanned on every call.
            mnCacheMisses++;

            // Walks the 3x3 block around the cell. Off-grid cells are skipped, so a corner cell
            // gathers from only 4 cells.
            for (int gridIterX = -1; gridIterX < 2; ++gridIterX)
            {
                for (int gridIterY = -1; gridIterY < 2; ++gridIterY)
                {
                    int x = baseX + gridIterX;
                    int y = baseY + gridIterY;

                    if (x > -1 && x < Width && y > -1 && y < Height)
                    {
                        m_gridAccesses[x, y]++;
                        int index2 = y * Width * mnCellSize + x * mnCellSize;
                        int num = m_grid[index2];
                        if (num > 0)
                        {
                            // Skip the count and cached-count slots to reach the item indices.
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

        public int GetNeighbourIndices(Chronoblast.CashObj lcBlock, ref int lNumNeighbours)
        {
            // Reset here, so on a miss the count stored below equals the number of entries copied.
            lNumNeighbours = 0;




            // Uses the cell Refresh recorded on the particle, which reflects its position at the
            // last Refresh.
            int gridx = lcBlock.mnGridX;
            int gridy = lcBlock.mnGridY;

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
                    int x = lcBlock.mnGridX + gridIterX;
                    int y = lcBlock.mnGridY + gridIterY;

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
