/*
 * Keeps one ArrowEntry per Arrow and, once the export results hold snapshot data, asks every entry
 * to build its animation from that data.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.U3D;

class ArrowExporter
{
    Dictionary<Arrow, ArrowEntry> mArrows;
    U3DTranslatorExportResults m_rU3DExportResults;
    /// <summary>
    /// The pointer is only stored and passed on to each entry; nothing here frees it.
    /// </summary>
    unsafe U3DUtils* m_pU3DUtils;

    public unsafe ArrowExporter( U3DTranslatorExportResults results, U3DUtils* pU3DUtils )
    {
        m_rU3DExportResults = results;
        m_pU3DUtils = pU3DUtils;
        mArrows = new Dictionary<Arrow, ArrowEntry>();
    }

    public unsafe void GenerateAnimation()
    {
        std.DequeBase* snapshotData = m_rU3DExportResults.GetSnapshotData();
        // With no snapshot data the loop is skipped and no entry is touched.
        if (snapshotData != null)
        {
            foreach (KeyValuePair<Arrow, ArrowEntry> arrow in mArrows)
            {
                arrow.Value.GenerateAnimation(snapshotData, m_pU3DUtils);
            }
        }
    }
}
