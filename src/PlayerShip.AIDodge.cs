/*
 * Steers a bot-controlled player ship away from the nearest threat. It checks enemy projectiles in
 * the grid cells around the ship, projecting each one along its direction to see whether its path
 * crosses the ship's hitbox, then scans the active enemies except several skipped kinds. The
 * closest qualifying threat within its dodge range wins, and an enemy can replace a projectile
 * when it is no farther away. The result goes to DesiredBotDir as a unit vector pointing away from
 * that threat, and mbBotPanic is set for close projectiles.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Chronoblast
{
    public partial class PlayerShip : Ship
    {
        #region AI Dodge Logic

        /* Description:
         *  + Check for Projectiles and Enemies near the ship
         *  + Identify the closest danger
         *  + Steer away from that threat
         */
        public void AI_DodgeBadThings()
        {
            // With nothing to dodge, DesiredBotDir and mbBotPanic are left unchanged.
            if (ProjectileObjManager.ActiveProjectiles.Count <= 0 &&
                EnemyObjManager.ActiveEnemies.Count <= 0)
            {
                 return;
            }

            int counter;
            int indices;
            // Index into the active projectile list or the active enemy list, picked by
            // mostDangerousType (1 projectile, 2 enemy); -1 means no threat was found.
            int mostDangerousProjectileIndex = -1;
            int mostDangerousType = 0;
            int i;

            // Starting distance large enough that any candidate within dodge range replaces it.
            float mostDangerousDistance = 10000;

            Rectangle dangerRect = new Rectangle(-999, -999, this.Hitbox.Width, this.Hitbox.Height);
            Vector2 rectPos = Vector2.Zero;

            #region projectiles

            if (ProjectileObjManager.ActiveProjectiles.Count > 0)
            {
                counter = 0;
                // The grid returns a start offset into m_gridcache and sets counter to how many
                // projectile indices follow it.
                indices = Game1.mEnemyProjGrid.GetNeighbourIndices(this.Position, ref counter);

                for (i = 0; i < counter; i++)
                {
                    int ind = Game1.mEnemyProjGrid.m_gridcache[(indices + i)];

                    float projDist = Vector2.Distance(ProjectileObjManager.ActiveProjectiles[ind].Position, this.Position);

                    //projectile is closer than nearest danger
                    if (projDist <= mr_AI_ProjectileDodgeDistance &&
                        projDist <= mostDangerousDistance)
                    {
                        #region figure out if it is a danger or not

                        Vector2 projDirection = ProjectileObjManager.ActiveProjectiles[ind].Direction;
                        float projDistTest = projDist;

                        int countr = 0;
                        // Samples the projectile's path from projDist ahead back toward its
                        // current position in steps of 2 units, at most 19 samples, and stops at
                        // the first sample that overlaps the ship's hitbox; mbAI_AlwaysDodge
                        // counts the first sample as a hit without the overlap test.
                        while (projDistTest > 0)
                        {
                            // vector to where it WILL be
                            rectPos = ProjectileObjManager.ActiveProjectiles[ind].Position;
                            // Example: a projectile 20 units away is tested at 20, 18, 16 ... 2
                            // units along its direction.
                            rectPos += projDirection * projDistTest;

                            dangerRect.X = (int)rectPos.X; 
                            dangerRect.Y = (int)rectPos.Y; 
                            dangerRect.Width = ProjectileObjManager.ActiveProjectiles[ind].Hitbox.Width;
                            dangerRect.Height = ProjectileObjManager.ActiveProjectiles[ind].Hitbox.Width;

                            // will i be close to the dangerRect then?
                            if (dangerRect.Intersects(this.Hitbox) || mbAI_AlwaysDodge)
                            {
                                // Strictly inside dodge range here while the outer test allowed
                                // equality, so a projectile exactly at the dodge distance is not
                                // recorded.
                                if (projDist < mr_AI_ProjectileDodgeDistance)
                                {
                                    if (projDist < mr_AI_ProjectilePanicDistance)
                                    {
                                        mbBotPanic = true;
                                    }

                                    mostDangerousProjectileIndex = ind;
                                    mostDangerousDistance = projDist;
                                    mostDangerousType = 1;
                                }
                                

                                // A hit ends sampling for this projectile, whether or not it was
                                // recorded.
                                break;
                            }

                            projDistTest -= 2;
                            countr++;
                            if (countr > 18)
                                break;
                        }

                        #endregion
                    }
                }
            }
            #endregion

            #region enemies
            {
                // Remembers the enemy count so the loop can bail out if the list changes size
                // while it runs.
                i = EnemyObjManager.ActiveEnemies.Count;
                if (EnemyObjManager.ActiveEnemies.Count > 0)
                {
                    counter = 0;

                    for (int go = 0; go < EnemyObjManager.ActiveEnemies.Count; go++)
                    {
                        int i_ql = go;

                        // Returning here drops the whole dodge, including any projectile already
                        // chosen.
                        if ( EnemyObjManager.ActiveEnemies.Count != i) return;

                        // Skipped kinds: submerged, battleship sheet, tank spawners,
                        // scenery-spawned enemies that have tracked under 32 units, dragon heads,
                        // and ground background or foreground layer enemies.
                        if (EnemyObjManager.ActiveEnemies[i_ql].mbSubmerged)
                            continue;

                        if (EnemyObjManager.ActiveEnemies[i_ql].Sprite.sheet == Config.EnemyBattleship)
                            continue;

                        if (EnemyObjManager.ActiveEnemies[i_ql].mbSpawnTanks)
                            continue;

                        if (EnemyObjManager.ActiveEnemies[i_ql].mbSpawnedByScenery &&
                            EnemyObjManager.ActiveEnemies[i_ql].ScenerySpawnedDistTrack < 32)
                            continue;

                        if (EnemyObjManager.ActiveEnemies[i_ql].Behaviour == eEnemyBehaviour.dragonhead)
                            continue;

                        if (EnemyObjManager.ActiveEnemies[i_ql].mbGroundBGLayer)
                            continue;

                        if (EnemyObjManager.ActiveEnemies[i_ql].mbGroundFGLayer)
                            continue;
                        

                        if (i_ql > EnemyObjManager.ActiveEnemies.Count - 1)
                            return;

                        float enemyDist = Vector2.Distance(EnemyObjManager.ActiveEnemies[i_ql].mPosition, this.Position);

                        //enemy is closer than nearest danger
                        if (enemyDist <= mr_AI_EnemyDodgeDistance && enemyDist <= mostDangerousDistance)
                        {
                            // The <= test lets an enemy at the same distance as a chosen
                            // projectile replace it.
                            mostDangerousProjectileIndex = i_ql;
                            mostDangerousDistance = enemyDist;
                            mostDangerousType = 2;
                        }
                    }
                }
            }
            #endregion

            if (this.Position.Y < (Config.ScreenHeight / 2 + 128) && 
                        mostDangerousProjectileIndex == -1)
            {
                this.DesiredBotDir.Y = 0;
            }

            // No steering while half a second or more of invincibility remains.
            if (mostDangerousProjectileIndex != -1 && mInvincibilityTimer < 0.5f)
            {
                if (mostDangerousType == 1)
                {
                    if (mostDangerousDistance < mr_AI_ProjectileDodgeDistance)
                    {
                        
                        mbBotPanic = true;
                        // Points from the projectile to the ship and normalises it; example: ship
                        // at (100,200) and projectile at (100,180) give (0,1), downward in screen
                        // coordinates.
                        this.DesiredBotDir = Vector2.Normalize(this.Position - ProjectileObjManager.ActiveProjectiles[mostDangerousProjectileIndex].Position);
                    }
                }
                else if (mostDangerousType == 2)
                {
                    this.DesiredBotDir = Vector2.Normalize(this.Position - EnemyObjManager.ActiveEnemies[mostDangerousProjectileIndex].mPosition);
                }
            }
        }

        #endregion

        /// <summary>
        /// Ascending integer order, shaped to serve as a Comparison&lt;int&gt;.
        /// </summary>
        private static int CompareIndexes(int first, int second)
        {
            return first.CompareTo(second);
        }
    }
}
