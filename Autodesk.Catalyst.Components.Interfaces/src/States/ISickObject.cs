/*
 * Reports whether an object is sick, and whether that state is ignored.
 */
namespace Autodesk.Catalyst.Components.Interfaces.States
{
    public interface ISickObject
    {
        bool IsSick
        {
            get;
        }

        bool IgnoreSick
        {
            get;
            set;
        }
    }
}
