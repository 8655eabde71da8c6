using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    /// <summary>
    /// A fixed pool of particles moved between an inactive and an active list, so nothing is
    /// allocated during play.
    /// </summary>
    public static class NormPartObjManager
    {
        public static int InitialProjectilePool = 30;

        // Holds projectiles that have been fired
        public static List<NormPartObj> ActiveParticles = new List<NormPartObj>();
        // Holds projectiles available for firing
        public static List<NormPartObj> InactiveParticles = new List<NormPartObj>();
        // Index values of projectiles being destroyed this turn (must be sorted before emptying array)
        public static List<int> PruneIndexes = new List<int>();

        public static void Initialize()
        {
            // Each call adds another InitialProjectilePool objects, so it should run once.
            for( int i=0; i < InitialProjectilePool; i++ )
            {
                NormPartObj _effect      = new NormPartObj();
                _effect.Asleep      = false;
                InactiveParticles.Add( _effect );
            }
        }

        public static void DoParticle(SpriteSheet mSpriteSheet,Vector2 mPosition,Vector2 mDirection,float mSpeed, eEffectObjType mEffect, byte mAlpha = 255)
        {
            // When the pool is empty, the request is dropped rather than growing the pool.
            if (InactiveParticles.Count > 0)
            {
                NormPartObj _effect = InactiveParticles[0];
                InactiveParticles.RemoveAt(0);
                ActiveParticles.Add( _effect );

                _effect.Reset(mSpriteSheet, mPosition, mDirection, mSpeed, mEffect, mAlpha);
            }
        }

        public static void ParticleDiedTrigger(NormPartObj mEffect)
        {
            // Deaths are only recorded here. CleanUp does the removal, so the active list does not
            // shift while UpdateActives is iterating it.
            PruneIndexes.Add(ActiveParticles.IndexOf(mEffect));
        }

        public static void Update(float lrStep)
        {
            UpdateActives(lrStep);
        }

        // unique to pool spawning
        public static void UpdateActives(float lrStep)
        {
            // update projectiles that are active
            // Using for loop instead of foreach because wee need to use SpawnProjectile() and it causes an error because the list is still enumerated
            for (int i = 0; i < ActiveParticles.Count; i++)
            {
                ActiveParticles[i].Update(lrStep);
            }
        }

        public static void CleanUp()
        {
            // Sort list of indexes from indexes based on integer comparison
            PruneIndexes.Sort((int p1, int p2) => { return p1.CompareTo(p2); });

            // Remove Particles that are destroyed
            for( int i = PruneIndexes.Count - 1; i >= 0; i-- )
            {
                NormPartObj destroyedParticle = ActiveParticles[PruneIndexes[i]];

                // Remove projectile
                InactiveParticles.Add( destroyedParticle );
                ActiveParticles.Remove( destroyedParticle );
            }

            // Empty array
            PruneIndexes.Clear();
        }

    }
}
