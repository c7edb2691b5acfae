#region References
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
#endregion

namespace Autodesk.Catalyst.Components.Framework.Traits
{
    /// <summary>
    /// Defining traits that will be shown under "Publish Area" entry type.
    /// </summary>
    public class PublishAreaTraits
    {
		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
        public PublishAreaTraits()
        {
        }
        #endregion
        /// <summary>
        /// Publish Area size trait" type
        /// </summary>
        public class PublishAreaSizeTraitType : SizeTraitType
        {
            #region Constructors
            /// <summary>
            /// Constructor.
            /// </summary>
            internal PublishAreaSizeTraitType() : base("Framework-PublishArea-Size", "Size")
            {
            }
            #endregion

            #region Declarations
            /// <summary>
            /// the only instance of type
            /// </summary>
            internal static PublishAreaSizeTraitType
                Instance = new PublishAreaSizeTraitType();
            #endregion
        }

        /// <summary>
        /// Define "publish area size trait" type
        /// </summary>
        public class PublishAreaSizeTrait : SizeTrait
        {
            #region Constructors
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="context">context</param>
            public PublishAreaSizeTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="owner">owner</param>
            /// <param name="value">value</param>
            public PublishAreaSizeTrait(ITraitOwner owner, Size value) : base(owner, value)
            {
            }
            #endregion

            #region Overrides
            #region Methods
            /// <summary>
            /// Creates a new instance of the Trait with same value as this instance.
            /// </summary>
            /// <returns>The new instance.</returns>
            protected override Trait<Size> newInstance()
            {
                // The copy keeps the same owner and value.
                return new PublishAreaSizeTrait(this.Owner, this.Value);
            }
            #endregion

            #region Properties
            ///<summary>
            /// Type
            ///</summary>
            public override ITraitType Type
            {
                get
                {
                    // Every size trait reports the one shared type instance.
                    return PublishAreaSizeTraitType.Instance;
                }
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Publish area DPI type
        /// </summary>
        public class PublishAreaDPITraitType : IntTraitType
        {
            #region Constructors
            /// <summary>
            /// Constructor.
            /// </summary>
            internal PublishAreaDPITraitType() : base("Framework-PublishArea-DPI", "DPI")
            {
            }
            #endregion

            #region Declarations
            /// <summary>
            /// the only instance of type
            /// </summary>
            internal static PublishAreaDPITraitType
                Instance = new PublishAreaDPITraitType();
            #endregion
        }

        /// <summary>
        /// Publish area DPI trait
        /// </summary>
        public class PublishAreaDPITrait : IntTrait
        {
            #region Constructors
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="context">context</param>
            public PublishAreaDPITrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="owner">owner</param>
            /// <param name="dpi">value</param>
            public PublishAreaDPITrait(ITraitOwner owner, int dpi)
                : base(owner, dpi)
            {
            }
            #endregion

            #region Overrides
            #region Methods
            /// <summary>
            /// Creates a new instance of the Trait with same value as this instance.
            /// </summary>
            /// <returns>The new instance.</returns>
            protected override Trait<int> newInstance()
            {
                // The copy keeps the same owner and DPI value.
                return new PublishAreaDPITrait(this.Owner, this.Value);
            }
            #endregion

            #region Properties
            ///<summary>
            /// Type
            ///</summary>
            public override ITraitType Type
            {
                get
                {
                    // Every DPI trait reports the one shared type instance.
                    return PublishAreaDPITraitType.Instance;
                }
            }
            #endregion
            #endregion
        }
    }
}
