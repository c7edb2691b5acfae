using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Publish.UI
{
    /// <summary>
    /// What the option panels of the publishers that fill a template share: the template (one of the
    /// installed ones or a file of the user's), a transparent image background, and opening the file
    /// when done. Each publisher's panel adds its own choices and hands them to its options.
    /// </summary>
    public abstract class TemplateOptionPanel : UserControl, IOptionPanel
    {
        private readonly ComboBox mTemplate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        protected readonly CheckBox mTransparentBackground = new CheckBox { Name = "TransparentBackground", Text = Resources.TransparentBackground };
        protected readonly CheckBox mDisplayFileInViewer = new CheckBox { Name = "DisplayFileInViewer" };
        private readonly List<CheckBox> mCheckBoxes = new List<CheckBox>();
        private readonly string mFileFilter;
        private readonly string mCustomTitle;
        private readonly string mErrInvalidTemplate;

        /// <summary>
        /// fileFilter is the open file dialog's filter for a template of the user's, offered under
        /// customTitle; errInvalidTemplate is shown when the template chosen is not valid.
        /// </summary>
        protected TemplateOptionPanel(string fileFilter, string customTitle, string errInvalidTemplate)
        {
            mFileFilter = fileFilter;
            mCustomTitle = customTitle;
            mErrInvalidTemplate = errInvalidTemplate;
        }

        /// <summary>
        /// Puts the template's label and list in the row at top.
        /// </summary>
        protected void AddTemplate(int top)
        {
            Controls.Add(new Label { Text = Resources.Template, Left = 4, Top = top, Width = 100 });
            mTemplate.SetBounds(110, top, 300, 20);
            Controls.Add(mTemplate);
        }

        /// <summary>
        /// Puts the check boxes one under the other from top on; the settings keep each under its name.
        /// </summary>
        protected void AddCheckBoxes(int top, params CheckBox[] checkBoxes)
        {
            foreach (CheckBox checkBox in checkBoxes)
            {
                checkBox.SetBounds(4, top, 300, 20);
                Controls.Add(checkBox);
                mCheckBoxes.Add(checkBox);
                top += 26;
            }
        }

        /// <summary>
        /// The installed templates of the folder, then the entry to choose a file; the first is chosen.
        /// </summary>
        protected void FillTemplates(string folderPath, string searchPattern)
        {
            mTemplate.SelectedIndexChanged -= mTemplate_SelectedIndexChanged;
            mTemplate.Items.Clear();
            DirectoryInfo folder = new DirectoryInfo(folderPath.Replace('\\', Path.DirectorySeparatorChar));
            if (folder.Exists)
            {
                foreach (FileInfo file in folder.GetFiles(searchPattern, SearchOption.AllDirectories))
                {
                    mTemplate.Items.Add(new TemplateItem(file.FullName));
                }
            }
            mTemplate.Items.Add(mCustomTitle);
            mTemplate.SelectedIndex = 0;
            mTemplate.SelectedIndexChanged += mTemplate_SelectedIndexChanged;
        }

        private void mTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!(mTemplate.SelectedItem is string))
            {
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog { Filter = mFileFilter, Title = mCustomTitle };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                mTemplate.Items.Insert(0, new TemplateItem(dialog.FileName));
                mTemplate.SelectedIndex = 0;
            }
        }

        public Control Control
        {
            get { return this; }
        }

        protected string TemplateFilename
        {
            get
            {
                TemplateItem item = mTemplate.SelectedItem as TemplateItem;
                return item == null ? string.Empty : item.FileName;
            }
        }

        public abstract void UpdateOptions(PublishOptions options);

        /// <summary>
        /// Whether the file, which exists, is a template of the publisher's with valid tags.
        /// </summary>
        protected abstract bool ValidTemplate(string templateFilename);

        public bool ValidateOptions()
        {
            bool valid = File.Exists(TemplateFilename) && ValidTemplate(TemplateFilename);
            if (!valid)
            {
                MessageBox.Show(this, mErrInvalidTemplate, FindForm().Text);
            }
            return valid;
        }

        public void RevertInvalidOptions()
        {
            mTemplate.Focus();
        }

        public virtual void SaveSettings(CachedSettings settings)
        {
            settings.SaveString("Template", TemplateFilename);
            foreach (CheckBox checkBox in mCheckBoxes)
            {
                settings.SaveBoolean(checkBox.Name, checkBox.Checked);
            }
        }

        public virtual void LoadSettings(CachedSettings settings)
        {
            if (!settings.HasSettings)
            {
                return;
            }
            string template = settings.LoadString("Template");
            foreach (object item in mTemplate.Items)
            {
                if (item is TemplateItem && ((TemplateItem)item).FileName == template)
                {
                    mTemplate.SelectedItem = item;
                }
            }
            foreach (CheckBox checkBox in mCheckBoxes)
            {
                checkBox.Checked = settings.LoadBoolean(checkBox.Name);
            }
        }

        private class TemplateItem
        {
            public readonly string FileName;

            public TemplateItem(string fileName)
            {
                FileName = fileName;
            }

            public override string ToString()
            {
                return Path.GetFileNameWithoutExtension(FileName);
            }
        }
    }
}
