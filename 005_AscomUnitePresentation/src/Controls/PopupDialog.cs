using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Ascom.Unite.Presentation.EventArguments;
using Path = System.Windows.Shapes.Path;

namespace Ascom.Unite.Presentation.Controls
{
    using System;
    using System.Linq;

    /// <summary>
    /// Wpf control that represents a popup dialog with a header content, a footer
    /// content, and an ok and cancel button.
    /// </summary>
    [TemplateVisualState(Name = "Visible", GroupName = "ViewStates")]
    [TemplateVisualState(Name = "Hidden", GroupName = "ViewStates")]
    [TemplatePart(Name = "HeaderBorder", Type = typeof(Border))]
    [TemplatePart(Name = "CancelButton", Type = typeof(Button))]
    [TemplatePart(Name = "OkButton", Type = typeof(Button))]
    public class PopupDialog : ContentControl
    {
        /// <summary>
        /// Idenfifies the HeaderContent dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderContentProperty = DependencyProperty.Register(
              "HeaderContent",
              typeof(object),
              typeof(PopupDialog),
              new PropertyMetadata(null));

        /// <summary>
        /// Idenfifies the HeaderWith dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderWidthProperty = DependencyProperty.Register(
             "HeaderWidth",
             typeof(double),
             typeof(PopupDialog),
             new PropertyMetadata(100d));

        /// <summary>
        /// Idenfifies the HeaderOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderOffsetProperty = DependencyProperty.Register(
           "HeaderOffset",
           typeof(double),
           typeof(PopupDialog),
           new PropertyMetadata(0d, OnHeaderOffsetChanged));

        /// <summary>
        /// Identifies the HorizontalHeaderContentAlignment dependency property.
        /// This specifies where the Header content should be placed horizontally.
        /// Since this dialog just grows, expanding to the right or left can mess
        /// up the display.  Therefore this was finicky alignment (like left, center, right)
        /// </summary>
        public static readonly DependencyProperty HorizontalHeaderContentAlignmentProperty = DependencyProperty.Register(
                      "HorizontalHeaderContentAlignment",
                      typeof(HorizontalAlignment),
                      typeof(PopupDialog),
                      new PropertyMetadata(HorizontalAlignment.Center));

        /// <summary>
        /// Identifies the Cancel Button's Text.  This is usually just Cancel.
        /// </summary>
        public static readonly DependencyProperty CancelButtonTextProperty = DependencyProperty.Register(
            "CancelButtonText",
            typeof(string),
            typeof(PopupDialog),
            new PropertyMetadata("Cancel"));

        /// <summary>
        /// Identfies the OK Button's Text.  This is usually just Ok.
        /// </summary>
        public static readonly DependencyProperty OkButtonTextProperty = DependencyProperty.Register(
            "OkButtonText",
            typeof(string),
            typeof(PopupDialog),
            new PropertyMetadata("Ok"));

        /// <summary>
        /// Idenfifies the AutomationId for the OK button this gets set into the AutomationProperties.AutomationId.
        /// </summary>
        public static readonly DependencyProperty OKButtonAutomationIdProperty = DependencyProperty.Register(
           "OkButtonAutomationId",
           typeof(string),
           typeof(PopupDialog),
           new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the AutomationId for the cancel button this gets set into the AutomationProperties.AutomationId.
        /// </summary>
        public static readonly DependencyProperty CancelButtonAutomationIdProperty = DependencyProperty.Register(
           "CancelButtonAutomationId",
           typeof(string),
           typeof(PopupDialog),
           new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the CancelCommand dependency property.
        /// </summary>
        public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register(
            "CancelCommand",
            typeof(ICommand),
            typeof(PopupDialog),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the OkCommand dependency property.
        /// </summary>
        public static readonly DependencyProperty OkCommandProperty = DependencyProperty.Register(
            "OkCommand",
            typeof(ICommand),
            typeof(PopupDialog),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Show dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowProperty = DependencyProperty.Register(
              "Show",
              typeof(bool),
              typeof(PopupDialog),
              new PropertyMetadata(true, OnShowChanged));

        /// <summary>
        /// Identifies the OkCancelHorizontalContentAlignmentProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty OkCancelButtonsHorizontalAlignmentProperty =
            DependencyProperty.Register(
                "OkCancelButtonsHorizontalAlignment",
                typeof(HorizontalAlignment),
                typeof(PopupDialog),
                new PropertyMetadata(HorizontalAlignment.Right));

        /// <summary>
        /// Identifies the OkCancelButtonsMarginProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty OkCancelButtonsMarginProperty =
            DependencyProperty.Register(
                "OkCancelButtonsMargin",
                typeof(Thickness),
                typeof(PopupDialog),
                new PropertyMetadata(default(Thickness)));

        /// <summary>
        /// A property used to determine if a control has the initial focus.
        /// </summary>
        public static readonly DependencyProperty IsFocusElementProperty = DependencyProperty.RegisterAttached(
            "IsFocusElement",
            typeof(bool),
            typeof(PopupDialog),
            new PropertyMetadata(false));

        /// <summary>
        /// Template parts are captured in OnApplyTemplate. Each stays null when the template has no
        /// element of that name and type, so every use sits behind a null check or behind the
        /// headerBorder check.
        /// </summary>
        private Border headerBorder;
        private Path headerContentLinkLeftCorner;
        private Path headerContentLinkRightCorner;
        private Rectangle headerContentLinkBottom;
        private Button cancelButton;
        private Button okayButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupDialog"/> class.
        /// </summary>
        public PopupDialog()
        {
            // The instance-level key makes the theme style for the PopupDialog type supply the
            // template with the named parts this class looks up.
            this.DefaultStyleKey = typeof(PopupDialog);
        }

        /// <summary>
        /// The positions at which the popup arrow can be shown.
        /// </summary>
        public enum PopupArrows
        {
            /// <summary>
            /// The top left.
            /// </summary>
            TopLeft,

            /// <summary>
            /// The top right.
            /// </summary>
            TopRight,

            /// <summary>
            /// The right top.
            /// </summary>
            RightTop,

            /// <summary>
            /// The right bottom.
            /// </summary>
            RightBottom,

            /// <summary>
            /// The left top.
            /// </summary>
            LeftTop,

            /// <summary>
            /// The left bottom.
            /// </summary>
            LeftBottom,

            /// <summary>
            /// The bottom left.
            /// </summary>
            BottomLeft,

            /// <summary>
            /// The bottom right.
            /// </summary>
            BottomRight,
        }

        /// <summary>
        /// Event raised whenever the dialog opens.
        /// </summary>
        public event RoutedEventHandler OnOpen;

        /// <summary>
        /// Event raised whenever the dialog closes.
        /// </summary>
        public event RoutedEventHandler OnClose;

        /// <summary>
        /// Event raised whenever the OK button is pressed.
        /// </summary>
        public event EventHandler<IsHandledEventArgs> OkClick;

        /// <summary>
        /// Event raised whenever the Cancel button is pressed.
        /// </summary>
        public event EventHandler<IsHandledEventArgs> CancelClick;

        #region Properties

        /// <summary>
        /// Gets or sets the HeaderContent.
        /// </summary>
        public object HeaderContent
        {
            get
            {
                return this.GetValue(HeaderContentProperty);
            }

            set
            {
                this.SetValue(HeaderContentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the HeaderWidth.
        /// </summary>
        public double HeaderWidth
        {
            get
            {
                return (double)this.GetValue(HeaderWidthProperty);
            }

            set
            {
                this.SetValue(HeaderWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the HeaderOffset.
        /// </summary>
        public double HeaderOffset
        {
            get
            {
                return (double)this.GetValue(HeaderOffsetProperty);
            }

            set
            {
                this.SetValue(HeaderOffsetProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the header content horizontal alignment.
        /// </summary>
        public HorizontalAlignment HorizontalHeaderContentAlignment
        {
            get
            {
                return (HorizontalAlignment)this.GetValue(HorizontalHeaderContentAlignmentProperty);
            }

            set
            {
                this.SetValue(HorizontalHeaderContentAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the cancel button's text.
        /// </summary>
        public string CancelButtonText
        {
            get
            {
                return (string)this.GetValue(CancelButtonTextProperty);
            }

            set
            {
                this.SetValue(CancelButtonTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the ok button's text.
        /// </summary>
        public string OkButtonText
        {
            get
            {
                return (string)this.GetValue(OkButtonTextProperty);
            }

            set
            {
                this.SetValue(OkButtonTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the automation id for the OK button.
        /// </summary>
        public string OkButtonAutomationId
        {
            get
            {
                return (string)this.GetValue(OKButtonAutomationIdProperty);
            }

            set
            {
                this.SetValue(OKButtonAutomationIdProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the automation id for the cancel button.
        /// </summary>
        public string CancelButtonAutomationId
        {
            get
            {
                return (string)this.GetValue(CancelButtonAutomationIdProperty);
            }

            set
            {
                this.SetValue(CancelButtonAutomationIdProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment for the ok and cancel buttons.
        /// </summary>
        public HorizontalAlignment OkCancelButtonsHorizontalAlignment
        {
            get
            {
                return (HorizontalAlignment)this.GetValue(OkCancelButtonsHorizontalAlignmentProperty);
            }

            set
            {
                this.SetValue(OkCancelButtonsHorizontalAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the margin for the ok and cancel buttons.
        /// </summary>
        public Thickness OkCancelButtonsMargin
        {
            get
            {
                return (Thickness)this.GetValue(OkCancelButtonsMarginProperty);
            }

            set
            {
                this.SetValue(OkCancelButtonsMarginProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the cancel button's command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return (ICommand)this.GetValue(CancelCommandProperty);
            }

            set
            {
                this.SetValue(CancelCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the ok button's command.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return (ICommand)this.GetValue(OkCommandProperty);
            }

            set
            {
                this.SetValue(OkCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog is visible.
        /// </summary>
        public bool Show
        {
            get
            {
                return (bool)this.GetValue(ShowProperty);
            }

            set
            {
                this.SetValue(ShowProperty, value);
            }
        }

        #endregion

        #region Public Methods And Operators

        /// <summary>
        /// Sets the IsFocusElement attached property.
        /// </summary>
        /// <param name="element">
        /// The element that will be inserted.
        /// </param>
        /// <param name="value">
        /// Whether or not the element has the initial focus.
        /// </param>
        public static void SetIsFocusElement(UIElement element, bool value)
        {
            element.SetValue(IsFocusElementProperty, value);
        }

        /// <summary>
        /// Gets the IsFocusElement attached property.
        /// </summary>
        /// <param name="element">
        /// Gets the attached property of the specified element.
        /// </param>
        /// <returns>
        /// True is the element is the element to be focused.
        /// </returns>
        public static bool GetIsFocusElement(UIElement element)
        {
            return (bool)element.GetValue(IsFocusElementProperty);
        }

        /// <summary>
        /// Repositions this dialog box so that its relative to another UI element.
        /// </summary>
        /// <param name="relativeTo">
        /// The another ui element that this will be repositioned to be relative to.
        /// </param>
        /// <param name="center">
        /// Whether or not the popup is to be centered to the relative-to element.
        /// </param>
        public void AdjustPosition(FrameworkElement relativeTo, bool center)
        {
            // This gives the dialog's origin in relativeTo's coordinates. Negating it moves the
            // dialog's top-left onto relativeTo's top-left. For example, an origin at (30, 12)
            // gives offsets of (-30, -12).
            var pt = this.TransformToVisual(relativeTo).Transform(new Point(0.0, 0.0));
            var xOffset = -(pt.X);
            var yOffset = -(pt.Y);
            if (center)
            {
                // MainContainer exists only once the template is applied. Its ActualWidth comes
                // from the last layout pass, so it is 0 before the first one.
                if (this.GetTemplateChild("MainContainer") is FrameworkElement element)
                {
                    // This centres the container over relativeTo. A container 300 wide over a
                    // target 100 wide shifts 100 further left.
                    xOffset -= (element.ActualWidth - relativeTo.ActualWidth) / 2;
                    // This centres the header within the container: (300 - 100) / 2 = 100. Setting
                    // HeaderOffset runs OnHeaderOffsetChanged, which repositions the header parts.
                    // headerBorder must exist here.
                    this.HeaderOffset = ((element.ActualWidth) - (this.headerBorder.ActualWidth)) / 2;
                }
            }
            else
            {
                // Without centring, the header's midpoint lands on relativeTo's left edge. With an
                // offset of 40 and a width of 100, the dialog moves 90 further left.
                xOffset -= this.HeaderOffset + (this.HeaderWidth / 2);
            }

            // The header content's top is aligned with relativeTo's top by lifting the dialog by
            // the content's vertical distance from the header border's origin.
            if (this.HeaderContent is FrameworkElement headerContent)
            {
                var transform = headerContent.TransformToVisual(this.headerBorder);
                var point = transform.Transform(new Point(0.0, 0.0));
                yOffset -= point.Y;
            }

            // The offsets are measured from the current placement and added to the current Left
            // and Top. Right and Bottom are reset to zero.
            this.Margin = new Thickness(
                this.Margin.Left + xOffset,
                this.Margin.Top + yOffset,
                0,
                0);
        }

        /// <summary>
        /// Shows the help popup arrow.
        /// </summary>
        /// <param name="arrow">The direction of the arrow to show.</param>
        public void ShowHelpPopupArrow(PopupArrows arrow)
        {
            // Template elements are looked up as the enum member name plus "ArrowBorder", for
            // example "TopLeftArrowBorder". Renaming a member breaks the match. Names with no such
            // element are skipped.
            var popUpArrowList = Enum.GetNames(typeof(PopupArrows));

            foreach (var item in popUpArrowList)
            {
                if (this.GetTemplateChild(item + "ArrowBorder") is FrameworkElement element)
                {
                    if (item == arrow.ToString())
                    {
                        element.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Hidden, not Collapsed, so every arrow keeps its layout space and showing
                        // another arrow does not shift the dialog.
                        element.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the size of the main container.
        /// </summary>
        /// <returns>Returns the main container size.</returns>
        public Size GetMainContainerActualSize()
        {
            var actualSize = default(Size);

            if (this.GetTemplateChild("MainContainer") is FrameworkElement mainContainer)
            {
                // This forces a layout pass so the size reflects recent content changes. Without a
                // template, the result stays 0 x 0.
                mainContainer.UpdateLayout();
                actualSize.Height = mainContainer.ActualHeight;
                actualSize.Width = mainContainer.ActualWidth;
            }

            return actualSize;
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.headerBorder = this.GetTemplateChild("HeaderBorder") as Border;
            this.headerContentLinkBottom = this.GetTemplateChild("HeaderContentLinkBottom") as Rectangle;
            this.headerContentLinkLeftCorner = this.GetTemplateChild("HeaderContentLinkLeftCorner") as Path;
            this.headerContentLinkRightCorner = this.GetTemplateChild("HeaderContentLinkRightCorner") as Path;
            this.cancelButton = this.GetTemplateChild("CancelButton") as Button;
            this.okayButton = this.GetTemplateChild("OkButton") as Button;

            // The automation id is copied once, when the template is applied. Later changes to
            // CancelButtonAutomationId reach the button only when the template is applied again.
            if (this.cancelButton != null)
            {
                this.cancelButton.SetValue(AutomationProperties.AutomationIdProperty, this.CancelButtonAutomationId);
                this.cancelButton.Click += (sender, e) =>
                {
                    // Cancel closes the dialog whether or not a handler sets IsHandled.
                    if (this.CancelClick != null)
                    {
                        var args = new IsHandledEventArgs();
                        this.CancelClick(this, args);

                        this.Show = false;
                    }
                    else
                    {
                        this.Show = false;
                    }
                };
            }

            if (this.headerBorder != null)
            {
                // Releasing the left mouse button on the header also closes the dialog.
                this.headerBorder.MouseLeftButtonUp += (sender, e) => { this.Show = false; };
            }

            if (this.okayButton != null)
            {
                // As with the cancel button, the id is taken once per template application.
                this.okayButton.SetValue(AutomationProperties.AutomationIdProperty, this.OkButtonAutomationId);
                this.okayButton.Click += (sender, e) =>
                {
                    if (this.OkClick != null)
                    {
                        var args = new IsHandledEventArgs();
                        this.OkClick(this, args);

                        // A handler that sets IsHandled keeps the dialog open. Without any
                        // handler, OK always closes it.
                        if (!args.IsHandled)
                        {
                            this.Show = false;
                        }
                    }
                    else
                    {
                        this.Show = false;
                    }
                };
            }

            // Both calls need the template parts captured above. ChangeVisualState(false) jumps to
            // the state for the current Show value without animation and also raises OnOpen or
            // OnClose.
            this.SetHeaderPosition();
            this.ChangeVisualState(false);
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var size = base.ArrangeOverride(finalSize);

            // ActualWidth may change on every arrange, and it decides whether the right corner
            // fits, so the header is laid out again here.
            this.SetHeaderPosition();

            return size;
        }

        /// <summary>
        /// This is a lazy, depth-first, pre-order walk of the visual tree. Children that are not T
        /// are not yielded, but their descendants are still searched. A FirstOrDefault caller stops
        /// at the first match.
        /// </summary>
        private static IEnumerable<T> FindFocusElements<T>(DependencyObject depObj)
           where T : DependencyObject
        {
            if (depObj != null)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is T && (bool)child.GetValue(IsFocusElementProperty))
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindFocusElements<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// The on show changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnShowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PopupDialog dialog)
            {
                // Changes after template application animate, unlike the initial state set in
                // OnApplyTemplate.
                dialog.ChangeVisualState(true);
            }
        }

        /// <summary>
        /// Called when [header offset changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnHeaderOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PopupDialog dialog)
            {
                dialog.SetHeaderPosition();
            }
        }

        /// <summary>
        /// Sets the header position.
        /// </summary>
        private void SetHeaderPosition()
        {
            if (this.headerBorder != null)
            {
                // 8 is the corner width. The left corner needs at least 8 of room before the
                // header. The right corner needs 8 after it within ActualWidth. For example, with
                // width 300, header 100 and offset 150: 150 + 100 + 8 = 258 <= 300, so the right
                // corner shows.
                var shouldShowHeaderLeftCorner = this.HeaderOffset >= 8;
                var shouldShowHeaderRightCorner = this.HeaderOffset + this.HeaderWidth + 8 <= this.ActualWidth;

                // The negative bottom margins (-1, -3, -4) let the header and its link pieces
                // overlap the edge below so they join the body.
                this.headerBorder.Margin = new Thickness(this.HeaderOffset, 0, 0, -1);
                // The link and corner parts are used without their own null checks, so a template
                // with HeaderBorder must also provide all three.
                this.headerContentLinkBottom.Margin = new Thickness(this.HeaderOffset, 0, 0, -3);

                if (shouldShowHeaderLeftCorner)
                {
                    this.headerContentLinkLeftCorner.Visibility = Visibility.Visible;
                    // The left corner occupies the 8 units just before the header.
                    this.headerContentLinkLeftCorner.Margin = new Thickness(this.HeaderOffset - 8, 0, 0, -4);
                }
                else
                {
                    this.headerContentLinkLeftCorner.Visibility = Visibility.Collapsed;
                }

                if (shouldShowHeaderRightCorner)
                {
                    this.headerContentLinkRightCorner.Visibility = Visibility.Visible;
                    // The right corner starts 8 past the header's right edge.
                    this.headerContentLinkRightCorner.Margin =
                         new Thickness(this.HeaderOffset + this.HeaderWidth + 8, 0, 0, -4);
                }
                else
                {
                    this.headerContentLinkRightCorner.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Changes the visual state.
        /// </summary>
        /// <param name="useTransitions">
        /// Whether to use visual state transitions.
        /// </param>
        private void ChangeVisualState(bool useTransitions)
        {
            // Show defaults to true, so a dialog starts in the Visible state unless Show is set to
            // false.
            VisualStateManager.GoToState(this, this.Show ? "Visible" : "Hidden", useTransitions);

            if (this.Show)
            {
                // Focus goes to the first Control flagged with IsFocusElement in visual-tree
                // order. This runs before OnOpen, so open handlers see focus already placed.
                var control = FindFocusElements<Control>(this).FirstOrDefault();
                if (control != null)
                {
                    control.Focus();
                }

                this.OnOpen?.Invoke(this, new RoutedEventArgs());
            }
            else
            {
                this.OnClose?.Invoke(this, new RoutedEventArgs());
            }
        }

        #endregion
    }
}
