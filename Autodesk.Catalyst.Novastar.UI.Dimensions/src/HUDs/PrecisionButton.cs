/*
 * A heads-up-display button that can never be selected. Hovering over it fires a context-menu show
 * event that carries a dimension-precision menu source and the button's own rectangle. Drawing
 * happens only for model HUD draw contexts: the base background is drawn first, then a separate
 * arrow icon sprite is placed inside it with an equal margin on both axes.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Contexts;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs
{
    /// <summary>
    /// 尺寸精度设置面板的打开关闭
    /// </summary>
    public class PrecisionButton:Button
    {
        /// <summary>
        /// Drawn by Draw on top of the button background. Its Extents are recomputed on every draw
        /// call from the button's current position.
        /// </summary>
        private ImageSprite mPrecisionIcon;//指示设置标注精度的箭头图标
        private TextOptionsHUD mTextOptionsHUD;//所在的TextOptionsHUD
        public PrecisionButton(TextOptionsHUD headsUpDisplay)
            : base(headsUpDisplay)//TextOptionsHUD
        {
            SetImages(Statics.PrecisionHighlight, Statics.PrecisionDefault);

            mPrecisionIcon = new ImageSprite(GlobalStorageProvider.Instance, Statics.PrecisionDefault);
            mTextOptionsHUD = headsUpDisplay;
        }
        /// <summary>
        /// Always false, so the button is never selected; its only action comes from highlighting.
        /// </summary>
        public override bool IsSelectable
        {
            get { return false; }
        }
        /// <summary>
        /// 鼠标移到上面HighLight: 弹出尺寸精度设置面板
        /// </summary>
        public override void OnHighlightBegin(Autodesk.Catalyst.Components.Core.Utility.PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
            ContextMenuDimensionPrecisionSource source = new ContextMenuDimensionPrecisionSource();
            ShowContextMenu(source);//显示在PrecisionButton的位置处
        }

        /// <summary>
        /// For any draw context that is not a ModelHeadsUpDisplayDrawContext, nothing is drawn at
        /// all, not even the base background.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext drawContext = context as ModelHeadsUpDisplayDrawContext;
            if (drawContext != null)
            {
                base.Draw(context);//绘制背景色...

                Point loc = this.Extents.Location;
                // The margin comes from the height difference and is applied to both X and Y. For
                // example, a 24-pixel button with a 16-pixel icon gives offset 4, so the icon sits
                // at Location + (4, 4). Integer division drops the half pixel when the difference
                // is odd.
                int offset = (this.Extents.Height - mPrecisionIcon.Extents.Height) / 2;
                loc.Offset(offset, offset);

                mPrecisionIcon.Extents = new Rectangle(loc, mPrecisionIcon.Extents.Size);
                drawContext.Draw(mPrecisionIcon);
            }
        }

        /// <summary>
        /// Builds a show context from the button's Extents, the menu source, a trigger naming this
        /// button within its HUD, and the HUD window. It then fires that context through the
        /// application's context-menu events.
        /// </summary>
        private void ShowContextMenu(ContextMenuSource source)
        {
            ContextMenuEvents events = HeadsUpDisplay.Application.EventManager.ContextMenuEvents;
            //设置调出上下文菜单的触发源为this(通过鼠标移动到PrecisionButton上面的方式)
            ContextMenuHeadsUpDisplayTrigger trigger = new ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay, this);
            //设置调出上下文菜单的窗口为标注精度设置面板（ContextMenuDimensionPrecision发布的菜单项）
            //将菜单显示在当前的Rectangle中：菜单的Show()方法中指定了其正确的显示位置
            ContextMenuEventShowContext context = new ContextMenuEventShowContext(this.Extents, source, trigger, HeadsUpDisplay.Window);
            events.FireShow(context);
        }
    }
}
