/*
 * Holds one shot's state and runs its movement, steering, child spawning and removal each frame.
 * An instance starts asleep. Reset wakes it with a fresh speed, heading, behaviour and tint. Die,
 * which Explode simply calls, puts it back to sleep and tells ProjectileObjManager. While the shot
 * is awake, Update checks the screen bounds, animates, ramps enemy speeds, handles expiry and
 * bombing, applies a rank-based speed multiplier and calls HandleBehaviour. HandleBehaviour
 * switches on ProjBehaviour to steer the shot or spawn children through
 * ProjectileObjManager.DoProjectile. Update then moves the shot and sets the scrolled OffsetPos
 * that Draw uses, reading shared statics such as World, Player.Players, PlayerShip.PlayerShips and
 * Game1.LevelBoss along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Chronoblast
{
    public partial class ProjectileObj
    {
        /// <summary>
        /// Unscrolled position. Update moves it by Direction times Velocity times mrDeflectTimer,
        /// and enemy shots are drawn at OffsetPos, which adds the horizontal scroll to it.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Heading that Update multiplies by speed. FacePoint renormalises it after each turn;
        /// values passed to Reset are stored as given.
        /// </summary>
        public Vector2 Direction;
        /// <summary>
        /// The heading at the end of the previous update. When Direction differs from it,
        /// mbDirtyDirection is set, so spriteRot is recomputed on the next update only when the
        /// heading has changed.
        /// </summary>
        public Vector2 LastDirection;
        /// <summary>
        /// Draw position. For player shots it equals Position; for enemy shots it is Position plus
        /// World.mrHorizontalOffset. Reset zeroes it, and Draw skips enemy shots until their first
        /// update has filled it in.
        /// </summary>
        public Vector2 OffsetPos;
        /// <summary>
        /// Point that HandleBehaviour steers toward while mbHasOptionTarget is set. For Akane's
        /// shots it is rebuilt each update from the clone or ship position.
        /// </summary>
        public Vector2 OptionTarget;
        /// <summary>
        /// Hitbox width and height. SetAnimationProperties sets them per sprite range, and
        /// SetHitBox then clamps enemy shots to 8 and forces player shots to 80.
        /// </summary>
        public Vector2 mHitBoxDimensions;
        /// <summary>
        /// Unit vector along which the ROTATE orbit centre drifts each update.
        /// </summary>
        public Vector2 mvRotCircleTravelDir;
        /// <summary>
        /// Centre of the ROTATE orbit; Position is placed on a circle around it.
        /// </summary>
        public Vector2 mvRotSource;
        public Vector2 taVector;
        /// <summary>
        /// Steering point for the gravity behaviours: 720 px below the shot, or a player ship's
        /// position while hibachigravity is homing.
        /// </summary>
        public Vector2 gravTarget;
        /// <summary>
        /// Homing point for FacePointAfter140; Reset zeroes it.
        /// </summary>
        public Vector2 tgtVec;

        public bool mbDueForPop;
        public int mnPlayerThatPopped;
        /// <summary>
        /// Per-update turn applied by TURNSIDE. It shrinks by 0.001 degree on every update.
        /// </summary>
        public float mrTurnAngleInRadians;
        /// <summary>
        /// Horizontal offset from the owner ship that CONSTANTLASER keeps each update.
        /// </summary>
        public float laserXOffset;
        /// <summary>
        /// When set, an enemy shot skips the bounce and the behaviour-specific speed ramps in
        /// Update, but the generic ramp to 6 still applies.
        /// </summary>
        public bool mbConeShot;
        public bool mbIsEvil;
        public bool mbMegaBullet;
        public ePilotClass megaPilotClass;
        public int shieldTolerance;
        /// <summary>
        /// Update counter. Reset starts player shots at 999 and enemy shots at 0, and Die zeroes
        /// it; Draw uses zero to hide enemy shots that have not been updated yet.
        /// </summary>
        public int frameLife;
        /// <summary>
        /// Seconds since the last MAGEROCKET trail particle; a particle is emitted at 0.1.
        /// </summary>
        public float mrRocketTrailTimer;
        /// <summary>
        /// Seconds a MAGEROCKET has spent without a live target; it is zeroed whenever a target is
        /// found.
        /// </summary>
        public float mrRocketTrackerExpiry;
        /// <summary>
        /// Suppresses the enemy speed ramps in Update. FacePointAfter140 sets it, as does the level
        /// 4 boss check.
        /// </summary>
        public bool noSpeedMul;
        public bool mbGraceBullet_Option;
        /// <summary>
        /// First and last sprite index of the animation loop. Animate cycles mnAnimFrame between
        /// them, inclusive.
        /// </summary>
        public int mnAnimFrameMin;
        public int mnAnimFrameMax;
        public int mnAnimFrame;
        /// <summary>
        /// Seconds accumulated toward the next frame. Animate advances the frame once this reaches
        /// mrAnimTimerMax, which the constructor sets to 0.1.
        /// </summary>
        public float mrAnimTimer;
        public float mrAnimTimerMax;
        public bool mbAnimated;
        /// <summary>
        /// When set, Update explodes the shot once mrExpiryTimer passes mrExpiryMax, which defaults
        /// to 1.5 seconds.
        /// </summary>
        public bool mbShouldExpire;
        public float mrExpiryTimer;
        public float mrExpiryMax;
        public bool mbHasOptionTarget;
        public float mOptionGlowScale;
        public float mrMaxDeflectTimer;
        private float mrTimeStepFix;
        public float mr_CHG_Velocity;
        public float StartVelocity;
        public Sprite mReticule;
        public eHitBoxName mHitBoxName;
        public Rectangle Hitbox;
        /// <summary>
        /// Source rectangle of the current tile in Config.ProjectileGridSheet, computed by
        /// SetSpriteParams.
        /// </summary>
        public Rectangle mSpriteBox;
        public EnemyObj mEnemyOwner;
        public List<Int32> mSplashedList;
        public bool mbReflected;
        /// <summary>
        /// Index into PlayerShip.PlayerShips, or -1 for none. AcquireTarget picks one at random.
        /// </summary>
        public int Target;
        /// <summary>
        /// Set once a SUICIDEBULLET has aimed at a player, so it flies straight from then on
        /// instead of re-aiming.
        /// </summary>
        public bool mbSuicideLocked;
        public float spriteRot;
        /// <summary>
        /// Distance moved so far, summed in Update. Fade, AOEBLAST, FacePointAfter140, SIDESHOOTER
        /// and MAGEROCKET compare it against their thresholds.
        /// </summary>
        public float distanceTravelled;
        /// <summary>
        /// Highest mnGemRankBonus seen on any player ship during this shot's life, capped at 5. It
        /// feeds the enemy movement multiplier.
        /// </summary>
        public int mnRank;
        /// <summary>
        /// Multiplier on movement. Reset sets it to 0.5 and Update adds lrStep each frame up to
        /// mrMaxDeflectTimer, so new shots start at half speed and ramp up.
        /// </summary>
        public float mrDeflectTimer;
        public int mnDeflectResistance;
        /// <summary>
        /// Speed ceiling, applied by SUICIDEBULLET and ACCEL only while mbSpeedCap is set. Reset
        /// sets it to 8.
        /// </summary>
        public float mrSpeedCap;
        public bool mbSpeedCap;
        /// <summary>
        /// Not read here; Reset zeroes it.
        /// </summary>
        public float mrChildAngle;
        public int mnGridX;
        public int mnGridY;
        public EnemyObj mTargetEnemy;
        /// <summary>
        /// Current orbit angle, in degrees, for ROTATE. It advances by mrRotationAmount each
        /// update.
        /// </summary>
        public float mrRotationOffset;
        public float mrRotSpeed;
        public float mrRotationAmount;
        /// <summary>
        /// Orbit radius for ROTATE, clamped to mrMaxRotDist. Once the centre has drifted past 720,
        /// mrMaxRotDist shrinks until the shot explodes.
        /// </summary>
        public float mrRotDistTracker;
        public float mrMaxRotDist;
        public float mvRotCircleTravelSpeed;
        /// <summary>
        /// Area in which a player shot cancels enemy shots in CheckBulletCancel: 64 by 64, centred
        /// on OffsetPos.
        /// </summary>
        public Rectangle mBulletCancelBox;
        public bool mbHasSwitched;
        /// <summary>
        /// Distance the ROTATE orbit centre has drifted, in units of mvRotCircleTravelSpeed times
        /// seconds.
        /// </summary>
        public float mrDistTracker;
        /// <summary>
        /// Distance a MAGEROCKET flies before it starts homing on mTarget.
        /// </summary>
        public float mrMageRocket_HomeAfter;
        public bool mbNoMageSwitch;
        public bool mbSpecialBullet;
        public bool mbCashReleased;
        /// <summary>
        /// One flag per player; Reset clears all four.
        /// </summary>
        public bool[] mbHasGrazedPlayer;
        /// <summary>
        /// Degrees added to the heading on every HandleBehaviours_New call, making the shot curve.
        /// </summary>
        public float mrSkew;
        public bool mbIsHyper;
        public bool mbNoDraw;
        public bool mbNoSmoke;
        /// <summary>
        /// Selects the branch HandleBehaviour runs. Several branches change it mid-flight, for
        /// example to NORMAL, gravity or SUICIDEBULLET.
        /// </summary>
        public eProjectileBehaviour ProjBehaviour;
        public float Damage;
        public float mrLifeSpan;
        /// <summary>
        /// Set when the heading has changed; the next Update recomputes spriteRot from Direction
        /// and clears it.
        /// </summary>
        public bool mbDirtyDirection;
        public float Velocity;
        /// <summary>
        /// True while the shot is inactive. Update and Draw return at once, and Reset clears the
        /// flag.
        /// </summary>
        public bool Asleep;
        /// <summary>
        /// True for shots fired by a player. It changes the bounds, hitbox size, drawing position,
        /// speed ramps and tint.
        /// </summary>
        public bool TaggedAsPlayer;
        public bool IgnoreVelocity;
        public PlayerIndex myPlayerIndex;
        public eProjectileSprite mSpriteIndex;
        //Render Stuff
        public bool mbHasAdditiveGlow;
        public float mrConversionResistance;
        public float mrAdditiveGlowScale;
        public float mrSuckedAngle;
        public float mrSuckedDistance;
        public bool mbNODEFLECT;
        public bool mbHasBeenBombed;
        private bool mbColorSet;
        public bool mbHasBeenListed;
        /// <summary>
        /// Tint bytes used by Draw and by the MAGEROCKET trail. SetSpriteParams overwrites red,
        /// green and blue, so any call to it replaces the colour chosen in Reset.
        /// </summary>
        public byte mcRed;
        public byte mcGreen;
        public byte mcBlue;
        public byte mcAlpha;
        /// <summary>
        /// Seconds since the last timed burst for FLOWERBURSTER, CIRCLESHOOTER and SIDESHOOTER.
        /// Reset sets it to 999, so any of these fires on its first update unless the spawner
        /// lowers it.
        /// </summary>
        public float mrShooterTimer;

        public int TargetNum;
        public EnemyObj mTarget;
        private int taLasLevel;
        private float taMaxDistance;

        public bool mbAwaitingActivation;
        public bool mbTurnEvil;
        public bool mbForceGlow;
        public int mnEnemyIndex;
        public bool mbFullWhite;
        public bool mbAffected;
        public bool mbDarkCore;
        public bool mbBonusCash;
        /// <summary>
        /// Extra rotation, in degrees, subtracted from the first angle in CircleExplode and in the
        /// ring fire of HandleBehaviourOriginal.
        /// </summary>
        public float mrCircleFireMod;
        /// <summary>
        /// Per-update flag, cleared at the start of each enemy update and set when a BOUNCE shot
        /// hits a wall.
        /// </summary>
        private bool lbBounce;
        private bool lbSlow;
        private bool lbCancel;

        /// <summary>
        /// Update count for TURNSIDE. After 360 it becomes a SUICIDEBULLET.
        /// </summary>
        private int bulletTicks = 0;
        /// <summary>
        /// Set by hibachigravity once the shot falls below its target ship; from then on it only
        /// falls.
        /// </summary>
        private bool mbCantTrack;

        /// <summary>
        /// Sets the frame loop and hitbox size for the sprite. A player shot first becomes a
        /// single-frame sprite. Nine disjoint index ranges then each set a loop and a square
        /// hitbox, so at most one range applies. For example, index 34 falls in 32..39, gets a
        /// 12x12 box and starts at frame 32. For an enemy sprite outside every range, the earlier
        /// animation fields are kept.
        /// </summary>
        public void SetAnimationProperties(eProjectileSprite lProjSprite)
        {
            Int32 lnIndexCheck = (Int32)lProjSprite;
            if (TaggedAsPlayer)
            {
                mbAnimated = false;
                mnAnimFrameMin = (Int32)lProjSprite;
                mnAnimFrameMax = (Int32)lProjSprite;
            }
            // A player shot whose index is in a range is still made animated here, because these
            // checks run after the player branch.
            if ((lnIndexCheck >= 32) && (lnIndexCheck <= 39))
            {
                mnAnimFrameMin = 32;
                mnAnimFrameMax = 39;
                mbAnimated = true;
                mHitBoxDimensions.X = 12;
                mHitBoxDimensions.Y = 12;
            }
            if ((lnIndexCheck >= 5) && (lnIndexCheck <= 8))
            {
                mnAnimFrameMin = 5;
                mnAnimFrameMax = 8;
                mbAnimated = true;
                mHitBoxDimensions.X = 10;
                mHitBoxDimensions.Y = 10;
            }
            if ((lnIndexCheck >= 40) && (lnIndexCheck <= 43))
            {
                mnAnimFrameMin = 40;
                mnAnimFrameMax = 43;
                mbAnimated = true;
                mHitBoxDimensions.X = 10;
                mHitBoxDimensions.Y = 10;
            }
            if ((lnIndexCheck >= 44) && (lnIndexCheck <= 47))
            {
                mnAnimFrameMin = 44;
                mnAnimFrameMax = 47;
                mbAnimated = true;
                mHitBoxDimensions.X = 14;
                mHitBoxDimensions.Y = 14;
            }
            if ((lnIndexCheck >= 9) && (lnIndexCheck <= 12))
            {
                mnAnimFrameMin = 9;
                mnAnimFrameMax = 12;
                mbAnimated = true;
                mHitBoxDimensions.X = 6;
                mHitBoxDimensions.Y = 6;
            }
            if ((lnIndexCheck >= 28) && (lnIndexCheck <= 31))
            {
                mnAnimFrameMin = 28;
                mnAnimFrameMax = 31;
                mbAnimated = true;
                mHitBoxDimensions.X = 6;
                mHitBoxDimensions.Y = 6;
            }
            if ((lnIndexCheck >= 13) && (lnIndexCheck <= 16))
            {
                mnAnimFrameMin = 13;
                mnAnimFrameMax = 16;
                mbAnimated = true;
                mHitBoxDimensions.X = 14;
                mHitBoxDimensions.Y = 14;
            }
            if ((lnIndexCheck >= 21) && (lnIndexCheck <= 24))
            {
                mnAnimFrameMin = 21;
                mnAnimFrameMax = 24;
                mbAnimated = true;
                mHitBoxDimensions.X = 10;
                mHitBoxDimensions.Y = 10;
            }
            if ((lnIndexCheck >= 17) && (lnIndexCheck <= 20))
            {
                mnAnimFrameMin = 17;
                mnAnimFrameMax = 20;
                mbAnimated = true;
                mHitBoxDimensions.X = 14;
                mHitBoxDimensions.Y = 14;
            }
            // Restart the loop at its first frame whenever the sprite animates.
            if (mbAnimated)
            {
                mnAnimFrame = mnAnimFrameMin;
            }
        }

        /// <summary>
        /// Advances the loop one frame each time the timer reaches mrAnimTimerMax. Any leftover
        /// time is dropped because the timer is zeroed. For frames 5..8, stepping from 8 gives 9,
        /// which wraps to 5. The new index is then turned into a tile rectangle by SetSpriteParams.
        /// </summary>
        public void Animate(float lrStep)
        {
            if (!mbAnimated)
                return;
            mrAnimTimer += lrStep;
            if(mrAnimTimer < mrAnimTimerMax)
                return;
            mnAnimFrame++;
            mrAnimTimer = 0;
            if (mnAnimFrame > mnAnimFrameMax)
            {
                mnAnimFrame = mnAnimFrameMin;
            }
            mSpriteIndex = (eProjectileSprite)mnAnimFrame;
            SetSpriteParams();
        }

        public void ResetChanges()
        {
            mr_CHG_Velocity = 0;
        }

        /// <summary>
        /// Allocates the reticule sprite, the splash list and the four graze flags, and leaves the
        /// shot asleep. Reset overwrites most of these values each time the shot is woken.
        /// </summary>
        public ProjectileObj()
        {
            mbMegaBullet = true;
            shieldTolerance = 120;
            tgtVec = Vector2.Zero;
            mrAnimTimerMax = 0.1f;
            mrExpiryMax = 1.5f;
            mOptionGlowScale = 1;
            OptionTarget = Vector2.Zero;
            mrMaxDeflectTimer = 1;
            mReticule = new Sprite(Config.nulltexture);
            mSplashedList = new List<int>();
            Target = -1;
            mnDeflectResistance = 1000;
            mrMaxRotDist = 256;
            mvRotSource = Vector2.Zero;
            mvRotCircleTravelDir = Vector2.Zero;
            mBulletCancelBox = new Rectangle(0, 0, 0, 0);
            mbHasGrazedPlayer = new bool[4];
            mrConversionResistance = 100;
            gravTarget = Vector2.Zero;
            Position = new Vector2(0, 0);
            Asleep = true;
            Damage = 1;
        }

        /// <summary>
        /// Finds the shot's tile in the grid sheet: the column is the index modulo TilesX and the
        /// row is the index divided by TilesX. For a sheet 8 tiles across with 32-pixel tiles,
        /// index 21 gives column 5 and row 2, so the box is at (160, 64). It then sets a blue tint,
        /// which pinksquidanim2 and pinksquidanim3 replace with red; alpha is left as it was.
        /// </summary>
        public void SetSpriteParams()
        {
            Int32 X = (Int32)mSpriteIndex % Config.ProjectileGridSheet.TilesX * Config.ProjectileGridSheet.TileWidth;
            Int32 Y = (Int32)mSpriteIndex / Config.ProjectileGridSheet.TilesX * Config.ProjectileGridSheet.TileHeight;
            mSpriteBox.X = X;
            mSpriteBox.Y = Y;
            mSpriteBox.Width = Config.ProjectileGridSheet.TileWidth;
            mSpriteBox.Height = Config.ProjectileGridSheet.TileHeight;
            mcRed = 20;
            mcGreen = 20;
            mcBlue = 220;

            switch (mSpriteIndex)
            {
                case eProjectileSprite.pinksquidanim3:
                    {
                        mcRed = 220;
                        mcGreen = 20;
                        mcBlue = 20;

                        break;
                    }
                case eProjectileSprite.pinksquidanim2:
                    {
                        mcRed = 220;
                        mcGreen = 20;
                        mcBlue = 20;

                        break;
                    }
                case eProjectileSprite.pinksquidanim4:
                    {
                        mcRed = 20;
                        mcGreen = 20;
                        mcBlue = 220;
                        break;
                    }
                case eProjectileSprite.bluecircleanim1:
                    {
                        mcRed = 20;
                        mcGreen = 20;
                        mcBlue = 220;

                        break;
                    }
            }
        }

        /// <summary>
        /// The border argument is overwritten: player shots may go 380 px past the edges and enemy
        /// shots 96 px. Horizontal limits are measured from the play area inside VertBorderWidth.
        /// For example, an enemy shot dies at Y at or below -96 or at or above ScreenHeight + 96.
        /// </summary>
        public bool CheckOffScreen(ProjectileObj mProjectile, Int32 screenBorderPixels)
        {
            if ((mProjectile.TaggedAsPlayer))
            {
                screenBorderPixels = 380;
            }
            else
                screenBorderPixels = 96;

            if (mProjectile.Position.X <= -screenBorderPixels + Config.VertBorderWidth)
            {
                return true;
            }
            if (mProjectile.Position.X >= Config.ScreenWidth - Config.VertBorderWidth + screenBorderPixels)
            {
                return true;
            }
            if (mProjectile.Position.Y <= -screenBorderPixels)
            {
                return true;
            }
            if (mProjectile.Position.Y >= Config.ScreenHeight + screenBorderPixels)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Centres a rectangle of mHitBoxDimensions on Position, with enemy sizes capped at 8 and
        /// player shots fixed at 80. For example, an enemy at (100, 200) with 10x10 dimensions
        /// becomes an 8x8 box at (96, 196). Enemy boxes are then shifted by
        /// World.mrHorizontalOffset into the same scrolled space as OffsetPos.
        /// </summary>
        public void SetHitBox()
        {
            if (!TaggedAsPlayer)
            {
                
                if ((this.mHitBoxDimensions.X > 8))
                {
                    this.mHitBoxDimensions.X = 8;
                }
                if ((this.mHitBoxDimensions.Y > 8))
                {
                    this.mHitBoxDimensions.Y = 8;
                }
            }
            else
            {
                this.mHitBoxDimensions.X = 80;
                this.mHitBoxDimensions.Y = 80;
            }
            this.Hitbox.X = ((Int32)(this.Position.X - (this.mHitBoxDimensions.X / 2)));
            this.Hitbox.Y = ((Int32)(this.Position.Y - (this.mHitBoxDimensions.Y / 2)));
            this.Hitbox.Width = (Int32)this.mHitBoxDimensions.X;
            this.Hitbox.Height = (Int32)this.mHitBoxDimensions.Y;
            if (!TaggedAsPlayer)
            {
                this.Hitbox.X = this.Hitbox.X + ((Int32)(World.mrHorizontalOffset));
            }
        }

        /// <summary>
        /// Draws the shot's tile of the projectile grid sheet inside the caller's batch: player
        /// shots at Position, enemy shots at OffsetPos (which a shot only has after its first
        /// update), turned by spriteRot and tinted with its colour.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if ((this.Asleep))
            {
                return;
            }
            Texture2D lTexture = Config.ProjectileGridSheet.Textures[0];
            if (lTexture == null || mbNoDraw || (!TaggedAsPlayer && frameLife == 0))
            {
                return;
            }
            Vector2 lPos = TaggedAsPlayer ? Position : OffsetPos;
            // Rotate about the tile centre, so spriteRot spins the shot in place around lPos.
            Vector2 lOrigin = new Vector2(mSpriteBox.Width / 2, mSpriteBox.Height / 2);
            spriteBatch.Draw(lTexture, lPos, mSpriteBox, new Color(mcRed, mcGreen, mcBlue, mcAlpha), spriteRot, lOrigin, 1f, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Radians to a unit vector in screen space: 0 points along +X and positive angles turn
        /// toward +Y, which is down the screen.
        /// </summary>
        public Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
        /// <summary>
        /// Inverse of AngleToVector, using Atan2(Y, X). The result lies in -pi..pi.
        /// </summary>
        public float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        private void LaserCancelling()
        {
        }

        /// <summary>
        /// Runs one frame for an awake shot while the game is not paused. The order matters:
        /// leaving the screen ends the frame at once, speed and multiplier changes come before
        /// HandleBehaviour, and HandleBehaviour may reposition or redirect the shot before the
        /// movement step applies Velocity.
        /// </summary>
        public void Update(float lrStep)
        {
            if ((World.mbPaused || this.Asleep))
            {
                return;
            }
            // Counting the update lets Draw show enemy shots, since Draw skips them while
            // frameLife is 0.
            frameLife++;

            // Cleared each frame before any behaviour can set them again.
            lbSlow = false;
            lbCancel = false;

            if (Game1.LevelBoss.mbBossActive)
            {
                // During the level 4 boss's first form, on even switcher values, every updated
                // shot stops gaining speed. The flag stays set until Reset.
                if (Config.CurrentLevel == 4 && Game1.LevelBoss.mnBossForm == 0 && Game1.LevelBoss.welravan_form1_switcher % 2 == 0)
                {
                    this.noSpeedMul = true;
                }
            }

            // The 128 passed here is replaced inside CheckOffScreen by 380 or 96.
            if ((CheckOffScreen(this, 128)))
            {
                this.Die();
                return;
            }
            if ((this.mbAnimated))
            {
                this.Animate(lrStep);
            }
            // Speed ramps for enemy shots. A behaviour-specific ramp runs first, then a generic
            // ramp adds 0.2 per update up to 6 unless noSpeedMul is set. For example, with no
            // other ramp, a shot stored at 2 reaches 6 after 20 updates.
            if ((TaggedAsPlayer == false))
            {
                this.lbBounce = false;
                if (!mbConeShot)
                {
                    if ((this.ProjBehaviour == eProjectileBehaviour.BOUNCE))
                    {
                        // BOUNCE reflects off the left and right play-area walls, assuming a
                        // 1280-wide screen, and off the top edge, using the hitbox width as the
                        // margin. There is no bottom wall, so the shot leaves downward and dies
                        // off-screen.
                        if ((this.Position.X < (Config.VertBorderWidth + Hitbox.Width)))
                        {
                            this.Position.X = Config.VertBorderWidth + Hitbox.Width;
                            this.Direction.X = this.Direction.X * -1;
                            this.lbBounce = true;
                        }
                        else if ((this.Position.X > (((1280 - Config.VertBorderWidth) - Hitbox.Width))))
                        {
                            this.Position.X = ((1280 - Config.VertBorderWidth) - Hitbox.Width);
                            this.Direction.X = this.Direction.X * -1;
                            this.lbBounce = true;
                        }
                        if ((this.Position.Y < Hitbox.Width))
                        {
                            this.Position.Y = Hitbox.Width;
                            this.Direction.Y = this.Direction.Y * -1;
                            this.lbBounce = true;
                        }
                    }
                    else
                    {
                        // Falling shots speed up by 0.05 per update, while rising ones lose 1% per
                        // update until gravity steering turns them down.
                        if (this.ProjBehaviour == eProjectileBehaviour.gravity)
                        {
                            if (Direction.Y > 0)
                            {
                                Velocity += 0.05f;
                            }
                            else
                            {
                                Velocity *= 0.99f;
                            }
                        }
                        else if (this.ProjBehaviour == eProjectileBehaviour.hibachigravity)
                        {
                            if (Direction.Y > 0)
                            {
                                Velocity += 0.05f;
                            }
                            else
                            {
                                Velocity *= 0.99f;
                            }
                        }
                        else if (GameModeManager.mDifficulty == ePlayDifficulty.expert)
                        {
                            // On expert difficulty, speed climbs by 0.1 per update up to half of
                            // mrMaxSpeed + 8.
                            if ((!this.noSpeedMul && (this.Velocity < ((ProjectileObjManager.mrMaxSpeed + 8) * 0.5))))
                            {
                                this.Velocity = this.Velocity + 0.1f;
                            }
                        }
                        else
                        {
                            if (Game1.LevelBoss.mbBossActive)
                            {
                                if ((!noSpeedMul && (this.Velocity < ((ProjectileObjManager.mrMaxSpeed + 8) * 0.5))))
                                {
                                    this.Velocity = this.Velocity + 0.2f;
                                }
                            }
                            else
                            {
                                // Outside boss fights, extreme mode raises speed toward mrMaxSpeed
                                // + 2.
                                if ((Config.mbExtremeMode && !noSpeedMul && (this.Velocity < ((ProjectileObjManager.mrMaxSpeed + 2)))))
                                {
                                    this.Velocity = this.Velocity + 0.1f;
                                }
                            }
                        }
                    }
                }
                if ((!noSpeedMul && (this.Velocity < 6)))
                {
                    this.Velocity = this.Velocity + 0.2f;
                }
            }
            // Every updated shot is given additive glow at scale 1.
            mbHasAdditiveGlow = true;
            mrAdditiveGlowScale = 1.0f;

            // Explode is called here without returning, so the rest of this update still runs on
            // the now-asleep shot.
            if ((this.mbShouldExpire))
            {
                this.mrExpiryTimer += lrStep;
                if ((this.mrExpiryTimer > this.mrExpiryMax))
                {
                    this.Explode(false);
                }
            }
            // Shots marked as bombed, for example by the repulsion step below, are removed once
            // they reach World.mrBulletBreakLinePos or move below it. Returning cash is spared.
            if ((this.mbHasBeenBombed && (this.Position.Y >= World.mrBulletBreakLinePos) && ProjBehaviour != eProjectileBehaviour.CASH_RETURN))
            {
                this.Explode(true);
                return;
            }
            Int32 i;
            // mnRank only rises during a shot's life, taking the largest gem rank bonus of any
            // present ship. Reset sets it back to 0.
            for (i = 0; (i < Player.Players.Length); i++)
            {
                if ((null != Player.Players[i].Ship))
                {
                    if ((Player.Players[i].Ship.mnGemRankBonus > this.mnRank))
                    {
                        this.mnRank = Player.Players[i].Ship.mnGemRankBonus;
                    }
                }
            }
            if ((this.mnRank > 5))
            {
                this.mnRank = 5;
            }
            // Enemy shots at rank r may move up to 1 + 0.05r times their Velocity. At rank 5 that
            // is 1.25, while player shots stay at 1. Starting from Reset's 0.5, the multiplier
            // reaches 1 after 30 updates of 1/60 s.
            if ((TaggedAsPlayer))
            {
                this.mrMaxDeflectTimer = 1;
            }
            else
            {
                this.mrMaxDeflectTimer = (1 + (0.05f * this.mnRank));
            }
            this.mrDeflectTimer += lrStep;
            if ((this.mrDeflectTimer > this.mrMaxDeflectTimer))
            {
                this.mrDeflectTimer = this.mrMaxDeflectTimer;
            }
            this.HandleBehaviour(lrStep);
            // While World.RepulsionTimer runs, enemy shots other than cash brake by 0.5 per update
            // to 0, lose their behaviour and are marked as bombed. The break-line check then
            // destroys them on later updates.
            if ((!this.TaggedAsPlayer && World.RepulsionTimer > 0f && ProjBehaviour != eProjectileBehaviour.CASH_RETURN))
            {
                Velocity -= 0.5f;
                if ((Velocity <= 0))
                {
                    Velocity = 0;
                }
                ProjBehaviour = eProjectileBehaviour.NORMAL;
                mbHasBeenBombed = true;
            }
            float lrVelocity = 0;
            lrVelocity = Velocity;
            // The step length is Velocity times mrDeflectTimer times timeStep times 60, and the
            // factor is 1 when Game1.timeStep is 1/60. For example, Velocity 6 with a multiplier
            // of 1.1 moves the shot 6.6 px.
            distanceTravelled += lrVelocity * mrDeflectTimer * (Game1.timeStep * 60);
            Position += Direction * (lrVelocity * mrDeflectTimer) * (Game1.timeStep * 60);
            
            if (this.mbDirtyDirection)
            {
                // Adding pi/2 makes a tile drawn pointing up face the heading. A shot moving
                // straight up, (0, -1), gets atan2 = -pi/2, which gives a rotation of 0.
                spriteRot = (float)(Math.Atan2(Direction.Y, Direction.X) + (Math.PI / 2));
                mbDirtyDirection = false;
            }
            
            // OffsetPos is refreshed after moving, so Draw, SetHitBox and CheckBulletCancel all
            // see this frame's scrolled position.
            this.OffsetPos = Position;
            if (!this.TaggedAsPlayer)
            {
                OffsetPos.X += World.mrHorizontalOffset;
            }
            // Cash shots rebuild their tile rectangle and tint every update.
            if ((ProjBehaviour == eProjectileBehaviour.CASH_RETURN))
            {
                SetSpriteParams();
            }
            // The change is only flagged here, so the new rotation is applied on the next update's
            // spriteRot step. Reset sets the flag so the first update orients the sprite.
            if (this.Direction != this.LastDirection)
            {
                mbDirtyDirection = true;
            }
            LastDirection = Direction;
            if (Damage <= 0)
            {
                this.Die();
            }
        }
        /// <summary>
        /// Spawns one SUICIDEBULLET and removes this shot. The child's angle is the heading minus
        /// mrCircleFireMod degrees minus 90 degrees plus 0.34 rad. Its speed starts at minus a
        /// quarter of this shot's speed, so it first drifts backward along that angle.
        /// SUICIDEBULLET then speeds it up and aims it at a player, and mrSpeedCap limits it to 3.
        /// </summary>
        public void CircleExplode()
        {
            float lr_of_Radians = MathHelper.ToRadians(mrCircleFireMod);
            float mrAngle = this.VectorToAngle(this.Direction) - lr_of_Radians - ((float)(Math.PI / 2)) + 0.34f;
            ProjectileObj lprojB = ProjectileObjManager.DoProjectile(eProjectileSprite.pinksquidanim2, this.Position, this.AngleToVector(mrAngle), -(this.Velocity / 4), 1f, Config.nulltexture, false, 0, false, eProjectileBehaviour.SUICIDEBULLET, 0, eHitBoxName.EnemyBulletSmall, mnEnemyIndex);
            lprojB.mbHasAdditiveGlow = true;
            lprojB.mbSpeedCap = true;
            lprojB.mrSpeedCap = 3;
            Explode(false);
        }

        /// <summary>
        /// A variant behaviour step. Enemy shots get a speed cap of World.RANK times 3, clamped to
        /// 7..13 (RANK 3 gives 9), and gain lrStep per call up to that cap. Every shot then turns
        /// by mrSkew degrees, and ROTATE orbits as in HandleBehaviour but with the centre drifting
        /// toward the target ship instead of straight down.
        /// </summary>
        private void HandleBehaviours_New(float lrStep)
        {
            if (!TaggedAsPlayer)
            {
                mrSpeedCap = World.RANK * 3;
                if (mrSpeedCap < 7)
                {
                    mrSpeedCap = 7;
                }
                if (mrSpeedCap > 13)
                {
                    mrSpeedCap = 13;
                }
                Velocity += lrStep;
                if (Velocity > mrSpeedCap)
                {
                    Velocity = mrSpeedCap;
                }
            }

            float tempAngle = MathHelper.ToDegrees(VectorToAngle(Direction));
            tempAngle += mrSkew;
            Direction = AngleToVector(MathHelper.ToRadians(tempAngle));
            if (this.ProjBehaviour == eProjectileBehaviour.ROTATE)
            {
                if ((this.mrRotDistTracker > this.mrMaxRotDist))
                {
                    this.mrRotDistTracker = this.mrMaxRotDist;
                }
                if (((Target <= PlayerShip.PlayerShips.Count) && ((Target >= 0) && (PlayerShip.PlayerShips[Target] != null))))
                {
                    this.mvRotCircleTravelDir = Vector2.Normalize((PlayerShip.PlayerShips[Target].Position - this.mvRotSource));
                }
                this.taVector = this.AngleToVector(MathHelper.ToRadians(this.mrRotationOffset));
                this.Direction = this.taVector;
                Position = (this.mvRotSource + (this.Direction * this.mrRotDistTracker));
                this.mrRotationOffset += this.mrRotationAmount;
                this.mvRotSource += (this.mvRotCircleTravelDir * (this.mvRotCircleTravelSpeed * lrStep));
                this.mrDistTracker += (this.mvRotCircleTravelSpeed * lrStep);
                if ((this.mrDistTracker > (720)))
                {
                    this.mrMaxRotDist--;
                    if ((this.mrMaxRotDist < 0))
                    {
                        this.Explode(false);
                    }
                }
            }
        }
        /// <summary>
        /// Steers the shot according to ProjBehaviour each update, and does nothing once the game
        /// is over. Some branches return early. Others fall through to the option-target steering
        /// and to the later independent blocks (TURNSIDE, SUICIDEBULLET, DECEL, REVERSE). A
        /// behaviour switched earlier in this call, such as TURNSIDE becoming SUICIDEBULLET, is
        /// therefore handled in the same update.
        /// </summary>
        private void HandleBehaviour(float lrStep)
        {
            if ((LevelManager.mbGameOver))
            {
                return;
            }
            if (ProjBehaviour == eProjectileBehaviour.gravity)
            {
                // Aims 720 px straight down. The tiny X nudge keeps the sign of the current drift
                // so the curve does not flip sides. Strength 30 turns only about a thirtieth of
                // the gap per frame.
                gravTarget = Position; gravTarget.Y += 720;
                gravTarget.X += Direction.X * 0.001f;
                FacePoint(gravTarget, 30);
                return;
            }
            else if(ProjBehaviour == eProjectileBehaviour.AOEBLAST)
            {
                // AOEBLAST stays pinned to its owner ship and sits distanceTravelled along its
                // heading, so it grows outward from the ship. It is removed after 164 px.
                if (Player.Players[(int)myPlayerIndex].Ship != null)
                {
                    this.Position = Player.Players[(int)myPlayerIndex].Ship.Position;
                    this.Position += (this.Direction * distanceTravelled);
                }
                if (distanceTravelled > 164)
                {
                    this.Explode(false);
                }
                return;
            }
            else if ((ProjBehaviour == eProjectileBehaviour.FacePointAfter140))
            {
                // Homing starts after 40 px of travel, not 140. Speed bleeds by 0.5 per update
                // down to about 7, the shot steers toward tgtVec, and it reverts to plain flight
                // once within 128 px of that point.
                this.noSpeedMul = true;
                if (distanceTravelled > 40)
                {
                    if (Velocity > 7)
                    {
                        Velocity -= 0.5f;
                    }
                    this.FacePoint(tgtVec, 10); //this value can be adjusted to make them tighter or looser in radius terms at high speeds.
                    if (Vector2.DistanceSquared(Position, tgtVec) < 128 * 128)
                    {
                        ProjBehaviour = eProjectileBehaviour.NORMAL;
                    }
                }
            }
            else if(ProjBehaviour == eProjectileBehaviour.hibachigravity)
            {
                // While falling, the shot picks a player and homes on the ship. Within 120 px it
                // stops homing: its heading is set from the ship to the shot and it becomes a slow
                // gravity shot. Once it has passed below the ship it only falls. At the HUD bar
                // line it is pinned there and relaunched straight up as a blue circle at speed 6.
                if (Direction.Y > 0)
                {
                    AcquireTarget();
                    if (Target <= PlayerShip.PlayerShips.Count && Target >= 0 && PlayerShip.PlayerShips[Target] != null)
                    {
                        gravTarget = PlayerShip.PlayerShips[Target].Position;
                        if (Vector2.DistanceSquared(Position, gravTarget) < 120 * 120 && !mbCantTrack)
                        {
                            Direction = Position - gravTarget;
                            Direction.Normalize();
                            Velocity = 2;
                            ProjBehaviour = eProjectileBehaviour.gravity;
                        }
                        else
                        {
                            if (mbCantTrack)
                            {
                                gravTarget = Position; gravTarget.Y += 720;
                                gravTarget.X += Direction.X * 0.001f;
                                FacePoint(gravTarget, 30);
                                // The bar line is the screen height of 720 minus the bottom HUD
                                // bar's tile height.
                                if (Position.Y >= 720 - Config.HUDBottomBarFG.TileHeight)
                                {
                                    this.Position.Y = 720 - Config.HUDBottomBarFG.TileHeight;
                                    ProjBehaviour = eProjectileBehaviour.NORMAL;
                                    Direction.X = 0;
                                    Direction.Y = -1;
                                    mSpriteIndex = eProjectileSprite.bluecircleanim1;
                                    this.SetAnimationProperties(eProjectileSprite.bluecircleanim1);
                                    Velocity = 6;
                                }
                            }
                            else
                            {

                                if (Position.Y > PlayerShip.PlayerShips[Target].Position.Y)
                                {
                                    mbCantTrack = true;
                                    if (Position.Y >= 720 - Config.HUDBottomBarFG.TileHeight)
                                    {
                                        this.Position.Y = 720 - Config.HUDBottomBarFG.TileHeight;
                                        ProjBehaviour = eProjectileBehaviour.NORMAL;
                                        Direction.X = 0;
                                        Direction.Y = -1;
                                        mSpriteIndex = eProjectileSprite.bluecircleanim1;
                                        this.SetAnimationProperties(eProjectileSprite.bluecircleanim1);
                                        Velocity = 6;
                                    }
                                    gravTarget = Position; gravTarget.Y += 720;
                                    gravTarget.X += Direction.X * 0.001f;
                                    FacePoint(gravTarget, 30);
                                    
                                }
                                else
                                {
                                    FacePoint(gravTarget, 30);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Rising shots are pulled back down the same way as gravity shots.
                    gravTarget = Position; gravTarget.Y += 720;
                    gravTarget.X += Direction.X * 0.001f;
                    FacePoint(gravTarget, 30);
                }
                return;
            }
            
            else if ((ProjBehaviour == eProjectileBehaviour.ROTATE))
            {
                // Places the shot on a circle around mvRotSource at radius mrRotDistTracker,
                // advances the angle by mrRotationAmount degrees and drifts the centre straight
                // down. After the centre has drifted 720, the radius cap drops by 1 per update and
                // the shot explodes when it goes below 0. With the constructor's 256, that takes
                // 257 updates. Update still adds its own Velocity step after this.
                if ((mrRotDistTracker > mrMaxRotDist))
                {
                    mrRotDistTracker = mrMaxRotDist;
                }
                mvRotCircleTravelDir = new Vector2(0, 1);
                
                taVector = AngleToVector(MathHelper.ToRadians(mrRotationOffset));
                Direction = taVector;
                Position = mvRotSource + Direction * mrRotDistTracker;
                mrRotationOffset += mrRotationAmount;
                mvRotSource += mvRotCircleTravelDir * mvRotCircleTravelSpeed * lrStep;

                mrDistTracker += mvRotCircleTravelSpeed * lrStep;
                if ((mrDistTracker > (720)))
                {
                    mrMaxRotDist--;
                    if ((mrMaxRotDist < 0))
                    {
                        Explode(false);
                    }
                }
                return;
            }
            else if ((ProjBehaviour == eProjectileBehaviour.Fade128))
            {
                // Both fade behaviours lose 1% of speed per update and remove the shot after 128
                // or 32 px of travel.
                this.Velocity = this.Velocity * 0.99f;
                if ((this.distanceTravelled > 128))
                {
                    this.Explode(false);
                }
                return;
            }
            else if ((this.ProjBehaviour == eProjectileBehaviour.Fade32))
            {
                this.Velocity = this.Velocity * 0.99f;
                if ((this.distanceTravelled > 32))
                {
                    this.Explode(false);
                }
                return;
            }
            else if ((this.ProjBehaviour == eProjectileBehaviour.CONSTANTLASER))
            {
                // The laser segment dies with its owner: it is removed when the ship is gone or
                // dying. Otherwise it follows the ship's X plus laserXOffset.
                if (Player.Players[(int)myPlayerIndex].Ship == null)
                {
                    this.Explode(false);
                    return;
                }
                if ((Player.Players[(int)myPlayerIndex].Ship.mbDying))
                {
                    this.Explode(false);
                    return;
                }
                this.Position.X = Player.Players[(int)myPlayerIndex].Ship.Position.X;
                this.Position.X = this.Position.X + this.laserXOffset;
                // For Akane, the laser segment is dropped once it is more than 32 px above the
                // beam tip, or when alt fire is released.
                if (Player.Players[(int)myPlayerIndex].Ship.GetPilotClass().Equals(ePilotClass.Akane))
                {
                    if ((this.Position.Y < (Player.Players[(int)myPlayerIndex].Ship.mBeamTipPos.Y - 32)))
                    {
                        this.Explode(false);
                    }
                    if (!Player.Players[(int)myPlayerIndex].Ship.mbAltFireMode)
                    {
                        this.Explode(false);
                    }
                }
            }
            else if ((this.ProjBehaviour == eProjectileBehaviour.MAGEROCKET))
            {
                // Every 0.1 s a rocket with a target leaves a faint glow particle in its own
                // colour, drifting at (0, 250).
                this.mrRocketTrailTimer = this.mrRocketTrailTimer + lrStep;
                if ((this.mrRocketTrailTimer >= 0.1f) && (this.mTarget != null))
                {
                    Vector4 tavec4 = Vector4.Zero;
                    Vector2 tavec2 = Vector2.Zero;
                    float tarScale2 = 0.75f;
                    float tarscale = 1.0f;
                    tavec4.X = this.mcRed / 255f;

                    tavec4.Y = this.mcGreen / 255f;

                    tavec4.Z = this.mcBlue / 255f;
                    tavec4.W = 0.1f;
                    tavec2.X = 0;

                    tavec2.Y = 250;
                    tarscale = 1f;
                    Game1.PGParticleSystem.AddDirectionalExpandingParticle(this.Position, tavec2, Config.mSmallGlow.Textures[0], false, true, tarscale, tarScale2, tavec4, 0f, tarscale, -0.1f, 0f);
                    this.mrRocketTrailTimer = 0f;
                }
                // When the target is gone, dying or asleep, the rocket picks the nearest enemy
                // within 320 px (20 times 16). Battleships, ground-layer enemies and enemies more
                // than 32 px off-screen are skipped. If none qualifies, the rocket is removed and
                // this call is repeated as NORMAL so the remaining plain-shot handling runs once.
                if ((this.mTarget == null || this.mTarget.mbDying || this.mTarget.Asleep))
                {
                    mrRocketTrackerExpiry += lrStep;

                    bool validtargetfound = false;
                    int targetproximitybest = 0;
                    float bestTargetDistance = 9999;
                    float lrDistanceCheck = 0;

                    for (int lobjective = 0; lobjective < EnemyObjManager.ActiveEnemies.Count; lobjective++)
                    {
                        if (lobjective <= EnemyObjManager.ActiveEnemies.Count && !EnemyObjManager.ActiveEnemies[lobjective].Asleep && !EnemyObjManager.ActiveEnemies[lobjective].mbDying && EnemyObjManager.ActiveEnemies[lobjective] != null && !EnemyObjManager.ActiveEnemies[lobjective].mbIsBattleship && !EnemyObjManager.ActiveEnemies[lobjective].mbGroundBGLayer && !EnemyObjManager.ActiveEnemies[lobjective].mbGroundFGLayer && !EnemyObjManager.ActiveEnemies[lobjective].CheckOffScreen(EnemyObjManager.ActiveEnemies[lobjective], 32))
                        {
                            lrDistanceCheck = Vector2.Distance(this.Position, EnemyObjManager.ActiveEnemies[lobjective].mPosition);
                            if ((lrDistanceCheck < bestTargetDistance) && (lrDistanceCheck < (20 * 16)))
                            {
                                targetproximitybest = lobjective;
                                bestTargetDistance = lrDistanceCheck;
                                validtargetfound = true;
                                mrRocketTrackerExpiry = 0;
                            }
                        }
                    }
                    if ((mrRocketTrackerExpiry > 0.05f))
                    {
                        validtargetfound = false;
                    }
                    if (!validtargetfound)
                    {
                        Explode(false);
                        ProjBehaviour = eProjectileBehaviour.NORMAL;
                        HandleBehaviour(lrStep);
                        return;
                    }
                    else
                    {
                        this.mTarget = EnemyObjManager.ActiveEnemies[targetproximitybest];
                    }
                }
                // Rockets gain 0.1 speed per update without a cap here. Once past
                // mrMageRocket_HomeAfter they home with strength 0.1, which multiplies the turn
                // tenfold and points the heading at the target almost at once.
                this.Velocity += 0.1f;
                if ((this.distanceTravelled >= mrMageRocket_HomeAfter))
                {
                    this.FacePoint(this.mTarget.mPosition, 0.1f);
                }
            }
            if (mbHasOptionTarget)
            {
                // Akane's player shots aim 900 px above the clone, or above the ship when alt fire
                // is off, and return before the rest of the dispatch. Other shots steer toward
                // OptionTarget at strength 1 and continue.
                if (TaggedAsPlayer && Player.Players[(int)myPlayerIndex].Ship != null && Player.Players[(int)myPlayerIndex].Ship.GetPilotClass() == ePilotClass.Akane)
                {
                    OptionTarget = Player.Players[(int)myPlayerIndex].Ship.AkaneClonePos;
                    if (!Player.Players[(int)myPlayerIndex].Ship.mbAltFireMode)
                    {
                        OptionTarget = Player.Players[(int)myPlayerIndex].Ship.Position;
                    }
                    OptionTarget.Y -= 900;
                    this.taVector = OptionTarget;
                    FacePoint(taVector, 0.75f);
                    return;
                }
                else
                {
                    this.taVector = OptionTarget;
                    FacePoint(taVector, 1f);
                }
            }
            if ((ProjBehaviour == eProjectileBehaviour.CASH_RETURN))
            {
                // At most 50 cash shots may activate per frame, counted on ProjectileObjManager.
                // Those over the limit wait at speed 0 and try again on a later update.
                if ((this.mbAwaitingActivation))
                {
                    if ((ProjectileObjManager.mnCashReturnActivationsThisFrame >= 50))
                    {
                        Velocity = 0;
                        return;
                    }
                    mbAwaitingActivation = false;
                    ProjectileObjManager.mnCashReturnActivationsThisFrame++;
                    // Activation always spawns one cash pickup at the shot. The shot then either
                    // dies or turns into a tiny hostile bullet.
                    CashBonusManager.SpawnCash(1, Position, 2, myPlayerIndex);
                    if (mbTurnEvil)
                    {
                        // The order matters. The behaviour and hitbox name are set first so
                        // SetHitBox and SetSpriteParams use them, and ProcessOverrides then
                        // reapplies the animation for the current sprite. The deflect timer set to
                        // 0 makes the new bullet start from a standstill and ramp up.
                        this.ProjBehaviour = eProjectileBehaviour.NORMAL;
                        this.mHitBoxName = eHitBoxName.TinyBullet;
                        this.mbAnimated = true;
                        this.SetHitBox();
                        this.SetSpriteParams();
                        this.ProcessOverrides();
                        this.mbIsEvil = true;
                        this.Velocity = 3;
                        mrDeflectTimer = 0;
                        mbTurnEvil = false;
                    }
                    else
                    {
                        this.Die();
                    }
                }
            }
            else if ((ProjBehaviour == eProjectileBehaviour.LASERBOMB || ProjBehaviour == eProjectileBehaviour.AOEBLAST || ProjBehaviour == eProjectileBehaviour.MAGEPROJCHILD || ProjBehaviour == eProjectileBehaviour.SWORDBLAST || mbHasOptionTarget))
            {
                this.CheckLaserDistance();
            }
            else if ((ProjBehaviour == eProjectileBehaviour.FLOWERBURSTER))
            {
                // With Reset's timer at 999, the burst fires on the first update unless the
                // spawner lowered the timer. The shot is then removed.
                this.mrShooterTimer = this.mrShooterTimer + lrStep;
                if ((this.mrShooterTimer > 0.5f))
                {
                    this.FlowerBurst(this.Position, this.Direction, eProjectileSprite.bluecircleanim3);
                    this.Explode(false);
                }
            }
            else if ((ProjBehaviour == eProjectileBehaviour.CIRCLESHOOTER))
            {
                // Every 0.2 s this fires seven shots 30 degrees (0.5236 rad) apart, at -60, -30,
                // 0, 30, 60, 90 and 120 degrees from the heading. Dark cores alternate, starting
                // with the first shot. Each child is a SUICIDEBULLET starting at minus a quarter
                // of this speed and capped at this speed; the shooter keeps flying.
                this.mrShooterTimer = this.mrShooterTimer + lrStep;
                if ((this.mrShooterTimer > 0.2f))
                {
                    float mrAngle = this.VectorToAngle(this.Direction) - ((float)(Math.PI / 2));
                    ProjectileObj lprojB;
                    float mrAngleFlowerSkew = 0.523598776f;
                    bool isDarkCore = false;
                    for (int i = 0; i <= 6; i++)
                    {
                        isDarkCore = !isDarkCore;
                        mrAngle += mrAngleFlowerSkew;
                        lprojB = ProjectileObjManager.DoProjectile(eProjectileSprite.blueskinnyanim1, this.Position, this.AngleToVector(mrAngle),
                        -(this.Velocity / 4), 1f, Config.nulltexture, false, 0, false, eProjectileBehaviour.SUICIDEBULLET, 0, eHitBoxName.EnemyBulletSmall, mnEnemyIndex);
                        lprojB.mrSpeedCap = this.Velocity;
                        lprojB.mbSpeedCap = true;
                        lprojB.mbDarkCore = isDarkCore;
                    }
                    this.mrShooterTimer = 0;
                }
            }
            else if ((ProjBehaviour == eProjectileBehaviour.SIDESHOOTER))
            {
                this.mrShooterTimer = this.mrShooterTimer + lrStep;

                // During the level 3 boss, a side shooter turns around and becomes ACCEL after 128
                // px.
                if (distanceTravelled > 128 && Config.CurrentLevel == 3 && Game1.LevelBoss.mbBossActive)
                {
                    mrShooterTimer = 0;
                    ProjBehaviour = eProjectileBehaviour.ACCEL;
                    Direction *= -1;
                }
                else
                {
                    if (Config.CurrentLevel == 3 && Game1.LevelBoss.mbBossActive)
                    {
                        // Fires one plain shot every 0.245 s during the level 3 boss, otherwise
                        // every 0.175 s. The shot goes 90 degrees counter-clockwise on screen from
                        // the heading, so a shooter moving right fires upward, at the same speed
                        // as the shooter.
                        if ((this.mrShooterTimer > 0.245f))
                        {
                            float taAngle = MathHelper.ToDegrees(VectorToAngle(Direction));
                            ProjectileObj lprojB;
                            Vector2 mvDir = AngleToVector(MathHelper.ToRadians(taAngle - 90));
                            lprojB = ProjectileObjManager.DoProjectile(eProjectileSprite.blueskinnyanim1, this.Position, mvDir, this.Velocity, 1f, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.TinyBullet, mnEnemyIndex);
                            lprojB.mbDarkCore = this.mbDarkCore;
                            this.mrShooterTimer = 0;
                        }
                    }
                    else
                    {
                        if ((this.mrShooterTimer > 0.175f))
                        {
                            float taAngle = MathHelper.ToDegrees(VectorToAngle(Direction));
                            ProjectileObj lprojB;
                            Vector2 mvDir = AngleToVector(MathHelper.ToRadians(taAngle - 90));
                            lprojB = ProjectileObjManager.DoProjectile(eProjectileSprite.blueskinnyanim1, this.Position, mvDir, this.Velocity, 1f, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.TinyBullet, mnEnemyIndex);
                            lprojB.mbDarkCore = this.mbDarkCore;
                            this.mrShooterTimer = 0;
                        }
                    }
                }
            }

            if (ProjBehaviour == eProjectileBehaviour.TURNSIDE)
            {
                // Turns the heading by the current amount each update while that amount shrinks by
                // 0.001 degree per update. After 360 updates the shot becomes an uncapped
                // SUICIDEBULLET, which the next block handles in this same call.
                Direction = Utility.AngleToVector(Utility.VectorToAngle(Direction) + mrTurnAngleInRadians);
                mrTurnAngleInRadians -= MathHelper.ToRadians(0.001f);
                bulletTicks++;
                if (bulletTicks > 360)
                {
                    ProjBehaviour = eProjectileBehaviour.SUICIDEBULLET;
                    mbSpeedCap = false;
                    mrSpeedCap = 7;

                }
            }
            if ((ProjBehaviour == eProjectileBehaviour.SUICIDEBULLET))
            {
                // Speed rises by 0.2 per 1/60 s, honouring mrSpeedCap only when mbSpeedCap is set.
                // A shot spawned at -2 moves backward until, after about 10 updates at 1/60 s, its
                // speed turns positive. It then aims once straight at a player ship and locks that
                // heading.
                this.Velocity += 0.2f * (lrStep * 60);
                if ((this.Velocity > this.mrSpeedCap) && (this.mbSpeedCap))
                {
                    Velocity = mrSpeedCap;
                }
                if (mbSuicideLocked)
                {
                    return;
                }
                if ((this.Velocity > 0))
                {
                    this.AcquireTarget();
                    if (Target <= PlayerShip.PlayerShips.Count && Target >= 0 && PlayerShip.PlayerShips[Target] != null)
                    {
                        this.Direction = Vector2.Normalize((PlayerShip.PlayerShips[Target].Position - this.Position));
                        this.mbSuicideLocked = true;
                    }
                }
            }
            if ((ProjBehaviour == eProjectileBehaviour.DECEL))
            {
                // Slows by 0.2 per 1/60 s while above 3, so it settles at or just below 3.
                if ((this.Velocity > 3))
                {
                    this.Velocity -= 0.2f * (lrStep * 60);
                }
            }

            if ((ProjBehaviour == eProjectileBehaviour.REVERSE))
            {
                // Speed drops by 0.1 per 1/60 s with no floor. It becomes negative and the shot
                // then moves backward along its heading.
                this.Velocity -= 0.2f * (lrStep * 30);
            }
        }

        /// <summary>
        /// Another behaviour step covering ROTATE, FLOWERBURSTER, SIDESHOOTER, CIRCLESHOOTER,
        /// CASH_RETURN, ACCEL, SUICIDEBULLET and the laser-style behaviours. It differs from
        /// HandleBehaviour in its firing intervals and patterns, and in how cash returns home and
        /// pays out.
        /// </summary>
        private void HandleBehaviourOriginal(float lrStep)
        {
            if ((LevelManager.mbGameOver))
            {
                return;
            }
            if ((ProjBehaviour == eProjectileBehaviour.ROTATE))
            {
                if ((this.mrRotDistTracker > this.mrMaxRotDist))
                {
                    this.mrRotDistTracker = this.mrMaxRotDist;
                }
                this.mvRotCircleTravelDir = new Vector2(0, 1);

                this.taVector = this.AngleToVector(MathHelper.ToRadians(this.mrRotationOffset));
                this.Direction = this.taVector;
                Position = (this.mvRotSource + (this.Direction * this.mrRotDistTracker));
                this.mrRotationOffset += this.mrRotationAmount;
                this.mvRotSource += (this.mvRotCircleTravelDir * (this.mvRotCircleTravelSpeed * lrStep));
                this.mrDistTracker += (this.mvRotCircleTravelSpeed * lrStep);
                if ((this.mrDistTracker > (720)))
                {
                    this.mrMaxRotDist--;
                    if ((this.mrMaxRotDist < 0))
                    {
                        this.Explode(false);
                    }
                }
            }
            else if ((this.ProjBehaviour == eProjectileBehaviour.FLOWERBURSTER))
            {
                this.mrShooterTimer = this.mrShooterTimer + lrStep;
                if ((this.mrShooterTimer > 0.5f))
                {
                    this.FlowerBurst(this.Position, this.Direction, eProjectileSprite.bluecircleanim3);
                    this.Explode(false);
                }
            }
            else if ((ProjBehaviour == eProjectileBehaviour.SIDESHOOTER))
            {
                mrShooterTimer += lrStep;
                // Every 0.75 s this fires a pair of plain shots at 90 degrees on either side of
                // the heading, at the shooter's speed.
                if ((this.mrShooterTimer > 0.75f))
                {
                    float taAngle = MathHelper.ToDegrees(VectorToAngle(Direction));
                    ProjectileObj lprojB;
                    Vector2 mvDir = AngleToVector(MathHelper.ToRadians(taAngle - 90));
                    lprojB = ProjectileObjManager.DoProjectile(eProjectileSprite.bluecircleanim1, this.Position, mvDir, this.Velocity, 1f, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, mnEnemyIndex);
                    lprojB.mbDarkCore = this.mbDarkCore;
                    mvDir = AngleToVector(MathHelper.ToRadians(taAngle + 90));
                    lprojB = ProjectileObjManager.DoProjectile(eProjectileSprite.bluecircleanim1, this.Position, mvDir, this.Velocity, 1f, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, mnEnemyIndex);
                    lprojB.mbDarkCore = this.mbDarkCore;
                    this.mrShooterTimer = 0;
                }
            }
            else if ((ProjBehaviour == eProjectileBehaviour.CIRCLESHOOTER))
            {
                mrShooterTimer += lrStep;
                // After 0.5 s this fires a ring of 19 ACCEL shots and removes the shooter. The
                // added 0.34 rad cancels the first decrement, so the first shot leaves at the
                // heading minus mrCircleFireMod minus 90 degrees, and each later shot is 0.34 rad
                // (about 19.5 degrees) further round. 19 steps cover about 6.46 rad, a little more
                // than a full turn.
                if ((this.mrShooterTimer > 0.5f))
                {
                    float lr_of_Radians = MathHelper.ToRadians(mrCircleFireMod);
                    float mrAngle = this.VectorToAngle(this.Direction) - lr_of_Radians - ((float)(Math.PI / 2)) + 0.34f;
                    ProjectileObj lprojB;
                    bool isDarkCore = false;
                    for (int i = 0; i <= 18; i++)
                    {
                        isDarkCore = !isDarkCore;
                        mrAngle -= 0.34f;
                        lprojB = ProjectileObjManager.DoProjectile(eProjectileSprite.blueskinnyanim1, this.Position, this.AngleToVector(mrAngle),
                        -(this.Velocity / 4), 1f, Config.nulltexture, false, 0, false, eProjectileBehaviour.ACCEL, 0, eHitBoxName.EnemyBulletSmall, mnEnemyIndex);
                        lprojB.mrSpeedCap = this.Velocity;
                        lprojB.mbSpeedCap = true;
                        lprojB.mbDarkCore = isDarkCore;
                    }
                    this.mrShooterTimer = 0;
                    Explode(false);
                }
            }
            if ((this.ProjBehaviour == eProjectileBehaviour.ROTATE))
            {
                if ((this.mrRotDistTracker > this.mrMaxRotDist))
                {
                    this.mrRotDistTracker = this.mrMaxRotDist;
                }
                // This ROTATE step drifts the orbit centre toward the target ship rather than
                // straight down.
                if (((Target <= PlayerShip.PlayerShips.Count) && ((Target >= 0) && (PlayerShip.PlayerShips[Target] != null))))
                {
                    this.mvRotCircleTravelDir = Vector2.Normalize((PlayerShip.PlayerShips[Target].Position - this.mvRotSource));
                }
                this.taVector = this.AngleToVector(MathHelper.ToRadians(this.mrRotationOffset));
                this.Direction = this.taVector;
                Position = (this.mvRotSource + (this.Direction * this.mrRotDistTracker));
                this.mrRotationOffset += this.mrRotationAmount;
                this.mvRotSource += (this.mvRotCircleTravelDir * (this.mvRotCircleTravelSpeed * lrStep));
                this.mrDistTracker += (this.mvRotCircleTravelSpeed * lrStep);
                if ((this.mrDistTracker > (720)))
                {
                    this.mrMaxRotDist--;
                    if ((this.mrMaxRotDist < 0))
                    {
                        this.Explode(false);
                    }
                }
                return;
            }
            if ((ProjBehaviour == eProjectileBehaviour.CASH_RETURN))
            {
                this.mbDarkCore = false;
                // Cash speeds up by 1 per 1/60 s up to 32. Within 128 px (1024 >> 3) of taVector,
                // which holds the ship position from the previous call, it grants a cash or
                // premium-cash bonus with its pickup sound and is removed. Without a ship it is
                // removed at once.
                this.Velocity += 1f * (Game1.timeStep * 60);
                if ((this.Velocity > 32))
                {
                    Velocity = 32;
                }
                if ((Player.Players[(int)myPlayerIndex].Ship != null))
                {
                    float ldist = Vector2.Distance(this.Position, taVector);
                    if ((ldist < (1024 >> 3)))
                    {
                        if (this.mbBonusCash)
                        {
                            CashBonusManager.GrantBonusExternally(this.myPlayerIndex, eBonusType.pcash);
                            AudioManager.PlaySound(SoundType.pickup_grade3);
                        }
                        else
                        {
                            CashBonusManager.GrantBonusExternally(this.myPlayerIndex, eBonusType.cash);
                            AudioManager.PlaySound(SoundType.pickup_grade1);
                        }
                        this.Explode(false);
                    }
                    taVector = Player.Players[(int)myPlayerIndex].Ship.Position;
                    FacePoint(taVector, 1.25f);
                    return;
                }
                this.Explode(false);
            }
            if ((ProjBehaviour == eProjectileBehaviour.ACCEL))
            {
                // ACCEL adds 0.1 per 1/60 s, with a hard ceiling of 32 and also mrSpeedCap when
                // mbSpeedCap is set. Shots spawned with negative speed therefore reverse and then
                // fly outward.
                this.Velocity += 0.1f * (lrStep * 60);
                if ((this.Velocity > 32))
                {
                    this.Velocity = 32;
                }
                if ((this.Velocity > this.mrSpeedCap) && (this.mbSpeedCap))
                {
                    Velocity = mrSpeedCap;
                }
            }

            if ((ProjBehaviour == eProjectileBehaviour.SUICIDEBULLET))
            {
                // Same as in HandleBehaviour, but with an extra hard ceiling of 10.
                this.Velocity += 0.2f * (lrStep * 60);
                if ((this.Velocity > 10))
                {
                    this.Velocity = 10;
                }
                if ((Velocity > this.mrSpeedCap) && (this.mbSpeedCap))
                {
                    Velocity = mrSpeedCap;
                }
                if ((this.Velocity > 0 && !mbSuicideLocked))
                {
                    this.AcquireTarget();
                    if (Target <= PlayerShip.PlayerShips.Count && Target >= 0 && PlayerShip.PlayerShips[Target] != null)
                    {
                        this.Direction = Vector2.Normalize((PlayerShip.PlayerShips[Target].Position - this.Position));
                        this.mbSuicideLocked = true;
                    }
                }
            }
            else if ((ProjBehaviour == eProjectileBehaviour.LASERBOMB || ProjBehaviour == eProjectileBehaviour.AOEBLAST || ProjBehaviour == eProjectileBehaviour.MAGEPROJCHILD || ProjBehaviour == eProjectileBehaviour.SWORDBLAST))
            {
                this.CheckLaserDistance();
            }
        }

        /// <summary>
        /// Turns the heading toward lTgtPos. later1 points from the target to the shot, and adding
        /// (Direction - later1) / lDiffAmount pushes the heading away from it, that is toward the
        /// target; larger amounts turn more gently. For example, heading (1, 0) with the target
        /// straight below and strength 30 gives about (0.9995, 0.032) after renormalising, roughly
        /// 1.8 degrees of turn per frame at 1/60 s. A heading pointing exactly away from the target
        /// is left unchanged.
        /// </summary>
        public void FacePoint(Vector2 lTgtPos, float lDiffAmount)
        {
            Vector2 later1 = Vector2.Normalize(Position - lTgtPos);
            Vector2 mvDiffVec = Direction - later1;
            mvDiffVec /= lDiffAmount;
            Direction += mvDiffVec * (Game1.timeStep * 60);
            this.Direction.Normalize();
        }

        /// <summary>
        /// Keeps an existing target, or picks a random ship index when there is none and ships
        /// exist. An index at or beyond the ship count is cleared, and the method then returns -1.
        /// </summary>
        public Int32 AcquireTarget()
        {
            if ((PlayerShip.PlayerShips.Count > 0 && Target == -1))
            {
                // rnd is a single Random shared by all shots.
                Target = rnd.Next(PlayerShip.PlayerShips.Count);
            }
            if (Target != -1)
            {
                if ((Target >= PlayerShip.PlayerShips.Count))
                {
                    Target = -1;
                }
                return Target;
            }
            return -1;
        }

        private void CheckLaserDistance()
        {
            
        }

        /// <summary>
        /// Player shots only. Enemy shots from the large-projectile grid cells near Position are
        /// cancelled if they are awake, not nullified, not being sucked in, not returning as cash,
        /// and inside a 64-pixel box around OffsetPos. Each cancelled shot is removed and gives the
        /// owner 1 point and one kill-chain step.
        /// </summary>
        private void CheckBulletCancel()
        {
            if ((this.TaggedAsPlayer == false))
            {
                return;
            }
            Vector2 lposition = this.Position;
            this.mBulletCancelBox.Width = 64;
            this.mBulletCancelBox.Height = 64;
            this.mBulletCancelBox.X = (Int32)this.OffsetPos.X - 32;
            this.mBulletCancelBox.Y = (Int32)this.OffsetPos.Y - 32;
            Int32 lnResults = 0;
            // GetNeighbourIndices returns the start offset into m_gridcache and writes the number
            // of entries to read into lnResults.
            Int32 lnCache = Game1.mLargeEnemyProjGrid.GetNeighbourIndices(lposition, ref lnResults);
            for (Int32 i = 0; (i < lnResults); i++)
            {
                Int32 lnProjIndex = Game1.mLargeEnemyProjGrid.m_gridcache[(lnCache + i)];
                if ((((((ProjectileObjManager.ActiveProjectiles[lnProjIndex].ProjBehaviour != eProjectileBehaviour.nullified) && (ProjectileObjManager.ActiveProjectiles[lnProjIndex].ProjBehaviour != eProjectileBehaviour.SUCKEDIN)) && (ProjectileObjManager.ActiveProjectiles[lnProjIndex].ProjBehaviour != eProjectileBehaviour.CASH_RETURN)) && ((ProjectileObjManager.ActiveProjectiles[lnProjIndex].Asleep == false)
                                && (ProjectileObjManager.ActiveProjectiles[lnProjIndex].TaggedAsPlayer == false))) && this.mBulletCancelBox.Intersects(ProjectileObjManager.ActiveProjectiles[lnProjIndex].Hitbox)))
                {
                    ProjectileObjManager.ActiveProjectiles[lnProjIndex].mrDeflectTimer = 0.1f;
                    ProjectileObjManager.ActiveProjectiles[lnProjIndex].mbShouldExpire = true;
                    ProjectileObjManager.ActiveProjectiles[lnProjIndex].Explode(true);
                    ScoreManager.GrantScore((Int32)this.myPlayerIndex, 1);
                    ScoreManager.mnKillChainAmount[(Int32)this.myPlayerIndex]++;
                }
            }
        }
        /// <summary>
        /// Only refreshes the hitbox from the current position and dimensions.
        /// </summary>
        private void CheckAllCollisions()
        {
            this.SetHitBox();
        }

        /// <summary>
        /// If more than 1000 shots are active, this shot is removed silently instead of bursting.
        /// Otherwise seven rings are fired, for odd i from 23 down to 11. Each ring has i + 1 ACCEL
        /// shots spaced 360/i degrees apart, so the last shot lands one step past a full turn, on
        /// the first shot's angle, and 126 shots are fired in all. Ring i starts at speed -(i/2.5)
        /// and is capped at i/2.5: ring 23 moves backward at 9.2 first and then outward up to 9.2.
        /// </summary>
        public void FlowerBurst(Vector2 lFirePos, Vector2 lBaseDir, eProjectileSprite lSprite)
        {
            if ((ProjectileObjManager.ActiveProjectiles.Count > 1000))
            {
                this.Explode(true);
                return;
            }
            float tmpAngle = MathHelper.ToDegrees(VectorToAngle(lBaseDir));
            for (int i = 24; i > 10; i--)
            {
                if (i % 2 != 0)
                {
                    tmpAngle = MathHelper.ToDegrees(VectorToAngle(lBaseDir));
                    float lrAngleStep = 360f / i;
                    for (int j = 0; j <= i; j++)
                    {
                        tmpAngle += lrAngleStep;

                        ProjectileObj proj = ProjectileObjManager.DoProjectile(lSprite, lFirePos, this.AngleToVector(MathHelper.ToRadians(tmpAngle)), -(i / 2.5f), 1f, Config.nulltexture, false, 0, false, eProjectileBehaviour.ACCEL, 0, eHitBoxName.EnemyBulletSmall, mnEnemyIndex);
                        proj.mbHasAdditiveGlow = true;
                        proj.mbSpeedCap = true;
                        proj.mrSpeedCap = (i / 2.5f);
                        proj.mbDarkCore = this.mbDarkCore;
                    }
                }
            }
        }

        /// <summary>
        /// Puts an awake shot to sleep and tells ProjectileObjManager once. Further calls only zero
        /// frameLife, so the manager is notified once per life. A dying player firefly also lowers
        /// its ship's firefly count.
        /// </summary>
        public void Die()
        {
            frameLife = 0;
            if (!Asleep)
            {
                if ((this.ProjBehaviour == eProjectileBehaviour.FIREFLY && TaggedAsPlayer && Player.Players[(int)myPlayerIndex].Ship != null))
                {
                    Player.Players[(int)myPlayerIndex].Ship.mnFireFlyCount--;
                }
                frameLife = 0;
                this.Asleep = true;
                ProjectileObjManager.ProjectileDiedTrigger(this);
            }
        }

        /// <summary>
        /// Removal is the same whether silent or not: it just calls Die.
        /// </summary>
        public void Explode(bool lbSilently)
        {
            this.Die();
        }

        /// <summary>
        /// Wakes a shot and clears all per-life state before reuse, so a fired shot does not
        /// inherit homing, timers, locks or flags from its last life. With mSetPlayerIndex the shot
        /// becomes a player shot with frameLife 999. Otherwise it becomes an enemy shot whose speed
        /// is halved, so a requested 8 is stored as 4.
        /// </summary>
        public void Reset(SpriteSheet mSpriteSheet, Vector2 mPosition, Vector2 mDirection, float mSpeed, float mDamage, SpriteSheet mExplosionSheet, PlayerIndex mPIndex, bool mSetPlayerIndex, eProjectileBehaviour behaviour, Int32 mRocketSkew, eHitBoxName mHBName)
        {
            tgtVec = Vector2.Zero;
            noSpeedMul = false;
            mbGraceBullet_Option = false;
            mbCantTrack = false;
            bulletTicks = 0;
            mbConeShot = false;
            mrTurnAngleInRadians = 0;
            mbMegaBullet = false;
            this.Asleep = false;
            mbNoDraw = false;
            mbHasOptionTarget = false;
            OptionTarget = Vector2.Zero;
            this.Damage = mDamage;
            this.Position = mPosition;
            this.Direction = mDirection;
            this.Velocity = mSpeed;
            this.ProjBehaviour = behaviour;
            this.mbDirtyDirection = true;
            this.spriteRot = 0;
            this.mbColorSet = false;
            this.distanceTravelled = 0;
            this.mbHasBeenBombed = false;
            this.mbHasBeenListed = false;
            this.mrLifeSpan = 0;
            this.mTargetEnemy = null;
            this.mrRotationOffset = 0;
            this.mrRotSpeed = 0;
            this.mrRotationAmount = 0;
            this.mrRotDistTracker = 0;
            this.mvRotSource = Vector2.Zero;
            // Alpha 250, nearly opaque.
            this.mcAlpha = (Int32)255 - 5;
            this.mrDistTracker = 0f;
            this.mrMageRocket_HomeAfter = 0;
            this.mbNoMageSwitch = false;
            this.TargetNum = -1;
            this.mTarget = null;
            this.mrChildAngle = 0;
            this.mrTimeStepFix = 0;
            this.mbForceGlow = false;
            this.mbSpecialBullet = false;
            this.mbCashReleased = false;
            this.mbFullWhite = false;
            this.mbIsHyper = false;
            this.mbSpeedCap = false;
            this.mbNoSmoke = false;
            this.mbHasSwitched = false;
            // Movement starts at half the speed given by Velocity, and Update raises this
            // multiplier toward mrMaxDeflectTimer.
            this.mrDeflectTimer = 0.5f;
            this.mbAffected = false;
            this.mrRocketTrackerExpiry = 0;
            mbAwaitingActivation = false;
            mbTurnEvil = false;
            mbDueForPop = false;
            mbIsEvil = false;
            mbShouldExpire = false;
            mrExpiryTimer = 0;
            mnRank = 0;
            mbAnimated = false;
            mbReflected = false;
            shieldTolerance = 255;
            mrSkew = 0;
            // Not read here; it is reset here each life.
            mnDeflectResistance = 60;
            // A high value makes timed shooters fire on their first update.
            mrShooterTimer = 999;
            mbDarkCore = false;
            mbBonusCash = false;
            Target = -1;
            mbSuicideLocked = false;
            mnEnemyIndex = 0;
            mrCircleFireMod = 0;
            mbNODEFLECT = false;
            
            for (int i = 0; i < 4; i++)
                mbHasGrazedPlayer[i] = false;
            mbHasAdditiveGlow = false;
            if (mSetPlayerIndex)
            {
                this.frameLife = 999;
                this.myPlayerIndex = mPIndex;
                TaggedAsPlayer = true;
            }
            else
            {
                this.frameLife = 0;
                Velocity *= 0.5f;
                TaggedAsPlayer = false;
            }
            mrSpeedCap = 8;

            this.mHitBoxName = mHBName;
            // mbColorSet was cleared above, so one of these branches runs on every Reset. Player
            // shots take the ship's shield colour, or keep their old tint if the ship is missing.
            // Enemy shots are set to white.
            if ((TaggedAsPlayer && !mbColorSet))
            {
                if (null != Player.Players[(int)myPlayerIndex].Ship)
                {
                    mcRed = Player.Players[(int)myPlayerIndex].Ship.shieldColor.R;
                    mcBlue = Player.Players[(int)myPlayerIndex].Ship.shieldColor.B;
                    mcGreen = Player.Players[(int)myPlayerIndex].Ship.shieldColor.G;
                    this.mbColorSet = true;
                }
            }
            else if (!mbColorSet)
            {
                mcRed = 255;
                mcGreen = 255;
                mcBlue = 255;
                this.mbColorSet = true;
            }
            this.OffsetPos = Vector2.Zero;
            this.ResetChanges();
        }

        /// <summary>
        /// Enemy32 is the hitbox name for blueskinnyanim1 shots. The animation loop and hitbox size
        /// are then recomputed for the current sprite.
        /// </summary>
        public void ProcessOverrides() // called after Setspriteparams.
        {
            eProjectileSprite lSprite = this.mSpriteIndex;
            if ((lSprite == eProjectileSprite.blueskinnyanim1))
            {
                this.mHitBoxName = eHitBoxName.Enemy32;
            }
            this.SetAnimationProperties(mSpriteIndex);
        }
        /// <summary>
        /// One generator for every shot, used by AcquireTarget.
        /// </summary>
        private static System.Random rnd = new System.Random();
    }
}
