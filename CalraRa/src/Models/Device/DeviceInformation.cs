/*
 * Describes the device and app version as eight plain strings, each set to empty by the
 * constructor, so no field is null on a new instance.
 */
namespace CalraRa.Models.Device
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal and visible only within its
    /// own assembly.
    /// </summary>
    class DeviceInformation
    {
        public string device { get; set; }
        public string manufacturer { get; set; }
        public string deviceName { get; set; }
        public string version { get; set; }
        public string platform { get; set; }
        public string idiom { get; set; }
        public string deviceType { get; set; }
        public string appVersion { get; set; }

        public DeviceInformation()
        {
            device = "";
            manufacturer = "";
            deviceName = "";
            version = "";
            platform = "";
            idiom = "";
            deviceType = "";
            appVersion = "";
        }
    }
}
