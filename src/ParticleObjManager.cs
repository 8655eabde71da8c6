using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
public static partial class ParticleObjManager
{
    static Vector2 destPosition, destAngle;

    //Variables.
    ///<summary>
    /// Float that holds the initial amount of blast radius which a spawned
    /// bullet can start from.
    ///</summary>
    static float blastRadius = 32;
    ///<summary>
    /// Float that holds the initial amount of speed which a spawned
    /// bullet can start from.
    ///</summary>
    static float speed = 00;
    ///<summary>
    /// Float that holds the initial amount of angle which a spawned
    /// bullet can start from.
    ///</summary>
    static float angle = 0;
    ///<summary>
    /// Randomly get instance of random.
    ///</summary>
    static Random rnd;
    ///<summary>
    /// How much projectiles exist in the pool at the start.
    ///</summary>
    public static int InitialProjectilePool = 0;
    ///<summary>
    /// List that contains currently alive projectiles in the game.
    ///</summary>
    public static List<ParticleObj> ActiveParticles = new List<ParticleObj>();
    ///<summary>
    /// List that holds currently unused particles. These are projectiles that can be possibly
    /// active in game but likely not at the moment.
    ///</summary>
    public static List<ParticleObj> InactiveParticles = new List<ParticleObj>();
    ///<summary>
    /// List that holds particle indexes to be removed.
    ///</summary>
    public static List<int> PruneIndexes = new List<int>();

    ///<summary>
    /// Creates the random source the emitters below draw from.
    ///</summary>
    public static void Initialize()
    {
        rnd = new Random();
    }

    ///<summary>
    /// Unused at the moment - does nothing.
    ///</summary>
    public static void CleanAll()
    {
    }

    public static void DoExplosion(Vector2 lPosition, int red, int green, int blue)
    {
        // An explosion layers three emitters: a white burst, a firework in the given colour, and
        // blobs in the given colour.
        DoParticle(Game1.PGParticleSystem, Config.ParticleExploring, lPosition, Vector2.Zero, 0, 255, 255, 255, 0.0f, 100, 5f, 0.75f, 0.2f);
        DoParticle(Game1.PGPExplosions, Config.ParticleFireWork, lPosition, Vector2.Zero, 0, red, green, blue, 0.25f, 100, 5f, 0.75f, 0.2f);
        DoParticle(Game1.PGPBlobs, Config.ParticleExplosionBlob, lPosition, Vector2.Zero, 0, red, green, blue, 0.75f, 20, 2.5f, 0.75f, 0.2f);
    } 
    public static void DoWaterFroth(Vector2 lPosition, int red, int green, int blue)
    {
        DoParticle(Game1.PGParticleSystem, Config.ParticleWaterFroth, lPosition, Vector2.Zero, 0, red, green, blue, 0.0f, 10, 3f, 1.25f, 0.75f);
    }
    public static void DoDeathRing(Vector2 lPosition, int red, int green, int blue)
    {
        DoParticle(Game1.PGParticleSystem, Config.ParticleFireWork, lPosition, Vector2.Zero, 0, red, green, blue, 0.25f, 100, 7.5f, 0.9f, 0.75f);
    }
    public static void DoSmoke(Vector2 lPosition)
    {
        // Smoke is randomised on every call, so no two puffs match. The random source must be
        // created before this runs.
        DoParticle(Game1.PGParticleSystem, Config.ParticleSmoke, lPosition, Vector2.Zero, 0, 100, 100, 100, rnd.Next(1, 25) * 0.1f, rnd.Next(50, 100), rnd.Next(1, 5), 0.75f, rnd.Next(1, 5) * 0.1f);
    }
    public static void DoPhoenix(Vector2 lPosition, int red, int green, int blue)
    {
        DoParticle(Game1.PGParticleSystem, Config.ParticlePhoenix, lPosition, Vector2.Zero, 0, red, green, blue, 0.25f, 1, 0.1f, 0.9f, 0.75f);
    }
    public static void DoBomb(Vector2 lPosition, int red, int green, int blue)
    {
        DoParticle(Game1.PGParticleSystem, Config.ParticleShockWave, lPosition, Vector2.Zero, 0, red, green, blue, 0.25f, 100, 10f, 1.25f, 0.75f);
    }
    public static void DoWarpRing(Vector2 lPosition, int red, int green, int blue)
    {
        DoParticle(Game1.PGParticleSystem, Config.ShockWaveSpriteSheet, lPosition, Vector2.Zero, 0, red, green, blue, 0.25f, 4, 0.35f, 1.25f, 0.75f);
    }
    public static void DoRing(Vector2 lPosition, int red, int green, int blue)
    {
        DoParticle(Game1.PGParticleSystem, Config.ShockWaveSpriteSheet, lPosition, Vector2.Zero, 0, red, green, blue, 0.25f, 100, 10f, 1.25f, 0.75f);
        DoParticle(Game1.PGPBlobs, Config.ParticleExplosionBlob, lPosition, Vector2.Zero, 0, red, green, blue, 0.75f, 20, 2.5f, 0.75f, 0.2f);
    }
    public static void DoInvincible(Vector2 lPosition, int red, int green, int blue)
    {
        DoParticle(Game1.PGParticleSystem, Config.ParticleFireWork, lPosition, Vector2.Zero, 0, red, green, blue, 0.25f, 100, 2.5f, 0.75f, 0.2f);
    }

    public static void DoDebris(int count, SpriteSheet mSpriteSheet, Vector2 mPosition, byte red, byte green, byte blue, float mSpeed)
    {
        blastRadius = 32;
        speed = mSpeed;
        // rnd.Next(629) / 100 gives an angle from 0 to 6.28 radians, which covers a full circle.
        angle = rnd.Next(629) / 100f;

        destPosition = mPosition;
        // The debris spawn point is placed on a 32-unit circle around the given position. Sin
        // gives x and cos gives y, so an angle of 0 points straight down the y axis.
        destPosition += new Vector2((float)Math.Sin(angle), (float)Math.Cos(angle)) * blastRadius;
        destAngle = new Vector2((float)Math.Sin(angle), (float)Math.Cos(angle));
    }

    ///<summary>
    /// Emits (int)lrCount particles of the sheet's first texture into lSystem at lPosition. Each
    /// gets lDirection plus a random push of up to lrSpeed px per 60 Hz frame, starts at
    /// lrScale and grows by lrGrowth per second up to lrScale + lrGrowth, and lives lrLife
    /// seconds after lrDelay. The colour is given 0-255 and passed on normalised.
    ///</summary>
    public static void DoParticle(PG2DParticleSystem lSystem, SpriteSheet lSheet, Vector2 lPosition, Vector2 lDirection, float lrDelay, int red, int green, int blue, float lrScale, float lrCount, float lrSpeed, float lrLife, float lrGrowth)
    {
        Vector4 lColor = new Vector4(red / 255f, green / 255f, blue / 255f, 1f);
        int lnCount = (int)lrCount;
        for (int i = 0; i < lnCount; i++)
        {
            float lrAngle = (float)(rnd.NextDouble() * MathHelper.TwoPi);
            float lrPush = (float)rnd.NextDouble() * lrSpeed * 60f;
            Vector2 lMom = (lDirection + new Vector2((float)Math.Cos(lrAngle), (float)Math.Sin(lrAngle)) * lrPush);
            lSystem.AddDirectionalExpandingParticle(lPosition, lMom, lSheet.Textures[0], false, true, lrScale, lrLife, lColor, 0f, lrScale + lrGrowth, lrGrowth, lrDelay);
        }
    }

    public static void UpdateActives(float lrStep)
    {
        for (int i = 0; i < ActiveParticles.Count; i++)
        {
            ActiveParticles[i].Update();
        }
    }

    public static void ParticleDiedTrigger(ParticleObj mEffect)
    {
        //Remove flagged projectile.
        PruneIndexes.Add(mEffect.mnIndex);
    }

    ///<summary>
    /// Main entry for Particle Objects.
    ///</summary>
    public static void Update(float lrStep)
    {
        //Update active particles.
        UpdateActives(lrStep);
    }
}
}
