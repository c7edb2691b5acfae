namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands.Halo
{
    #region Imports

    using Autodesk.Catalyst.Components.Annotations.Interface;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Shapes.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations;
    using Autodesk.Catalyst.Novastar.UI.Commands.Transactions;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.UI.Common.Utility;
    using System.Linq;
    using BaseShapes = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
    using PlugIn = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

    #endregion Imports

    /// <summary>
    /// A command to turn on and off the halo for selected annotations
    /// </summary>
    internal class CommandHalo : CommandForModel
    {
        #region Constructor

        public CommandHalo( Application application )
            : base(application)
        {
            UserName = Properties.Resources.HaloCommandUserName;
        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Does nothing without a selection or when the active document is not an illustration
        /// document.
        /// </summary>
        protected override void OnExecute() 
        {
            if ( null == ModelDocument || null == ModelDocument.SelectionSet || ModelDocument.SelectionSet.Count == 0 )
            {
                return;
            }

            //dynamically try to get the illustration document to get the transaction infor from
            IllustrationDocument doc = Application.ActiveDocument as IllustrationDocument;
            if ( null == doc )
            {
                return;
            }

            // The halo state comes from the last OnUpdateUI; a uniform selection is inverted, a
            // mixed one (null) is switched off.
            if ( mShowingHalo != null) //not null so all items of the selection have the same halo state
            {
                //invert the value of mShowingHalo
                mShowingHalo = (mShowingHalo != null) ? !mShowingHalo : null;
            }
            else
            {
                //the selection is mixed, so the halo is turned off for all items.
                mShowingHalo = false;
            }
            //We are going to create multiple transactions in this command.  Call this to prevent invalid 
            //dependency exceptions.
            doc.BeginTransaction(this, true);

            AnimatedBusyCursor busyCursor = new AnimatedBusyCursor(ModelDocument);
            busyCursor.Start();

            // Drawing is suspended while items change so the view refreshes once at DrawResume.
            ModelDocument.DrawSuspend();

            UpdateAnnotations(); 

            ModelDocument.DrawResume(true);

            // Must close after the inner transactions commit and before the busy cursor stops.
            doc.EndTransaction();

            busyCursor.Stop();
        }

        /// <summary>
        /// Also works out the shared halo state that OnExecute relies on: true or false when all
        /// annotations and dimensions agree, null when they differ.
        /// </summary>
        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            if ( null == ModelDocument || null == ModelDocument.SelectionSet || ModelDocument.SelectionSet.Count == 0 )
            {
                return;
            }
            bool init = true;
            // Stays false when nothing in the selection is an annotation or dimension.
            mShowingHalo = false;
            foreach(TypedPathedObject<object, object> typedPathedObject in ModelDocument.SelectionSet )
            {
                Annotation annotation = typedPathedObject.Object as Annotation;
                if(null != annotation)
                {
                    // The first matching item sets the reference value; later ones only compare
                    // against it.
                    if(init)
                    {
                        mShowingHalo = annotation.Halo;
                        init = false;
                        continue;
                    }

                    if(mShowingHalo != annotation.Halo)
                    {
                        mShowingHalo = null;
                        break;
                    }
                    continue;
                }

                // Non-annotation selections are walked up their path to the nearest annotative
                // dimension.
                PathedObject pathedObject = new PathedObject(typedPathedObject);
                if ( pathedObject.PopToLast(typeof(AnnotativeDimension), true))
                {
                    AnnotativeDimension annDimension = pathedObject.Object as AnnotativeDimension;
                    if ( null != annDimension)
                    {
                        if ( init )
                        {
                            mShowingHalo = annDimension.DimensionProperties.Halo;
                            init = false;
                            continue;
                        }

                        if ( mShowingHalo != annDimension.DimensionProperties.Halo )
                        {
                            mShowingHalo = null;
                            break;
                        }
                    }
                }
            }
            // A null check state shows the mixed selection.
            Checked = mShowingHalo;
        }

        #endregion Protected Methods

        #region Public Properties

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandHalo; }
        }

        #endregion Public Properties


        #region Public Methods

        /// <summary>
        /// Determines whether or not this command uses the selection set.
        /// </summary>
        /// <returns>Returns true, if the command uses the selection set. Otherwise,
        /// false.<returns>
        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// Determines whether or not this command is exclusive.
        /// </summary>
        /// <returns>Returns true, if the command is exclusive. Otherwise,
        /// false.<returns>
        public override bool IsExclusive()
        {
            return false;
        }

        /// <summary>
        /// Returns whether or not the command should be enabled: the active sheet
        /// needs a solid background and the selection must not be empty.
        /// Shapes over text do not require Halo since the background masks them
        /// so the command ignores  these shapes.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if ( null == ModelDocument )
                {
                    return false;
                }

                // The base check runs first, then the sheet background and the selection.
                if ( !base.Enabled )
                {
                    return false;
                }

                //Only Model space supports different background colors.
                
                ModelSheet3D sheet = ModelDocument.ActiveModelSheet as ModelSheet3D;
                if ( null == sheet )
                {
                    return false;
                }
                var background = sheet.Background.ActiveValue;
                bool isSolidBackground = background is SolidBackground;
                
                if(!isSolidBackground)
                {
                    return false;
                }

                if ( null == ModelDocument.SelectionSet || ModelDocument.SelectionSet.Count == 0 )
                {
                    return false;
                }

                //Enable halo if all the selection set is not shapes over text 
                //(that is shapes with background opaqueness of false) 
                return ModelDocument.SelectionSet.Select(typedPathedObject => typedPathedObject.Object as IBillboardAnnotation)
                    .All(bba => null == bba || bba.ShapeGuid != BaseShapes.NoneShape.gUniqueIdentifier || bba.GetType() == typeof(Callout));

              
              
               }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Gets whether or not the halo is being shown
        /// </summary>
        /// <returns>True if the halo is being shown, False otherwise</returns>
        public bool IsShowingHalo()
        {
            if( !mShowingHalo.HasValue )
            {
                return false;
            }

            return mShowingHalo.Value;
        }

        /// <summary>
        /// Asks the node's graphics factory to rebuild only its graphic attributes so the new halo
        /// setting appears.
        /// </summary>
        private void UpdateGraphics(IDisplayNode node)
        {
            
            TypedPathedObject<IDisplayNode,IDisplayNode> typedPathedObject =
                new TypedPathedObject<IDisplayNode, IDisplayNode>(node);

            DisplayNodeGraphicsFactoryUpdateRequest updateRequest =
                new DisplayNodeGraphicsFactoryUpdateRequest(typedPathedObject, UpdateFlags.GraphicAttributes);

            node.GraphicsFactory.Update(updateRequest);
            
        }

        /// <summary>
        /// Each item gets its own transaction, committed before the next, inside the outer
        /// transaction opened in OnExecute.
        /// </summary>
        private void UpdateAnnotations()
        {
            foreach (TypedPathedObject<object, object> selection in ModelDocument.SelectionSet)
            {
                Annotation ann = selection.Object as Annotation;
                if (ann != null)
                {
                    TransactionForHalo transaction =
                        new TransactionForHalo(Application.TransactionManager, ann);
                    Application.TransactionManager.StartTransaction(Application.ActiveDocument, transaction);

                    Arrow arrow = selection.Object as Arrow;
                    IBillboardAnnotation billboard = selection.Object as IBillboardAnnotation;
                    // A leader's halo is set on its callout.
                    if ( null == billboard )
                    {
                        Leader leader = selection.Object as Leader;
                        if (null != leader )
                        {
                            billboard = leader.Callout;
                        }
                    }

                    if ( null != arrow )
                    {
                        // mShowingHalo is never null here, as OnExecute always assigns true or
                        // false before calling this method.
                        arrow.Halo = (bool) mShowingHalo;
                        UpdateGraphics(arrow);
                    }
                    else if(null != billboard)
                    {
                        
                        billboard.Halo = (bool)mShowingHalo;
                        UpdateGraphics(billboard);
                        
                    }
                    // Committed even when the annotation is neither arrow nor billboard, leaving
                    // that transaction empty.
                    transaction.Commit();
                    continue;
                }

                //Handle Dimensions
                PathedObject po = new PathedObject(selection);
                if (po.PopToLast(typeof(AnnotativeDimension), true))
                {
                    AnnotativeDimension ad = po.Object as AnnotativeDimension;
                    if (null != ad)
                    {
                        TransactionForHalo transaction =
                          new TransactionForHalo(Application.TransactionManager, ad);
                        Application.TransactionManager.StartTransaction(Application.ActiveDocument, transaction);
                        ad.DimensionProperties.Halo = (bool)mShowingHalo;
                        UpdateGraphics(ad);
                        transaction.Commit();
                    }
                }
               
            }
            
        }


        #endregion Private Methods

        #region Fields

        private bool? mShowingHalo = false;
        
        #endregion Fields
    }
}
