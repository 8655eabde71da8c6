/*
 * Keeps a fixed pool of large boss explosion sprites and moves them between an inactive list and
 * an active list instead of creating one per blast. BossExplo holds one explosion's position,
 * tint, rotation and scale around a sprite flagged RemoveOnLoop, and the pool treats a sleeping
 * sprite as a finished explosion. DoExplo moves the first inactive entry to the active list with a
 * random tint and scale and plays two sounds. Update advances each awake entry, then Cleanup
 * returns sleeping ones to the inactive list. init fills only the active list, so Reset or Cleanup
 * must move entries across before DoExplo finds anything to play.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Chronoblast
{
    public partial class BossExplo
    {
        public Vector2 mPos;
        public Color mCol;

        public float mrRotation;
        public float mrScale;
        public Sprite mSprite;

        /// <summary>
        /// Parks the explosion at (-999, -999), away from the visible screen, until DoExplo gives
        /// it a real position.
        /// </summary>
        public BossExplo()
        {
            mCol = Color.White;
            mrScale = 1f;
            mSprite = new Sprite(Config.ExplosionBig);
            mPos = new Vector2(-999f, -999f);
            mSprite.RemoveOnLoop = true;
        }

        /// <summary>
        /// Wakes the sprite and rewinds it to frame 0 so a recycled explosion replays its strip
        /// from the start.
        /// </summary>
        public void Reset(int idx)
        {
            mSprite.Asleep = false;
            mSprite.frame = 0;
        }

        /// <summary>
        /// Scale grows by half of lrStep per call and is capped at 1.5; with lrStep 0.1, a scale of
        /// 1.48 would become 1.53 and is clamped to 1.5.
        /// </summary>
        public void Update(float lrStep)
        {
            mSprite.UpdateAnimatedStrip(lrStep);
            mrScale += 0.5f * lrStep;
            if (mrScale > 1.5f)
                mrScale = 1.5f;
        }
    }

    public static class BossExplosions
    {
        public static List<BossExplo> maInactiveExplosions = new List<BossExplo>();
        public static List<BossExplo> maExplosions = new List<BossExplo>();
        public static Random mRnd = new Random();

        public static void init()
        {
            for (int i = 0; i < 40; i++)
            {
                maExplosions.Add(new BossExplo());
            }
        }

        public static void Reset()
        {
            // Walks backwards so RemoveAt never shifts an index still to be visited; every active
            // explosion, finished or not, ends up inactive.
            for (int i = maExplosions.Count - 1; i >= 0; i--)
            {
                maInactiveExplosions.Add(maExplosions[i]);
                maExplosions.RemoveAt(i);
            }
        }

        public static void DoExplo(Vector2 mPosition)
        {
            // With the inactive pool empty the call does nothing at all, sounds included.
            if (maInactiveExplosions.Count > 0)
            {
                maInactiveExplosions[0].Reset(mRnd.Next(0, 4));
                maInactiveExplosions[0].mPos = mPosition;
                // Red is drawn from 170 to 254, and green and blue step down from it: R 200 gives
                // G 180 and B 170.
                maInactiveExplosions[0].mCol.R = (byte)mRnd.Next(170, 255);
                maInactiveExplosions[0].mCol.G = (byte)(maInactiveExplosions[0].mCol.R - 20);
                maInactiveExplosions[0].mCol.B = (byte)(maInactiveExplosions[0].mCol.G - 10);
                maInactiveExplosions[0].mrRotation = 0f;
                maInactiveExplosions[0].mrScale = 1f / mRnd.Next(0, 10);
                // Entry 0 is always taken, so the inactive list is consumed from the front while
                // Cleanup and Reset append to its end.
                maExplosions.Add(maInactiveExplosions[0]);
                maInactiveExplosions.RemoveAt(0);
                
                AudioManager.PlaySound(SoundType.Explosion);
                AudioManager.PlaySound(SoundType.MissileExpl);
            }
        }

        public static void Update(float lrStep)
        {
            for (int i = 0; i < maExplosions.Count; i++)
            {
                // Sleeping entries are only moved off screen here; Cleanup pulls them out of the
                // active list at the end of this same call.
                if (!maExplosions[i].mSprite.Asleep)
                {
                    maExplosions[i].Update(lrStep);
                    // Random.Next with bounds -3 and 3 yields -3 to 2, so each call turns the
                    // explosion by a whole number of degrees in that range.
                    maExplosions[i].mrRotation += MathHelper.ToRadians(mRnd.Next(-3, 3));
                }
                else
                {
                    maExplosions[i].mPos = new Vector2(-999f, -999f);
                }
            }

            Cleanup();
        }

        public static void Cleanup()
        {
            for (int i = maExplosions.Count - 1; i >= 0; i--)
            {
                if (maExplosions[i].mSprite.Asleep)
                {
                    maInactiveExplosions.Add(maExplosions[i]);
                    maExplosions.RemoveAt(i);
                }
            }
        }

        public static void Draw(SpriteBatch lBatch, bool lbAdditive)
        {
            for (int i = 0; i < maExplosions.Count; i++)
            {
                int offset = maExplosions[i].mSprite.frame / maExplosions[i].mSprite.sheet.FrameCount;

                if (!maExplosions[i].mSprite.Asleep)
                {
                    // The additive pass draws with the rotation negated, so the two passes spin
                    // opposite ways; alpha is re-rolled between 230 and 254 on every draw, in both
                    // passes.
                    if (lbAdditive)
                        maExplosions[i].mSprite.DrawWithAlpha(lBatch,
                                                        maExplosions[i].mPos,
                                                        -maExplosions[i].mrRotation,
                                                        0f,
                                                        maExplosions[i].mCol.R,
                                                        maExplosions[i].mCol.G,
                                                        maExplosions[i].mCol.B,
                                                        (byte)mRnd.Next(230,255),
                                                        maExplosions[i].mrScale);
                    else
                        maExplosions[i].mSprite.DrawWithAlpha(lBatch,
                                                        maExplosions[i].mPos,
                                                        maExplosions[i].mrRotation,
                                                        0f,
                                                        maExplosions[i].mCol.R,
                                                        maExplosions[i].mCol.G,
                                                        maExplosions[i].mCol.B,
                                                        (byte)mRnd.Next(230, 255),
                                                        maExplosions[i].mrScale);
                }
            }
        }
    }
}
