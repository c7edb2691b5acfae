using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Objects
{
    /// <summary>
    /// The view cube settings a document keeps with it: whether the compass is drawn and the angle
    /// of north.
    /// </summary>
    public class AutoCamDocumentSettings : DocumentSettings
    {
        private bool mDrawCompass;
        private float mCompassAngle;

        public AutoCamDocumentSettings(Document document)
            : base(document)
        {
        }

        public AutoCamDocumentSettings(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Settings-AutoCamDocument"; }
        }

        public bool DrawCompass
        {
            get { return mDrawCompass; }
            set { mDrawCompass = value; }
        }

        public float CompassAngle
        {
            get { return mCompassAngle; }
            set { mCompassAngle = value; }
        }

        public void RestoreDefaults()
        {
            mDrawCompass = false;
            mCompassAngle = 0.0f;
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("DocumentSettings");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveBoolean("DrawCompass", mDrawCompass);
            context.CurrentStream.SaveFloat("CompassAngle", mCompassAngle);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("DocumentSettings");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadBoolean("DrawCompass", out mDrawCompass);
            context.CurrentStream.LoadFloat("CompassAngle", out mCompassAngle);
        }
    }

    /// <summary>The camera of a recorded shot, as the shot library keeps it in a document.</summary>
    public class CameraParameters : StorageObject
    {
        public CameraParameters(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }

    /// <summary>A shot of a sequence, as the shot library keeps it in a document.</summary>
    public class Shot : StorageObject
    {
        public Shot(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }

    /// <summary>A sequence of shots, as the shot library keeps it in a document.</summary>
    public class ShotSequence : StorageObject
    {
        public ShotSequence(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }

    /// <summary>A story of sequences, as the shot library keeps it in a document.</summary>
    public class Story : StorageObject
    {
        public Story(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }

    /// <summary>A recorded element of a walk, as the shot library keeps it in a document.</summary>
    public class RecordedElement : StorageObject
    {
        public RecordedElement(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }
}
