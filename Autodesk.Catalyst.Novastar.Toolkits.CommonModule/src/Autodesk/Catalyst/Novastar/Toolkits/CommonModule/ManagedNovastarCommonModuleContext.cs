/*
 * Holds one process-wide wrapper around a native common-module context pointer and forwards
 * material queries to ModuleGlobals along with that pointer. Init must run before Singleton or
 * either material accessor is used, because Singleton returns null until then. Each Init call
 * replaces the stored instance.
 */
using System;

using Autodesk.Catalyst.Components.ProteinMaterialUtility;
using Autodesk.Catalyst.Novastar.Components.Documents;

namespace Autodesk.Catalyst.Novastar.Toolkits.CommonModule
{
    public class ManagedNovastarCommonModuleContext
    {
        #region Constructors

        /// <summary>
        /// Private so that instances come only from Init.
        /// </summary>
        private ManagedNovastarCommonModuleContext() { }
        #endregion 

        private unsafe CNovastarCommonModuleContext*  mpNovastarCommonModuleContext;
        private static ManagedNovastarCommonModuleContext singleton;
        public static unsafe void Init(CNovastarCommonModuleContext* pNovastarCommonModuleContext)
        {
            singleton = new ManagedNovastarCommonModuleContext();
            singleton.mpNovastarCommonModuleContext = pNovastarCommonModuleContext;
            
        }

        public static void Shutdown()
        {
            var disposable = singleton as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        public static ManagedNovastarCommonModuleContext Singleton()
        {
            return singleton;
        }


        public unsafe  Autodesk.Catalyst.Components.Interfaces.Core.Material CurrentMaterial()
        {
            // Reads the pointer from the static singleton rather than from this instance, so a
            // reference obtained before a later Init still queries the most recently set context.
            return ModuleGlobals.CurrentMaterial(singleton.mpNovastarCommonModuleContext);
        }

        public unsafe Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial CurrentProteinMaterial()
        {
            return ModuleGlobals.CurrentProteinMaterial(singleton.mpNovastarCommonModuleContext);
        }
    }
}
