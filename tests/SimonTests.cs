/*
 * One test a job, through the real board in a shown window: buttons are pressed by raising Click,
 * the board is read from ActiveScoreCount, and the dispatcher is pumped while storyboards run.
 */
namespace Simon.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.ExceptionServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Threading;
    using TallaVia;
    using Xunit;

    public class SimonTests
    {
        static readonly string[] Pads = { "GreenBtn2", "RedBtn2", "YellowBtn2", "BlueBtn2" };

        [Fact]
        public void NewGameScoresOnlyTheLitPad()
        {
            OnSta(() =>
            {
                var board = Show(new Simon());
                Press(board, "NewBtn");
                Assert.Equal("00", Score(board));
                // Pumps for 1.5 s so whatever NewBtn started runs before any pad is pressed.
                Wait(1.5);
                var shown = PlayRound(board);
                // Only the final press may score: it shows "01", and every earlier entry must
                // still be "00".
                Assert.Equal("01", shown[shown.Count - 1]);
                Assert.All(shown.GetRange(0, shown.Count - 1), s => Assert.Equal("00", s));
                // A miss in the next game's first round shows that game's score, not the last one's.
                Press(board, "NewBtn");
                Wait(1.5);
                // Takes the file name of the sound the board last set, such as "tone3", as the lit
                // pad.
                string lit = Path.GetFileNameWithoutExtension(((MediaElement)board.FindName("SimonSounds")).Source.LocalPath);
                // Tone n belongs to Pads[n-1], so Pads[n % 4] is always another pad. For example,
                // tone3 gives 3 % 4 = 3, BlueBtn2, not YellowBtn2, and tone4 wraps to Pads[0].
                Press(board, Pads[int.Parse(lit.Substring("tone".Length)) % Pads.Length]);
                Assert.Equal("00", Score(board));
            });
        }

        [Fact]
        public void ScoresShowsTheBestScore()
        {
            OnSta(() =>
            {
                var board = Show(new Simon());
                Press(board, "NewBtn");
                Wait(1.5);
                PlayRound(board);
                Press(board, "NewBtn");
                // NewBtn clears the shown score, and ScoresBtn then brings back the earlier game's
                // "01" as the best.
                Assert.Equal("00", Score(board));
                Press(board, "ScoresBtn");
                Assert.Equal("01", Score(board));
            });
        }

        [Fact]
        public void PrefsTurnsToTheBackAndFrontTurnsBack()
        {
            OnSta(() =>
            {
                var board = Show(new Simon());
                var front = (UIElement)board.FindName("SimonMain");
                var back = (UIElement)board.FindName("SimonRear");
                Assert.True(front.IsVisible);
                Assert.False(back.IsVisible);
                Press(board, "PrefsBtn");
                // 0.2 s lets the flip run before visibility is read.
                Wait(0.2);
                Assert.False(front.IsVisible);
                Assert.True(back.IsVisible);
                Press(board, "FrontBtn");
                Wait(0.2);
                Assert.True(front.IsVisible);
                Assert.False(back.IsVisible);
            });
        }

        [Fact]
        public void AutoFlipTurnsOnALeftPress()
        {
            OnSta(() =>
            {
                var front = new Border();
                var back = new Border();
                var fx = Show(new FX { AutoFlip = true, Front = front, Back = back });
                // Looks up the template part by name. Raising MouseLeftButtonDown on it stands in
                // for a real left press, with a timestamp of 0.
                var presenters = (Grid)fx.Template.FindName("ContentPresenters", fx);
                presenters.RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left) { RoutedEvent = UIElement.MouseLeftButtonDownEvent });
                Wait(0.2);
                Assert.False(front.IsVisible);
                Assert.True(back.IsVisible);
            });
        }

        [Fact]
        public void PadPlaysItsToneFromTheAudioFolder()
        {
            OnSta(() =>
            {
                var board = Show(new Simon());
                var sounds = (MediaElement)board.FindName("SimonSounds");
                for (int i = 0; i < Pads.Length; i++)
                {
                    Press(board, Pads[i]);
                    string tone = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Audio", "tone" + (i + 1) + ".mp3");
                    // GetFullPath normalises the Uri's LocalPath so it compares equal to the
                    // combined path.
                    Assert.Equal(tone, Path.GetFullPath(sounds.Source.LocalPath));
                    // The tone file must be present beside the test binaries, not just named.
                    Assert.True(File.Exists(tone));
                }
            });
        }

        // Presses the pads in turn until the board shows a score; returns what it showed after each.
        static List<string> PlayRound(FrameworkElement board)
        {
            var shown = new List<string>();
            foreach (string pad in Pads)
            {
                Press(board, pad);
                shown.Add(Score(board));
                // Stops at the first nonzero score. If no pad scores, all four entries are "00"
                // and the caller's assertion fails.
                if (Score(board) != "00")
                {
                    break;
                }
            }
            return shown;
        }

        /// <summary>
        /// Raising ClickEvent runs the button's Click handlers with no mouse or contact. A name
        /// that is not a ButtonBase fails the cast.
        /// </summary>
        static void Press(FrameworkElement board, string name)
        {
            ((ButtonBase)board.FindName(name)).RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        static string Score(FrameworkElement board)
        {
            return ((TextBlock)board.FindName("ActiveScoreCount")).Text;
        }

        static T Show<T>(T content) where T : FrameworkElement
        {
            // The window must be shown for IsVisible to be true and templates to apply, and the
            // 0.1 s wait lets the first layout pass run.
            new Window { Content = content, SizeToContent = SizeToContent.WidthAndHeight }.Show();
            Wait(0.1);
            return content;
        }

        // Pumps the dispatcher so that storyboards and layout run for the given time.
        static void Wait(double seconds)
        {
            var frame = new DispatcherFrame();
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
            // The timer stops itself so it fires once, and clearing Continue ends PushFrame,
            // returning control to the test.
            timer.Tick += (s, e) => { timer.Stop(); frame.Continue = false; };
            timer.Start();
            Dispatcher.PushFrame(frame);
        }

        // WPF needs an STA thread: runs the body on one and rethrows what it threw.
        static void OnSta(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
                // Shutting the thread's dispatcher down after the body, thrown or not, lets the
                // thread end so Join returns.
                Dispatcher.CurrentDispatcher.InvokeShutdown();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                // Capture rethrows on the calling thread with the original stack trace intact.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }
    }
}
