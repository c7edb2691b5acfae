namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    using System.Drawing;

    /// <summary>Signature for event passed for Hatching Style pattern change</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="idPattern">The identifier pattern.</param>
    public delegate void HatchingStylePatternEventHandler(object sender, string idPattern);

    /// <summary>Signature for event passed for Hatching Style scale change</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="newScale">The new scale.</param>
    public delegate void HatchingStyleScaleEventHandler(object sender, double newScale);

    /// <summary>Signature for event passed for Hatching Style angle change</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="degAngle">The angle in degrees.</param>
    public delegate void HatchingStyleAngleEventHandler(object sender, double degAngle);

    /// <summary>Signature for event passed for Hatching Style color change</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="newColor">The new color.</param>
    public delegate void HatchingStyleColorEventHandler(object sender, Color newColor);

    /// <summary>Signature for event passed for Hatching Style line weight change</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="idLineWeight">The line weight ID.</param>
    public delegate void HatchingStyleLineWeightEventHandler(object sender, string idLineWeight);
}
