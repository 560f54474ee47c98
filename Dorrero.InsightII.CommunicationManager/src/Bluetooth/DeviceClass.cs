namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    /// <summary>
    /// MajorDevice can only equal Miscellaneous, Computer or Uncategorized. The desktop and laptop
    /// values need Device.
    /// </summary>
    public enum DeviceClass
    {
        Miscellaneous = 0x0000, // Miscellaneous
        Computer = 0x0100, // Computer, e.g. desktop, notebook, PDA, organizers, ...
        DesktopComputer = 0x0104, // Desktop computer
        LaptopComputer = 0x010C, // Laptop computer, e.g. notebook/sub-notebook/hand-held
        Uncategorized = 0x1F00, // Uncategorised, code for device not assigned
    }
}
