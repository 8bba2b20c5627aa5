/*
 * Provides an attached property that clips a FrameworkElement to its own bounds with rounded
 * corners of the given radius. Setting the value applies the clip at once. It also subscribes to
 * Loaded and SizeChanged, so the clip rectangle is rebuilt when the element's actual size becomes
 * known or changes.
 */
using System.Windows;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Extensions
{
    public class Clip
    {
        public static readonly DependencyProperty WithRadiusProperty = 
            DependencyProperty.RegisterAttached("WithRadius", typeof(double?), typeof(Clip), new PropertyMetadata(null, OnWithRadiusPropertyChanged));

        public static double? GetWithRadius(DependencyObject depObj)
        {
            return (double?)depObj.GetValue(WithRadiusProperty);
        }

        public static void SetWithRadius(DependencyObject depObj, double? clipToBounds)
        {
            depObj.SetValue(WithRadiusProperty, clipToBounds);
        }

        /// <summary>
        /// Only FrameworkElement targets react; on any other DependencyObject the value is stored
        /// but has no effect.
        /// </summary>
        private static void OnWithRadiusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement fe)
            {
                ClipToBounds(fe);
                fe.Loaded += fe_Loaded;
                fe.SizeChanged += fe_SizeChanged;
            }
        }

        /// <summary>
        /// The rectangle uses ActualWidth and ActualHeight, which are 0 before layout, so an early
        /// call gives an empty clip until Loaded or SizeChanged runs this again. A null radius
        /// removes the clip.
        /// </summary>
        private static void ClipToBounds(FrameworkElement fe)
        {
            if (GetWithRadius(fe) != null)
            {
                // For example, radius 8 on a 100 by 40 element gives Rect(0, 0, 100, 40) with both
                // corner radii 8.
                fe.Clip = new RectangleGeometry
                {
                    Rect = new Rect(0, 0, fe.ActualWidth, fe.ActualHeight),
                    RadiusX = GetWithRadius(fe).Value,
                    RadiusY = GetWithRadius(fe).Value
                };
            }
            else
            {
                fe.Clip = null;
            }
        }

        private static void fe_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClipToBounds(sender as FrameworkElement);
        }

        private static void fe_Loaded(object sender, RoutedEventArgs e)
        {
            ClipToBounds(sender as FrameworkElement);
        }
    }
}
