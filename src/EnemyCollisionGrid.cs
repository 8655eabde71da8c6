/*
 * Sorts active enemies into a fixed grid of square cells, so that each enemy's collision partners
 * can be read from its own cell and the eight cells around it. Refresh rebuilds the cells from
 * EnemyObjManager.ActiveEnemies whenever mbDirty is set. Both GetNeighbourIndices overloads copy a
 * cell's 3x3 neighbourhood into m_gridcache and store the count in that cell, so later queries on
 * the same cell skip the scan until the next Refresh. Callers read the returned offset into
 * m_gridcache together with the count left in lNumNeighbours.
 */
using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public class EnemyCollisionGrid
    {
        public static int mnMaxCellDepth = 32;
        /// <summary>
        /// Flat array of Width*Height blocks of mnCellSize ints each. Slot 0 holds the cell's enemy
        /// count, slot 1 holds the cached neighbour count for queries from that cell, and slots 2
        /// onward hold enemy indices into ActiveEnemies.
        /// </summary>
        public int[] m_grid;
        public int[,] m_gridAccesses;
        /// <summary>
        /// Each cell owns a region of 9*mnMaxCellDepth ints for its gathered neighbour indices.
        /// Nine cells of at most 31 entries each (279) fit in those 288 slots, and only the count
        /// stored in the cell's slot 1 is valid.
        /// </summary>
        public int[] m_gridcache;
        public int mnNumItems = 0;

        public int NeighbourCount { get { return 8; } } //because all comparisons of enemies rely on this, never change it unless everything is accounted for!

        public float CellSpace; //size of cell we want
        public Rectangle Domain;
        public int Width; //actual number of grids
        public int Height; //actual number of grids
        public int mnCellSize = mnMaxCellDepth + 2;
        public int mnArraySize;

        public bool mbDirty;

        private Game1 mGame;
        private bool lbDump;

        private int mnCacheHits = 0;
        private int mnCacheMisses = 0;

        public EnemyCollisionGrid(float cellSpace, Rectangle domain, Game1 lGame)
        {
			CellSpace = cellSpace;
			Domain = domain;
			// Only the size of Domain is used here: positions are divided by CellSpace directly,
			// so cell 0 starts at coordinate 0. Example: CellSpace 64 on a 1280x720 domain gives
			// Width 20 and Height 11 (11.25 truncated), so m_grid holds 20*11*34 = 7480 ints.
			Width = (int)(Domain.Width / CellSpace);
			Height = (int)(Domain.Height / CellSpace);
            mGame = lGame;

            mnArraySize = Width*Height*mnCellSize;

            m_grid = new int[mnArraySize];
            m_gridAccesses = new int[Width, Height];
            m_gridcache = new int[Width*Height*mnMaxCellDepth*9];
            // Refresh returns at once unless mbDirty is set, so it is raised here to force the
            // first build.
            mbDirty = true;
            Refresh();
        }

        public void Refresh()
        {
            if (!mbDirty)
            {
                return;
            }
            mbDirty = false;
            
            mnCacheHits = 0;
            mnCacheMisses = 0;
            // Zeroing slot 1 along with slot 0 invalidates every cached neighbour count, so the
            // old m_gridcache contents are never read.
            Array.Clear(m_grid, 0, mnArraySize);
            //m_gridcache for now not cleared, since not worth overhead

            for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
            {
                if (EnemyObjManager.ActiveEnemies[i] != null)
                {
                    // Positions outside the grid are clamped into the edge cells, so every enemy
                    // lands in a cell. Example with CellSpace 64: position (130, 70) gives x 2 and
                    // y 1.
                    int x = (int)MathHelper.Clamp((float)Math.Floor((EnemyObjManager.ActiveEnemies[i].mPosition.X/CellSpace)), 0f, (Width-1));
                    int y = (int)MathHelper.Clamp((float)Math.Floor((EnemyObjManager.ActiveEnemies[i].mPosition.Y/CellSpace)), 0f, (Height-1));

                    EnemyObjManager.ActiveEnemies[i].mnGridX = x;
                    EnemyObjManager.ActiveEnemies[i].mnGridY = y;

                    // Example: x 2 and y 1 on a 20-wide grid give 1*20*34 + 2*34 = 748.
                    int cellDataPos = y*Width*mnCellSize + x*mnCellSize;

                    int number = m_grid[cellDataPos];
                    number++;
                    // A cell keeps at most mnMaxCellDepth - 1 enemies (31). Later enemies in a
                    // full cell stay out of the grid but still get their mnGridX and mnGridY.
                    if (number < mnMaxCellDepth)
                    {
                        m_grid[cellDataPos]++;
                        m_grid[cellDataPos] = number;
                        // The n-th entry goes to base + n + 1, so the first entry lands in slot 2,
                        // past the count and cache slots.
                        cellDataPos = cellDataPos + number;
                        cellDataPos++;
                        m_grid[cellDataPos] = i;
                        mnNumItems = i + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the cell for a world position and returns the m_gridcache offset of its
        /// neighbour list. On a cache hit the stored count replaces lNumNeighbours; on a miss the
        /// entries found are added to whatever lNumNeighbours held on entry.
        /// </summary>
        public int GetNeighbourIndices(Vector2 lPos, ref int lNumNeighbours)
        {
            int lx = (int)MathHelper.Clamp((float)Math.Floor((lPos.X/CellSpace)), 0f, (Width-1));
            int ly = (int)MathHelper.Clamp((float)Math.Floor((lPos.Y/CellSpace)), 0f, (Height-1));

            int lfx = lx;
            int lfy = ly;

            int cellStore = lfy*Width*mnCellSize + lfx*mnCellSize;
            cellStore++; //stores storage locations for caching
            int retVal = m_grid[cellStore];
            // Example: cell (2, 1) on a 20-wide grid gives (1*20*32 + 2*32)*9 = 6336.
            int rt = (lfy*Width*mnMaxCellDepth + lfx*mnMaxCellDepth)*9;
            int fupdate = rt;

            // A stored count of zero looks the same as an unfilled cache, so a neighbourhood with
            // no enemies is scanned again on every query.
            if (retVal > 0)
            {
                lNumNeighbours = retVal; //dump # of entries we have stored in grid
                mnCacheHits++;
                return rt;
            }
            mnCacheMisses++;

            for (int offX = -1; offX < 2; offX++)
            {
                for (int offY = -1; offY < 2; offY++)
                {
                    int fx = lx + offX;
                    int fy = ly + offY;
                    // Cells past the grid edge are skipped, so a corner cell gathers from four
                    // cells and an edge cell from six.
                    if ((fx > -1) && (fx < Width) && (fy > -1) && (fy < Height))
                    {
                        // Counts how often each cell is scanned on a cache miss; this class never
                        // resets it.
                        m_gridAccesses[fx, fy]++;
                        int cellDataPos = fy*Width*mnCellSize + fx*mnCellSize;
                        int numHere = m_grid[cellDataPos];
                        if (numHere > 0)
                        {
                            cellDataPos = cellDataPos + 2;
                            for (int i = 0; i < numHere; i++)
                            {
                                m_gridcache[fupdate] = m_grid[cellDataPos];
                                fupdate++;
                                cellDataPos++;
                                lNumNeighbours++;
                            }
                        }
					}
				}
			}
            // Caches only the entries found here, not a value passed in by the caller.
            m_grid[cellStore] = fupdate - rt;
			return rt;
		}

        /// <summary>
        /// Same lookup, keyed on the cell Refresh stored in the enemy, so the enemy must have been
        /// placed by a Refresh; lNumNeighbours is reset to zero first. Both overloads share the
        /// per-cell cache, so a list built by one serves the other.
        /// </summary>
        public int GetNeighbourIndices(EnemyObj lcEnemy, ref int lNumNeighbours)
        {
            lNumNeighbours = 0;
			int lx = lcEnemy.mnGridX;
			int ly = lcEnemy.mnGridY;
            int cellStore = ly*Width*mnCellSize + lx*mnCellSize;
            cellStore++;
            int retVal = m_grid[cellStore];
            int rt = (ly*Width*mnMaxCellDepth + lx*mnMaxCellDepth)*9;
            int fupdate = rt;


            if (retVal > 0) //we return our stored values
            {
                lNumNeighbours = retVal; //dump # of entries we have stored in grid
                mnCacheHits++;
                return rt;
            }
            mnCacheMisses++;

            for (int offX = -1; offX < 2; offX++)
            {
                for (int offY = -1; offY < 2; offY++)
                {
                    int fx = lcEnemy.mnGridX + offX;
                    int fy = lcEnemy.mnGridY + offY;
                    if ((fx > -1) && (fx < Width) && (fy > -1) && (fy < Height))
                    {
                        m_gridAccesses[fx, fy]++;

                        int cellDataPos = fy*Width*mnCellSize + fx*mnCellSize;
                        int numHere = m_grid[cellDataPos];
                        if (numHere > 0)
                        {
                            cellDataPos = cellDataPos + 2;
                            for (int i = 0; i < numHere; i++)
                            {
                                m_gridcache[fupdate] = m_grid[cellDataPos];
                                fupdate++;
                                cellDataPos++;
                                lNumNeighbours++;
                            }
                        }
					}
				}
			}
            m_grid[cellStore] = lNumNeighbours; //store # of entries where we expect them, to improve speed diminishing access times to what is needed
			return rt;
		}
	}
}
