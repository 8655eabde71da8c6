/*
 * Puts the ships in PlayerShip.PlayerShips into a coarse grid of cells over the play area and
 * lists the ships in the 3x3 cells around a point or a ship. Refresh runs only while mbDirty is
 * set. It clears m_grid, counts the ships, files each ship's list index in its cell, and stores
 * that cell on the ship. GetNeighbourIndices copies the neighbourhood into the cell's block of
 * m_gridcache and caches the count in the cell, so repeat queries for that cell skip the scan
 * until the next Refresh. Callers read lNumNeighbours entries of m_gridcache from the returned
 * offset.
 */
using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public class PlayerCollisionGrid
    {
        /// <summary>
        /// With up to 4 ships per cell, each cell takes 6 slots, and a full 3x3 neighbourhood of 36
        /// fits the cell's 4 * 9 cache block exactly.
        /// </summary>
        public static int mnMaxCellDepth = 4;
        /// <summary>
        /// Per cell: slot 0 is the ship count, slot 1 the cached neighbour count (0 means not
        /// computed), and slots 2 to 5 are ship list indices.
        /// </summary>
        public int mnCellSize = mnMaxCellDepth + 2;

        public int[] m_grid = null;
        public int[,] m_gridAccesses = null;
        public int[] m_gridcache = null;
        /// <summary>
        /// Reset at each Refresh and counts every non-null ship, including any left out of a full
        /// cell.
        /// </summary>
        public int mnNumItems = 0;

        public float CellSpace;
        public Rectangle Domain;

        public int Width;
        public int Height;

        public int mnArraySize;
        /// <summary>
        /// Refresh works only when this is true and then clears it, so it is set after ships move.
        /// The constructor sets it for the first fill.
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

        public PlayerCollisionGrid(float cellSpace, Rectangle domain, Game1 lGame)
        {
            this.CellSpace = cellSpace;
            this.Domain = domain;

            // Truncating division, with Domain's X and Y unused: cell 0 starts at coordinate 0,
            // and any remainder past the last whole cell clamps into the edge cells.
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

            mnNumItems = 0;

            mnCacheHits = 0;
            mnCacheMisses = 0;
            // This also clears every cell's cached neighbour count, so earlier query results no
            // longer apply.
            Array.Clear(m_grid, 0, mnArraySize);

            for (int iter = 0; iter < PlayerShip.PlayerShips.Count; ++iter)
            {
                if (PlayerShip.PlayerShips[iter] != null)
                {
                    mnNumItems++;
                    // Floor then clamp keeps ships outside the domain in the nearest edge cell.
                    int x = (int)MathHelper.Clamp((float)Math.Floor(PlayerShip.PlayerShips[iter].Position.X / this.CellSpace), 0, Width - 1);
                    int y = (int)MathHelper.Clamp((float)Math.Floor(PlayerShip.PlayerShips[iter].Position.Y / this.CellSpace), 0, Height - 1);

                    PlayerShip.PlayerShips[iter].mnGridX = x;
                    PlayerShip.PlayerShips[iter].mnGridY = y;
                    // Example: with Width 20, cell (5,3) starts at 3*20*6 + 5*6 = 390.
                    int index = y * Width * mnCellSize + x * mnCellSize;

                    int current = m_grid[index];
                    current++;
                    // The guard admits up to depth items, so at most 4 per cell here;
                    // extra ships in a full cell are silently left out of the grid.
                    if (current <= mnMaxCellDepth)
                    {
                        m_grid[index]++;

                        m_grid[index] = current;
                        // With current from 1 to 4, ships fill slots base+2 to base+5, the last
                        // slot of the 6-slot cell.
                        index += current;
                        index++;
                        // Add the object
                        m_grid[index] = iter;
                    }
                }
            }
        }

        /// <summary>
        /// lNumNeighbours is not zeroed here. A miss adds to whatever the caller passed, while a
        /// hit overwrites it with the cached count.
        /// </summary>
        public int GetNeighbourIndices(Vector2 lPos, ref int lNumNeighbours)
        {


            int baseX = (int)MathHelper.Clamp((float)Math.Floor(lPos.X / this.CellSpace), 0, Width - 1);
            int baseY = (int)MathHelper.Clamp((float)Math.Floor(lPos.Y / this.CellSpace), 0, Height - 1);

            int gridx = baseX;
            int gridy = baseY;

            int index = gridy * Width * mnCellSize + gridx * mnCellSize;
            index++;
            // Slot 1 is the cached neighbour count for this cell, shared by every query that maps
            // to the cell.
            int maxnum = m_grid[index];


            // Example: with Width 20, cell (5,3) gives (3*20*4 + 5*4)*9 = 2340.
            int nextIndex = (gridy * Width * mnMaxCellDepth + gridx * mnMaxCellDepth) * 9;
            int curIndex = nextIndex;


            //already know how many neighbours - return from precomputed cache
            if (maxnum > 0)
            {
                lNumNeighbours = maxnum;
                mnCacheHits++;
                return nextIndex;
            }

            // A neighbourhood with no ships caches 0, which reads as not computed, so it is
            // rescanned on every call.
            mnCacheMisses++;

            for (int gridIterX = -1; gridIterX < 2; ++gridIterX)
            {
                for (int gridIterY = -1; gridIterY < 2; ++gridIterY)
                {
                    int x = baseX + gridIterX;
                    int y = baseY + gridIterY;

                    // Neighbour cells past the grid edge are skipped, so edge and corner cells
                    // gather from 6 and 4 cells.
                    if (x > -1 && x < Width && y > -1 && y < Height)
                    {
                        m_gridAccesses[x, y]++;
                        int index2 = y * Width * mnCellSize + x * mnCellSize;
                        int num = m_grid[index2];
                        if (num > 0)
                        {
                            // Step past the count and cached-count slots to the ship indices.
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

        public int GetNeighbourIndices(Chronoblast.PlayerShip lcPlayerShip, ref int lNumNeighbours)
        {
            // Zeroed first, so the count cached at the end equals the number of entries copied.
            lNumNeighbours = 0;

            // The cell recorded on the ship by the last Refresh, so moves since then are not
            // reflected.
            int baseX = (int)lcPlayerShip.mnGridX;
            int baseY = (int)lcPlayerShip.mnGridY;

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
                    int x = lcPlayerShip.mnGridX + gridIterX;
                    int y = lcPlayerShip.mnGridY + gridIterY;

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
