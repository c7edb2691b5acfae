/*
 * Bundles an arbitrary tag with a 2D style instance and a view instance. The constructor sets only
 * these three, so ParentWindow and LineStyle keep their default values until they are assigned.
 */
using System.Windows.Forms;
using static Autodesk.Catalyst.Components.Display.Common.LineAppearance;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context
{
  public class StyleData {
    public StyleData(object tag, TwoDStyleInstance styleInstance, TwoDViewInstance viewInstance) {
      Tag = tag;
      StyleInstance = styleInstance;
      ViewInstance = viewInstance;
    }
    public object Tag { get; set; }
    public TwoDStyleInstance StyleInstance { get; set; }
    public TwoDViewInstance ViewInstance { get; set; }
    public IWin32Window ParentWindow { get; set; }
    public DashLineStyle LineStyle { get; set; }
  }
}
