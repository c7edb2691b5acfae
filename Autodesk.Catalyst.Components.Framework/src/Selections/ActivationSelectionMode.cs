namespace Autodesk.Catalyst.Components.Framework.Selections
{
    /// <summary>
    /// The selection mode of the filter that lets everything be picked: whatever object the click
    /// reaches, any occurrence of it included, a modifier's handle as itself. The mode of the
    /// application when no command asks for another.
    /// </summary>
    public class ActivationSelectionMode : ModifierSelectionMode
    {
        public static new ActivationSelectionMode Instance = new ActivationSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            return pathEntry != null;
        }
    }
}
