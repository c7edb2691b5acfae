using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.UI.Commands.Menus;
using Autodesk.Catalyst.Novastar.UI.Commands.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// The interactor of the move command: the triad interactor with the move triad
    /// (AdvanceTriadModifier, which carries the options HUD) and, while precision positioning is
    /// on, the decorator whose fields take typed distances and angles.
    /// </summary>
    public class CommandMoveInteractor : CommandTriadInteractor
    {
        private bool mEnablePrecisionPosition;

        public CommandMoveInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
            mCustomTraidModifier = new AdvanceTriadModifier(document, this);
        }

        /// <summary>
        /// The decorator of the precision fields; null while they are off or no triad is shown.
        /// </summary>
        public TriadHUDsDecorator TriadHUDsDecorator { get; set; }

        /// <summary>
        /// The objects the triad moves.
        /// </summary>
        public Set<PathedObject> PositioningSet
        {
            get { return mPositioning; }
        }

        /// <summary>
        /// Whether the fields for precise positions are shown with the triad.
        /// </summary>
        public bool EnablePrecisionPosition
        {
            get { return mEnablePrecisionPosition; }
            set
            {
                mEnablePrecisionPosition = value;
                if (value)
                {
                    BeginPrecisionPosition();
                }
                else if (TriadHUDsDecorator != null)
                {
                    TriadHUDsDecorator.End();
                    TriadHUDsDecorator = null;
                }
            }
        }

        /// <summary>
        /// Stops (false) or starts again (true) the selection and keyboard handling, so that picks
        /// made for the fields (a face to measure from) do not change what is moved.
        /// </summary>
        public void AllowInteractorEvents(bool allow)
        {
            if (allow)
            {
                Advise();
            }
            else
            {
                UnAdvise();
            }
        }

        /// <summary>
        /// A face pick still pending is ended first, as the base ends align mode: it gives the
        /// handlers back, and the base's UnAdvise then takes them off for good.
        /// </summary>
        public override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Interactor.ReasonsForEnding reason)
        {
            if (TriadHUDsDecorator != null)
            {
                TriadHUDsDecorator.EndMeasureFromFace();
            }

            base.OnEnd(reason);
        }

        protected override void StartModifier()
        {
            base.StartModifier();
            if (mEnablePrecisionPosition)
            {
                BeginPrecisionPosition();
            }
        }

        /// <summary>
        /// The options HUD, the move tool's menus its button opened (with their lists) and the
        /// fields go with the triad: no key need reach the menus, the fields take the keys.
        /// </summary>
        protected override void EndModifier()
        {
            AdvanceTriadModifier triad = TriadModifier as AdvanceTriadModifier;
            if (triad != null)
            {
                triad.CloseHUD();
            }
            foreach (MoveToolMenu menu in ModelDocument.DefaultWindow.HeadsUpDisplays.OfType<MoveToolMenu>())
            {
                foreach (ContextMenuItem item in menu.ControlView.OfType<ContextMenuItem>())
                {
                    item.CloseSubMenu();
                }
                new CloseHeadsUpDisplay(menu).Process();
            }
            base.EndModifier();
        }

        private void BeginPrecisionPosition()
        {
            if (TriadModifier == null || TriadHUDsDecorator != null)
            {
                return;
            }
            TriadHUDsDecorator = new TriadHUDsDecorator(ModelDocument, TriadModifier);
            TriadHUDsDecorator.Begin();
        }
    }
}
