namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Selections
{
    /// <summary>
    /// The step of picking the two lines of an angular dimension; the prompting names are the
    /// ones the creating command sets.
    /// </summary>
    public enum AngularDimensionSelectionStatus
    {
        FirstAnchor,
        SecondAnchor,
        PromptingInvalidSelection,
        PromptingFirstLineSelection = FirstAnchor,
        PromptingSecondLineSelction = SecondAnchor
    }
}
