/*
 * Command context whose WordDocument reads the application's active document at each access; it is
 * not captured when the context is constructed.
 */
namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    public class CommandOpenAlreadyLinkedFilesContext : CommandContext
    {
        public CommandOpenAlreadyLinkedFilesContext()
        {
        }

        public Microsoft.Office.Interop.Word.Document WordDocument
        {
            get
            {
                return Globals.ThisAddIn.Application.ActiveDocument;
            }
        }
    }
}
