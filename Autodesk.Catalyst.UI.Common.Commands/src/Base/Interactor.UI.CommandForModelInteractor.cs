/*
 * Gives model commands a base interactor that manages ribbon option categories and mouse tooltips
 * across the interactor's life. OnPrepareUIOptions adds the shared interactor-options category and
 * the subclass's own UIOptions category, but only when UIInteract includes Done, and it shows
 * tooltips when ShowMouseTooltips is true. OnUpdateUIOptions puts back whichever category is
 * missing, and OnCleanUIOptions closes the tooltips and removes both categories. The mHUDTips
 * field is shared by the ShowMouseTooltips setter and the prepare and clean methods: it is created
 * lazily and set to null whenever it is closed. Subclasses shape all of this by overriding
 * UIOptions, UIInteract and ShowMouseTooltips.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Base {
    #region Namespace Include

    using System;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.UI.Common.PlugIn;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.UI.Controls.Utility;

    #endregion

    public abstract class CommandForModelInteractor : Interactor {
        /// <summary>
        /// The application is kept so tooltips can be created later.
        /// </summary>
        public CommandForModelInteractor(Application application, ModelDocument parent, CommandForModel command)
            : base(application, parent, command) {
            mApplication = application;
        }

        /// <summary>
        /// the interaction is done
        /// </summary>
        public virtual void OnDone() {
            // Calls End with no reason, while OnCancel passes Cancelled, so the base Interactor
            // can tell a finished interaction from an abandoned one.
            this.End();
        }

        /// <summary>
        /// cancel interaction 
        /// </summary>
        public virtual void OnCancel() {
            this.End(Interactor.ReasonsForEnding.Cancelled);
        }

        /// <summary>
        /// this method will update right away when it is being created
        /// </summary>
        public virtual bool ShowMouseTooltips {
            get { return mShowMouseTooltips; }
            set {
                // True reuses an existing HUDTips and shows it again, while false closes it and
                // drops it, so the next true builds a new one.
                if (value) {
                    if (mHUDTips == null) {
                        mHUDTips = new Autodesk.Catalyst.UI.Controls.Utility.HUDTips(mApplication, this);
                    }

                    mHUDTips.Show();
                }
                else if (mHUDTips != null) {
                    mHUDTips.Close();
                    mHUDTips = null;
                }

                // The flag is stored after the tooltip work, and the base getter returns it, which
                // OnCleanUIOptions later reads to decide whether to close the tooltips.
                mShowMouseTooltips = value;
            }
        }

        public virtual bool IsCreating {
            get { return false; }
        }

        /// <summary>
        /// Returns false, so this base refuses ribbon category activation unless a subclass
        /// overrides it.
        /// </summary>
        public override bool AllowRibbonCategoryActivation {
            get { return false; }
        }

        public override void OnPrepareUIOptions() {
            // Ribbon options are added only for interactors supporting Done; the shared options
            // category is added at most once.
            if ((this.UIInteract & Autodesk.Catalyst.Components.Framework.Objects.Interactor.SupportUIInteract.Done) != 0) {
                // mInteractorOptions is a static category shared across interactors, so the
                // Contains check keeps it from being added twice.
                if (!base.Application.ControlManager.Ribbon.PageCategories.Contains(Autodesk.Catalyst.UI.Common.PlugIn.PlugIn.mInteractorOptions)) {
                    base.Application.ControlManager.Ribbon.PageCategories.Add(Autodesk.Catalyst.UI.Common.PlugIn.PlugIn.mInteractorOptions);
                }

                if (this.UIOptions != null) {
                      // Added without a Contains check, unlike in OnUpdateUIOptions.
                      base.Application.ControlManager.Ribbon.PageCategories.Add(this.UIOptions);
                }
            }

            // Reads the property, so a subclass override decides whether tooltips appear.
            if (this.ShowMouseTooltips) {
                if (mHUDTips == null) {
                    mHUDTips = new Autodesk.Catalyst.UI.Controls.Utility.HUDTips(mApplication, this);
                }

                mHUDTips.Show();
            }
        }

        /// <summary>
        /// Because each category is added only when it is missing, repeated calls leave at most one
        /// copy of each on the ribbon.
        /// </summary>
        public override void OnUpdateUIOptions() {
            if ((this.UIInteract & SupportUIInteract.Done) != 0) {
                // Same test as the enclosing condition.
                if ((this.UIInteract & Autodesk.Catalyst.Components.Framework.Objects.Interactor.SupportUIInteract.Done) != 0) {
                    if (this.UIOptions != null && !base.Application.ControlManager.Ribbon.PageCategories.Contains(this.UIOptions)) {
                          base.Application.ControlManager.Ribbon.PageCategories.Add(this.UIOptions);
                    }

                    if (!base.Application.ControlManager.Ribbon.PageCategories.Contains(Autodesk.Catalyst.UI.Common.PlugIn.PlugIn.mInteractorOptions)) {
                          base.Application.ControlManager.Ribbon.PageCategories.Add(Autodesk.Catalyst.UI.Common.PlugIn.PlugIn.mInteractorOptions);
                    }
                }

                // Runs only for interactors supporting Done.
                base.Application.CommandManager.UpdateUI();
            }
        }

        /// <summary>
        /// Tooltips are closed before the categories are removed, and the category removal is gated
        /// on Done just as in OnPrepareUIOptions.
        /// </summary>
        public override void OnCleanUIOptions() {
            // Tooltips are closed only while ShowMouseTooltips still reports true.
            if (this.ShowMouseTooltips && mHUDTips != null) {
                mHUDTips.Close();
                mHUDTips = null;
            }

            // Removes both categories that OnPrepareUIOptions added.
            if ((this.UIInteract & Autodesk.Catalyst.Components.Framework.Objects.Interactor.SupportUIInteract.Done) != 0) {
                if (this.UIOptions != null) {
                      base.Application.ControlManager.Ribbon.PageCategories.Remove(this.UIOptions);
                }

                // Both removals depend on UIInteract at cleanup time, so UIInteract should report
                // the same Done flag here as it did in OnPrepareUIOptions.
                if (base.Application.ControlManager.Ribbon.PageCategories.Contains(Autodesk.Catalyst.UI.Common.PlugIn.PlugIn.mInteractorOptions)) {
                    base.Application.ControlManager.Ribbon.PageCategories.Remove(Autodesk.Catalyst.UI.Common.PlugIn.PlugIn.mInteractorOptions);
                }
            }
        }

        public Autodesk.Catalyst.Components.Model.Objects.ModelDocument ModelDocument {
            // Null when the Document is not a ModelDocument.
            get { return this.Document as Autodesk.Catalyst.Components.Model.Objects.ModelDocument; }
        }

        public Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D ModelSheet3D {
            // Null when the active sheet is not a ModelSheet3D; throws if the document is not a
            // ModelDocument.
            get { return this.ModelDocument.ActiveModelSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D; }
        }

        public virtual Autodesk.Catalyst.Components.Controls.Objects.RibbonPageCategory UIOptions {
            get { return null; }
        }

        public virtual Autodesk.Catalyst.Components.Framework.Objects.Interactor.SupportUIInteract UIInteract {
            get { return Autodesk.Catalyst.Components.Framework.Objects.Interactor.SupportUIInteract.NONE; }
        }

        /// <summary>
        /// For example, a state holding only IS_DONE_ENABLE enables the Done control and disables
        /// the Cancel control, while a state holding both flags enables both.
        /// </summary>
        public Autodesk.Catalyst.Components.Framework.Objects.Interactor.UIInteractButtonStates UIInteractButtonState {
            get { return mButtonState; }
            // Setting the state also enables or disables the Done and Cancel ribbon controls from
            // their flags; controls not found are left alone.
            set {
                mButtonState = value;
                // Controls are looked up on every set, so the state is reapplied to whatever
                // ribbon controls exist at that moment.
                Autodesk.Catalyst.Components.Controls.Objects.RibbonControl doneControl = base.Application.ControlManager.LookUpRibbonControlById(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandDone);

                if (doneControl != null) {
                    doneControl.Enabled = (mButtonState & Autodesk.Catalyst.Components.Framework.Objects.Interactor.UIInteractButtonStates.IS_DONE_ENABLE) != 0;
                }

                Autodesk.Catalyst.Components.Controls.Objects.RibbonControl cancelControl = base.Application.ControlManager.LookUpRibbonControlById(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandCancel);

                if (cancelControl != null) {
                    cancelControl.Enabled = (mButtonState & Autodesk.Catalyst.Components.Framework.Objects.Interactor.UIInteractButtonStates.IS_CANCEL_ENABLE) != 0;
                }
            }
        }

        /// <summary>
        /// Protected so subclasses can reach the tooltips; it is null whenever no tooltips are
        /// shown.
        /// </summary>
        protected HUDTips mHUDTips = null;
        Application mApplication;
        /// <summary>
        /// Starts at the enum's zero value until set, and the getter returns this stored value
        /// without reading the ribbon controls.
        /// </summary>
        Autodesk.Catalyst.Components.Framework.Objects.Interactor.UIInteractButtonStates mButtonState;
        /// <summary>
        /// Records the last value given to the ShowMouseTooltips setter and starts false, so
        /// tooltips are off unless a subclass sets the property or overrides the getter.
        /// </summary>
        bool mShowMouseTooltips = false;
    }
}
