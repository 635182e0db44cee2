using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhonePlatform
{
    /// <summary>
    /// Plain stand-in for a phone's screen: a fixed phone-sized screen at scale 1.
    /// </summary>
    public class ConsoleDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(360, 640);

        public override Size ScaledScreenSize => PixelScreenSize;

        public override double ScalingFactor => 1;
    }
}
