/*
 * Defines effect-operation bit flags and a struct holding the matching setting values.
 */
namespace Autodesk.Catalyst.UI.Controls.Utility
{
    /// <summary>
    /// Each member is a distinct bit, so values OR-combine within one byte.
    /// </summary>
    enum OperationType : byte
    {
        AmbientOcculusion = 0x01,
        Grayscale = 0x02,
        Opacity = 0x04,
        Strength = 0x08,
        Posterization = 0x10,
        ShowSilhouette = 0x20,
        ShowInternal = 0x40
    }

    struct UIChanges
    {
        public bool ambientOcculusion;

        public bool grayScale;

        public int opacityValue;

        public int strength;

        public int posterization;

        public bool showSilhouette;

        public bool showInternal;
    }
}
