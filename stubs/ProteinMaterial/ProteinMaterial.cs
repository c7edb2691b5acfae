// Stand-in for the material library's browser and the utilities around it (the outside library
// whose materials the browser lists and applies). No library is installed here: the browser never
// opens, so no material is applied through it and none is ever reported lost.
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.ProteinMaterialUI
{
    /// <summary>
    /// What the browser asks of an apply: preview, keep previewing, apply, cancel, apply without
    /// preview, or add to the favourites.
    /// </summary>
    public enum ApplyProteinMaterialOption
    {
        Cancel,
        Preview,
        PreviewContinue,
        OK,
        NoPreview,
        ADDTOFAV
    }

    public delegate bool ApplyProteinMaterialHandler(string materialId, string libraryId, ApplyProteinMaterialOption option);

    /// <summary>
    /// The material browser: it calls OnApplyMaterial when a material is chosen and raises
    /// OnMaterialBrowserClosed when it closes.
    /// </summary>
    public class ProteinMaterialUIMgr
    {
        private static ProteinMaterialUIMgr sInstance;

        public static ApplyProteinMaterialHandler OnApplyMaterial { get; set; }

        public event EventHandler OnMaterialBrowserClosed;

        public static ProteinMaterialUIMgr get()
        {
            if (sInstance == null)
            {
                sInstance = new ProteinMaterialUIMgr();
            }
            return sInstance;
        }

        /// <summary>
        /// Opens the browser; false when the library cannot be used, as here.
        /// </summary>
        public static bool ShowMaterialBrowser(bool modeless)
        {
            return false;
        }

        public static bool IsMaterialBrowserVisible()
        {
            return false;
        }

        /// <summary>
        /// Closes the browser; it is never open here.
        /// </summary>
        public static void Close()
        {
        }
    }
}

namespace Autodesk.Catalyst.Components.ProteinMaterialUtility
{
    /// <summary>
    /// The adorners a document shows while the material browser is open.
    /// </summary>
    public static class MaterialAdornerUtil
    {
        public static void Begin(Application application)
        {
        }

        public static void End(Application application)
        {
        }

        public static void RestoreHighlightAdorners(Document document)
        {
        }
    }

    /// <summary>
    /// The materials of the library, and those that were asked for and not found.
    /// </summary>
    public static class MaterialLibraryUtil
    {
        private static readonly List<string> sLost = new List<string>();

        public static void Initialize()
        {
        }

        public static void Uninitialize()
        {
            sLost.Clear();
        }

        public static List<string> GetLostList()
        {
            return new List<string>(sLost);
        }

        public static void ClearLostList()
        {
            sLost.Clear();
        }
    }
}
