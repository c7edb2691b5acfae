/*
 * Implements a debug command that lists the assets of the active illustration document in a modal
 * message box. OnExecute reads the model document through the IllustrationDocument accessor and
 * walks its Assets. Each 2D view asset is shown with its key, model name and instance count, while
 * other keyed assets show their runtime type and instance count. The static ID, description, text
 * and icon members describe the command without needing an instance, and UniqueIdentifier reuses
 * ID.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

    public class CommandForDebugData : CommandForModel
    {
        #region Constructors

        public CommandForDebugData(Application application)
            : base(application)
        {
        }

        #endregion Constructors

        #region Accessors / static

        #region overrides of command

        public override string UniqueIdentifier
        {
            get
            {
                return ID;
            }
        }

        #endregion overrides of command

        public static string ID
        {
            get
            {
                // GetCurrentMethod here is this static getter, so DeclaringType is always
                // CommandForDebugData and the ID is its full type name, even when it is read
                // through a subclass.
                return MethodBase.GetCurrentMethod().DeclaringType.FullName;
            }
        }

        public static string StaticDescription
        {
            get
            {
                return "Debug Data for Two 2D Views";
            }
        }

        public static string StaticText
        {
            get
            {
                return "Data";
            }
        }

        public static Icon TestImage
        {
            get
            {
                return Globals.IconDebug;
            }
        }

        #endregion Accessors / static

        #region Accessors / instance

        protected IllustrationDocument IllustrationDocument
        {
            get
            {
                // Null when the model document is not an IllustrationDocument; OnExecute relies on
                // that to stop early without showing anything.
                return this.ModelDocument as IllustrationDocument;
            }
        }

        #endregion Accessors / instance

        #region Accessors

        /// <summary>
        /// Convenient access to the IllustrationSheet
        /// </summary>
        protected IllustrationSheet IllustrationSheet
        {
            get
            {
                // Yields null if the active sheet is some other sheet type.
                return this.ModelDocument.ActiveSheet as IllustrationSheet;
            }
        }

        #endregion Accessors

        #region Command Execution

        /// <summary>
        /// Shows the key, name and instance count of the document's assets
        /// </summary>
        protected override void OnExecute()
        {
            if (null == this.IllustrationDocument)
            {
                return;
            }

            System.Text.StringBuilder builder = new StringBuilder();

            builder.Append("Assets:");
            // Ends the header line so each asset entry starts on its own line.
            builder.AppendLine("");
            foreach (var asset in this.IllustrationDocument.Assets)
            {
                View2DAsset view2DAsset = asset as View2DAsset;
                if (view2DAsset != null)
                {
                    builder.AppendLine(string.Format("\tKey: {0}", ((Novastar.Components.Documents.Objects.KeyedAsset)view2DAsset).Key));
                    builder.AppendLine(string.Format("\t\tName: {0}", view2DAsset.Model.Name));
                    //cast to KeyedAsset from the interface InstancedAsset is required.
                    builder.AppendLine(string.Format("\t\tInstance Count: {0}", ((Novastar.Components.Documents.Objects.KeyedAsset)view2DAsset).InstanceCount));
                }
                else if (asset is Novastar.Components.Documents.Objects.KeyedAsset)
                {
                    // The leading NewLine puts a blank line before each non-view entry, setting it
                    // apart from the 2D view entries.
                    builder.AppendLine(Environment.NewLine + "\tOther (type): " + asset.GetType().ToString());
                    builder.AppendLine(string.Format("\t\tInstance Count: {0}", ((Novastar.Components.Documents.Objects.KeyedAsset)asset).InstanceCount));
                }

                // Runs for every asset, so assets that are neither 2D views nor keyed still leave
                // one space-only line in the text.
                builder.AppendLine(" ");
            }


            // Blocks until the user dismisses the box; the command produces no other output.
            MessageBox.Show(builder.ToString(), "2D View Info", MessageBoxButtons.OK);


        }

        #endregion Command Execution
    }
}
