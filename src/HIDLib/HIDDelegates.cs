namespace HIDLib
{
    public delegate void OnButtonStateChangeDel(HIDButtonState buttonState);
    public delegate void OnDeviceAddDel(HIDDevice dev);
    public delegate void OnDeviceRemoveDel(HIDDevice dev);
}
