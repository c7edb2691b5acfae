namespace Autodesk.Catalyst.Components.Framework.Selections
{
    /// <summary>
    /// The selection mode of the filter that lets everything be picked: whatever object the click
    /// reaches, any occurrence of it included.
    /// </summary>
    public class ActivationSelectionMode : ModifierSelectionMode
    {
        public static new ActivationSelectionMode Instance = new ActivationSelectionMode();
    }
}
