/*
 * The board's sound player: a MediaElement under manual control. SetSource loads a sound file
 * named relative to the program's folder and, with AutoPlay on, plays it from the start.
 */
namespace Crossfader
{
    using System;
    using System.IO;
    using System.Windows.Controls;

    public class MediaElement : System.Windows.Controls.MediaElement
    {
        public MediaElement()
        {
            this.LoadedBehavior = MediaState.Manual;
        }

        public bool AutoPlay { get; set; }

        public void SetSource(string SoundFile)
        {
            this.Source = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SoundFile));
            if (AutoPlay)
            {
                this.Position = TimeSpan.Zero;
                this.Play();
            }
        }
    }
}
