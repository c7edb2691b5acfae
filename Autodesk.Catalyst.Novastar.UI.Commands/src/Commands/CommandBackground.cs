using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Transactions;
using Autodesk.Catalyst.UI.Common.Commands.Rendering;
using Autodesk.Catalyst.UI.Common.Commands.View;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// The background of the view, chosen in the background dialog; each change is one undoable
    /// step of the illustration.
    /// </summary>
    public class CommandBackground : CommandViewBackground
    {
        public CommandBackground(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandBackground; }
        }

        protected override void OnBeginBackgroundChanged()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (document != null)
            {
                document.BeginTransaction(this, true);
                TransactionForBackgroundChange transaction = new TransactionForBackgroundChange(Application.TransactionManager, document);
                Application.TransactionManager.StartTransaction(document, transaction);
                transaction.Commit();
            }
        }

        protected override void OnEndBackgroundChanged()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (document != null)
            {
                document.EndTransaction();
            }
        }
    }

    /// <summary>
    /// The lighting of the view: the mode is the Tag of the button picked (head light or light
    /// cloud), changed in one undoable step of the illustration.
    /// </summary>
    public class CommandLighting : CommandViewLights
    {
        public CommandLighting(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandLighting; }
        }

        protected override void OnBeginLightingChanged()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (document != null)
            {
                document.BeginTransaction(this, true);
            }
        }

        protected override void OnEndLightingChanged()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (document != null)
            {
                document.EndTransaction();
            }
        }
    }

    /// <summary>
    /// Ground shadow on or off, from the ribbon or the context menu, as one undoable step of the
    /// illustration; the ribbon's "on" and "off" act only when they change it.
    /// </summary>
    public class CommandGroundShadowForRibbon : CommandGroundShadowBase
    {
        public CommandGroundShadowForRibbon(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandGroundShadowForRibbon; }
        }

        protected override void OnBeginTransaction()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (document != null)
            {
                document.BeginTransaction(this, true);
            }
        }

        protected override void OnEndTransaction()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (document != null)
            {
                document.EndTransaction();
            }
        }
    }

    public class CommandNoGroundShadowForRibbon : CommandGroundShadowForRibbon
    {
        public CommandNoGroundShadowForRibbon(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandNoGroundShadowForRibbon; }
        }
    }

    public class CommandGroundShadowForContextMenu : CommandGroundShadowForRibbon
    {
        public CommandGroundShadowForContextMenu(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandGroundShadowForContext; }
        }
    }

    /// <summary>
    /// Floor reflection on or off from the ribbon, as one undoable step of the illustration; "on"
    /// and "off" act only when they change it.
    /// </summary>
    public class CommandFloorReflectionForRibbon : CommandFloorReflectionBase
    {
        public CommandFloorReflectionForRibbon(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandFloorReflectionForRibbon; }
        }

        protected override void OnBeginTransaction()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (document != null)
            {
                document.BeginTransaction(this, true);
            }
        }

        protected override void OnEndTransaction()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (document != null)
            {
                document.EndTransaction();
            }
        }
    }

    public class CommandNoFloorReflectionForRibbon : CommandFloorReflectionForRibbon
    {
        public CommandNoFloorReflectionForRibbon(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandNoFloorReflectionForRibbon; }
        }
    }
}
