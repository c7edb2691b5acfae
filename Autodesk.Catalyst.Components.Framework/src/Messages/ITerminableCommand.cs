namespace Autodesk.Catalyst.Components.Framework.Messages
{
    /// <summary>
    /// Interface that allows a CommandMessage to fire a notification when the user 
    ///  proactively terminates a command. The most common pattern is to create an 
    ///  overlapping command instance and enable it to additonal attach custom 
    ///  termination behavior.
    /// </summary>
    public interface ITerminableCommand
    {
        /// <summary>
        /// OnTermination() should be executed on the instance of the overlapping  
        ///  command that has been proactively terminated. Note, it is NOT #executeMessage#. 
        ///  Therefore do not perform things that occur only on command initialization.
        /// </summary>
        void OnTermination();
    }
}
