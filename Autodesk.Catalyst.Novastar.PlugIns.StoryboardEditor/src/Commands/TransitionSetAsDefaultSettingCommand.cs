/*
 * Stores the transition of a right-clicked transition entry as the document's default transition
 * setting. The command acts only when its execute context is a ContextMenuTransitionSource and the
 * document settings hold a TransitionDefaultSettings object under a fixed key. In every other case
 * it does nothing.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    public class TransitionSetAsDefaultSettingCommand : CommandForStoryboardEditor
    {
        public TransitionSetAsDefaultSettingCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.TransitionSetAsDefaultSettingCommand;
            }
        }

        public override bool Enabled
        {
            get
            {
                // The command always reports itself enabled, so OnExecute does its own checks and
                // returns quietly when they fail.
                return true;
            }
        }

        protected override void OnExecute()
        {
            ContextMenuTransitionSource source = base.ExecuteContext as ContextMenuTransitionSource;
            if (source != null)
            {
                TransitionSequenceEntry transitionEntry = source.TransitionSequenceEntry;
                // The key is a fixed string. If the entry is missing or has another type, the
                // as-cast gives null and nothing is stored.
                TransitionDefaultSettings defaultSettings = IllustrationDocument.Settings["Catalyst-Settings-TransitionDefaultSettings"] as TransitionDefaultSettings;
                if (defaultSettings != null)
                {
                    defaultSettings.SetAsDefault(transitionEntry.Transition);
                }
            }
        }
    }
}
