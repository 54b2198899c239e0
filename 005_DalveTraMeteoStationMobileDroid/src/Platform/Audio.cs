using System.Threading.Tasks;

using Android.Media;

using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class Audio : IAudio
    {
        private const int Volume = 100;

        public void Bell() => Play(Tone.PropBeep, 150);

        public void BellPass() => Play(Tone.PropAck, 300);

        public void BellFail() => Play(Tone.PropNack, 600);

        /// <summary>
        /// Plays on the notification stream; the generator is released once the tone is over.
        /// </summary>
        private static void Play(Tone tone, int durationMs)
        {
            var generator = new ToneGenerator(Stream.Notification, Volume);
            generator.StartTone(tone, durationMs);
            Task.Delay(durationMs + 100).ContinueWith(_ => generator.Release());
        }
    }
}
