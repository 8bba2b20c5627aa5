/*
 * Shows initials inside a colored circle, choosing background and text colors from a fixed palette
 * of thirteen entries by hashing a string. Colors, text and font size are applied only in the Text
 * change callback. That callback reads User at that moment, so User must be set before Text
 * changes for the user's name to decide the color.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Assign.Controls
{
    /// <summary>
    /// Interaction logic for ColoredInitials.xaml
    /// </summary>
    public partial class ColoredInitials : UserControl
    {
        /// <summary>
        /// Background and foreground colors for one palette entry.
        /// </summary>
        private class ColorPair
        {
            public Color BackColor { get; set; }
            public Color TextColor { get; set; }
        }

        public ColoredInitials()
        {
            this.InitializeComponent();
        }

        #region Palette

        /// <summary>
        /// Keys run from 0 to 12 without gaps, which matches every index that taking a hash modulo
        /// the entry count and its absolute value can produce.
        /// </summary>
        private static Dictionary<int, ColorPair> _palette = new Dictionary<int, ColorPair>
        {
            {0, new ColorPair {BackColor = Color.FromRgb(74, 37, 133), TextColor = Colors.White}},
            {1, new ColorPair {BackColor = Color.FromRgb(113, 21, 128), TextColor = Colors.White}},
            {2, new ColorPair {BackColor = Color.FromRgb(170, 15, 70), TextColor = Colors.White}},
            {3, new ColorPair {BackColor = Color.FromRgb(254, 78, 116), TextColor = Colors.White}},
            {4, new ColorPair {BackColor = Color.FromRgb(163, 37, 182), TextColor = Colors.White}},
            {5, new ColorPair {BackColor = Color.FromRgb(111, 61, 229), TextColor = Colors.White}},
            {6, new ColorPair {BackColor = Color.FromRgb(75, 103, 229), TextColor = Colors.White}},
            {7, new ColorPair {BackColor = Color.FromRgb(63, 77, 184), TextColor = Colors.White}},
            {8, new ColorPair {BackColor = Color.FromRgb(0, 150, 221), TextColor = Colors.White}},
            {9, new ColorPair {BackColor = Color.FromRgb(0, 205, 221), TextColor = Colors.White}},
            {10, new ColorPair {BackColor = Color.FromRgb(27, 157, 23), TextColor = Colors.White}},
            {11, new ColorPair {BackColor = Color.FromRgb(0, 123, 108), TextColor = Colors.White}},
            {12, new ColorPair {BackColor = Color.FromRgb(184, 199, 29), TextColor = Colors.White}}
        };

        #endregion

        #region Text

        public string Text
        {
            get => (string) this.GetValue(TextProperty);
            set => this.SetValue(TextProperty, value);
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                nameof(Text), typeof(string), typeof(ColoredInitials), new PropertyMetadata("", OnTextChanged));

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ColoredInitials me)
            {
                // A hash modulo 13 lies between -12 and 12, and Math.Abs folds it into 0 to 12;
                // for example, a remainder of -5 selects entry 5. A null text is hashed as the
                // empty string.
                var hashIndex = Math.Abs(((string) e.NewValue ?? "").GetHashCode() % _palette.Count);
                if (me.User != null)
                {
                    // When a user is set, first name plus last name drives the color instead, so
                    // the shown initials no longer affect which entry is picked.
                    hashIndex = Math.Abs((me.User.FirstName + me.User.LastName).GetHashCode() % _palette.Count);
                }

                var initialsText = (string) e.NewValue ?? "";

                me.ellipse.Fill = new SolidColorBrush(_palette[hashIndex].BackColor);
                me.text.Foreground = new SolidColorBrush(_palette[hashIndex].TextColor);
                me.text.Text = initialsText;
                // Four or more characters use size 9, and up to three use 12; for example, "ABCD"
                // gets 9 and "AB" gets 12.
                me.text.FontSize = initialsText.Length > 3 ? 9 : 12;
            }
        }

        #endregion

        #region User

        public UserModel User
        {
            get => (UserModel) this.GetValue(UserProperty);
            set => this.SetValue(UserProperty, value);
        }

        /// <summary>
        /// Has no change callback, so a new user only affects the color the next time Text changes.
        /// </summary>
        public static readonly DependencyProperty UserProperty =
            DependencyProperty.Register(
                nameof(User), typeof(UserModel), typeof(ColoredInitials));

        #endregion
    }
}
