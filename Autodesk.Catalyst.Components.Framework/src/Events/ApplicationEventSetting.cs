using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The delegate type used with ApplicationEventSetting events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventSettingChangedHandler(ApplicationEventSettingsContext context);
}
