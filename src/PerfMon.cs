/*
 * Measures per-frame time for the update, render and physics phases and for named sub-sections
 * inside them, then draws the history as on-screen graphs. Each Start call reads how long its
 * stopwatch ran since the previous Start, stores that time as a fraction of a 60 Hz frame, and
 * restarts the watch. Each End call stops the watch, so a phase is timed from Start to End.
 * StartUpdate advances NumUpdates, and the slot NumUpdates % mnNumSamples is shared by every
 * buffer, so one frame's samples line up across phases and items. Update and render totals have
 * their tracked sub-section and physics times subtracted, leaving only the untracked remainder.
 * The three Render methods only read this data, and setting mbReleaseMode turns every method into
 * a no-op.
 */
namespace Chronoblast
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public partial class PerfMon
    {
        SpriteBatch mSpriteBatch;

        // Fields
        private float mrLastUpdateTime;
        /// <summary>
        /// Smoothed durations in seconds. Each new reading moves the value halfway toward it.
        /// </summary>
        private float mrLastRenderTime;
        private float mrLastPhysicsTime;
        private Stopwatch mTotalRenderTime;
        private Stopwatch mTotalUpdateTime;
        private Stopwatch mTotalPhysicsTime;
        /// <summary>
        /// Length of every ring buffer here and in each ProfileItem, and the divisor for the slot
        /// index.
        /// </summary>
        private int mnNumSamples;
        private float[] mrPreviousUpdateTimes;
        private float[] mrPreviousRenderTimes;
        private float[] mrPreviousPhysicsTimes;
        /// <summary>
        /// Step between plotted samples in RenderMinimal and Render; 4 plots every fourth sample.
        /// </summary>
        private int mnDetail;
        /// <summary>
        /// Frame counter, advanced only by StartUpdate. Its remainder modulo mnNumSamples is the
        /// slot written this frame.
        /// </summary>
        private int NumUpdates;
        /// <summary>
        /// Named sub-sections, keyed by name and created on first Start. Update and render items
        /// are kept apart, so the same name can appear in both.
        /// </summary>
        private Dictionary<string, ProfileItem> mUpdateItems;
        private Dictionary<string, ProfileItem> mRenderItems;
        public bool mbReleaseMode;
        public bool mbRollingSamples;
        /// <summary>
        /// Pixels per full 60 Hz frame on the graphs' vertical axis. At 700, a phase that takes the
        /// whole frame is drawn at y = 700.
        /// </summary>
        public float mrScale;
        /// <summary>
        /// Number of trailing samples shown when mbRollingSamples is on.
        /// </summary>
        public int mnRollingSamples;

        // Methods
        public PerfMon(SpriteBatch lSpriteBatch, int lnSamples, int lnDetail)
        {
            this.mTotalRenderTime = new Stopwatch();
            this.mTotalUpdateTime = new Stopwatch();
            this.mTotalPhysicsTime = new Stopwatch();
            this.mnNumSamples = 0x500;
            this.mnDetail = 1;
            this.mbRollingSamples = true;
            this.mrScale = 700f;
            this.mnRollingSamples = 0x80;
            // The field defaults above are mostly replaced by the arguments, so only
            // mbRollingSamples, mrScale and mnRollingSamples keep their initial values.
            if (lSpriteBatch == null)
            {
                throw new Exception("Null spritebatch? Did you init too early?");
            }
            this.mnDetail = lnDetail;
            this.mSpriteBatch = lSpriteBatch;
            this.mnNumSamples = lnSamples;
            this.mrPreviousUpdateTimes = new float[this.mnNumSamples];
            this.mrPreviousRenderTimes = new float[this.mnNumSamples];
            this.mrPreviousPhysicsTimes = new float[this.mnNumSamples];
            this.mUpdateItems = new Dictionary<string, ProfileItem>();
            this.mRenderItems = new Dictionary<string, ProfileItem>();
        }

        /// <summary>
        /// Stopping a name that was never started fails in the dictionary lookup. Stopping one that
        /// is not running throws, so Stop calls must pair with StartSubUpdate.
        /// </summary>
        public void StopSubUpdate(string lName)
        {
            if (!this.mbReleaseMode)
            {
                ProfileItem item = this.mUpdateItems[lName];
                if (item == null)
                {
                    throw new Exception("Error, " + lName + " can't be stopped, it doesn't exist!");
                }
                if (!item.mStopWatch.IsRunning)
                {
                    throw new Exception("Error, " + lName + " is not running!");
                }
                item.mStopWatch.Stop();
            }
        }

        /// <summary>
        /// Creates the item on the first call with this name. Its colour is fixed then, and later
        /// lColor values are ignored. Before restarting the watch, it records the duration of the
        /// item's previous run into the current slot.
        /// </summary>
        public void StartSubUpdate(string lName, Color lColor)
        {
            if (!this.mbReleaseMode)
            {
                ProfileItem item = null;
                try
                {
                    item = this.mUpdateItems[lName];
                }
                catch
                {
                }
                if (item == null)
                {
                    item = new ProfileItem(this.mnNumSamples, lName, lColor);
                    this.mUpdateItems.Add(lName, item);
                }
                // Dividing both ticks and Frequency by 100 still gives seconds. 50,000 ticks at a
                // Frequency of 10,000,000 gives 500 / 100,000 = 0.005 s.
                float lrElapsed = ((float) item.mStopWatch.ElapsedTicks) / 100f;
                lrElapsed /= Stopwatch.Frequency / 100f;
                // Stored as a fraction of a 60 Hz frame, averaged with the previous value as a
                // frame fraction. Example: 0.004 s now and 0.004 s before gives (0.24 + 0.24) / 2 = 0.24.
                item.mrPreviousTimes[this.NumUpdates % this.mnNumSamples] = ((lrElapsed * 60f) + (item.mrPreviousTime * 60f)) / 2f;
                // The raw seconds kept here are what StartUpdate subtracts from the total update
                // time.
                item.mrPreviousTime = lrElapsed;
                // Starting an item that is already running throws, after this frame's sample has
                // been written.
                if (item.mStopWatch.IsRunning)
                {
                    throw new Exception("Error, " + lName + " is already running!");
                }
                item.mStopWatch.Reset();
                item.mStopWatch.Start();
            }
        }

        public void StopSubRender(string lName)
        {
            if (!this.mbReleaseMode)
            {
                ProfileItem item = this.mRenderItems[lName];
                if (item == null)
                {
                    throw new Exception("Error, " + lName + " can't be stopped, it doesn't exist!");
                }
                if (!item.mStopWatch.IsRunning)
                {
                    throw new Exception("Error, " + lName + " is not running!");
                }
                item.mStopWatch.Stop();
            }
        }

        /// <summary>
        /// Works the same way as StartSubUpdate for render sub-sections. Unlike there, the stored
        /// sample is this run alone, not averaged with the previous run.
        /// </summary>
        public void StartSubRender(string lName, Color lColor)
        {
            if (!this.mbReleaseMode)
            {
                ProfileItem item = null;
                try
                {
                    item = this.mRenderItems[lName];
                }
                catch
                {
                }
                if (item == null)
                {
                    item = new ProfileItem(this.mnNumSamples, lName, lColor);
                    this.mRenderItems.Add(lName, item);
                }
                float lrElapsed = ((float) item.mStopWatch.ElapsedTicks) / 100f;
                lrElapsed /= Stopwatch.Frequency / 100f;
                item.mrPreviousTimes[this.NumUpdates % this.mnNumSamples] = (lrElapsed * 60f);
                item.mrPreviousTime = lrElapsed;
                if (item.mStopWatch.IsRunning)
                {
                    throw new Exception("Error, " + lName + " is already running!");
                }
                item.mStopWatch.Reset();
                item.mStopWatch.Start();
            }
        }

        /// <summary>
        /// Must be the first profiler call of a frame, because the increment here picks the slot
        /// that all later Start calls in the frame write to.
        /// </summary>
        public void StartUpdate()
        {
            if (!this.mbReleaseMode)
            {
                this.NumUpdates++;
                float lrElapsed = ((float) this.mTotalUpdateTime.ElapsedTicks) / 100f;
                lrElapsed /= Stopwatch.Frequency / 100f;
                // Subtracts the smoothed physics time and each update item's last run, leaving
                // untracked update time. A 0.012 s total with 0.004 physics and items of 0.003 and
                // 0.002 leaves 0.003 s.
                lrElapsed -= this.mrLastPhysicsTime;
                foreach (ProfileItem item in this.mUpdateItems.Values)
                {
                    lrElapsed -= item.mrPreviousTime;
                }
                // Moves the smoothed value halfway toward the new reading: 0.010 with a new 0.006
                // becomes 0.008, stored as 0.48 of a frame.
                this.mrLastUpdateTime += (lrElapsed - this.mrLastUpdateTime) / 2f;
                this.mrPreviousUpdateTimes[this.NumUpdates % this.mnNumSamples] = this.mrLastUpdateTime * 60f;
                this.mTotalUpdateTime.Reset();
                this.mTotalUpdateTime.Start();
            }
        }

        public void EndUpdate()
        {
            if (!this.mbReleaseMode)
            {
                // Without this call the watch keeps running until the next StartUpdate, so the
                // whole frame would count as update time.
                this.mTotalUpdateTime.Stop();
            }
        }

        public void StartRender()
        {
            if (!this.mbReleaseMode)
            {
                float lrElapsed = ((float) this.mTotalRenderTime.ElapsedTicks) / 100f;
                lrElapsed /= Stopwatch.Frequency / 100f;
                // Only render sub-items are subtracted here. Physics is not part of the render
                // total.
                foreach (ProfileItem item in this.mRenderItems.Values)
                {
                    lrElapsed -= item.mrPreviousTime;
                }
                this.mrLastRenderTime += (lrElapsed - this.mrLastRenderTime) / 2f;
                this.mrPreviousRenderTimes[this.NumUpdates % this.mnNumSamples] = this.mrLastRenderTime * 60f;
                this.mTotalRenderTime.Reset();
                this.mTotalRenderTime.Start();
            }
        }

        public void EndRender()
        {
            if (!this.mbReleaseMode)
            {
                this.mTotalRenderTime.Stop();
            }
        }

        public void StartPhysics()
        {
            if (!this.mbReleaseMode)
            {
                float lrElapsed = ((float) this.mTotalPhysicsTime.ElapsedTicks) / 100f;
                lrElapsed /= Stopwatch.Frequency / 100f;
                // Physics time is stored as measured, with no sub-sections subtracted.
                this.mrLastPhysicsTime += (lrElapsed - this.mrLastPhysicsTime) / 2f;
                this.mrPreviousPhysicsTimes[this.NumUpdates % this.mnNumSamples] = this.mrLastPhysicsTime * 60f;
                this.mTotalPhysicsTime.Reset();
                this.mTotalPhysicsTime.Start();
            }
        }

        public void EndPhysics()
        {
            if (!this.mbReleaseMode)
            {
                this.mTotalPhysicsTime.Stop();
            }
        }

        /// <summary>
        /// Draws the history as small bars, in additive blend. Green is untracked update time plus
        /// every update item, orange is physics, cyan is untracked render plus every render item,
        /// and purple is the sum of all three. Nothing is drawn unless both the texture and the
        /// font are present.
        /// </summary>
        public void RenderMinimal(Texture2D lTex, SpriteFont lFont)
        {
            if (!this.mbReleaseMode && (lTex != null))
            {
                if (lFont != null)
                {
                    this.mSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                    int lnStart = 0;
                    int lnEnd = this.mnNumSamples;
                    // The rolling window covers the samples just before the current slot, clamped
                    // at 0. It never crosses the wrap, so right after the slot returns to 0 it
                    // shows few or no samples.
                    if (this.mbRollingSamples)
                    {
                        lnStart = (this.NumUpdates % this.mnNumSamples) - this.mnRollingSamples;
                        if (lnStart < 0)
                        {
                            lnStart = 0;
                        }
                        lnEnd = this.NumUpdates % this.mnNumSamples;
                    }
                    int index = lnStart;
                    while (index < lnEnd)
                    {
                        float lrUpdateTotal = this.mrPreviousUpdateTimes[index];
                        Dictionary<string, ProfileItem>.ValueCollection values = this.mUpdateItems.Values;
                        foreach (ProfileItem item in values)
                        {
                            lrUpdateTotal += item.mrPreviousTimes[index];
                        }
                        float lrRenderTotal = this.mrPreviousRenderTimes[index];
                        values = this.mRenderItems.Values;
                        foreach (ProfileItem lRenderItem in values)
                        {
                            lrRenderTotal += lRenderItem.mrPreviousTimes[index];
                        }
                        // Samples spread across 1280 pixels: with 640 samples each takes 2 pixels.
                        // Height is the frame fraction times mrScale.
                        Rectangle destinationRectangle = new Rectangle(0, 0, 8, 8) {
                            X = (int) (index * (1280f / this.mnNumSamples)),
                            Y = (int) (lrUpdateTotal * this.mrScale)
                        };
                        Color lCol = Color.Green;
                        destinationRectangle.Width = 0x18;
                        destinationRectangle.Height = 4;
                        // The newest plotted sample, one before the current slot, is drawn white
                        // and gets a text label.
                        if ((index + 1) == (this.NumUpdates % this.mnNumSamples))
                        {
                            lCol = Color.White;
                            this.mSpriteBatch.DrawString(lFont, "---Update", new Vector2((float) (destinationRectangle.X + 0x20), (float) destinationRectangle.Y), Color.Green, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                        }
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, lCol);
                        destinationRectangle.Y = (int) (this.mrPreviousPhysicsTimes[index] * this.mrScale);
                        lCol = Color.Orange;
                        if ((index + 1) == (this.NumUpdates % this.mnNumSamples))
                        {
                            lCol = Color.White;
                            destinationRectangle.X -= 8;
                            destinationRectangle.Y -= 8;
                            destinationRectangle.Width += 0x10;
                            destinationRectangle.Height += 0x10;
                            this.mSpriteBatch.DrawString(lFont, "---Physics", new Vector2((float) (destinationRectangle.X + 0x20), (float) destinationRectangle.Y), Color.Orange, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                        }
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, lCol);
                        destinationRectangle.Y = (int) (lrRenderTotal * this.mrScale);
                        lCol = Color.Cyan;
                        if ((index + 1) == (this.NumUpdates % this.mnNumSamples))
                        {
                            lCol = Color.White;
                            destinationRectangle.Y -= 8;
                            this.mSpriteBatch.DrawString(lFont, "---Render", new Vector2((float) (destinationRectangle.X + 0x20), (float) destinationRectangle.Y), Color.Blue, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                        }
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, lCol);
                        float lrTotal = lrUpdateTotal + lrRenderTotal;
                        lrTotal += this.mrPreviousPhysicsTimes[index];
                        lrTotal *= this.mrScale;
                        destinationRectangle.Y = (int) lrTotal;
                        if ((index + 1) == (this.NumUpdates % this.mnNumSamples))
                        {
                            destinationRectangle.Y -= 8;
                            this.mSpriteBatch.DrawString(lFont, "---TOTAL", new Vector2((float) (destinationRectangle.X + 0x20), (float) destinationRectangle.Y), Color.Purple, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                        }
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, Color.Purple);
                        // Every 16th sample gets a red tick at y = mrScale, which marks one full
                        // 60 Hz frame.
                        if ((index % 0x10) == 0)
                        {
                            this.mSpriteBatch.Draw(lTex, new Rectangle((int) (index * (1280f / this.mnNumSamples)), (int) this.mrScale, 0x10, 0x10), Color.Red);
                        }
                        index += this.mnDetail;
                    }
                    this.mSpriteBatch.End();
                }
            }
        }

        /// <summary>
        /// Draws one stacked column per pixel, in alpha blend, over lTex drawn first at (640, 460).
        /// Each column stacks the update items, the render items, then untracked update time in red
        /// and untracked render time in royal blue.
        /// </summary>
        public void RenderStacked(Texture2D lTex, SpriteFont lFont)
        {
            if (!this.mbReleaseMode && (lTex != null))
            {
                if (lFont != null)
                {
                    float lrUntrackedHeight;
                    this.mSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    this.mSpriteBatch.Draw(lTex, new Vector2(640f, 460f), Color.White);
                    float y = 0f;
                    Rectangle destinationRectangle = new Rectangle(0, 0, 0, 0);
                    // Walks a fixed 1280 columns and wraps slots at 1280. Column i reads slot (i +
                    // current slot), so the graph scrolls as NumUpdates grows.
                    for (int i = 0; i < 0x500; i++)
                    {
                        int lnSlot = i;
                        lnSlot += this.NumUpdates % this.mnNumSamples;
                        lnSlot %= 0x500;
                        y = 0f;
                        destinationRectangle.X = i;
                        destinationRectangle.Width = 1;
                        Dictionary<string, ProfileItem>.ValueCollection values = this.mUpdateItems.Values;
                        foreach (ProfileItem item in values)
                        {
                            float lrUpdateHeight = item.mrPreviousTimes[lnSlot] * this.mrScale;
                            destinationRectangle.Y = (int) y;
                            destinationRectangle.Height = (int) lrUpdateHeight;
                            y += lrUpdateHeight;
                            // Segments 3 pixels tall or less are still stacked, but they are not
                            // drawn and do not count toward the label position.
                            if (destinationRectangle.Height > 3)
                            {
                                this.mSpriteBatch.Draw(lTex, destinationRectangle, item.mCol);
                                if (i < 100)
                                {
                                    // mrAverageY sums the segment's top edge over columns 100 to
                                    // 1279. Dividing by 1180, the count of those columns, gives
                                    // the label's mean Y, with undrawn columns counting as zero. A
                                    // band always topped at 50 that is drawn in every counted
                                    // column puts its label at 50.
                                    item.mrAverageY = 0f;
                                }
                                else
                                {
                                    item.mrAverageY += (y - (lrUpdateHeight / 1f));
                                }
                                if (i == 0x4ff)
                                {
                                    item.mrAverageY /= 1180f;
                                    float lrLabelX = 960f;
                                    // Thin bands move their label to x 800. The label is drawn
                                    // twice: first black, offset by (2, 2) as a shadow, then in
                                    // the item colour.
                                    if ((item.mrPreviousTimes[lnSlot] * this.mrScale) < 8f)
                                    {
                                        lrLabelX = 800f;
                                    }
                                    this.mSpriteBatch.DrawString(lFont, item.mName, new Vector2(lrLabelX, item.mrAverageY) + (Vector2.One + Vector2.One), Color.Black, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                                    this.mSpriteBatch.DrawString(lFont, item.mName, new Vector2(lrLabelX, item.mrAverageY), item.mCol, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                                }
                            }
                        }
                        values = this.mRenderItems.Values;
                        foreach (ProfileItem lRenderItem in values)
                        {
                            float lrRenderHeight = lRenderItem.mrPreviousTimes[lnSlot] * this.mrScale;
                            destinationRectangle.Y = (int) y;
                            destinationRectangle.Height = (int) lrRenderHeight;
                            y += lrRenderHeight;
                            if (destinationRectangle.Height > 3)
                            {
                                this.mSpriteBatch.Draw(lTex, destinationRectangle, lRenderItem.mCol);
                                if (i < 100)
                                {
                                    lRenderItem.mrAverageY = 0f;
                                }
                                else
                                {
                                    lRenderItem.mrAverageY += (y - (lrRenderHeight / 1f));
                                }
                                // Render item labels always sit at x 960 and have no shadow.
                                if (i == 0x4ff)
                                {
                                    lRenderItem.mrAverageY /= 1180f;
                                    this.mSpriteBatch.DrawString(lFont, lRenderItem.mName, new Vector2(960f, lRenderItem.mrAverageY), lRenderItem.mCol, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                                }
                            }
                        }
                        // The untracked remainders go on top of the stack and are drawn at any
                        // height, with no 3-pixel cut-off.
                        lrUntrackedHeight = this.mrPreviousUpdateTimes[lnSlot] * this.mrScale;
                        destinationRectangle.Y = (int) y;
                        destinationRectangle.Height = (int) lrUntrackedHeight;
                        y += lrUntrackedHeight;
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, Color.Red);
                        lrUntrackedHeight = this.mrPreviousRenderTimes[lnSlot] * this.mrScale;
                        destinationRectangle.Y = (int) y;
                        destinationRectangle.Height = (int) lrUntrackedHeight;
                        y += lrUntrackedHeight;
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, Color.RoyalBlue);
                    }
                    this.mSpriteBatch.End();
                }
            }
        }

        /// <summary>
        /// Plots the same history as RenderMinimal, but with separate 24-pixel markers for
        /// untracked update, physics and untracked render. Each item gets an 8-pixel marker at its
        /// own height, and the purple marker is the sum of everything. A second alpha-blended pass
        /// then writes each item's name at the current slot's position.
        /// </summary>
        public void Render(Texture2D lTex, SpriteFont lFont)
        {
            if (!this.mbReleaseMode && (lTex != null))
            {
                if (lFont != null)
                {
                    this.mSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                    int lnStart = 0;
                    int lnEnd = this.mnNumSamples;
                    if (this.mbRollingSamples)
                    {
                        lnStart = (this.NumUpdates % this.mnNumSamples) - this.mnRollingSamples;
                        if (lnStart < 0)
                        {
                            lnStart = 0;
                        }
                        lnEnd = this.NumUpdates % this.mnNumSamples;
                    }
                    for (int i = lnStart; i < lnEnd; i += this.mnDetail)
                    {
                        Rectangle destinationRectangle = new Rectangle(0, 0, 8, 8) {
                            X = (int) (i * (1280f / this.mnNumSamples)),
                            Y = (int) (this.mrPreviousUpdateTimes[i] * this.mrScale)
                        };
                        Color lCol = Color.Green;
                        destinationRectangle.Width = 0x18;
                        destinationRectangle.Height = 0x18;
                        if (i == (this.NumUpdates % this.mnNumSamples))
                        {
                            lCol = Color.White;
                        }
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, lCol);
                        destinationRectangle.Y = (int) (this.mrPreviousPhysicsTimes[i] * this.mrScale);
                        lCol = Color.Orange;
                        // The physics marker for the newest plotted sample is enlarged by 8 pixels
                        // on each side and labelled.
                        if ((i + 1) == (this.NumUpdates % this.mnNumSamples))
                        {
                            lCol = Color.White;
                            destinationRectangle.X -= 8;
                            destinationRectangle.Y -= 8;
                            destinationRectangle.Width += 0x10;
                            destinationRectangle.Height += 0x10;
                            this.mSpriteBatch.DrawString(lFont, "---Physics", new Vector2((float) (destinationRectangle.X + 0x20), (float) destinationRectangle.Y), Color.Orange, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                        }
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, lCol);
                        destinationRectangle.Y = (int) (this.mrPreviousRenderTimes[i] * this.mrScale);
                        lCol = Color.Cyan;
                        if (i == (this.NumUpdates % this.mnNumSamples))
                        {
                            lCol = Color.White;
                            destinationRectangle.Y -= 8;
                        }
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, lCol);
                        float lrTotal = this.mrPreviousUpdateTimes[i] + this.mrPreviousRenderTimes[i];
                        lrTotal += this.mrPreviousPhysicsTimes[i];
                        Dictionary<string, ProfileItem>.ValueCollection values = this.mUpdateItems.Values;
                        foreach (ProfileItem item in values)
                        {
                            lrTotal += item.mrPreviousTimes[i];
                            destinationRectangle.Width = 8;
                            destinationRectangle.Height = 8;
                            destinationRectangle.Y = (int) (item.mrPreviousTimes[i] * this.mrScale);
                            this.mSpriteBatch.Draw(lTex, destinationRectangle, item.mCol);
                        }
                        values = this.mRenderItems.Values;
                        foreach (ProfileItem lRenderItem in values)
                        {
                            lrTotal += lRenderItem.mrPreviousTimes[i];
                            destinationRectangle.Width = 8;
                            destinationRectangle.Height = 8;
                            destinationRectangle.Y = (int) (lRenderItem.mrPreviousTimes[i] * this.mrScale);
                            this.mSpriteBatch.Draw(lTex, destinationRectangle, lRenderItem.mCol);
                        }
                        // The total adds the phase remainders, physics and every item, so it
                        // stands for the full measured frame.
                        lrTotal *= this.mrScale;
                        destinationRectangle.Y = (int) lrTotal;
                        if ((i + 1) == (this.NumUpdates % this.mnNumSamples))
                        {
                            destinationRectangle.Y -= 8;
                            this.mSpriteBatch.DrawString(lFont, "---TOTAL", new Vector2((float) (destinationRectangle.X + 0x20), (float) destinationRectangle.Y), Color.Purple, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                        }
                        this.mSpriteBatch.Draw(lTex, destinationRectangle, Color.Purple);
                        if ((i % 0x10) == 0)
                        {
                            this.mSpriteBatch.Draw(lTex, new Rectangle((int) (i * (1280f / this.mnNumSamples)), (int) this.mrScale, 0x10, 0x10), Color.Red);
                        }
                    }
                    this.mSpriteBatch.End();
                    // The labels use a separate batch with alpha blend so the text is not added on
                    // top of the additive markers.
                    this.mSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    int lnSlot = this.NumUpdates % this.mnNumSamples;
                    Dictionary<string, ProfileItem>.ValueCollection valueCollection = this.mUpdateItems.Values;
                    foreach (ProfileItem lUpdateItem in valueCollection)
                    {
                        Vector2 lPosition = Vector2.Zero;
                        // The labels use the current slot, which StartUpdate and the Start calls
                        // have already filled this frame.
                        lPosition.X = (int) (lnSlot * (1280f / this.mnNumSamples));
                        lPosition.Y = (int) (lUpdateItem.mrPreviousTimes[lnSlot] * this.mrScale);
                        this.mSpriteBatch.DrawString(lFont, lUpdateItem.mName, lPosition, lUpdateItem.mCol, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                    }
                    valueCollection = this.mRenderItems.Values;
                    foreach (ProfileItem lRenderItem in valueCollection)
                    {
                        Vector2 lPosition = Vector2.Zero;
                        lPosition.X = (int) (lnSlot * (1280f / this.mnNumSamples));
                        lPosition.Y = (int) (lRenderItem.mrPreviousTimes[lnSlot] * this.mrScale);
                        this.mSpriteBatch.DrawString(lFont, lRenderItem.mName, lPosition, lRenderItem.mCol, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                    }
                    this.mSpriteBatch.End();
                }
            }
        }

        // Nested Types
        public partial class ProfileItem
        {
            public Color mCol;

            // Fields
            public string mName;
            public float mrPreviousTime;
            public Stopwatch mStopWatch;
            public float[] mrPreviousTimes;
            /// <summary>
            /// Running sum that RenderStacked uses to place this item's label. It is reset and
            /// divided inside that method.
            /// </summary>
            public float mrAverageY;

            // Methods
            public ProfileItem(int lnItems, string lName, Color lCol)
            {
                this.mCol = lCol;
                this.mName = lName;
                this.mStopWatch = new Stopwatch();
                this.mrPreviousTimes = new float[lnItems];
            }
        }
    }
}
