/*
 * Steps an assembly through an ordered list of disassembly layers, each pairing a vector with the
 * items moved in that layer. mIndex counts how many layers are applied. Exploding a layer calls
 * Move on each of its items with the current distance factor, and reverting calls Revert on them,
 * so layers are applied upward from 0 and undone in reverse. Changing DistanceFactor replays the
 * applied layers, and ExportSnapshots walks from layer 0 up to the current index, capturing one
 * snapshot per state.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Novastar.UI.Explode.Properties;
using Autodesk.Catalyst.Components.Framework.Settings;
using System.Collections.Generic;


namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    internal class AutoExplodePresenter
    {
        /// <summary>
        /// A null sequence gives zero layers. The list is kept by reference, so TotalLayer holds
        /// its count as of construction.
        /// </summary>
        public AutoExplodePresenter(IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> disassemblySequence) {
            mDisassemblySequence = disassemblySequence;
            if (mDisassemblySequence != null) {
                mTotalLayer = mDisassemblySequence.Count;
            }
            else {
                mTotalLayer = 0;
            }
        }
        #region Property
        public int TotalLayer {
            get { return mTotalLayer; }
        }
        /// <summary>
        /// MaxDistanceFactor and MinDistanceFactor are bounds offered to callers; the
        /// DistanceFactor setter does not clamp to them.
        /// </summary>
        public double MaxDistanceFactor {
            get { return 4.0; }
        }
        public double MinDistanceFactor {
            get { return 0.0; }
        }
        public double DistanceFactor {
            get { return mDistanceFactor; }
            // Resets the counter to 0, then calls ExplodeOneStep once per previously applied
            // layer, so those layers' items get Move with the new factor. For example, with 3
            // layers applied, layers 0, 1 and 2 are moved again and mIndex ends at 3. Revert is
            // not called first.
            set {
                mDistanceFactor = value;
                int step = mIndex;
                mIndex = 0;
                for (; mIndex < step; ) {
                    ExplodeOneStep();
                }
            }
        }
        #endregion
        #region Interface

        /// <summary>
        /// Moves at most one layer toward step per call: one explode when behind, one revert when
        /// ahead, and nothing when equal. Going from 0 to 3 takes three calls, or one
        /// ExplodeToStep.
        /// </summary>
        public void Explode(int step) {
            if (mIndex < step) {
                ExplodeOneStep();
            }
            else if (mIndex > step) {
                RevertOneStep();
            }
        }
        /// <summary>
        /// Forward, it applies layers mIndex through step-1 in order. Backward, it reverts layers
        /// mIndex-1 down to step in reverse, so going from 4 to 1 reverts layers 3, 2 and 1. mIndex
        /// is then set to step, with no check against TotalLayer.
        /// </summary>
        public void ExplodeToStep(int step) {
            if (mIndex < step) {
                for (int i = mIndex; i < step; i++) {
                    KeyValuePair<Vector3d, ICollection<AutoExplodeItem>> disassemblyLayer = mDisassemblySequence[i];
                    foreach (var item in disassemblyLayer.Value) {
                        item.Move(mDistanceFactor);
                    }
                }
            }
            else if (mDisassemblySequence != null && mDisassemblySequence.Count != 0) {
                for (int i = mIndex - 1; i >= step; i--) {
                    KeyValuePair<Vector3d, ICollection<AutoExplodeItem>> disassemblyLayer = mDisassemblySequence[i];
                    foreach (var item in disassemblyLayer.Value) {
                        item.Revert();
                    }
                }
            }
            mIndex = step;
        }
		/// <summary>
		/// Produces one snapshot per state from 0 to the current index inclusive, so an index of 2
		/// yields three snapshots, named with the prefix plus 0, 1 and 2.
		/// </summary>
		public LinkedList<Snapshot> ExportSnapshots(IllustrationDocument document, TraitSystemState originalState)
        {
            LinkedList<Snapshot> snapshots = new LinkedList<Snapshot>();
            if (document != null) {
                // Snapshot objects must be created from the active sheet
                if (originalState != null) {
                    document.ActiveSheet.TraitSystem.ActivateState(originalState);
                }

                SnapshotDefaultSettings snapshot_settings = document.Settings["Catalyst-Settings-SnapshotDefaultSettings"] as SnapshotDefaultSettings;
                int stepTemp = mIndex;
                // Restarting at 0 means mIndex is i-1 before each Explode(i), so each call
                // advances exactly one layer. At i = 0 Explode moves nothing.
                mIndex = 0;
                for (int i = 0; i <= stepTemp; ++i ) {
                    Snapshot snapshot = new Snapshot(document);
                    if (snapshot_settings != null) {
                        snapshot_settings.ApplyDefault(snapshot);
                    }
                    string name = Resources.SnapshotNamePrefix + i.ToString();
                    this.Explode(i);
                    snapshot.AddCurrentSnapshot(name);
                    snapshots.AddLast(snapshot);
                }
            }
            return snapshots;
        }

        #endregion
        #region Implement method
        /// <summary>
        /// Applies the layer at mIndex and then advances. Once every layer is applied, it returns
        /// without change.
        /// </summary>
        private void ExplodeOneStep() {
            if ( mIndex == mTotalLayer) {
                return;
            }
            KeyValuePair<Vector3d, ICollection<AutoExplodeItem>> disassemblyLayer = mDisassemblySequence[mIndex++];
                   
            foreach (var item in disassemblyLayer.Value) {
                item.Move(mDistanceFactor);
            }
        }


        private void RevertOneStep()  {
            if (mIndex < 0) {
                return;
            }

            // Decrements first and then reverts the layer at the new index, so the most recently
            // applied layer is the one undone.
            KeyValuePair<Vector3d, ICollection<AutoExplodeItem>> disassemblyLayer = mDisassemblySequence[--mIndex];
            foreach (var item in disassemblyLayer.Value) {
                item.Revert();
            }
        }
        #endregion
        #region	Fields
        private IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> mDisassemblySequence;
        private int mTotalLayer;
        /// <summary>
        /// Number of layers currently applied; the layers below this index have had Move called.
        /// </summary>
        private int mIndex;
        /// <summary>
        /// Factor passed to every Move call; it starts at 1.0.
        /// </summary>
        private double mDistanceFactor = 1.0;
        #endregion
    }
}
