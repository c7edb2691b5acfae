using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Objects
{
    /// <summary>
    /// 实现对特性筛选的接口
    /// </summary>
    public interface IPropertiesFilter
    {
        /// <summary>
        /// Implemented by a property filter dialog's data source. The dialog calls the On methods
        /// at its matching events.
        /// </summary>
        FilterSettings Settings { get; set; }
        PropertySets Properties { get; set; }


        /// <summary>
        /// 当窗口加载时调用
        /// </summary>
        PropertySets OnLoad();

        /// <summary>
        /// 当点击应用按钮时调用
        /// </summary>
        void OnApply(bool valued);

        /// <summary>
        /// 获取特性数量
        /// </summary>
        int OnPropertyNumber(bool valued);

        /// <summary>
        /// Get the name of the source
        /// </summary>
        string OnSourceName();

        /// <summary>
        /// 当读取帮助时调用
        /// </summary>
        void OnHelp();
    }
}
