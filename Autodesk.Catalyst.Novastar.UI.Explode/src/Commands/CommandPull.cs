/*
 * Provides the pull-explode command for illustration documents. Running it creates a
 * CommandPullInteractor, sets its explode type to PullAutoSeparate (which keeps its initial pull
 * mode) and begins it. The command is enabled only when the active document is an
 * IllustrationDocument with at least one asset and a selection holding at least one object that is
 * not a billboard annotation.
 */
using System;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Debug = System.Diagnostics.Debug;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{    
    public class CommandPull : CommandForModel
    {
        public CommandPull(Application application)
            : base(application)
        {
            FocusReset = true;
        }


        #region Command

        public override string UniqueIdentifier
        {
            get { return Globals.CommandPull; }
        }

        
        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        protected override void OnExecute()
        {
            //execute command                 
            CommandPullInteractor pullInteractor = new CommandPullInteractor(this.Application, this.ModelDocument, this);
            // The interactor's constructor already made PullMode current, so this setter keeps
            // that mode, hands the type to it and redraws the model document.
            pullInteractor.ExplodeType = ExplodeType.PullAutoSeparate;    

         pullInteractor.Begin();
        }

        public override bool Enabled
        {
            get
            {
                // Returns false unless the base check passes and the active document is an
                // IllustrationDocument.
                if (base.Enabled && (this.Application.ActiveDocument is IllustrationDocument))
                {
                    IllustrationDocument illustrationDoc = this.Application.ActiveDocument as IllustrationDocument;
                    if (illustrationDoc.Assets.Count == 0)
                    {
                        return false;
                    }

                    if (illustrationDoc.SelectionSet.Count == 0)
                    {
                        return false;
                    }
                    // Billboard annotations are skipped, so the first other object makes the
                    // command enabled. For example, a selection of two billboards and one part
                    // returns true, while a selection of only billboards falls through to false.
                    foreach (TypedPathedObject<object, object> obj in illustrationDoc.SelectionSet)
                    {
                        if (obj.Object is IBillboardAnnotation)
                        {
                            continue;
                        }
                        else
                        {
                            return true;
                        }
                    }
  
                }
                return false;

            }
        }
        #endregion

        public override bool IsExclusive()
        {
            return true;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }
    }
}
