/*
 * Wraps a TDxInput 3D-mouse device for one application: Initialize creates the device, caches its
 * Keyboard and Sensor, loads preferences under the application's name and connects, and Shutdown
 * disconnects and drops all three references. Available reads the cached device, so it is false
 * until Initialize succeeds and again after Shutdown.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;

using TDxInput;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Objects
{
   public class SpaceMouseDevice
   {
      private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
      private Device mDevice;
      private Keyboard mKeyboard;
      private Sensor mSensor;


      public bool Available
      {
         get
         {
            // Both checks must pass: a device whose Type is 0 or below counts as unavailable even
            // while connected.
            if (this.mDevice == null)
               return false;
            return (mDevice.Type > 0 && mDevice.IsConnected);
         }
      }

      public Device Device
      {
         get { return mDevice; }
      }

      public Keyboard Keyboard
      {
         get { return mKeyboard; }
      }

      public Sensor Sensor
      {
         get { return mSensor; }
      }

      public SpaceMouseDevice(Autodesk.Catalyst.Components.Framework.Objects.Application application)
      {
         this.mApplication = application;
      }

      public void Initialize()
      {
         // Any exception is swallowed, so a failure can leave mDevice assigned but unconnected, or
         // the fields unset; callers should check Available, not assume success.
         try
         {
            mDevice = new DeviceClass();

            if (mDevice != null)
            {
               mKeyboard = mDevice.Keyboard;
               mSensor = mDevice.Sensor;

               // Load the device preferences for this application.
               string deviceIdToLoad = mApplication.ApplicationInformation.Name;
               // Preferences are keyed by the application's Name and are loaded before Connect is
               // called.
               mDevice.LoadPreferences(deviceIdToLoad);

               mDevice.Connect();
            }
         }
         catch (Exception)
         {
         }
      }

      public void Shutdown()
      {
         // Shutdown is a no-op once mDevice is null, so calling it twice, or before Initialize,
         // does nothing.
         if (mDevice != null)
         {
            if (mDevice.IsConnected)
               mDevice.Disconnect();

            mKeyboard = null;
            mSensor = null;
            mDevice = null;
         }
      }
   }
}
