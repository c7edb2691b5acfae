namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Delegate type for Mouse Events
    /// </summary>
    /// 
    /// <param name="context">The event context.</param>
    public delegate void MouseEventContextHandler(MouseEventContext context);
}
