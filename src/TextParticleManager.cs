/*
 * Pools TextParticles objects so floating text can be spawned without allocating each time. Init
 * fills the inactive list, and DoNewString moves the last inactive item, or a new one when none is
 * left, to the end of ActiveParts. Particles report their own death through ParticleDiedTrigger,
 * which only queues their index. CleanUp, run after updating, then moves the queued particles back
 * to the pool, so ActiveParts does not change while UpdateActives walks it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Chronoblast
{
    public static class TextParticleManager
    {
        public static int NumUpdates = 0;
        public static int InitialPool = 400;
        public static List<TextParticles> ActiveParts = new List<TextParticles>();
        public static List<TextParticles> InactiveParts = new List<TextParticles>();
        public static List<int> PruneIndexes = new List<int>();

        public static void Init()
        {
            for (int i = 0; i < TextParticleManager.InitialPool; i++)
            {
                TextParticles item = new TextParticles();
                item.Reset();
                item.Asleep = true;
                TextParticleManager.InactiveParts.Add(item);
            }
        }

        public static TextParticles DoNewString(
          Vector2 lPosition,
          Vector2 lDirection,
          float lrVelocity,
          string lString,
          Color lColor,
          int lnPlayerOwner)
        {
            // When the pool is empty, a fresh particle is added to the active set; it joins the
            // pool only after it dies and is cleaned up.
            if (TextParticleManager.InactiveParts.Count == 0)
            {
                TextParticles textParticles = new TextParticles();
                textParticles.Reset();
                textParticles.mPosition = lPosition;
                textParticles.mDirection = lDirection;
                textParticles.mVelocity = lrVelocity;
                textParticles.mText = lString;
                textParticles.mColor = lColor;
                textParticles.mnPlayerOwner = lnPlayerOwner;
                TextParticleManager.ActiveParts.Add(textParticles);
                return textParticles;
            }
            // Taking from the end avoids shifting the rest of the list.
            int index = TextParticleManager.InactiveParts.Count - 1;
            TextParticleManager.InactiveParts[index].Reset();
            TextParticleManager.InactiveParts[index].mPosition = lPosition;
            TextParticleManager.InactiveParts[index].mDirection = lDirection;
            TextParticleManager.InactiveParts[index].mVelocity = lrVelocity;
            TextParticleManager.InactiveParts[index].mText = lString;
            TextParticleManager.InactiveParts[index].mColor = lColor;
            TextParticleManager.InactiveParts[index].mnPlayerOwner = lnPlayerOwner;
            int count = TextParticleManager.ActiveParts.Count;
            TextParticleManager.ActiveParts.Add(TextParticleManager.InactiveParts[index]);
            TextParticleManager.InactiveParts.RemoveAt(index);
            // count was the active length before the Add, so this index holds the particle just
            // added.
            return TextParticleManager.ActiveParts[count];
        }

        public static void CleanUp()
        {
            // An ascending sort followed by a backward walk removes the highest indices first.
            // Each removal therefore leaves the lower queued indices pointing at the same
            // particles.
            TextParticleManager.PruneIndexes.Sort((Comparison<int>)((p1, p2) => p1.CompareTo(p2)));
            for (int index = TextParticleManager.PruneIndexes.Count - 1; index >= 0; --index)
            {
                TextParticleManager.InactiveParts.Add(TextParticleManager.ActiveParts[TextParticleManager.PruneIndexes[index]]);
                TextParticleManager.ActiveParts.Remove(TextParticleManager.ActiveParts[TextParticleManager.PruneIndexes[index]]);
            }
            TextParticleManager.PruneIndexes.Clear();
        }

        /// <summary>
        /// The index is captured when the particle dies. The particle must be active, because
        /// IndexOf returns -1 otherwise, and each particle should be reported only once per death.
        /// </summary>
        public static void ParticleDiedTrigger(TextParticles lPart) => TextParticleManager.PruneIndexes.Add(TextParticleManager.ActiveParts.IndexOf(lPart));

        public static void UpdateActives(float lrStep)
        {
            for (int index = 0; index < TextParticleManager.ActiveParts.Count; ++index)
                TextParticleManager.ActiveParts[index].Update(lrStep);
        }

        public static void PurgeAll()
        {
            // Queues every active index, then CleanUp returns all of those particles to the pool.
            for (int index = TextParticleManager.ActiveParts.Count - 1; index >= 0; --index)
                TextParticleManager.PruneIndexes.Add(index);
            TextParticleManager.CleanUp();
        }

        public static void Draw(SpriteBatch lBatch)
        {
            if (TextParticleManager.ActiveParts.Count <= 0)
                return;
            for (int index = 0; index < TextParticleManager.ActiveParts.Count; ++index)
            {
                // Asleep particles stay in the active list but are not drawn.
                if (!TextParticleManager.ActiveParts[index].Asleep)
                    TextParticleManager.ActiveParts[index].DrawStringWithShadow(lBatch);
            }
        }
    }
}
