/*
 * Shows one of two elements, Front or Back, and turns between them by moving through visual
 * states. Setting Flip makes the control use FX's default style. Setting AutoFlip also turns Flip
 * on. ExecuteFlip alternates FlipState1 and FlipState2, and _FXFront records which side is up. If
 * both flags are true when the template is applied, a left mouse press on the template's
 * ContentPresenters grid also flips the control.
 */
// FX's default style lies in this assembly's Themes/Generic.xaml.
[assembly: System.Windows.ThemeInfo(System.Windows.ResourceDictionaryLocation.None, System.Windows.ResourceDictionaryLocation.SourceAssembly)]

namespace TallaVia
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;

    public class FX : Control
    {
        /// <summary>
        /// True while the front is up; ExecuteFlip reads it to pick the next state and then inverts
        /// it.
        /// </summary>
        bool _FXFront = true;

        public FX()
        {
            this.Flip = false;
            this.AutoFlip = false;
        }

        public static readonly DependencyProperty AutoFlipProperty =
               DependencyProperty.Register("AutoFlip", typeof(bool), typeof(FX), new PropertyMetadata(new PropertyChangedCallback(OnAutoFlipChanged)));

        public static readonly DependencyProperty FlipProperty =
            DependencyProperty.Register("Flip", typeof(bool), typeof(FX), new PropertyMetadata(new PropertyChangedCallback(OnFlipChanged)));

        public static readonly DependencyProperty FrontProperty =
            DependencyProperty.Register("Front", typeof(UIElement), typeof(FX), new PropertyMetadata(null));

        public static readonly DependencyProperty BackProperty =
            DependencyProperty.Register("Back", typeof(UIElement), typeof(FX), new PropertyMetadata(null));

        public override void OnApplyTemplate()
        {
            // The template must contain a Grid named ContentPresenters when both flags are true,
            // or this line throws.
            if (Flip && AutoFlip)
            {
                ((Grid)this.GetTemplateChild("ContentPresenters")).MouseLeftButtonDown += new MouseButtonEventHandler(FXFlip_MouseLeftButtonDown);
            }
            base.OnApplyTemplate();
        }

        void FXFlip_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ExecuteFlip();
        }

        public void ExecuteFlip()
        {
            // With Flip false nothing happens and the side flag stays unchanged. From the front
            // the control goes to FlipState1, from the back to FlipState2.
            if (Flip)
            {
                VisualStateManager.GoToState(this, _FXFront ? "FlipState1" : "FlipState2", true);
                _FXFront = !_FXFront;
            }
        }

        public bool AutoFlip
        {
            get { return (bool)GetValue(AutoFlipProperty); }
            set { SetValue(AutoFlipProperty, value); }
        }

        static void OnAutoFlipChanged(DependencyObject DpObj, DependencyPropertyChangedEventArgs e)
        {
            FX FXImage = DpObj as FX;
            // Any change of AutoFlip, to true or to false, sets Flip to true.
            if (FXImage != null)
            {
                FXImage.Flip = true;
            }
        }

        public bool Flip
        {
            get { return (bool)GetValue(FlipProperty); }
            set { SetValue(FlipProperty, value); }
        }

        static void OnFlipChanged(DependencyObject DpObj, DependencyPropertyChangedEventArgs e)
        {
            FX FXImage = DpObj as FX;
            if (FXImage != null)
            {
                // The control takes FX's default style only after Flip changes value, for example
                // when markup sets Flip to true.
                FXImage.DefaultStyleKey = typeof(FX);
            }
        }

        public UIElement Front
        {
            get { return (UIElement)GetValue(FrontProperty); }
            set { SetValue(FrontProperty, value); }
        }

        public UIElement Back
        {
            get { return (UIElement)GetValue(BackProperty); }
            set { SetValue(BackProperty, value); }
        }
    }
}
