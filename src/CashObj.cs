/*
 * Drives one pickup (cash, gems, tokens, rescue items, power-ups, bombs and gold bars) for its
 * whole life: Reset revives a sleeping instance, Update moves it each frame, Draw renders it, and
 * GiveBonus applies its reward when a player collects it. Every path that ends the item goes
 * through Die, which puts it back to sleep and tells CashBonusManager once. Update runs in a fixed
 * order: special kills, boss-time settling, lifespan checks, per-type motion, the velocity cap,
 * homing, the actual move, the edge bounce or removal, and finally the hitbox and offset position.
 * Motion reads shared World, Player and Game1 state, and GiveBonus writes into ScoreManager and
 * the ships.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace Chronoblast
{
    public partial class CashObj
    {
        public Vector2 Position;
        public Vector2 Direction;
        public Vector2 mOffsetPos;
        public Color mDrawColor;

        /// <summary>
        /// Alpha that Draw recomputes each call from the bonus type; it is private and separate
        /// from the public Alpha field.
        /// </summary>
        private byte alpha;
        public System.Random rnd;
        public int mnBonusTimer = 10;
        public int mnGridX;
        public int mnGridY;
        /// <summary>
        /// Once true, a gem-like item stops decelerating, falls downward and becomes eligible for
        /// homing. It is set by deceleration, by boss explosions or high rage, or by being part of
        /// the level.
        /// </summary>
        public bool mbHasSettled;
        public bool mbSpecial;
        public float mRotation;
        public Rectangle Hitbox;
        public eEffectObjType EffectType;
        public Sprite Sprite;
        public eBonusType mBonusType;
        /// <summary>
        /// Speed in pixels per 60 Hz frame, which Move scales by the real time step. Update caps it
        /// at 32 before homing adds 0.25.
        /// </summary>
        public float Velocity;
        public float Rotation;
        /// <summary>
        /// Seconds left to live, counted down with Game1.trueTimeStep. When it drops below zero it
        /// kills every type except cash, pcash and goldbar.
        /// </summary>
        public float mrLifeSpan;
        public byte Alpha;
        /// <summary>
        /// Sleeping instances skip Update and Draw. Only Reset wakes one, and only Die puts it back
        /// to sleep while notifying the manager.
        /// </summary>
        public bool Asleep;
        /// <summary>
        /// Level items drift straight down at half the scroll speed instead of following their
        /// launch direction.
        /// </summary>
        public bool mbIsPartOfLevel;
        /// <summary>
        /// When set, fire and laser power-ups keep their type instead of swapping every 61 updates.
        /// </summary>
        public bool mbSpawnedByPlayer;
        /// <summary>
        /// Multiplier for hardmodetoken rewards. Reset sets it to 10, and Update only raises it to
        /// at least 1 while the item is not homing.
        /// </summary>
        public int KetsuiTimer;
        /// <summary>
        /// Counts updates for the fire/laser swap; it wraps to 0 on the 61st increment.
        /// </summary>
        private int bonusSwitchTicker;
        private int bonusSwitchType;
        /// <summary>
        /// Once true, homing uses the 320 pixel range even in modes that start with 64. Reset
        /// clears it.
        /// </summary>
        public bool mbAlreadyHoming;
        private int ketsuiTicker = 60;

        /// <summary>
        /// Starts asleep with a placeholder sprite, so a new instance neither updates nor draws
        /// until Reset is called.
        /// </summary>
        public CashObj()
        {
            mOffsetPos = Vector2.Zero;
            rnd = new System.Random();
            Sprite = new Sprite(Config.nulltexture);
            Position = new Vector2(0f, 0f);
            Asleep = true;
        }

        /// <summary>
        /// Bounces the item off the screen edges and reports whether it has fallen past the bottom.
        /// The position comes from mCash, but the sprite origin and Direction used are this
        /// instance's own. Left and right borders flip X for every type. The top bounce skips cash,
        /// and the bottom bounce skips both cash and pcash. It returns true only for cash whose Y
        /// is at least ScreenHeight plus the origin Y, meaning fully below the screen. With an
        /// origin Y of 16 and a height of 720, cash is removed at Y 736 or more.
        /// </summary>
        public bool CheckOffScreen(CashObj mCash)
        {
            if (mCash.Position.X <= Sprite.Origin.X + Config.VertBorderWidth)
            {
                Direction.X = 1f;
            }
            if (mCash.Position.X >= (float)Config.ScreenWidth - Sprite.Origin.X - Config.VertBorderWidth)
            {
                Direction.X = -1f;
            }
            if (mCash.Position.Y <= Sprite.Origin.Y && mBonusType != eBonusType.cash)
            {
                Direction.Y = 1f;
            }
            if (mCash.Position.Y >= (float)Config.ScreenHeight - Sprite.Origin.Y && mCash.mBonusType != eBonusType.cash && mCash.mBonusType != eBonusType.pcash)
            {
                Direction.Y = -1f;
                // Without a horizontal component, a bounced item would bounce straight up and down
                // in place, so it is pushed left.
                if (Direction.X == 0f)
                {
                    Direction.X = -1f;
                }
            }
            if (mCash.Position.Y >= (float)Config.ScreenHeight + Sprite.Origin.Y && mCash.mBonusType == eBonusType.cash)
            {
                return true;
            }
            return false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Asleep)
            {
                return;
            }
            // Position is kept in world space; the horizontal scroll offset is added only for
            // drawing.
            Vector2 lvDrawPos = Position;
            lvDrawPos.X = lvDrawPos.X + World.mrHorizontalOffset;

            // Gems and both token types are drawn at alpha 10, every other type fully opaque.
            if (mBonusType != eBonusType.gem1 && mBonusType != eBonusType.gem2 && mBonusType != eBonusType.gem3 && mBonusType != eBonusType.gem4 && mBonusType != eBonusType.gem5 && mBonusType != eBonusType.gem6 && mBonusType != eBonusType.hardmodetoken && mBonusType != eBonusType.hypertoken)
            {
                alpha = 255;
            }
            else
            {
                alpha = 10;
            }

            Sprite.DrawWithAlpha(spriteBatch, lvDrawPos, Rotation, 0.5f, 255, 255, 255, alpha, 0f, 48);
        }

        public void Update(float lrStep)
        {

            // Sleeping pooled items do nothing, so Update can be called on every instance in a
            // collection.
            if (Asleep)
            {
                return;
            }

            // While CashBonusManager.DestroyHyperFrames is positive, a hyper power-up breaks
            // apart. It spawns cash for both players and a mushigem carried along its current
            // direction at speed 11, then lowers the hyper count without letting it go below zero.
            if (mBonusType == eBonusType.hyperpowerup && CashBonusManager.DestroyHyperFrames > 0)
            {
                CashBonusManager.SpawnCash(25, Position, 99, PlayerIndex.One);
                CashBonusManager.SpawnCash(25, Position, 99, PlayerIndex.Two);

                CashBonusManager.DoBonusObj(Config.MushiGem, Position, Direction, 11f, eBonusType.mushigem, false, false, 1000, false);
                CashBonusManager.HypersSpawned--;

                if (CashBonusManager.HypersSpawned < 0)
                    CashBonusManager.HypersSpawned = 0;
                Die();
                return;
            }

            // Set when any player's rage timer is above 5.5 plus 3 times their rage level. For
            // example, at rage level 1 the timer must exceed 8.5.
            bool bosstriggerdragonoid = false;

            for (int p = 0; p < Player.Players.Length; p++)
            {

                if (Player.Players[p].Ship != null)
                {
                    if (Player.Players[p].Ship.mrRageTimer > 7f + 3f * Player.Players[p].Ship.RAGE_LEVEL_IN_USE - 1.5f)
                        bosstriggerdragonoid = true;
                }
            }



            // During a boss fight with active boss explosions or high rage, gem-like items are
            // settled at once so they start falling and can home. World.RepulsionTimer is raised
            // to at least 0.5.
            if (Game1.LevelBoss.mbBossActive)
            {
                if (BossExplosions.maExplosions.Count > 0 || bosstriggerdragonoid)
                {
                    if (mBonusType == eBonusType.gem1 || mBonusType == eBonusType.gem2 ||
                        mBonusType == eBonusType.gem3 || mBonusType == eBonusType.gem4 ||
                        mBonusType == eBonusType.gem5 || mBonusType == eBonusType.gem6 ||
                        mBonusType == eBonusType.mushigem || mBonusType == eBonusType.penguin ||
                        mBonusType == eBonusType.hardmodetoken || mBonusType == eBonusType.hypertoken)
                    {
                        if (World.RepulsionTimer < 0.5f)
                        {
                            World.RepulsionTimer = 0.5f;
                        }
                        mbHasSettled = true;
                    }
                }
            }

            // The frame's step argument is replaced by Game1.trueTimeStep, so the lifespan always
            // counts real seconds.
            lrStep = Game1.trueTimeStep;
            mrLifeSpan -= lrStep;
            mnBonusTimer = 0;

            if (mnBonusTimer > 0)
            {
                mnBonusTimer--;
            }
            // Until homing starts, ketsuiTicker cycles and KetsuiTimer is kept at 1 or above.
            if (!mbAlreadyHoming)
            {
                ketsuiTicker--;
                if (ketsuiTicker < 0)
                    ketsuiTicker = 10;


                if (KetsuiTimer < 1)
                    KetsuiTimer = 1;
            }
            // Rescue items vanish once both players have no lives left. They spin a fixed 3
            // degrees per update, not scaled by time.
            if (mBonusType == eBonusType.p1rescue || mBonusType == eBonusType.p2rescue)
            {
                if (Player.PlayerLives[0] <= 0 && Player.PlayerLives[1] <= 0)
                {

                    Die();

                }

                mRotation += MathHelper.ToRadians(3f);
            }
            // Cash spins at 0.5 radians per second of real time.
            if (mBonusType == eBonusType.cash || mBonusType == eBonusType.pcash)
            {
                mRotation += 0.5f * lrStep;
            }
            if (mrLifeSpan < 0f && mBonusType == eBonusType.p1rescue || mrLifeSpan < 0f && mBonusType == eBonusType.p2rescue)
            {
                Die();
            }
            if (mrLifeSpan < 0f && mBonusType != eBonusType.cash && mBonusType != eBonusType.pcash && mBonusType != eBonusType.goldbar)
            {
                Die();
            }
            // Level items ignore their launch direction and settle immediately, so they are also
            // eligible for homing.
            if (mbIsPartOfLevel)
            {
                Direction.X = 0f;
                Direction.Y = 1f;
                Velocity = World.mScrollSpeed / 2f;
                mbHasSettled = true;
            }
            else
            {
                // Gem-like items first coast while slowing by 0.35 per frame, then fall. For
                // example, launched at 11 with a scroll speed of 8, the threshold is 1. After 28
                // frames the speed is 1.2, and after 29 it is 0.85, so the item settles.
                if (mBonusType == eBonusType.gem1 || mBonusType == eBonusType.gem2 ||
                        mBonusType == eBonusType.gem3 || mBonusType == eBonusType.gem4 ||
                        mBonusType == eBonusType.gem5 || mBonusType == eBonusType.gem6 ||
                        mBonusType == eBonusType.mushigem || mBonusType == eBonusType.penguin ||
                        mBonusType == eBonusType.hardmodetoken || mBonusType == eBonusType.hypertoken)
                {
                    // Settled gems fall straight down at no less than 2, gaining 0.05 per 60 Hz
                    // frame until the cap of 32.
                    if (mbHasSettled)
                    {
                        Direction.Y = 1f;
                        Direction.X = 0f;
                        if (Velocity < 2f)
                        {
                            Velocity = 2f;
                        }
                        Velocity += 0.05f * (Game1.timeStep * 60f);
                    }
                    else
                    {
                        Velocity -= 0.35f * (Game1.timeStep * 60f);
                        if (Velocity <= (World.mScrollSpeed / 8f))
                        {
                            mbHasSettled = true;
                        }
                    }
                }
                // Power-ups are treated as settled at once. Every 61 updates a hyper power-up
                // reverses its horizontal direction, and fire and laser items that were not
                // dropped by a player swap to the matching level of the other weapon, with a new
                // sprite and particle burst.
                if (mBonusType == eBonusType.hyperpowerup || mBonusType == eBonusType.fire1 || mBonusType == eBonusType.fire2 ||
                    mBonusType == eBonusType.fire3 || mBonusType == eBonusType.laser1 || mBonusType == eBonusType.laser2 || mBonusType == eBonusType.laser3 || mBonusType == eBonusType.bomb || mBonusType == eBonusType.p1rescue ||
                    mBonusType == eBonusType.p2rescue || mBonusType == eBonusType.powerup)
                {
                    mbHasSettled = true;
                    bonusSwitchTicker++;
                    if (bonusSwitchTicker > 60)
                    {
                        bonusSwitchTicker = 0;
                        if (mBonusType == eBonusType.hyperpowerup)
                        {
                            Direction.X *= -1;
                        }
                        if (!mbSpawnedByPlayer)
                        {
                            if (mBonusType == eBonusType.fire1)
                            {
                                Sprite.SetSpriteSheet(Config.ShopIcon_laser1);
                                ParticleObjManager.DoPhoenix(Position, 0, 0, 255);
                                mBonusType = eBonusType.laser1;
                            }
                            else if (mBonusType == eBonusType.fire2)
                            {
                                Sprite.SetSpriteSheet(Config.ShopIcon_laser2);
                                ParticleObjManager.DoPhoenix(Position, 0, 0, 255);
                                mBonusType = eBonusType.laser2;
                            }
                            else if (mBonusType == eBonusType.fire3)
                            {
                                Sprite.SetSpriteSheet(Config.ShopIcon_laser3);
                                ParticleObjManager.DoPhoenix(Position, 0, 0, 255);
                                mBonusType = eBonusType.laser3;
                            }
                            else
                            {
                                if (mBonusType == eBonusType.laser1)
                                {
                                    ParticleObjManager.DoPhoenix(Position, 255, 0, 0);
                                    Sprite.SetSpriteSheet(Config.ShopIcon_fire1);
                                    mBonusType = eBonusType.fire1;
                                }
                                else
                                {
                                    if (mBonusType == eBonusType.laser2)
                                    {
                                        ParticleObjManager.DoPhoenix(Position, 255, 0, 0);
                                        Sprite.SetSpriteSheet(Config.ShopIcon_fire2);
                                        mBonusType = eBonusType.fire2;
                                    }
                                    else
                                    {
                                        if (mBonusType == eBonusType.laser3)
                                        {
                                            ParticleObjManager.DoPhoenix(Position, 255, 0, 0);
                                            Sprite.SetSpriteSheet(Config.ShopIcon_fire3);
                                            mBonusType = eBonusType.fire3;
                                        }
                                    }
                                }
                            }
 
                        }
                    }
                }
            }
            // The cap is applied before HomingCash, which may add 0.25 for this frame's move.
            if (Velocity >= (32f))
            {
                Velocity = 32f;
            }
            // Homing runs before the move so that a new Direction takes effect in this same frame.
            HomingCash();
            // Gold bars ignore Direction and Velocity and move only with the ground speed.
            if (mBonusType == eBonusType.goldbar)
            {
                Position.Y += World.mrGroundSpeed;
            }
            else
            {
                Move(Direction, Velocity);
            }
            // The bounce check runs after the move, and only cash can be removed here.
            if (CheckOffScreen(this))
            {
                Die();
            }
            // The hitbox and mOffsetPos are in screen space: the world position, shifted by the
            // sprite origin for the hitbox, plus the horizontal scroll offset.
            Hitbox.X = (int)Position.X - (int)Sprite.Origin.X;
            Hitbox.Y = (int)Position.Y - (int)Sprite.Origin.Y;
            Hitbox.Width = Sprite.Width;
            Hitbox.Height = Sprite.Height;
            Hitbox.X += (int)World.mrHorizontalOffset;
            mOffsetPos = Position;
            mOffsetPos.X += (int)World.mrHorizontalOffset;
            Sprite.Update(Game1.timeStep);
        }

        /// <summary>
        /// Steers eligible items toward the nearest living player ship. Eligible items are settled
        /// gems, mushigems, penguins and hard mode tokens, hyper tokens at any time, and every item
        /// once the level end has been triggered. A missing or dying ship counts as 20000 away,
        /// above the starting best of 10000, so if no ship qualifies the target stays player 0. The
        /// range starts at 320, or 64 in the alt-fire cases below. Once homing it is always 320, it
        /// widens to 1000 during a boss and to 2000 at level end. For example, in hard mode with
        /// alt fire and no homing yet, an item 100 away stays put, while one 50 away homes, and
        /// from then on it uses 320.
        /// </summary>
        private void HomingCash()
        {
            if (mbHasSettled && mBonusType == eBonusType.gem1 || (mbHasSettled && mBonusType == eBonusType.gem2 || (mbHasSettled && mBonusType == eBonusType.gem3 || (mbHasSettled && mBonusType == eBonusType.gem4 || (mbHasSettled && mBonusType == eBonusType.gem5 || (mbHasSettled && mBonusType == eBonusType.gem6 || (mbHasSettled && mBonusType == eBonusType.mushigem || (mbHasSettled && mBonusType == eBonusType.penguin || (mbHasSettled && mBonusType == eBonusType.hardmodetoken || (mBonusType == eBonusType.hypertoken || LevelManager.mbLevelEndTriggered))))))))))
            {
                float distance = 10000f;
                float r = 0f;
                int target = 0;
                for (int i = 0; i < Player.Players.Length; i++)
                {
                    if (Player.Players[i].Ship != null)
                    {                    
                        if (!Player.Players[i].Ship.mbDying)
                            r = Vector2.Distance(Position, Player.Players[i].Ship.Position);
                        else
                            r = 20000f;
                    }
                    else
                        r = 20000f;
                    if (r < distance)
                    {
                        target = i;
                        distance = r;
                    }
                }
                float rMax = 100f;
                if (Player.Players[target].Ship != null)
                {
                    if (!Player.Players[target].Ship.mbDying)
                    {
                        // In hard and expert modes, alt fire shrinks the range to 64 for items not
                        // yet homing. Without alt fire the item is marked as homing here even if
                        // it is out of range.
                        if (Player.Players[target].Ship.mPlayStyle == ePlayDifficulty.hard || Player.Players[target].Ship.mPlayStyle == ePlayDifficulty.expert)
                        {
                            if (Player.Players[target].Ship.mbAltFireMode)
                            {
                                if (mbAlreadyHoming)
                                {
                                    rMax = 320f;
                                }
                                else
                                {
                                    rMax = 64f;
                                }
                            }
                            else
                            {
                                rMax = 320f;
                                mbAlreadyHoming = true;
                            }
                        }
                        else
                        {
                            // In other modes only penguins get the reduced alt-fire range;
                            // everything else is marked as homing.
                            if(mBonusType == eBonusType.penguin && Player.Players[target].Ship.mbAltFireMode)
                            {
                                if (mbAlreadyHoming)
                                {
                                    rMax = 320f;
                                }
                                else
                                {
                                    rMax = 64f;
                                }
                            }
                            else
                            {
                                rMax = 320f;
                                mbAlreadyHoming = true;
                            }
                        }
                        if (mbAlreadyHoming)
                        {
                            rMax = 320f;
                        }
                        if (Game1.LevelBoss.mbBossActive)
                        {
                            rMax = 1000f;
                        }
                        if (LevelManager.mbLevelEndTriggered)
                        {
                            rMax = 2000f;
                        }

                        if (distance <= rMax)
                        {
                            // Beyond 200 pixels the direction is snapped to -1, 0 or 1 per axis. A
                            // diagonal is therefore not normalized and moves about 1.41 times the
                            // velocity. Within 200 pixels it is the exact unit vector toward the
                            // ship.
                            if (distance > 200f)
                            {
                                Direction = Vector2.Zero;
                                if (Position.X < Player.Players[target].Ship.Position.X)
                                {
                                    Direction.X = 1f;
                                }
                                else
                                {
                                    if (Position.X > Player.Players[target].Ship.Position.X)
                                    {
                                        Direction.X = -1f;
                                    }
                                    else
                                    {
                                        Direction.X = 0f;
                                    }
                                }
                                if (Position.Y < Player.Players[target].Ship.Position.Y)
                                {
                                    Direction.Y = 1f;
                                }
                                else
                                {
                                    if (Position.Y > Player.Players[target].Ship.Position.Y)
                                    {
                                        Direction.Y = -1f;
                                    }
                                    else
                                    {
                                        Direction.Y = 0f;
                                    }
                                }
                            }
                            else
                            {
                                Vector2 d = Vector2.Normalize(Player.Players[target].Ship.Position - Position);
                                Direction = d;
                            }
                            // Velocity grows 0.25 per update while homing, up to the cap checked
                            // in Update.
                            Velocity += 0.25f;
                            mbAlreadyHoming = true;
                            return;
                        }
                    }
                }
                else
                {
                    // With no ship for the chosen target, the item falls straight down.
                    Direction.X = 0f;
                    Direction.Y = 1f;
                }
            }
        }

        /// <summary>
        /// Guarded so that repeated calls, such as a lifespan kill followed by an off-screen kill
        /// in the same update, notify CashBonusManager only once per life.
        /// </summary>
        public void Die()
        {
            if (!Asleep)
            {
                Asleep = true;
                CashBonusManager.ParticleDiedTrigger(this);
            }

        }

        /// <summary>
        /// Revives a pooled item with fresh per-life state. Cash always gets a 30 second lifespan
        /// and is never part of the level, whatever lIsPartOfLevel says. Level items get 100
        /// seconds and all others 15.
        /// </summary>
        public void Reset(SpriteSheet lSpriteSheet, Vector2 lPosition, Vector2 lDirection, float lrSpeed, eBonusType lBonusType, bool lIsPartOfLevel)
        {
            KetsuiTimer = 10;
            ketsuiTicker = 10;
            Sprite.mSheetMode = eSpriteDrawMode.singlespritesheet;
            bonusSwitchTicker = 0;
            bonusSwitchType = 1;
            mbSpawnedByPlayer = false;
            Asleep = false;
            Sprite.SetSpriteSheet(lSpriteSheet);
            Position = lPosition;
            Direction = lDirection;
            Velocity = lrSpeed;
            Rotation = 0f;
            mRotation = 0f;
            mBonusType = lBonusType;
            Sprite.RemoveOnLoop = false;
            Sprite.Asleep = false;
            mbHasSettled = false;
            mbSpecial = false;
            mbAlreadyHoming = false;
            mDrawColor.R = (byte)255;
            mDrawColor.G = (byte)165;
            mDrawColor.B = (byte)0;
            if (mBonusType == eBonusType.cash)
            {
                mrLifeSpan = 30f;
                mbIsPartOfLevel = false;
                return;
            }
            if (lIsPartOfLevel)
            {
                mbIsPartOfLevel = true;
                mrLifeSpan = 100f;
                return;
            }
            mbIsPartOfLevel = false;
            mrLifeSpan = 15f;
            return;
        }

        /// <summary>
        /// Velocity is in pixels per 60 Hz frame. For example, at a 1/30 s step a velocity of 4
        /// moves the item 8 pixels.
        /// </summary>
        public void Move(Vector2 direction, float velocity)
        {
            Position += direction * velocity * (Game1.timeStep * 60f);
        }
        public void SetSpriteSheet(SpriteSheet mSpriteSheet)
        {
            Sprite.SetSpriteSheet(mSpriteSheet);
        }

        /// <summary>
        /// Applies the reward for this item to the collecting player and then calls Die, except in
        /// the cases noted below where the item stays in play.
        /// </summary>
        public void GiveBonus(PlayerIndex lPindex)
        {
            eBonusType eB = mBonusType;
            bool mbA = true;
            if (eB == eBonusType.cash)
            {
                ScoreManager.mHyperCollected[(int)lPindex]++;
                ScoreManager.GrantScore((int)lPindex, 100L);
                AudioManager.PlaySound(SoundType.pickup_grade1);
                Die();
                return;
            }
            if (eB == eBonusType.pcash)
            {
                ScoreManager.mBonusCashCollected[(int)lPindex]++;
                ScoreManager.GrantScore((int)lPindex, 250L);
                AudioManager.PlaySound(SoundType.pickup_grade2);
                Die();
                return;
            }
            // Gem tiers 1 to 6 add that many mushi gems and base scores of 100, 200, 400, 800,
            // 1200 and 2000, each plus mnBonusTimer. A mushigem adds 8 gems and 4000.
            if (eB == eBonusType.gem1)
            {
                ScoreManager.MushiGemIncrease((int)lPindex, 1);
                ScoreManager.GrantScore((int)lPindex, 100 + mnBonusTimer);
                AudioManager.PlaySound(SoundType.pickup_grade1);
                Die();
                return;
            }
            if (eB == eBonusType.gem2)
            {
                ScoreManager.MushiGemIncrease((int)lPindex, 2);
                ScoreManager.GrantScore((int)lPindex, 200 + mnBonusTimer);
                AudioManager.PlaySound(SoundType.pickup_grade2);
                Die();
                return;
            }
            if (eB == eBonusType.gem3)
            {
                ScoreManager.MushiGemIncrease((int)lPindex, 3);
                ScoreManager.GrantScore((int)lPindex, 400 + mnBonusTimer);
                AudioManager.PlaySound(SoundType.pickup_grade3);
                Die();

                return;
            }
            if (eB == eBonusType.gem4)
            {
                ScoreManager.MushiGemIncrease((int)lPindex, 4);
                ScoreManager.GrantScore((int)lPindex, 800 + mnBonusTimer);
                AudioManager.PlaySound(SoundType.pickup_grade1);
                Die();
                return;
            }
            if (eB == eBonusType.gem5)
            {
                ScoreManager.MushiGemIncrease((int)lPindex, 5);
                ScoreManager.GrantScore((int)lPindex, 1200 + mnBonusTimer);
                AudioManager.PlaySound(SoundType.pickup_grade2);
                Die();
                return;
            }
            if (eB == eBonusType.gem6)
            {
                ScoreManager.MushiGemIncrease((int)lPindex, 6);
                ScoreManager.GrantScore((int)lPindex, 2000 + mnBonusTimer);
                AudioManager.PlaySound(SoundType.pickup_grade3);
                Die();
                return;
            }
            if (eB == eBonusType.mushigem)
            {
                ScoreManager.MushiGemIncrease((int)lPindex, 8);
                ScoreManager.GrantScore((int)lPindex, 4000 + mnBonusTimer);
                AudioManager.PlaySound(SoundType.pickup_grade3);
                Die();                    
                return;
            }
            // A rescue item gives a life to the named player only when the other player collects
            // it. Touching your own rescue item leaves it alive.
            if (eB == eBonusType.p1rescue)
            {
                if (lPindex == PlayerIndex.One)
                {
                    mbA = false;
                    return;
                }
                Player.PlayerLives[0]++;
                mbA = true;
                Die();
                return;
            }
            if (eB == eBonusType.p2rescue)
            {
                if (lPindex == PlayerIndex.Two)
                {
                    mbA = false;
                    return;
                }
                Player.PlayerLives[1]++;
                mbA = true;
                Die();
                return;
            }
            // The score is 100 times KetsuiTimer plus the current kill chain, plus 100 times
            // KetsuiTimer times the rage level while rage is active. For example, a KetsuiTimer of
            // 10, a chain of 20 and active rage level 2 give 1000 + 20 + 2000 = 3020, and the
            // stage counter gains 10, capped at 9999.
            if (eB == eBonusType.hardmodetoken)
            {
                if (Sprite.sheet == Config.HyperToken)
                {
                    KetsuiTimer = 10;
                }
                
                ScoreManager.GrantScore((int)lPindex, 100 * KetsuiTimer);
                ScoreManager.GrantScore((int)lPindex, ScoreManager.mnKillChainAmount[(int)lPindex]);
                if (Player.Players[(int)lPindex].Ship != null)
                {
                    if (Player.Players[(int)lPindex].Ship.mrRageTimer > 0f)
                    {
                        ScoreManager.GrantScore((int)lPindex, 100 * KetsuiTimer * Player.Players[(int)lPindex].Ship.RAGE_LEVEL_IN_USE);
                    }
                    ScoreManager.mnStageCounter[(int)lPindex] += KetsuiTimer;
                    if (ScoreManager.mnStageCounter[(int)lPindex] >= 9999)
                    {
                        ScoreManager.mnStageCounter[(int)lPindex] = 9999;
                    }
                }
                Die();
                return;
            }
            // Hyper tokens give 200 plus the kill chain, plus 750 per rage level while rage is
            // active, and add 2 to the stage counter, capped at 9999.
            if (eB == eBonusType.hypertoken)
            {
                ScoreManager.GrantScore((int)lPindex, 200L);
                ScoreManager.GrantScore((int)lPindex, ScoreManager.mnKillChainAmount[(int)lPindex]);
                if (Player.Players[(int)lPindex].Ship != null)
                {
                    if (Player.Players[(int)lPindex].Ship.mrRageTimer > 0f)
                    {
                        ScoreManager.GrantScore((int)lPindex, 750 * Player.Players[(int)lPindex].Ship.RAGE_LEVEL_IN_USE);
                    }
                    ScoreManager.mnStageCounter[(int)lPindex] += 2;
                    if (ScoreManager.mnStageCounter[(int)lPindex] >= 9999)
                    {
                        ScoreManager.mnStageCounter[(int)lPindex] = 9999;
                    }
                }
                Die();
                return;
            }
            // Penguins add 1 to the stage counter, half a unit of rage and 500 points.
            if (eB == eBonusType.penguin)
            {
                ScoreManager.mnStageCounter[(int)lPindex]++;
                if (ScoreManager.mnStageCounter[(int)lPindex] >= 9999)
                {
                    ScoreManager.mnStageCounter[(int)lPindex] = 9999;
                }
                ScoreManager.AwardRage((int)lPindex, 0.5f);
                ScoreManager.GrantScore((int)lPindex, 500L);
                if (mbA)
                {
                    Die();
                    return;
                }
            }
            else
            {
                // Hyper power-ups call into the ship with no null check on it.
                if (eB == eBonusType.hyperpowerup)
                {
                    Player.Players[(int)lPindex].Ship.ProcessHyperPowerup(eB);
                    Die();
                    return;
                }
                // Powerup, fire1 and laser1 are applied only to a living ship. If the ship is
                // dying, the item is not consumed.
                if (eB == eBonusType.powerup)
                {
                    if (!Player.Players[(int)lPindex].Ship.mbDying)
                    {
                        bool mbS = mbSpawnedByPlayer;
                        Player.Players[(int)lPindex].Ship.ProcessVariablePowerUp(eB, mbS);
                        Die();
                        return;
                    }
                }
                else
                {
                    if (eB == eBonusType.fire1)
                    {
                        if (!Player.Players[(int)lPindex].Ship.mbDying)
                        {
                            Player.Players[(int)lPindex].Ship.ProcessPowerUp(eB);
                            Die();
                            return;
                        }
                    }
                    else
                    {
                        if (eB == eBonusType.laser1)
                        {
                            if (!Player.Players[(int)lPindex].Ship.mbDying)
                            {
                                Player.Players[(int)lPindex].Ship.ProcessPowerUp(eB);
                                Die();
                                return;
                            }
                        }
                        else
                        {
                            // Gold bars pay 1000 per kill chain link, or 500 when the chain is
                            // zero. For example, a chain of 3 pays 3000.
                            if (eB == eBonusType.goldbar)
                            {
                                Vector2 vAd = Position;
                                int mnS = ScoreManager.mnKillChainAmount[(int)lPindex] * 1000;
                                if (mnS < 1000)
                                {
                                    mnS = 500;
                                }
                                vAd.X += World.mrHorizontalOffset;
                                ScoreManager.mGoldBarCollected[(int)lPindex] = ScoreManager.mGoldBarCollected[(int)lPindex] + 1;
                                ScoreManager.GrantScore((int)lPindex, mnS);
                                float num = ScoreManager.mnKillChainAmount[(int)lPindex] / 30f;
                                Die();
                                return;
                            }
                            // Bombs reward only a player who has a ship: 50 rage, 250000 plus 250
                            // per chain link, and one energy block up to the player's bomb
                            // capacity. The bomb is removed either way.
                            if (eB == eBonusType.bomb)
                            {
                                if (Player.Players[(int)lPindex].Ship != null)
                                {
                                    AudioManager.PlaySound(SoundType.pickup_bomb);
                                    ScoreManager.mrRageMeter[(int)lPindex] += 50f;
                                    ScoreManager.GrantScore((int)lPindex, 250000 + ScoreManager.mnKillChainAmount[(int)lPindex] * 250);
                                    if (ScoreManager.mnShieldBombEnergyBlocks[(int)lPindex] < Player.PlayerBombCapacity[(int)lPindex])
                                    {
                                        ScoreManager.mnShieldBombEnergyBlocks[(int)lPindex]++;
                                    }
                                }
                                Die();
                                return;
                            }
                            else
                            {
                                // Every remaining type, including fire2, fire3, laser2 and laser3,
                                // goes to both the inventory and the ship, with no check on
                                // whether the ship is dying.
                                Player.Players[(int)lPindex].Inventory.ProcessLevelPickup(eB, (int)lPindex);
                                Player.Players[(int)lPindex].Ship.ProcessPowerUp(eB);
                                Die();
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
