/*
 * Runs up to two bomb blasts, one per player slot, with PlayerIndex cast to slot 0 or 1 and each
 * slot's state held in parallel arrays. DoBomb arms a slot. Each Update ages it, grows and then
 * shrinks its radius, and calls DamageNearEnemies. Draw renders the awake slots as layered
 * rotating rings. The three ring rotations in mrRot are shared by both slots. Die puts a slot to
 * sleep, and Update and Draw then skip it until DoBomb arms it again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Chronoblast;

namespace Chronoblast
{
    public partial class Bomb
    {
        public Vector2[] mPos;
        public Color[] mColor;
        Vector2 mOrigin;

        /// <summary>
        /// One rotation per ring layer, matching Config.BOMB[0..2], shared by both slots; Update
        /// turns layer j by j+1 radians per unit of lrStep.
        /// </summary>
        public float[] mrRot;
        public bool[] mbAsleep;
        public float[] mrTimer;
        public float[] mrScale;
        private Rectangle mSource;
        /// <summary>
        /// Holds the index from the latest DoBomb call, whichever slot that armed;
        /// DamageNearEnemies passes it to TakeDamage for both slots.
        /// </summary>
        public PlayerIndex mPlayerIndex;
        public int[] mnUpdates;
        public bool[] mbReceding;
        /// <summary>
        /// Alpha for the post-processed layers: 100 from DoBomb while growing, then 100 times the
        /// remaining time during the last second.
        /// </summary>
        private byte[] mAlpha;
        private Game1 mGame;
        public int[] bossDamage;

        public Bomb(Game1 lGame)
        {
            // The ring textures are 512 by 512 and are rotated and scaled about their centre.
            mOrigin = new Vector2(256, 256);
            mSource = new Rectangle(0, 0, 512, 512);
            bossDamage = new int[2];
            mGame = lGame;
            mrTimer = new float[2];
            mrScale = new float[2];
            mbAsleep = new bool[2];
            mbReceding = new bool[2];
            mAlpha = new byte[2];
            mPos = new Vector2[2];
            mnUpdates = new int[2];
            // Until the first Update puts them to sleep, both slots count as awake with scale 0.
            for (int i = 0; i < 2; i++)
            {
                mrTimer[i] = 0;
                mrScale[i] = 0;
                mbAsleep[i] = false;
                mbReceding[i] = false;
            }
            mColor = new Color[2];
            mrRot = new float[3];
            mrRot[0] = 0f;
            mrRot[1] = 0f;
            mrRot[2] = 0f;
        }
        public void DoBomb(Vector2 lPos, PlayerIndex lIndex, Color shipColor)
        {
            // PlayerIndex.One maps to slot 0 and Two to slot 1; Three or Four would index past the
            // two-element arrays.
            int localarrayind = (int)lIndex;
            // Two units of life: the first grows the scale from 0.1 by lrStep per frame to about
            // 1.1, and the second shrinks it back.
            mrTimer[localarrayind] = 2f;
            mbAsleep[localarrayind] = false;
            mPos[localarrayind] = lPos;
            mbReceding[localarrayind] = false;
            mrScale[localarrayind] = 0.1f;
            mnUpdates[localarrayind] = 0;
            mPlayerIndex = lIndex;
            mAlpha[localarrayind] = 100;
            // Only RGB is copied; the alpha of mColor for the slot is left as it was.
            mColor[localarrayind].R = shipColor.R;
            mColor[localarrayind].G = shipColor.G;
            mColor[localarrayind].B = shipColor.B;
            if (Config.CurrentLevel == 5)
            {
                bossDamage[localarrayind] = 500;
            }
            else
            {
                bossDamage[localarrayind] = 1000;
            }
        }

        public void DamageNearEnemies(int plr)
        {
            float lrDistance = 0f;

            for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
            {
                lrDistance = Vector2.Distance(mPos[plr], EnemyObjManager.ActiveEnemies[i].mPosition);
                // The hit radius is the ring's drawn radius (256 texels times scale) plus half the
                // enemy hitbox width; at scale 1, an enemy with a 40-wide hitbox is hit within
                // 276.
                if (lrDistance <= 256f * mrScale[plr] + EnemyObjManager.ActiveEnemies[i].Hitbox.Width / 2)
                {
                    if (EnemyObjManager.ActiveEnemies[i].Behaviour != eEnemyBehaviour.weldedtoboss)
                    {
                        // Ten damage on every Update the enemy stays in range, credited to
                        // mPlayerIndex.
                        EnemyObjManager.ActiveEnemies[i].TakeDamage(10, mPos[plr], mPlayerIndex, false, false, false);
                    }
                    else
                    {
                        // Parts welded to a boss take no damage here. Instead the active sub-boss,
                        // or failing that the main boss, is notified with 0.01, but only while its
                        // intro is not done.
                        if (Game1.LevelSubBoss.mbBossActive && !Game1.LevelSubBoss.mbBossIntroDone)
                        {
                            Game1.LevelSubBoss.NotifyChildDamage(0.01f);
                        }
                        else if (Game1.LevelBoss.mbBossActive && !Game1.LevelBoss.mbBossIntroDone)
                        {
                            Game1.LevelBoss.NotifyChildDamage(0.01f);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Once a frame: each awake bomb grows for its first second, then recedes and fades for
        /// its last, damaging the enemies it covers, and sleeps when its time is up. A slot with
        /// no time left sleeps on its first update.
        /// </summary>
        public void Update(float lrStep)
        {
            // The ring rotations advance even while both slots sleep.
            for (int j = 0; j < mrRot.Length; j++)
            {
                mrRot[j] += (j + 1) * lrStep;
            }
            for (int i = 0; i < 2; i++)
            {
                if (mbAsleep[i])
                {
                    continue;
                }
                mrTimer[i] -= lrStep;
                if (mrTimer[i] <= 0)
                {
                    Die(i);
                    continue;
                }
                mnUpdates[i]++;
                // Receding during the last unit of time: with 0.4 left, alpha is 40 and the scale
                // keeps falling by lrStep each frame.
                mbReceding[i] = mrTimer[i] < 1f;
                if (mbReceding[i])
                {
                    mrScale[i] -= lrStep;
                    mAlpha[i] = (byte)(100 * mrTimer[i]);
                }
                else
                {
                    mrScale[i] += lrStep;
                }
                DamageNearEnemies(i);
            }
        }

        public void Die(int plr)
        {
            mbAsleep[plr] = true;
        }
        public void Draw(SpriteBatch lBatch,bool postPro)
        {
            // When both slots sleep, not even a Begin/End pair is issued.
            if (mbAsleep[0] && mbAsleep[1])
            {
                return;
            }
            if (!postPro)
            {
                // Each layer is drawn in black at scale + 0.01 and then tinted at scale, so a thin
                // dark rim shows around the player-coloured ring.
                lBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                for (int i = 0; i < 2; i++)
                {
                    if (!mbAsleep[i])
                    {
                        for (int j = 0; j < mrRot.Length; j++)
                        {
                            lBatch.Draw(Config.BOMB[j].Textures[0], mPos[i], new Rectangle?(mSource), Color.Black, mrRot[j], mOrigin, mrScale[i] + 0.01f, SpriteEffects.None, 0f);
                            lBatch.Draw(Config.BOMB[j].Textures[0], mPos[i], new Rectangle?(mSource), mColor[i], mrRot[j], mOrigin, mrScale[i], SpriteEffects.None, 0f);
                        }
                    }
                }
                lBatch.End();
            }
            // Glow pass: post-processing uses the non-premultiplied textures faded by mAlpha, and
            // otherwise full white is blended additively.
            if (postPro)
            {
                lBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            }
            else
            {
                lBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            }
            for (int i = 0; i < 2; i++)
            {
                if (!mbAsleep[i])
                {
                    // Inner layers spin the opposite way (-mrRot) at half the ring scale.
                    for (int j = 0; j < mrRot.Length; j++)
                    {
                        if (postPro)
                        {
                            lBatch.Draw(Config.BOMB_NONPREMUL[j].Textures[0], mPos[i], new Rectangle?(mSource), new Color(255, 255, 255, (int)mAlpha[i]), -mrRot[j], mOrigin, mrScale[i] / 2f, SpriteEffects.None, 0f);
                        }
                        else
                        {
                            lBatch.Draw(Config.BOMB[j].Textures[0], mPos[i], new Rectangle?(mSource), Color.White, -mrRot[j], mOrigin, mrScale[i] / 2f, SpriteEffects.None, 0f);
                        }
                    }
                    // One more copy of layer 0, turned by mrRot[2], drawn at a negative scale of
                    // ring scale / 1.25.
                    if (postPro)
                    {
                        lBatch.Draw(Config.BOMB_NONPREMUL[0].Textures[0], mPos[i], new Rectangle?(mSource), new Color(255, 255, 255, (int)mAlpha[i]), mrRot[2], mOrigin, -mrScale[i] / 1.25f, SpriteEffects.None, 0f);
                    }
                    else
                    {
                        lBatch.Draw(Config.BOMB[0].Textures[0], mPos[i], new Rectangle?(mSource), Color.White, mrRot[2], mOrigin, -mrScale[i] / 1.25f, SpriteEffects.None, 0f);
                    }
                }
            }
            lBatch.End();
        }



    }
}
