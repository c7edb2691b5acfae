/*
 * Acts as the plug-in's registered-type factory, covering six object types. The constructor
 * registers each type with a fixed GUID string and a small integer identifier. The framework later
 * hands a RegisteredType back to Create, which switches on that same integer to construct the
 * matching object with the activation context. The integer constants are the only link between
 * registration and creation, so each must stay unique and appear in both places.
 */
using System;

using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.PlugIns.ACSupport.Objects;

namespace Autodesk.Catalyst.PlugIns.ACSupport.PlugIn
{
   public class Factory : RegisteredTypeFactory
   {
      /// <summary>
      /// These identifiers are passed to Register and read back as FactoryTypeIdentifier in Create;
      /// adding a type means adding a constant, a Register call and a case.
      /// </summary>
      private const int _kCameraParameters = 1;
      private const int _kShot = 2;
      private const int _kShotSequence = 3;
      private const int _kStory = 4;
      private const int _kRecordedElement = 5;
      private const int _kAutoCamDocumentSettings = 6;

      private RegisteredTypes mRegisteredTypes;

      public Factory()
      {
         mRegisteredTypes = new RegisteredTypes();

         // Each call passes this factory, the CLR type, 0, a GUID string identifying the type and
         // the integer used by Create.
         mRegisteredTypes.Register(this, typeof(CameraParameters), 0, "C29964AE-633D-4932-9E24-0BDAE2686152", _kCameraParameters);
         mRegisteredTypes.Register(this, typeof(Shot), 0, "BF8167B9-2426-4212-8647-BD64A9A1D8B5", _kShot);
         mRegisteredTypes.Register(this, typeof(ShotSequence), 0, "A1F83FB7-FCE6-4D91-B211-128D68559536", _kShotSequence);
         mRegisteredTypes.Register(this, typeof(Story), 0, "D85C689E-AC29-44AD-B344-381B61BF1FF6", _kStory);
         mRegisteredTypes.Register(this, typeof(RecordedElement), 0, "8187A7D5-E9B5-405C-B248-30B2A410BEE8", _kRecordedElement);
         mRegisteredTypes.Register(this, typeof(AutoCamDocumentSettings), 0, "{5943B62D-3949-4e21-A1FA-8F0492B9E531}", _kAutoCamDocumentSettings);
      }

      #region PropertyTypeFactory Members

      public override Guid UniqueIdentifier
      {
         // Reports the framework's default registered-type factory identifier, not an identifier
         // unique to this class.
         get { return Globals.RegisteredTypeFactories.Default; }
      }

      public override RegisteredTypes RegisteredTypes
      {
         get { return mRegisteredTypes; }
      }

      public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
      {
         // For example, a RegisteredType registered with _kShot carries 2 here and yields a new
         // Shot(context).
         switch (registeredType.FactoryTypeIdentifier)
         {
            case _kCameraParameters:
               return new CameraParameters(context);
            case _kShot:
               return new Shot(context);
            case _kShotSequence:
               return new ShotSequence(context);
            case _kStory:
               return new Story(context);
            case _kRecordedElement:
               return new RecordedElement(context);
            case _kAutoCamDocumentSettings:
               return new AutoCamDocumentSettings(context);

            default:
               // An identifier not registered by this factory produces null rather than an
               // exception.
               return null;
         }
      }

      #endregion

      #region Singlton

      /// <summary>
      /// Built during type initialization, so all six registrations exist before any code reads
      /// Instance. The constructor is public, so further independent factories can still be
      /// created.
      /// </summary>
      public static Factory Instance = new Factory();

      #endregion
   }
}
