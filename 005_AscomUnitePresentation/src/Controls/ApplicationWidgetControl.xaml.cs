using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// Application Widget Control
    /// </summary>
    public partial class ApplicationWidgetControl : UserControl
    {
        /// <summary>
        /// These are keys into this.Resources and must match the brush keys declared in the XAML.
        /// </summary>
        private const string BackgroundBrush = "backgroundBrush";

        private const string BackgroundFocusBrush = "backgroundFocusBrush";

        private const string BackgroundPressedBrush = "backgroundPressedBrush";

        private bool isFocused;

        public ApplicationWidgetControl()
        {
            this.InitializeComponent();

            // The tile takes the pressed look first. When a command is set, it runs with an
            // empty-string parameter. The tile then returns to the default look as soon as Execute
            // returns, without waiting for the button to be released.
            this.MouseLeftButtonDown += (sender, args) =>
            {
                this.SetBackgroundByState(ControlStateEnum.Pressed);
                if (this.Command != null)
                {
                    this.Command.Execute(string.Empty);
                    this.SetBackgroundByState(ControlStateEnum.Default);
                }
            };

            this.MouseLeftButtonUp += (sender, args) =>
            {
                this.SetBackgroundByState(ControlStateEnum.Default);
            };

            // Resets the look when the mouse leaves, so a press that ends outside the tile does
            // not keep the pressed or hover look.
            this.MouseLeave += (sender, args) =>
            {
                this.SetBackgroundByState(ControlStateEnum.Default);
            };

            this.MouseEnter += (sender, args) =>
            {
                this.SetBackgroundByState(ControlStateEnum.Mouseover);
            };
        }

        #region Dependency Properties

        /// <summary>
        /// CommandProperty DependencyProperty - Stores the Command Object of this instance of ApplicationWidgetControl.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(ApplicationWidgetControl), new PropertyMetadata(null, CommandChangedCallback));

        /// <summary>
        /// BackgroundProperty DependencyProperty - An image which is set as the Background of the control.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(nameof(Background), typeof(ImageSource), typeof(ApplicationWidgetControl), new PropertyMetadata(null));

        /// <summary>
        /// TitleProperty DependencyProperty - The Title of the Application which is shown in the Header of the control.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(ApplicationWidgetControl), new PropertyMetadata(null));

        /// <summary>
        /// SystemIconsContentProperty DependencyProperty - Controls which System Icons are shown in the Header.
        /// </summary>
        public static readonly DependencyProperty SystemIconsContentProperty = DependencyProperty.Register(nameof(SystemIconsContent), typeof(object), typeof(ApplicationWidgetControl), new PropertyMetadata(null));

        /// <summary>
        /// StatusContentProperty DependencyProperty - Controls which Icons are shown on the bottom Status Bar.
        /// </summary>
        public static readonly DependencyProperty StatusContentProperty = DependencyProperty.Register(nameof(StatusContent), typeof(object), typeof(ApplicationWidgetControl), new PropertyMetadata(null));

        /// <summary>
        /// UnitNameProperty DependencyProperty - The Unitname of the Application. This is shown in the bottom Status Bar.
        /// </summary>
        public static readonly DependencyProperty UnitNameProperty = DependencyProperty.Register(nameof(UnitName), typeof(string), typeof(ApplicationWidgetControl), new PropertyMetadata(null));

        /// <summary>
        /// Command Dependency Property
        /// </summary>
        public ICommand Command
        {
            get
            {
                return (ICommand)this.GetValue(CommandProperty);
            }

            set
            {
                this.SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// Background Dependency Property
        /// </summary>
        public ImageSource Background
        {
            get
            {
                return (ImageSource)this.GetValue(BackgroundProperty);
            }

            set
            {
                this.SetValue(BackgroundProperty, value);
            }
        }

        /// <summary>
        /// Title Dependency Property
        /// </summary>
        public string Title
        {
            get
            {
                return (string)this.GetValue(TitleProperty);
            }

            set
            {
                this.SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// System Icons Dependency Property
        /// </summary>
        public object SystemIconsContent
        {
            get
            {
                return this.GetValue(SystemIconsContentProperty);
            }

            set
            {
                this.SetValue(SystemIconsContentProperty, value);
            }
        }

        /// <summary>
        /// Status Content Dependency Property
        /// </summary>
        public object StatusContent
        {
            get
            {
                return this.GetValue(StatusContentProperty);
            }

            set
            {
                this.SetValue(StatusContentProperty, value);
            }
        }

        /// <summary>
        /// Unit Name Dependency Property
        /// </summary>
        public string UnitName
        {
            get
            {
                return (string)this.GetValue(UnitNameProperty);
            }

            set
            {
                this.SetValue(UnitNameProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether focus.
        /// </summary>
        public bool IsFocused
        {
            get
            {
                return this.isFocused;
            }

            set
            {
                this.isFocused = value;

                this.dropShadow.Opacity = value ? 0.75 : 0.2;
            }
        }

        /// <summary>
        /// Method is used to enable the Application Widget Control.
        /// </summary>
        public void Enable()
        {
            // Disabled elements receive no mouse input, so the click and state handlers stop
            // firing. Keep IsEnabled and the overlay changed together so the disabled look matches
            // the actual state.
            this.IsEnabled = true;
            this.overlay.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Method is used to Disable the Application Widget Control.
        /// </summary>
        public void Disable()
        {
            this.IsEnabled = false;
            this.overlay.Visibility = Visibility.Visible;
        }

        private static void CommandChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Maps each state to a brush and a shadow opacity: Default uses 0.2, while Mouseover and
        /// Pressed both use 0.75.
        /// </summary>
        private void SetBackgroundByState(ControlStateEnum switchToState)
        {
            LinearGradientBrush backgroundFluo;

            switch (switchToState)
            {
                case ControlStateEnum.Default:
                    backgroundFluo = this.Resources[BackgroundBrush] as LinearGradientBrush;
                    this.dropShadow.Opacity = 0.2;
                    break;
                case ControlStateEnum.Pressed:
                    backgroundFluo = this.Resources[BackgroundPressedBrush] as LinearGradientBrush;
                    this.dropShadow.Opacity = 0.75;
                    break;
                case ControlStateEnum.Mouseover:
                    backgroundFluo = this.Resources[BackgroundFocusBrush] as LinearGradientBrush;
                    this.dropShadow.Opacity = 0.75;
                    break;
                default:
                    backgroundFluo = null;
                    break;
            }

            // The lookup gives null when a key is missing or the resource is not a
            // LinearGradientBrush. In that case the current background is left unchanged.
            if (backgroundFluo != null)
            {
                this.mainBorder.Background = backgroundFluo;
            }
        }

        private void LayoutRootSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the tile square by matching height to the rendered width; for example, an
            // actual width of 180 gives a height of 180.
            this.LayoutRoot.Height = this.LayoutRoot.ActualWidth;
        }

        /// <summary>
        /// The visual states handled by SetBackgroundByState.
        /// </summary>
        private enum ControlStateEnum
        {
            Default,
            Mouseover,
            Pressed
        }
    }
}
