using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    /// <summary>
    /// Sorts player projectiles into square cells. Each cell block is mnCellSize ints: [0] the item
    /// count, [1] the cached neighbour count, then up to mnMaxCellDepth item indices.
    /// </summary>
    public class PlayerProjectileGrid
    {
        public static int mnMaxCellDepth = 32;
        public int mnCellSize = mnMaxCellDepth+2;

        public int[] m_grid;
        public int[,] m_gridAccesses;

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
            Width = (int)(Domain.Width / CellSpace);
            Height = (int)(Domain.Height / CellSpace);
            mGame = lGame;
            mnArraySize = Width * Height * mnCellSize;
            m_grid = new int[mnArraySize];
            m_gridAccesses = new int[Width, Height];
            // Neighbour cache with room for the items of 9 cells (the cell and its 8 neighbours)
            // per cell.
            m_gridcache = new int[Width * Height * mnMaxCellDepth * 9];
            mbDirty = true;
            Refresh();
        }

        /// <summary>
        /// Rebuilds only when marked dirty; clearing the grid also clears every cached neighbour
        /// count, so old caches are never reused.
        /// </summary>
        public void Refresh()
        {
            if (mbDirty)
            {
                mbDirty = false;
                mnCacheHits = 0;
                mnCacheMisses = 0;
                Array.Clear(m_grid, 0, mnArraySize);
                for (int i = 0; i < ProjectileObjManager.ActivePlayer.Count; i++ )
                {
                    if (ProjectileObjManager.ActivePlayer[i] == null)
                    {

                    }
                    else
                    {
                        // Positions outside the domain clamp to the edge cells, so off-screen
                        // shots still land in a valid cell.
                        int xcell = (int)MathHelper.Clamp((float)Math.Floor((ProjectileObjManager.ActivePlayer[i].Position.X  / CellSpace)), 0f, (float)(Width - 1));
                        int ycell = (int)MathHelper.Clamp((float)Math.Floor((ProjectileObjManager.ActivePlayer[i].Position.Y / CellSpace)), 0f, (float)(Height - 1));
                        ProjectileObjManager.ActivePlayer[i].mnGridX = xcell;
                        ProjectileObjManager.ActivePlayer[i].mnGridY = ycell;
                        int arraypos = (ycell * Width * mnCellSize) + (xcell * mnCellSize);
                        int arrype = m_grid[arraypos];
                        arrype++;
                        // Items past depth 31 in one cell are dropped and never collide.
                        if (arrype < mnMaxCellDepth)
                        {
                            m_grid[arraypos]++;
                            m_grid[arraypos] = arrype;
                            // Writes the index at offset count+1 from the block start, so item n
                            // (from 1) sits at block+1+n. The first item lands in slot 2, after
                            // the cached count.
                            arraypos += arrype;
                            arraypos++;
                            m_grid[arraypos] = i;
                            mnNumItems = i +1;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns the start of this cell's cache in m_gridcache and adds the neighbour count into
        /// lNumNeighbours, which the caller must zero first. After the first call in a refresh the
        /// stored count is reused without rescanning.
        /// </summary>
        public int GetNeighbourIndices(Vector2 lPos, ref int lNumNeighbours)
        {
            int xcell = (int)MathHelper.Clamp((float)Math.Floor((lPos.X / CellSpace)), 0f, (float)(Width - 1));
            int ycell = (int)MathHelper.Clamp((float)Math.Floor((lPos.Y / CellSpace)), 0f, (float)(Height - 1));
            int xcell2 = xcell;
            int ycell2 = ycell;
            int arraypos = (ycell2 * Width * mnCellSize) + (xcell2 * mnCellSize);
            arraypos++;
            int num = m_grid[arraypos];
            int cacheposroot = (ycell2 * Width * mnMaxCellDepth * 9) + (xcell2 * mnMaxCellDepth * 9);
            int cachepos = cacheposroot;
            // A cell with no neighbouring items stores 0 and is rescanned on every call.
            if (num > 0)
            {
                lNumNeighbours = num;
                mnCacheHits++;
                return cacheposroot;
            }
            mnCacheMisses++;
            for (int i = -1; i < 2; i++)
            {
                for (int j = -1; j < 2; j++)
                {
                    int xcell3 = xcell + i;
                    int ycell3 = ycell + j;
                    if (xcell3 > -1 && xcell3 < Width && ycell3 > -1 && ycell3 < Height)
                    {
                        m_gridAccesses[xcell3, ycell3]++;
                        int arraypos2 = ycell3 * Width * mnCellSize + xcell3 * mnCellSize;
                        int num2 = m_grid[arraypos2];
                        if (num2 > 0)
                        {
                            arraypos2 += 2;
                            for (int k = 0; k < num2; k++)
                            {
                                m_gridcache[cachepos] = m_grid[arraypos2];
                                cachepos++;
                                arraypos2++;
                                lNumNeighbours++;
                            }
                        }
                    }
                }
            }
            m_grid[arraypos] = cachepos - cacheposroot;
            return cacheposroot;
        }

        /// <summary>
        /// Same as the position overload but uses the cell stored for the projectile at the last
        /// Refresh, and zeroes the count itself.
        /// </summary>
        public int GetNeighbourIndices(ProjectileObj lcProjectile, ref int lNumNeighbours)
        {
            lNumNeighbours = 0;
            int xcell = lcProjectile.mnGridX;
            int ycell = lcProjectile.mnGridY;
            int xcell2 = xcell;
            int ycell2 = ycell;
            int arraypos = (ycell2 * Width * mnCellSize) + (xcell2 * mnCellSize);
            arraypos++;
            int num = m_grid[arraypos];
            int cacheposroot = (ycell2 * Width * mnMaxCellDepth * 9) + (xcell2 * mnMaxCellDepth * 9);
            int cachepos = cacheposroot;
            if (num > 0)
            {
                lNumNeighbours = num;
                mnCacheHits++;
                return cacheposroot;
            }
            mnCacheMisses++;
            for (int i = -1; i < 2; i++)
            {
                for (int j = -1; j < 2; j++)
                {
                    int xcell3 = lcProjectile.mnGridX + i;
                    int ycell3 = lcProjectile.mnGridY + j;
                    if (xcell3 > -1 && xcell3 < Width && ycell3 > -1 && ycell3 < Height)
                    {
                        m_gridAccesses[xcell3, ycell3]++;
                        int arraypos2 = ycell3 * Width * mnCellSize + xcell3 * mnCellSize;
                        int num2 = m_grid[arraypos2];
                        if (num2 > 0)
                        {
                            arraypos2 += 2;
                            for (int k = 0; k < num2; k++)
                            {
                                m_gridcache[cachepos] = m_grid[arraypos2];
                                cachepos++;
                                arraypos2++;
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
