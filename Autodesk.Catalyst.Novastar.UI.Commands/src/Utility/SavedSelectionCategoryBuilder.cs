/*
 * Builds the context-menu entries for saved selections: a hint-style separator titled with the
 * saved-selections resource, followed by one button per SavedSelection. Buttons are pooled. The
 * constructor creates five, and BuildContextMenu grows the pool when more saved selections are
 * passed, then rewrites the Text and Tag of the first buttons on each call. Every button gets the
 * same icon and uses the ActiveSavedSelection command as its handler. The shared instance is
 * exposed through a static Instance property that is assigned from inside the assembly.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Utility
{
    public class SavedSelectionCategoryBuilder
    {
        /// <summary>
        /// Number of buttons the constructor pre-creates; the pool grows past it on demand and
        /// never shrinks.
        /// </summary>
        private const Int32 DEFULT_SAVEDSELECTION_MEMUITEMS_CAPACITY = 5;

        private static SavedSelectionCategoryBuilder mInstance;
        private Application mApplication;
        private Autodesk.Catalyst.Components.Controls.Objects.ControlContext mControlContext;
        private List<Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton> mSavedSelectionMenuItems;
        private RibbonControlSeperator mSavedSelectionCategoryTitle;

        internal SavedSelectionCategoryBuilder(
            Application application,
            Autodesk.Catalyst.Components.Controls.Objects.ControlContext controlContext
            )
        {
            mApplication = application;
            mControlContext = controlContext;

            //Create SavedSelection Category title
            mSavedSelectionCategoryTitle = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
            mSavedSelectionCategoryTitle.SeparatorStyle = RibbonControlSeparatorStyle.Hint;
            mSavedSelectionCategoryTitle.Text = Properties.Resources.RibbonControlSavedSelectionsTitle;

            //Create SavedSelection Category menu items
            mSavedSelectionMenuItems = new List<RibbonControlButton>(DEFULT_SAVEDSELECTION_MEMUITEMS_CAPACITY);
            for (int i = 0; i < DEFULT_SAVEDSELECTION_MEMUITEMS_CAPACITY; i++)
            {
                // IDs follow the pool position, so the constructor creates SavedSelection0 through
                // SavedSelection4.
                RibbonControlButton ribbonControlButton
                    = AllocateControlForSavedSelection(
                    "SavedSelection" + i.ToString()
                    );


                mSavedSelectionMenuItems.Add(ribbonControlButton);
            }
        }

        /// <summary>
        /// Holds null until it is assigned internally; the constructor does not set it.
        /// </summary>
        public static SavedSelectionCategoryBuilder Instance
        {
            get { return mInstance; }
            internal set { mInstance = value; }
        }

        public List<RibbonControl> BuildContextMenu(
            List<Autodesk.Catalyst.Components.Framework.Objects.SavedSelection> savedSelections
            )
        {
            // The title is added before any button, so the result has savedSelections.Count + 1
            // entries, and holds only the title when the list is empty.
            List<RibbonControl> contextMenus = new List<RibbonControl>();
            
            //如果SavedSelections的数量大于默认创建的菜单项目的数量，则需要多创建菜单项目
            if (savedSelections.Count > mSavedSelectionMenuItems.Count)
            {
                // Example: with seven saved selections and five pooled buttons, this creates
                // SavedSelection5 and SavedSelection6, keeping IDs in step with list indexes.
                for (int i = mSavedSelectionMenuItems.Count; i < savedSelections.Count; i++)
                {
                    RibbonControlButton ribbonControlButton
                    = AllocateControlForSavedSelection(
                    "SavedSelection" + i.ToString()
                    );


                    mSavedSelectionMenuItems.Add(ribbonControlButton);
                }
            }

            //添加标题
            contextMenus.Add(mSavedSelectionCategoryTitle);

                       
            //添加SavedSelection
            for (int i = 0; i < savedSelections.Count; i++)
            {
                // Buttons are reused across calls. With three saved selections, buttons 3 and 4
                // keep whatever Text and Tag an earlier call set, but they are left out of the
                // returned list.
                RibbonControlButton control = mSavedSelectionMenuItems[i];
                control.Text = savedSelections[i].DisplayName;
                // The Tag carries the SavedSelection object itself with the button.
                control.Tag = savedSelections[i];

                contextMenus.Add(control);
            }

            return contextMenus;
        }

        /// <summary>
        /// 按照ID分配菜单项目的资源：图标、处理器
        /// </summary>
        private RibbonControlButton AllocateControlForSavedSelection(
            string uniqueID
            )
        {
            //分配SavedSelection菜单项目资源
            RibbonControlButton controlSavedSelection
                = mControlContext.ControlDefinitions.CreateRibbonControlButton(uniqueID);
            controlSavedSelection.Icon = Properties.Resources.ActivateSavedSelection;
            // The command is looked up by its global identifier and cast to the button handler
            // type, so it has to implement IRibbonControlButtonHandler.
            controlSavedSelection.Handler = (IRibbonControlButtonHandler)mApplication.CommandManager.Commands[Globals.CommandActiveSavedSelection];

            return controlSavedSelection;
        }

        /// <summary>
        /// 收集Selection中Entity包含的可序列化信息——从数据文档开始的对象+对象的ID
        /// </summary>
        private List<PathedStorageObject> CollectPathedStorageObjects(SelectionSet selectionSet)
        {
            List<PathedStorageObject> pathedStorageObjects = new List<PathedStorageObject>();
            
            foreach(TypedPathedObject<object, object> pathedObject in selectionSet)
            {
                if (pathedObject.Object is IStorageObjectIdentified)
                {
                    PathedStorageObject pathedStorageObject
                            = PathedStorageObject.FromPathedObject(
                            mApplication.ActiveDocument.ActiveSheet,
                            pathedObject);

                    if (pathedStorageObject != null)
                    {
                        pathedStorageObjects.Add(pathedStorageObject);
                    }
                }
            }

            return pathedStorageObjects;
        }
    }
}
