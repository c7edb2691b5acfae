// Stand-in for the 3D mouse driver's COM library: no device is installed, so the device made is of
// no type and never connects.
namespace TDxInput
{
    public class Keyboard
    {
    }

    public class Sensor
    {
    }

    public class Device
    {
        public int Type { get; protected set; }
        public bool IsConnected { get; protected set; }
        public Keyboard Keyboard { get; protected set; }
        public Sensor Sensor { get; protected set; }

        public void LoadPreferences(string applicationName)
        {
        }

        public void Connect()
        {
        }

        public void Disconnect()
        {
            IsConnected = false;
        }
    }

    public class DeviceClass : Device
    {
    }
}
