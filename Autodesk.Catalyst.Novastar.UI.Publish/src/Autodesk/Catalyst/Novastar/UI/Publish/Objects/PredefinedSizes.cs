/*
 * Provides the fixed choices offered for a publish area: screen resolutions in pixels, paper sizes
 * in inches, and print resolutions in pixels per inch. Each list is a single static instance built
 * by a private constructor, so every caller enumerates the same entries in the same order. Each
 * entry's ToString gives the text that lists of these objects display.
 */
using System.Collections.Generic;

namespace Autodesk.Catalyst.Novastar.UI.Publish.Objects
{
    /// <summary>
    /// A screen size offered in the publish area dialog, in pixels.
    /// </summary>
    public class PredefinedResolution
    {
        public PredefinedResolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public override string ToString()
        {
            // For example, the 640 by 480 entry shows as "640 x 480".
            return Width + " x " + Height;
        }
    }

    /// <summary>
    /// The screen sizes, smallest first: the first that fits a window is the smallest one.
    /// </summary>
    public class PredefinedResolutions : List<PredefinedResolution>
    {
        /// <summary>
        /// Built once, when the type is first used, and shared by all callers; the private
        /// constructor means no other list of this type can be created.
        /// </summary>
        public static readonly PredefinedResolutions Instance = new PredefinedResolutions();

        /// <summary>
        /// The order matters to CommandCreateDefaultPublishArea, which keeps the last entry that
        /// fits. The sizes do not strictly grow, since 1280 x 720 comes before 1280 x 1024 and 1920
        /// x 1080 is shorter than 1600 x 1200.
        /// </summary>
        private PredefinedResolutions()
        {
            Add(new PredefinedResolution(320, 240));
            Add(new PredefinedResolution(640, 480));
            Add(new PredefinedResolution(800, 600));
            Add(new PredefinedResolution(1024, 768));
            Add(new PredefinedResolution(1280, 720));
            Add(new PredefinedResolution(1280, 1024));
            Add(new PredefinedResolution(1600, 1200));
            Add(new PredefinedResolution(1920, 1080));
        }
    }

    /// <summary>
    /// A paper size offered in the publish area dialog, in inches.
    /// </summary>
    public class PredefinedPrintSize
    {
        public PredefinedPrintSize(string name, double width, double height)
        {
            Name = name;
            Width = width;
            Height = height;
        }

        public string Name { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public override string ToString()
        {
            // For example, the Letter entry shows as "Letter (8.5 x 11 in)".
            return Name + " (" + Width + " x " + Height + " in)";
        }
    }

    /// <summary>
    /// Holds the paper sizes as one shared static list, in inches, with the two ISO sizes given to
    /// two decimals.
    /// </summary>
    public class PredefinedPrintSizes : List<PredefinedPrintSize>
    {
        public static readonly PredefinedPrintSizes Instance = new PredefinedPrintSizes();

        private PredefinedPrintSizes()
        {
            Add(new PredefinedPrintSize("Letter", 8.5, 11));
            Add(new PredefinedPrintSize("Legal", 8.5, 14));
            Add(new PredefinedPrintSize("Tabloid", 11, 17));
            // Both ISO sizes are stored in inches, like the others; A4's 8.27 x 11.69 is its
            // millimetre size rounded to hundredths of an inch.
            Add(new PredefinedPrintSize("A4", 8.27, 11.69));
            Add(new PredefinedPrintSize("A3", 11.69, 16.54));
        }
    }

    /// <summary>
    /// A print resolution offered in the publish area dialog, in pixels per inch.
    /// </summary>
    public class PredefinedPPI
    {
        public PredefinedPPI(int ppi)
        {
            PPI = ppi;
        }

        public int PPI { get; private set; }

        public override string ToString()
        {
            // For example, the 300 entry shows as "300 ppi".
            return PPI + " ppi";
        }
    }

    /// <summary>
    /// Holds the print resolutions as one shared static list, rising from 72, the value
    /// CommandCreateDefaultPublishArea uses, up to 600.
    /// </summary>
    public class PredefinedPPIs : List<PredefinedPPI>
    {
        public static readonly PredefinedPPIs Instance = new PredefinedPPIs();

        private PredefinedPPIs()
        {
            Add(new PredefinedPPI(72));
            Add(new PredefinedPPI(96));
            Add(new PredefinedPPI(150));
            Add(new PredefinedPPI(200));
            Add(new PredefinedPPI(300));
            Add(new PredefinedPPI(600));
        }
    }
}
