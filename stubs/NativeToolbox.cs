// Stand-in for the NativeToolbox plug-in's device calls. This machine has no SIM card.
namespace NativeToolbox
{
    public static class SystemKit
    {
        public static string GetSimSerialNumber() { return string.Empty; }
    }
}
