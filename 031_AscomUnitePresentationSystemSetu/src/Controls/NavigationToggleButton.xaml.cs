/*
 * Toggle button that animates its own Width and Height and the scale of a template transform. It
 * grows 15% on hover, grows to 1.61 times its original size when checked, and returns to that
 * original size when unchecked or when the mouse leaves an unchecked button. OnApplyTemplate
 * caches the named template parts and the starting size. The three storyboard builders read those
 * cached values and are started from the Checked and Unchecked handlers and the mouse overrides.
 * Clicking a button that is already checked does nothing, so a click cannot uncheck it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Ascom.Unite.Presentation.SystemSetup.Controls
{
    public class NavigationToggleButton : ToggleButton
    {
        /// <summary>
        /// Set true on mouse enter and false on mouse leave, whether or not the button is checked,
        /// so templates can react to hover even on a checked button.
        /// </summary>
        public static readonly DependencyProperty IsHighLightedProperty =
            DependencyProperty.Register(
                "IsHighLighted",
                typeof(bool),
                typeof(NavigationToggleButton),
                new PropertyMetadata(default(bool)));

        /// <summary>
        /// No code in this class reads this value; it exists for the template or bindings to
        /// present.
        /// </summary>
        public static readonly DependencyProperty SelectionContentProperty =
            DependencyProperty.Register(
                "SelectionContent",
                typeof(object),
                typeof(NavigationToggleButton),
                new PropertyMetadata(null));

        /// <summary>
        /// Milliseconds; every animation and storyboard in the three transitions lasts this long.
        /// </summary>
        private const double AnimationDuration = 200;

        /// <summary>
        /// Template parts found by name in OnApplyTemplate; the as-casts leave a field null if the
        /// template has no part of that name and type.
        /// </summary>
        private Border mouseOverVisualElement;
        private Border selectedVisualElement;
        private ScaleTransform mainScaleTransform;
        private Rectangle disabledpanel;

        /// <summary>
        /// Size captured when the template is applied; the normal transition returns to it and the
        /// checked transition scales against it.
        /// </summary>
        private double originalWidth;
        private double originalHeight;

        public bool IsHighLighted
        {
            get => (bool)this.GetValue(IsHighLightedProperty);
            set => this.SetValue(IsHighLightedProperty, value);
        }

        public object SelectionContent
        {
            get => this.GetValue(SelectionContentProperty);
            set => this.SetValue(SelectionContentProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.mouseOverVisualElement = this.GetTemplateChild("MouseOverVisualElement") as Border;
            this.selectedVisualElement = this.GetTemplateChild("SelectedVisualElement") as Border;
            this.mainScaleTransform = this.GetTemplateChild("MainScaleTransform") as ScaleTransform;
            this.disabledpanel = this.GetTemplateChild("DisabledVisualElement") as Rectangle;

            // These are read before any animation runs, so they hold the unanimated size; the
            // transitions multiply and divide by them and so expect Width and Height to have been
            // set explicitly.
            this.originalWidth = this.Width;
            this.originalHeight = this.Height;

            // Checked only once, against IsEnabled at the moment the template is applied.
            if (!this.IsEnabled)
            {
                this.disabledpanel.Opacity = 0.5;
            }

            // Checked and Unchecked start the grow and shrink animations, so setting IsChecked in
            // code animates the same way a click does.
            this.Checked += (sender, args) => this.ToCheckedTransition().Begin();

            this.Unchecked += (sender, args) => this.ToNormalTransition().Begin();
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // A checked button keeps its enlarged checked size; the hover animation runs only
            // while IsChecked is false or null.
            if (this.IsChecked != true)
            {
                this.ToMouseOverTransition().Begin();
            }

            this.IsHighLighted = true;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Shrinking only unchecked buttons keeps a checked button at its checked size after
            // the mouse leaves.
            if (this.IsChecked != true)
            {
                this.ToNormalTransition().Begin();
            }

            this.IsHighLighted = false;
        }

        protected override void OnClick()
        {
            // Returning before base.OnClick skips ToggleButton's toggle and its Click event, so a
            // checked button becomes unchecked only when IsChecked is changed elsewhere.
            if (this.IsChecked == true)
            {
                return;
            }

            base.OnClick();
        }

        /// <summary>
        /// Scales the transform to 1.15, grows Width and Height to 115% of their current values,
        /// fades the mouse-over border in and the selected border out; with Width 40 the control
        /// animates to 46.
        /// </summary>
        private Storyboard ToMouseOverTransition()
        {
            var storyboard = new Storyboard();

            var animationX = new DoubleAnimation()
            {
                To = 1.15,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var animationY = new DoubleAnimation()
            {
                To = 1.15,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var animationWidth = new DoubleAnimation()
            {
                To = 1.15 * this.Width,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var animationHeight = new DoubleAnimation()
            {
                To = 1.15 * this.Height,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var opacityA = new DoubleAnimation()
            {
                To = 1.0,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var opacityC = new DoubleAnimation()
            {
                To = 0.0,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            storyboard.Children.Add(animationX);
            storyboard.Children.Add(animationY);
            storyboard.Children.Add(animationWidth);
            storyboard.Children.Add(animationHeight);
            storyboard.Children.Add(opacityA);
            storyboard.Children.Add(opacityC);

            // Targets are set by object reference, not by name, so Begin() can be called on the
            // storyboard without a name scope.
            Storyboard.SetTarget(animationX, this.mainScaleTransform);
            Storyboard.SetTargetProperty(animationX, new PropertyPath("ScaleX"));

            Storyboard.SetTarget(animationY, this.mainScaleTransform);
            Storyboard.SetTargetProperty(animationY, new PropertyPath("ScaleY"));

            Storyboard.SetTarget(animationWidth, this);
            Storyboard.SetTargetProperty(animationWidth, new PropertyPath("Width"));

            Storyboard.SetTarget(animationHeight, this);
            Storyboard.SetTargetProperty(animationHeight, new PropertyPath("Height"));

            Storyboard.SetTarget(opacityA, this.mouseOverVisualElement);
            Storyboard.SetTargetProperty(opacityA, new PropertyPath("Opacity"));

            Storyboard.SetTarget(opacityC, this.selectedVisualElement);
            Storyboard.SetTargetProperty(opacityC, new PropertyPath("Opacity"));

            storyboard.Duration = animationX.Duration;
            return storyboard;
        }

        /// <summary>
        /// Returns the scale to 1 and the size to the values cached in OnApplyTemplate, and fades
        /// both overlay borders out.
        /// </summary>
        private Storyboard ToNormalTransition()
        {
            var storyboard = new Storyboard();

            var animationX = new DoubleAnimation()
            {
                To = 1.0,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var animationY = new DoubleAnimation()
            {
                To = 1.0,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var animationWidth = new DoubleAnimation()
            {
                To = this.originalWidth,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var animationHeight = new DoubleAnimation()
            {
                To = this.originalHeight,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var opacityA = new DoubleAnimation()
            {
                To = 0.0,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var opacityC = new DoubleAnimation()
            {
                To = 0.0,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            storyboard.Children.Add(animationX);
            storyboard.Children.Add(animationY);
            storyboard.Children.Add(animationWidth);
            storyboard.Children.Add(animationHeight);
            storyboard.Children.Add(opacityA);
            storyboard.Children.Add(opacityC);

            Storyboard.SetTarget(animationX, this.mainScaleTransform);
            Storyboard.SetTargetProperty(animationX, new PropertyPath("ScaleX"));

            Storyboard.SetTarget(animationY, this.mainScaleTransform);
            Storyboard.SetTargetProperty(animationY, new PropertyPath("ScaleY"));

            Storyboard.SetTarget(animationWidth, this);
            Storyboard.SetTargetProperty(animationWidth, new PropertyPath("Width"));

            Storyboard.SetTarget(animationHeight, this);
            Storyboard.SetTargetProperty(animationHeight, new PropertyPath("Height"));

            Storyboard.SetTarget(opacityA, this.mouseOverVisualElement);
            Storyboard.SetTargetProperty(opacityA, new PropertyPath("Opacity"));

            Storyboard.SetTarget(opacityC, this.selectedVisualElement);
            Storyboard.SetTargetProperty(opacityC, new PropertyPath("Opacity"));

            storyboard.Duration = animationX.Duration;
            return storyboard;
        }

        private Storyboard ToCheckedTransition()
        {
            var storyboard = new Storyboard();

            // The scale target subtracts the growth already applied to Width: from a hovered
            // button the ratio is 1.15 and ScaleX animates to 1.46; from an unhovered one the
            // ratio is 1 and ScaleX animates to 1.61.
            var animationX = new DoubleAnimation()
            {
                To = 2.61 - (this.Width / this.originalWidth),
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var animationY = new DoubleAnimation()
            {
                To = 2.61 - (this.Width / this.originalWidth),
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            // From is pinned to the current effective Width, which includes any hover value the
            // earlier animation still holds, so growth continues from there; with an original
            // Width of 40 hovered to 46, it animates to 64.4.
            var animationWidth = new DoubleAnimation()
            {
                From = this.Width,
                To = 1.61 * this.originalWidth,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var animationHeight = new DoubleAnimation()
            {
                From = this.Height,
                To = 1.61 * this.originalHeight,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            var opacityA = new DoubleAnimation()
            {
                To = 1.0,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            // Both borders end fully opaque when checked, whereas hover shows only the mouse-over
            // border.
            var opacityC = new DoubleAnimation()
            {
                To = 1.0,
                Duration = TimeSpan.FromMilliseconds(AnimationDuration),
            };

            storyboard.Children.Add(animationX);
            storyboard.Children.Add(animationY);
            storyboard.Children.Add(animationWidth);
            storyboard.Children.Add(animationHeight);
            storyboard.Children.Add(opacityA);
            storyboard.Children.Add(opacityC);

            Storyboard.SetTarget(animationX, this.mainScaleTransform);
            Storyboard.SetTargetProperty(animationX, new PropertyPath("ScaleX"));

            Storyboard.SetTarget(animationY, this.mainScaleTransform);
            Storyboard.SetTargetProperty(animationY, new PropertyPath("ScaleY"));

            Storyboard.SetTarget(animationWidth, this);
            Storyboard.SetTargetProperty(animationWidth, new PropertyPath("Width"));

            Storyboard.SetTarget(animationHeight, this);
            Storyboard.SetTargetProperty(animationHeight, new PropertyPath("Height"));

            Storyboard.SetTarget(opacityA, this.mouseOverVisualElement);
            Storyboard.SetTargetProperty(opacityA, new PropertyPath("Opacity"));

            Storyboard.SetTarget(opacityC, this.selectedVisualElement);
            Storyboard.SetTargetProperty(opacityC, new PropertyPath("Opacity"));

            storyboard.Duration = animationX.Duration;
            return storyboard;
        }
    }
}
