namespace Autodesk.Catalyst.Components.Framework.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Interfaces.Traits;


    /// <summary>
    /// Made a separate class from Document since the playback functionality was large and adding it into Document would have created a very large class here
    /// </summary>
    public class StoryboardPlaybackManager
    {
        /// <summary>
        /// Plays a storyboard by animating the active sheet's trait layers on the UI thread,
        /// pumping messages between frames.
        /// </summary>
        private Document mDocument;

        /// <summary>
        /// Bool indicating if Storyboard Sequence is being played
        /// </summary>
        private bool bIsPlaying;

        /// <summary>
        /// Bools for managing play, pause and stop
        /// </summary>
        private bool bIsPaused;
        private bool bIsStopClicked;

        /// <summary>
        /// Bool for indicating if we need to transition out Snapshot that was playing when paused
        /// </summary>
        private bool bShouldPlayAfterPause;

        /// <summary>
        /// Index for current element in Sequence being played
        /// </summary>
        private int mIndex;

        /// <summary>
        /// Where each block paused in goes on, innermost block last
        /// </summary>
        private readonly Stack<int> mBlockIndices = new Stack<int>();

        /// <summary>
        /// This will be used to pick where we left off at time of pausing
        /// </summary>
        private double mDeltaTime;

        /// <summary>
        /// Object of Trait Layer class. Used to store an intermediate transition between 2 Snapshots. 
        /// </summary>
        private TraitLayer mCurrentIntermediateLayer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document"></param>
        public StoryboardPlaybackManager(Document document)
        {
            this.mDocument = document;
            // Puts every flag, the index and the saved progress into their starting state.
            this.Reset();
        }

        /// <summary>
        /// Read only property for bIsPlaying
        /// </summary>
        public bool IsPlaying
        {             
            get
            {
                return this.bIsPlaying;
            }
        }

        /// <summary>
        /// Read only property for bIsPaused
        /// </summary>
        public bool IsPaused
        {
            get 
            {
                return this.bIsPaused;
            }
        }

        /// <summary>
        /// Starts playing a storyboard (from first sequence of storyboard)
        /// </summary>
        /// <param name="storyboard">The entire storyboard</param>
        public void Play(Storyboard storyboard)
        {   
            if (this.bIsPaused)
            {
                // Resuming: the snapshot the pause interrupted (the index is already past it and
                // its transition) plays again for what remained of its transition.
                this.bIsPaused = false;
                this.mIndex = Math.Max(0, this.mIndex - 2);
            }
            this.Play(storyboard.Sequence);
        }

        /// <summary>
        /// Starts playing a sequence
        /// </summary>
        /// <param name="sequence">A sequence of a storyboard containing all snapshots, transitions and blocks</param>
        private void Play(Sequence sequence)
        {
            // Do nothing if we have 0 snapshots, transitions and/or blocks in the sequence
            if (sequence.Count == 0)
            {
                return;
            }

            // When user clicks Storyboard/Play: Animates active sheet to first element in sequence.
            // When user clicks on next snapshot while animation is in progress: Play animates to
            // - next snapshot from where it is currently.
            // - Any remaining portion of the transition between the new snapshot and the previous one
            this.bIsStopClicked = false;
            
            // A nested or repeated call made while already playing does nothing apart from
            // clearing the stop flag.
            if (!this.bIsPlaying)
            {
                this.bIsPlaying = true;

                // Loop through elements in Sequence
                while (this.mIndex < sequence.Count && this.bIsPaused == false && this.bIsPlaying)
                {
                    // If a block in the sequence, start playing the Storyboard held by it
                    var storyboardSequenceEntry = sequence.ElementAt(this.mIndex) as StoryboardSequenceEntry;
                    if (storyboardSequenceEntry != null)
                    {
                        // The block's sequence is played from where a pause left it, else from
                        // its start, then this sequence carries on after the block unless
                        // playback was stopped. Paused in the block, the index is left two past
                        // the block (a resume steps back two) and the block's place is kept.
                        var outerIndex = this.mIndex;
                        this.mIndex = this.mBlockIndices.Count > 0 ? this.mBlockIndices.Pop() : 0;
                        this.bIsPlaying = false;
                        this.Play(storyboardSequenceEntry.Storyboard.Sequence);
                        if (this.bIsPaused)
                        {
                            this.mBlockIndices.Push(Math.Max(0, this.mIndex - 2));
                            this.mIndex = outerIndex + 2;
                        }
                        else
                        {
                            this.mIndex = this.bIsStopClicked ? 0 : outerIndex + 1;
                        }
                        this.bIsPlaying = !this.bIsStopClicked && !this.bIsPaused;
                        continue;
                    }
                    
                    // Get Snapshot
                    var snapshotSequenceEntry = sequence.ElementAt(this.mIndex) as SnapshotSequenceEntry;
                    if (snapshotSequenceEntry == null)
                    {
                        // The method ends here if the entry at the index is not a snapshot,
                        // without the final layer copy and with playing still true.
                        return;
                    }

                    var snapshot = snapshotSequenceEntry.Snapshot;
                    this.mIndex++;
                    
                    // Get Transition above the snapshot; a snapshot without one is shown at once
                    var transitionSequenceEntry = this.mIndex < sequence.Count ? sequence.ElementAt(this.mIndex) as TransitionSequenceEntry : null;
                    if (transitionSequenceEntry == null)
                    {
                        this.PlaySnapshot(snapshot, 0.0);
                        continue;
                    }
                    var transition = transitionSequenceEntry.Transition;

                    this.mIndex++;

                    // Start playing this Snapshot
                    this.PlaySnapshot(snapshot, transition, false);
                }

                // Copy last playing layer to a new interpolated layer
                var originalTraitLayer = this.mDocument.ActiveSheet.TraitSystem.ActiveTraitLayer;
                // The frozen copy of the last displayed layer is activated so the sheet does not
                // stay on a live snapshot.
                var interpolatedTraitLayer = new InterpolatedTraitLayer(originalTraitLayer._StorageProvider);
                originalTraitLayer.CopyTo(interpolatedTraitLayer);
                this.mDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(interpolatedTraitLayer);
                this.bIsPlaying = false;
            }
        }

        /// <summary>
        /// Sets Storyboard Playback Manager in initial state
        /// </summary>
        public void Reset()
        {
            this.bIsPlaying = false;
            this.bIsPaused = false;
            this.bIsStopClicked = false;
            this.bShouldPlayAfterPause = false;
            this.mIndex = 0;
            this.mBlockIndices.Clear();
            this.mCurrentIntermediateLayer = null;
            this.mDeltaTime = 0;
        }

        /// <summary>
        /// Pauses the storyboard sequence that is playing or will need to be played again
        /// </summary>
        public void Pause()
        {
            this.bIsPlaying = false;
            // The playback loop checks these flags after each frame, so a pause takes effect at
            // the next DoEvents.
            this.bIsPaused = true;
            this.bShouldPlayAfterPause = true;
        }

        /// <summary>
        /// This stops playing the Storyboard Sequence.
        /// </summary>
        public void Stop()
        {
            this.bIsStopClicked = true;
            this.bIsPlaying = false;
            // The stop flag is only set here and cleared again; the loops themselves end on
            // playing being false.
            this.mIndex = 0;
            this.mBlockIndices.Clear();
        }

        #region Methods for playing snapshots

        /// <summary>
        /// Playes back a snapshot from storyboard and manages playing back the part of the transition the was left from last back when storyboard play was paused
        /// </summary>
        /// <param name="snapshot">The snapshot we need to playback</param>
        /// <param name="transition">The transition tied to the above snapshot</param>
        /// <param name="bIgnoreDuration">A bool used to indicate that we should ignore duration of transition (usually done for last snapshot played)</param>
        private void PlaySnapshot(Snapshot snapshot, Transition transition, bool bIgnoreDuration)
        {
            if (snapshot != null)
            {
                double duration = 0;
                if (this.bShouldPlayAfterPause == true)
                {
                    // mDeltaTime is the fraction already played at the pause. For example, a 4 s
                    // transition paused at 0.25 has 3 s left.
                    duration = transition.Duration * (1 - this.mDeltaTime);
                    this.bShouldPlayAfterPause = false;
                }
                else
                {
                    duration = transition.Duration;
                }

                // Last snapshto we play should get animated into in 0 seconds (or delta seconds)
                if (bIgnoreDuration == true)
                {
                    duration = 0;
                }

                this.PlaySnapshot(snapshot, duration);
            }
        }

        /// <summary>
        /// Plays a snapshot from storyboard
        /// </summary>
        /// <param name="snapshot">The snapshot</param>
        /// <param name="duration">Duration of snapshot</param>
        private void PlaySnapshot(Snapshot snapshot, double duration)
        {   
            // Seconds are converted to whole milliseconds; for example, 1.5 s becomes 1500.
            this.InterpolateToSnapshot(snapshot, (int)(duration * 1000));
        }

        /// <summary>
        /// Plays a snapshot from storyboard and manages playing back the part of the transition the was left from last back when storyboard play was paused
        /// </summary>
        /// <param name="snapshot">The snapshot we need to playback</param>
        /// <param name="transition">The transition tied to the above snapshot</param>
        private void PlaySnapshot(Snapshot snapshot, Transition transition)
        {
            if (snapshot == null)
            {
                return;
            }
             
            double duration = 0;
            if (this.bShouldPlayAfterPause == true)
            {
                // Only the unplayed part of the transition remains, and the flag is cleared so the
                // next transition runs at full length.
                duration = transition.Duration * (1 - this.mDeltaTime);
                this.bShouldPlayAfterPause = false;
            }
            else
            {
                duration = transition.Duration;
            }

            this.PlaySnapshot(snapshot, duration);
        }
        #endregion

        /// <summary>
        /// Applies the intermediate interpolated traits to the active sheet.
        /// </summary>
        /// <param name="newLayer">The final layer/snapshot that holds the traits the active sheet will be animated to</param>
        /// <param name="animationTime">The time in milliseconds we need to animate for</param>
        private void InterpolateToSnapshot(TraitLayer newLayer, double animationTime)
        {
            double delta = 0.0;
            // The start time for the delta; the delta is expected to grow from 0 toward 1 across
            // animationTime.
            DateTime now = DateTime.Now;

            var activeTraitLayer = this.mDocument.ActiveSheet.TraitSystem.ActiveTraitLayer;

            if (animationTime > 0)
            {
                TraitInterpolationContext context = new TraitInterpolationContext(activeTraitLayer, newLayer);

                while (delta < 1 && this.bIsPaused == false && this.bIsPlaying)
                {
                    // The loop ends once the delta reaches 1, or on pause or stop; there is no
                    // separate frame limit.
                    delta = this.mDocument.ActiveSheet.TraitSystem.GetDeltaTime(now, animationTime);
                    this.mDeltaTime = delta;

                    // Create a sine-graph with a 0 to 1 range from x-axis 0 to 1
                    double sin = (Math.Sin((delta * Math.PI) - (Math.PI / 2)) + 1) / 2;

                    context.Parameter = sin;
                    this.mDocument.ActiveSheet.TraitSystem.GetInterpolatedLayer(context);

                    // Activate new layer and redraw
                    TraitLayer activeLayer = context.InterpolatedState;                    
                    this.mDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(activeLayer);
                    this.mCurrentIntermediateLayer = activeLayer;
                    // Message pumping lets Pause and Stop clicks run during the animation, and it
                    // can also re-enter Play.
                    System.Windows.Forms.Application.DoEvents();
                    this.mDocument.ActiveSheet.Document.Draw(true);
                }
            }

            // After a pause the intermediate layer stays on screen; otherwise the exact target
            // layer is applied so it doesn't rest on the last interpolated frame.
            if (!this.bIsPaused || animationTime == 0)
            {
                this.mDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(newLayer);
                this.mDocument.ActiveSheet.Document.Draw();
            }
        }
   }
}
