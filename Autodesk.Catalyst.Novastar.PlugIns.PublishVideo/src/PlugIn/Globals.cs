/*
 * Derives the plug-in's string identifiers from the executing assembly's name, so an assembly
 * named Foo yields Foo.CommandPublishAVI for the publish command.
 */
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.PlugIn
{
  public class Globals
  {
    /// <summary>
    /// Static initializers run in textual order, so this must stay first; if moved below, the
    /// others would be built from null, for example just '.AVIPublisher'.
    /// </summary>
    public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;
    public static readonly string AVIPublisher = UniqueIdentifier + ".AVIPublisher";
    public static readonly string AVIPublisherGroup = UniqueIdentifier + ".AVIPublisherGroup";
    public static readonly string CommandPublishAVI = UniqueIdentifier + ".CommandPublishAVI";
    public static readonly string AppMenuItemPublishAVI = UniqueIdentifier + ".AppMenuItemPublishAVI";
	  
    public class RegisteredTypeFactories
    {
    }

    public class RegisteredTypes
    {
    }

    public class RegisteredTypeVersions
    {
    }
  }
}
