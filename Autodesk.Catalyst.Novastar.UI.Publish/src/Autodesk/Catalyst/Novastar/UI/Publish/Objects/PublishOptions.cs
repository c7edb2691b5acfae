using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.UI.Publish.Objects
{
    /// <summary>
    /// What a publisher publishes; the publishers name the same three choices in their own words.
    /// </summary>
    public enum ContentType
    {
        Document = 0,
        All = Document,
        ALL = Document,
        CurrentDocument = Document,
        CURRENT_SHEET = Document,
        Presentation = Document,
        Storyboard = 1,
        CurrentStoryboard = Storyboard,
        MODEL_CURRENT_STORYBOARD = Storyboard,
        Snapshot = 2,
        CurrentSnapshot = Snapshot,
        MODEL_CURRENT_SNAPSHOT = Snapshot,
        Area = 3,
    }

    /// <summary>
    /// The choices every publisher takes: what to publish and in which language. Each publisher's
    /// options add their own.
    /// </summary>
    public class PublishOptions
    {
        private ContentType mPublishContent = ContentType.Document;
        private string mCurrentLanguage = CultureInfo.CurrentUICulture.Name;

        public ContentType PublishContent
        {
            get { return mPublishContent; }
            set { mPublishContent = value; }
        }

        /// <summary>
        /// The culture name of the templates to publish with, e.g. "en-US".
        /// </summary>
        public string CurrentLanguage
        {
            get { return mCurrentLanguage; }
            set { mCurrentLanguage = value; }
        }
    }

    public class ContentTypeChangedEventArgs : EventArgs
    {
        public ContentTypeChangedEventArgs(ContentType publishContent)
        {
            PublishContent = publishContent;
        }

        public ContentType PublishContent { get; private set; }
    }

    public delegate void ContentTypeChangedEventHandler(ContentTypeChangedEventArgs args);

    /// <summary>
    /// A publisher's own part of the publish dialog.
    /// </summary>
    public interface IOptionPanel
    {
        Control Control { get; }

        void UpdateOptions(PublishOptions options);

        bool ValidateOptions();

        void RevertInvalidOptions();

        void SaveSettings(CachedSettings settings);

        void LoadSettings(CachedSettings settings);
    }

    /// <summary>
    /// The choices a publish command's option panel made last time, kept while the program runs so
    /// that the next publish dialog opens with them.
    /// </summary>
    public class CachedSettings
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public bool HasSettings
        {
            get { return mValues.Count > 0; }
        }

        public void SaveString(string name, string value)
        {
            mValues[name] = value;
        }

        public string LoadString(string name)
        {
            object value;
            return mValues.TryGetValue(name, out value) ? value as string : string.Empty;
        }

        public void SaveBoolean(string name, bool value)
        {
            mValues[name] = value;
        }

        public bool LoadBoolean(string name)
        {
            object value;
            return mValues.TryGetValue(name, out value) && (bool)value;
        }
    }
}
