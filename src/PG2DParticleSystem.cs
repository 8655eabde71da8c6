/*
 * Manages a fixed pool of particles that Init allocates once, with a queue of free slots. The Add
 * methods take a slot from the queue and activate that particle. Update advances active particles,
 * builds their draw colours, returns dead ones to the queue and lists the survivors' indices for
 * the first Render overload. The second Render overload walks the whole pool instead. Update can
 * also run on a worker thread that UpdateAsync wakes through an event; mbUpdateIsProcessing and
 * HoldUntilProcessingHasFinished let the caller wait for it to finish before rendering.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using System.Threading;

namespace Chronoblast
{
    public partial class PG2DParticleSystem
    {
        /// <summary>
        /// Render adds mCamPos to particle positions. Update adds mCamMove to every active particle
        /// each step. The second cull test in Render uses mSecondaryCamPos.
        /// </summary>
        Vector2 mCamPos, mCamMove, mSecondaryCamPos;
        SpriteBatch mSpriteBatch;

        /// <summary>
        /// Pool size; Init overwrites it with its ParticleCount argument.
        /// </summary>
        public int V_NUM_PARTICLES = 1024;
        public bool mTestPrimaryCamera = true;
        public float mCurrentViewportWidth = 1280;
        public float mCurrentViewportHeight = 720;

        private float mAspectRatio;
        private ContentManager mContent;
        public PG2DParticle mLastParticle = null;
        public PG2DParticle[] maParticle = null;
        public int mnNumRenderParts;
        /// <summary>
        /// After each Update, the first mnNumRenderParts entries hold the pool indices of the
        /// particles still alive.
        /// </summary>
        public int[] maRenderIndices = null;
        /// <summary>
        /// Holds the particles that can be handed out. RefillFreeQueue rebuilds it from the
        /// mbActive flags.
        /// </summary>
        Queue<PG2DParticle> mFreeParticles = null;
        Random mRand = null;
        XNAUVCoord mCoord = null;
        public bool mTestSecondaryCamera = false;

        public int mnThreadAffinity = 1;

        int mnUpdates = 0;

        public int mnActiveParticles = 0;
        public int mnLastPart = 0;

        public List<Texture2D> mTexturesUsed;

        /// <summary>
        /// Highest number of distinct textures seen in a single Update.
        /// </summary>
        int mnMostTexturesused = -1;

        /*
         * For running on a thread
         */
        volatile float mrThreadedUpdateTime = 0;
        /// <summary>
        /// The camera position is split into two floats because C# does not allow a Vector2 struct
        /// to be volatile.
        /// </summary>
        volatile float mThreadedCamPosX, mThreadedCamPosY;
        Thread thread = null;
        EventWaitHandle ewh = null;
        /// <summary>
        /// Raised by UpdateAsync and by the worker, and cleared by the worker after its Update.
        /// </summary>
        public volatile bool mbUpdateIsProcessing = false;

        public bool mbQuit = false;

        public void InitWithThreading(Game game, float lAspectRatio, ContentManager lContent, SpriteBatch lSpriteBatch, int ParticleCount)
        {
            // Init must come first, since the worker's Update reads the arrays it creates.
            Init(lAspectRatio, lContent, lSpriteBatch, ParticleCount);
            StartRenderThread(game);
        }

        public void Init(float lAspectRatio, ContentManager lContent, SpriteBatch lSpriteBatch, int ParticleCount)
        {
            V_NUM_PARTICLES = ParticleCount;

            mnUpdates = 0;

            mCamMove = Vector2.Zero;

            mAspectRatio = lAspectRatio;
            mContent = lContent;

            maRenderIndices = new int[V_NUM_PARTICLES];
            maParticle = new PG2DParticle[V_NUM_PARTICLES];
            mFreeParticles = new Queue<PG2DParticle>();

            // Initialise the particles!
            for (int iP = 0; iP < V_NUM_PARTICLES; ++iP)
            {
                maParticle[iP] = new PG2DParticle();
                // Storing the index lets GetFreeParticleSlot map a dequeued particle back to its
                // array slot.
                maParticle[iP].mArrayIndex = iP;
                mFreeParticles.Enqueue(maParticle[iP]);
            }

            // This check runs only after the pool has been built, so a failed Init still leaves
            // the arrays allocated.
            if (lSpriteBatch == null)
            {
                throw new Exception("Spritebatch can't be null for particle system!");
            }

            mRand = new Random();
            mSpriteBatch = lSpriteBatch;

            mCoord = new XNAUVCoord();

            mTexturesUsed = new List<Texture2D>();
        }

        /*
         * Add particles in this contiguous block of memory to the free particle queue
         */
        public void RefillFreeQueue()
        {
            // Clearing first means each inactive particle is queued exactly once, whatever the
            // queue held before.
            mFreeParticles.Clear();
            for (int iP = 0; iP < V_NUM_PARTICLES; ++iP)
            {
                if (maParticle[iP].mbActive == false)
                {
                    mFreeParticles.Enqueue(maParticle[iP]);
                }
            }
        }

        /*
         * Clear all active particles and fill up the freelist
         */
        public void reset()
        {
            // The queue is not cleared here, so particles already free stay queued and only the
            // ones being switched off are added.
            for (int iP = 0; iP < V_NUM_PARTICLES; ++iP)
            {
                if (maParticle[iP].mbActive == true)
                {
                    maParticle[iP].mbActive = false;
                    mFreeParticles.Enqueue(maParticle[iP]);
                }
            }
        }


        /*
         * How many particles are currently in use?
         */
        public int getNumUsedParticles()
        {
            // For example, a pool of 1024 with 1000 queued gives 24 in use. If the queue holds
            // more entries than the pool, the value goes negative; it is still returned after the
            // console marker.
            int numUse = (V_NUM_PARTICLES - mFreeParticles.Count);

            if (numUse < -1)
            {
                Console.Write("!");
            }

            return numUse;
        }

        public void Load()
        {
        }

        public void Update(float lrStep, Vector2 lCamPos)
        {
            // The texture list is rebuilt on every Update; Contains is a linear scan, so the cost
            // grows with the number of distinct textures.
            mTexturesUsed.Clear();
            ++mnUpdates;
            mCamPos = lCamPos;
            PG2DParticle lParticle;

            // Counts the surviving particles and serves as the next write position in
            // maRenderIndices.
            int VIndexBeoffset = 0;

            mnActiveParticles = 0;
            for (int iP = 0; iP < V_NUM_PARTICLES; ++iP)
            {
                lParticle = maParticle[iP];
                if (lParticle.mbActive == true)
                {
                    if (!mTexturesUsed.Contains(lParticle.mSpriteTexture))
                    {
                        mTexturesUsed.Add(lParticle.mSpriteTexture);
                    }
                    ++mnActiveParticles;
                    // update position
                    lParticle.Update(lrStep);

                    // Move the camera ...
                    lParticle.mPos.X += mCamMove.X;
                    // mCamMove persists until MoveCam changes it, so one call shifts particles on
                    // every Update after it.
                    lParticle.mPos.Y += mCamMove.Y;

                    // update color
                    float lalpha = lParticle.mrAlpha + lParticle.mrBaseAlpha;
                    // Alpha is the sum of mrAlpha and mrBaseAlpha on a 0 to 255 scale. A sum of 0
                    // or less kills the particle, and a sum above 255 is clamped. For example, 300
                    // clamps to 255 and gives W = 1.0, while 127.5 gives W = 0.5.
                    if (lalpha <= 0.0f)
                    {
                        lParticle.mbActive = false;
                    }
                    if (lalpha > 255.0f)
                    {
                        lalpha = 255.0f;
                    }
                    lParticle.mColor.W = lalpha/255.0f;
                    // The first Render overload draws with this stored colour rather than
                    // recomputing it.
                    lParticle.mDrawColor = new Color(lParticle.mColor);

                    // If dead, recycle.
                    if (lParticle.mbActive == false)
                    {
                        // The slot goes back to the queue in the same pass, so the next Add call
                        // can reuse it.
                        mFreeParticles.Enqueue(lParticle);
                    }
                    else
                    {
                        maRenderIndices[VIndexBeoffset] = iP;
                        ++VIndexBeoffset;
                    }
                }
            }
            int lnAT = mTexturesUsed.Count;
            if (lnAT > mnMostTexturesused)
            {
                mnMostTexturesused = lnAT;
            }
            mnNumRenderParts = VIndexBeoffset;
        }

        /*
         * Move the camera!
         */
        public void MoveCam(Vector2 lCam)
        {
            // While paused, the shift is zeroed, so Update does not drift particles.
            if (World.mbPaused)
            {
                mCamMove = Vector2.Zero;
                return;
            }

            mCamMove = lCam;
        }

        public int GetFreeParticleSlot()
        {

            // When no slot is free, or the dequeued entry is null, index 0 is returned. The caller
            // then reinitialises whatever particle sits in slot 0.
            if (mFreeParticles.Count > 0)
            {
                PG2DParticle lParticle = mFreeParticles.Dequeue();
                if (lParticle == null)
                {
                    return 0;
                }

                mLastParticle = maParticle[lParticle.mArrayIndex];

                return lParticle.mArrayIndex;
            }
            else
            {
                return 0;
            }
        }

        /*
         * Spin lock until particles have finished processing
         */
        public void HoldUntilProcessingHasFinished()
        {
            // Busy-waits on the volatile flag, which makes each read see the worker's latest
            // write; the calling thread stays busy until the worker clears it.
            if (mbUpdateIsProcessing == true)
            {
                do
                {
                    // Spin until false ...
                } while (mbUpdateIsProcessing == true);
            }
        }

        public void Render(BlendState lBlend, SpriteSortMode lSort, float lrScale)
        {
            if (mSpriteBatch == null)
            {
                return;
            }
            // This overload draws only the indices listed by the last Update, using each
            // particle's stored mDrawColor.
            mSpriteBatch.Begin(lSort, lBlend);
            
            PG2DParticle lParticle = null;
            Vector2 drawVec = Vector2.Zero;
            bool lbCull = true;
            for (int iP = 0; iP < mnNumRenderParts; ++iP)
            {
                lParticle = maParticle[maRenderIndices[iP]];
                // Delayed particles are skipped, not freed, so they appear once their delay
                // reaches zero.
                if (lParticle.mrDelay > 0) { continue; }
                lbCull = true;

                if (lParticle.mbActive && lParticle.mbHadUpdate)
                {
                    // Screen position is the particle position plus the camera offset.
                    float tX = lParticle.mPos.X + mCamPos.X;
                    float tY = lParticle.mPos.Y + mCamPos.Y;
                   
                        if (mTestPrimaryCamera)
                        {
                            
                            // Particles within a 512-pixel margin around the viewport are kept.
                            // With a width of 1280, an X outside -512 to 1792 counts as
                            // off-screen.
                            if (tX < -512 || tY < -512 || tX > mCurrentViewportWidth + 512 || tY > mCurrentViewportHeight + 512)
                            {
                                // lbCull ends true for particles that are drawn and false for
                                // those that are not.
                                lbCull = false;

                                bool lbNull = true;
                                /*
                                 * If were allowing the particles to be rendered off screen via 
                                 * secondary camera - we need to test this too!
                                 */
                                if (mTestSecondaryCamera)
                                {
                                    // An off-screen particle that is inside the secondary camera's
                                    // area is kept alive but not drawn this frame.
                                    tX = lParticle.mPos.X + mSecondaryCamPos.X;
                                    tY = lParticle.mPos.Y + mSecondaryCamPos.Y;
                                    if (tX < -512 || tY < -512 || tX > mCurrentViewportWidth + 512 || tY > mCurrentViewportHeight + 512)
                                    {
                                        lbNull = true;

                                    }
                                    else
                                    {
                                        lbNull = false;
                                    }
                                }

                                // The particle is freed only when it is off the primary view and
                                // either no secondary test runs or it is also off the secondary
                                // view.
                                if (lbNull)
                                {
                                    lParticle.mbActive = false;
                                    mFreeParticles.Enqueue(lParticle);
                                    continue;
                                }


                            }
                        }
                    if (lbCull)
                    {
                        // The horizontal offset is applied only when drawing, not in the cull test
                        // above.
                        drawVec.X = tX + World.mrHorizontalOffset;
                        drawVec.Y = tY;
                        mSpriteBatch.Draw(
                            lParticle.mSpriteTexture,
                            drawVec,
                            lParticle.mSourceRectangle,
                            lParticle.mDrawColor,
                            lParticle.mrRotation,
                            lParticle.mSpriteTextureOrigin,
                            lParticle.mrScale,
                            SpriteEffects.None,
                            0.0f);
                    }
                }
            }
            mSpriteBatch.End();
        }

        public void Render(BlendState lBlend, float lrScale)
        {
            // Unlike the other overload, this one walks the whole pool, scales both positions and
            // sprite sizes, and recomputes alpha. For example, with lrScale 0.5, a particle at
            // (400,200) and camera (100,50) draws at (200,100) + (50,25) = (250,125).
            mSpriteBatch.Begin(SpriteSortMode.Deferred, lBlend);
            // Scales a copy of the camera position, so a frame with no Update does not scale it
            // again.
            Vector2 lCamPos = mCamPos * lrScale;
            Vector2 lPos;
            PG2DParticle lParticle = null;
            Color lDrawColor;
            for (int iP = 0; iP < V_NUM_PARTICLES; ++iP)
            {
                lParticle = maParticle[iP];
                if (lParticle.mrDelay > 0) { continue; }
                if (lParticle.mbActive && lParticle.mbHadUpdate)
                {
                    lPos = new Vector2(lParticle.mPos.X, lParticle.mPos.Y);
                    lPos.X *= lrScale;
                    lPos.Y *= lrScale;
                    lPos += lCamPos;

                    // The cull test runs on the scaled screen position, with the same 512-pixel
                    // margin.
                    if (lPos.X < -512 || lPos.Y < -512 || lPos.X > mCurrentViewportWidth + 512 || lPos.Y > mCurrentViewportHeight + 512)
                    {
                        lParticle.mbActive = false;
                        mFreeParticles.Enqueue(lParticle);
                    }
                    else
                    {
                        // The same alpha rule as Update applies: a sum of 0 or less frees the
                        // particle, and anything above 255 is clamped before dividing.
                        float lralpha = lParticle.mrAlpha + lParticle.mrBaseAlpha;
                        if (lralpha <= 0.0f)
                        {
                            lParticle.mbActive = false;
                            mFreeParticles.Enqueue(lParticle);
                        }
                        else
                        {

                            if (lralpha > 255.0f) { lralpha = 255.0f; }
                            lParticle.mColor.W = lralpha / 255.0f;
                            lDrawColor = new Color(lParticle.mColor);
                            mSpriteBatch.Draw(
                                lParticle.mSpriteTexture,
                                lPos,
                                lParticle.mSourceRectangle,
                                lDrawColor,
                                lParticle.mrRotation,
                                lParticle.mSpriteTextureOrigin,
                                lParticle.mrScale * lrScale,
                                SpriteEffects.None,
                                0.0f);
                        }
                    }
                }
            }

            mSpriteBatch.End();
        }
        #region Particle Generation Methods
        public int AddParticle(Vector3 lPos, Vector3 lMom, Texture2D lTexture, bool lbGravity, bool lbFriction, float lrScale, float lrLifeSpan, Vector4 lColor)
        {
            // The colour is assigned after Activate, and mnLastPart records the slot that was
            // used.
            int lind = GetFreeParticleSlot();
            maParticle[lind].Activate(lPos, lMom, lbGravity, lbFriction, lrLifeSpan, lTexture, lrScale);
            maParticle[lind].mColor = lColor;
            mnLastPart = lind;
            return lind;
        }

        public int AddParticle(Vector2 lPos, Vector2 lMom, Texture2D lTexture, bool lbGravity, bool lbFriction, float lrScale, float lrLifeSpan, Vector4 lColor)
        {
            int lind = GetFreeParticleSlot();
            // The 2D overload lifts position and momentum to Vector3 with z set to 0.
            Vector3 lMom3= new Vector3(lMom, 0.0f);
            Vector3 lPos3 = new Vector3(lPos,0.0f);
            maParticle[lind].Activate(lPos3, lMom3, lbGravity, lbFriction, lrLifeSpan, lTexture, lrScale);
            maParticle[lind].mColor = lColor;
            mnLastPart = lind;
            return lind;
        }


        public int AddExpandingParticle(Vector3 lPos, Vector3 lMom, Texture2D lTexture, bool lbGravity, bool lbFriction, float lrScale, float lrLifeSpan, Vector4 lColor, float lrFadeAfter, float lrMaxScale, float lrScaleRate)
        {
            int lind = GetFreeParticleSlot();
            maParticle[lind].Activate(lPos, lMom, lbGravity, lbFriction, lrLifeSpan, lTexture, lrScale);
            // The scale rate, maximum scale and fade-after value are set after Activate, so they
            // hold whatever Activate left in those fields.
            maParticle[lind].mrScaleRate = lrScaleRate;
            maParticle[lind].mrMaxScale = lrMaxScale;
            maParticle[lind].mrFadeAfter = lrFadeAfter;

            maParticle[lind].mColor = lColor;
            mnLastPart = lind;
            return lind;
        }


        public int AddDirectionalExpandingParticle(Vector3 lPos, Vector3 lMom, Texture2D lTexture, bool lbGravity, bool lbFriction, float lrScale, float lrLifeSpan, Vector4 lColor, float lrFadeAfter, float lrMaxScale, float lrScaleRate)
        {
            // Only components above 2 are rejected, so 1.5 passes while 255 throws; W is not
            // checked.
            if (lColor.X > 2f) throw new Exception("Pass in colours in normalised 0-1 range!");
            if (lColor.Y > 2f) throw new Exception("Pass in colours in normalised 0-1 range!");
            if (lColor.Z > 2f) throw new Exception("Pass in colours in normalised 0-1 range!");


            int lind = GetFreeParticleSlot();
            maParticle[lind].Activate(lPos, lMom, lbGravity, lbFriction, lrLifeSpan, lTexture, lrScale);
            maParticle[lind].mrScaleRate = lrScaleRate;
            maParticle[lind].mrMaxScale = lrMaxScale;
            maParticle[lind].mrFadeAfter = lrFadeAfter;
            maParticle[lind].mColor = lColor;
            // This is called last, after momentum and the other fields are in place.
            maParticle[lind].SetFaceDirOn();
            mnLastPart = lind;
            return lind;
        }


        public int AddDirectionalExpandingParticle(Vector2 lPos, Vector2 lMom, Texture2D lTexture, bool lbGravity, bool lbFriction, float lrScale, float lrLifeSpan, Vector4 lColor, float lrFadeAfter, float lrMaxScale, float lrScaleRate, float lrDelay)
        {

            if (lColor.X > 2f) throw new Exception("Pass in colours in normalised 0-1 range!");
            if (lColor.Y > 2f) throw new Exception("Pass in colours in normalised 0-1 range!");
            if (lColor.Z > 2f) throw new Exception("Pass in colours in normalised 0-1 range!");

            Vector3 p3 = new Vector3(lPos, 0.0f);
            Vector3 m3 = new Vector3(lMom, 0.0f);
            int lind = GetFreeParticleSlot();
            maParticle[lind].Activate(p3, m3, lbGravity, lbFriction, lrLifeSpan, lTexture, lrScale);
            maParticle[lind].mrScaleRate = lrScaleRate;
            maParticle[lind].mrMaxScale = lrMaxScale;
            maParticle[lind].mrFadeAfter = lrFadeAfter;
            maParticle[lind].mColor = lColor;
            // Both Render overloads skip the particle while mrDelay is above zero.
            maParticle[lind].mrDelay = lrDelay;
            maParticle[lind].SetFaceDirOn();
            mnLastPart = lind;
            return lind;
        }

        public void addRandomForceToAllParticles(float minX, float maxX, float minY, float maxY)
        {

            PG2DParticle lParticle = null;
            for (int iP = 0; iP < V_NUM_PARTICLES; ++iP)
            {
                lParticle = maParticle[iP];
                if (lParticle.mbActive)
                {
                    // Each particle draws its own random values, and its momentum is replaced, not
                    // added to. For example, minX -2, maxX 2 and a draw of 0.75 give -2 + 4 * 0.75
                    // = 1.
                    float randX = (float)mRand.NextDouble();
                    float randY = (float)mRand.NextDouble();
                    float x1 = minX + (maxX - minX) * randX;
                    float x2 = minY + (maxY - minY) * randY;

                    Vector3 mom = new Vector3(x1, x2, 0.0f);
                    lParticle.mMomentum = mom;
                    lParticle.mrFriction = 1.0f;
                }
            }
        }

        public void ShrinkAllParticles(float lrRate)
        {

            PG2DParticle lParticle = null;
            for (int iP = 0; iP < V_NUM_PARTICLES; ++iP)
            {
                lParticle = maParticle[iP];
                if (lParticle.mbActive)
                {
                    // Only the rate is set; the particle's own update applies it.
                    lParticle.mrScaleRate = lrRate;
                }
            }
        }

        public void addRandomExpandingForceToAllParticles(float minVel, float maxVel, Vector2 center)
        {

            PG2DParticle lParticle = null;
            for (int iP = 0; iP < V_NUM_PARTICLES; ++iP)
            {
                lParticle = maParticle[iP];
                if (lParticle.mbActive)
                {
                    Vector2 lParPos2 = new Vector2(lParticle.mPos.X, lParticle.mPos.Y);
                    Vector2 dif = lParPos2 - center;

                    // Points from the centre towards the particle, so the push is outwards.
                    dif.Normalize();

                    float randX = (float)mRand.NextDouble();

                    float x1 = minVel + (maxVel - minVel) * randX;


                    // For example, a particle at (110,100) with centre (100,100) gives direction
                    // (1,0). With minVel 2, maxVel 6 and a draw of 0.5, the speed is 4 and the
                    // momentum is (4,0,1).
                    Vector3 mom3 = new Vector3(dif*x1, 1.0f);
                    lParticle.mMomentum = mom3;
                    lParticle.mrFriction = 1.0f;
                }
            }
        }
       
        public void addRandomExpandingGravityToAllParticles(float minVel, float maxVel, Vector2 center)
        {

            PG2DParticle lParticle = null;
            for (int iP = 0; iP < V_NUM_PARTICLES; ++iP)
            {
                lParticle = maParticle[iP];
                if (lParticle.mbActive)
                {
                    Vector2 lParPos2 = new Vector2(lParticle.mPos.X, lParticle.mPos.Y);
                    Vector2 dif = lParPos2 - center;

                    dif.Normalize();

                    float randX = (float)mRand.NextDouble();

                    float x1 = minVel + (maxVel - minVel) * randX;


                    Vector3 mom3 = new Vector3(dif * x1, 1.0f);
                    // Same direction and speed as the expanding force above, but written to the
                    // gravity direction, with gravity switched on, instead of replacing momentum.
                    lParticle.mGravityDir = mom3;
                    lParticle.mbGravity = true;
                    lParticle.mrFriction = 1.0f;
                }
            }
        }
        #endregion

        #region Threaded Particle Updates
        /*
         * Set the thread up
         */
        public void StartRenderThread(Game game)
        {
            mbQuit = false;
            // The event doubles as a marker: if it already exists, the call returns without doing
            // anything.
            if (ewh == null)
            {
                ewh = new AutoResetEvent(false);
            }
            else
            {
                return;
            }

            if (thread == null)
            {
                thread = new Thread(new ThreadStart(this.UpdateKickThread));
                // A background thread cannot hold the process open. On exit the worker is also
                // told to quit and woken once, since its loop otherwise stays blocked in WaitOne.
                thread.IsBackground = true;
                game.Exiting += (sender, args) => {
                    if (thread != null)
                    {
                        mbQuit = true;
                        ewh.Set();
                    }
                };
                thread.Start();
            }
            else
            {
                // Reached only if a thread exists while the event does not.
                throw new Exception("Thread leak??");
            }
        }

        /*
         * Threaded particle updates
         */
        public void UpdateAsync(float lrTimeStep, Vector2 lCamPos)
        {
            if (World.mbPaused)
            {
                // While paused, the worker is not woken and the flag stays false, so
                // HoldUntilProcessingHasFinished returns at once.
                return;
            }

            if (mbUpdateIsProcessing == true)
            {
                // If the previous update is still running, this frame's step is dropped rather
                // than queued.
                return;
            }

            if (thread == null)
            {
                throw new Exception("You cannot use multithreaded particles unless you invoke InitWithThreading!");
            }

            if (World.StasisCycle > 0)
            {
                // During stasis the step is multiplied by 8, so 0.016 becomes 0.128.
                lrTimeStep *= 8.0f;
            }

            // The values are written before Set so the worker reads them after it wakes. The flag
            // is raised here, so HoldUntilProcessingHasFinished straight after this call waits
            // for the worker even before it wakes.
            mrThreadedUpdateTime = lrTimeStep;
            mThreadedCamPosX = lCamPos.X;
            mThreadedCamPosY = lCamPos.Y;

            mbUpdateIsProcessing = true;
            ewh.Set();
        }

        /*
         * Thread work
         */
        void UpdateKickThread()
        {
            thread.SetProcessorAffinity(mnThreadAffinity);
            do
            {
                // The AutoResetEvent releases this wait once per Set.
                ewh.WaitOne();
                // The flag is also raised on the exit wake, so one more Update runs before the
                // loop ends.
                mbUpdateIsProcessing = true;
                Update(mrThreadedUpdateTime, new Vector2(mThreadedCamPosX, mThreadedCamPosY));
                // The loop checks mbQuit only after a wake-up, so a stopped loop needs one last
                // Set to exit. The event is reset before the flag clears, so a Set made once the
                // flag reads false is kept.
                ewh.Reset();
                mbUpdateIsProcessing = false;
            } while (mbQuit == false);
        }
        #endregion
    }
}
