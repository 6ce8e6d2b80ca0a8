// Stands in for the USB HID headset access (device discovery and button reports), which this host does not
// have: it finds no headset, so it never reports a device or a button change.
namespace HIDLib
{
    public class HIDDevice
    {
    }

    public class HIDDeviceManager
    {
        public event OnButtonStateChangeDel OnButtonStateChange;
        public event OnDeviceAddDel OnDeviceAdd;
        public event OnDeviceRemoveDel OnDeviceRemove;
    }
}
