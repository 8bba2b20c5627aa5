/*
 * Code-behind for a header user control whose dependency properties push their values into named
 * elements of its XAML. Header is shown as upper-case text, Url is loaded as an image through
 * ResourceHelper, and MappingCounter is written as plain text. Each change callback turns a null
 * value into an empty string before using it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Controls
{
    public partial class HeaderControl : UserControl
    {
        /// <summary>
        /// IconContent has no change callback; its value is only available to bindings in the
        /// control's XAML.
        /// </summary>
        public static readonly DependencyProperty IconContentProperty = DependencyProperty.Register(
            "IconContent",
            typeof(Object),
            typeof(HeaderControl),
            new PropertyMetadata(null));

        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register(
            "Url", typeof(string), typeof(HeaderControl),
            new PropertyMetadata(string.Empty, UrlChanged));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(string), typeof(HeaderControl),
            new PropertyMetadata(string.Empty, HeaderChanged));

        public static readonly DependencyProperty MappingCounterProperty = DependencyProperty.Register(
            "MappingCounter", typeof(string), typeof(HeaderControl),
            new PropertyMetadata(string.Empty, MappingCounterChanged));

        public HeaderControl()
        {
            InitializeComponent();
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        public string MappingCounter
        {
            get => (string)GetValue(MappingCounterProperty);
            set => SetValue(MappingCounterProperty, value);
        }

        private static void HeaderChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var uc = o as HeaderControl;
            // ToUpper uses the current culture, so a header of "Devices" is shown as "DEVICES".
            var headerName = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            if (uc != null)
            {
                uc.headerText.Text = headerName.ToUpper();
            }
        }

        private static void UrlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as HeaderControl;
            var urlName = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            // A null or empty Url leaves the current image unchanged instead of loading a new one.
            if (urlName != string.Empty)
            {
                if (uc != null)
                {
                    // The string is always treated as a relative URI, and the bitmap returned by
                    // ResourceHelper.GetBitmap becomes the image source.
                    uc.imageControl.Source = ResourceHelper.GetBitmap(new Uri(urlName, UriKind.Relative));
                }
            }
        }

        private static void MappingCounterChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var uc = o as HeaderControl;
            var mappingCounter = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            if (uc != null)
            {
                // A null value becomes an empty string, which clears the counter text.
                uc.IntegrationsMappingCounter.Text = mappingCounter;
            }
        }

        public object IconContent
        {
            get => GetValue(IconContentProperty);
            set => SetValue(IconContentProperty, value);
        }
    }
}
