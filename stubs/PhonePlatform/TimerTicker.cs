using System.Threading;
using Xamarin.Forms.Internals;

namespace PhonePlatform
{
    /// <summary>
    /// Plain stand-in for the platform's animation clock: a timer at about 60 frames a second.
    /// </summary>
    public class TimerTicker : Ticker
    {
        private Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => SendSignals(), null, 0, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
