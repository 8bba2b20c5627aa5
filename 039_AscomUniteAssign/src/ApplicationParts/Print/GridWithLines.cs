/*
 * A Grid that can draw its own row and column lines, plus an optional outer border, with a
 * configurable brush, thickness and dash style. The lines are drawn in OnRender from each
 * definition's computed Offset, so they follow the layout the Grid has already measured. Nothing
 * is drawn unless ShowCustomGridLines is true, and ShowBorder only takes effect together with it.
 * None of the property metadata carries a render-affecting flag, so a changed value shows up on
 * the grid's next render.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ascom.Unite.Assign.ApplicationParts.Print
{
    public class GridWithLines : Grid
    {
        /// <summary>
        /// Master switch, false by default; it also gates the border.
        /// </summary>
        public static readonly DependencyProperty ShowCustomGridLinesProperty = DependencyProperty.Register(
            "ShowCustomGridLines",
            typeof(bool),
            typeof(GridWithLines),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Draws the outer rectangle only while ShowCustomGridLines is also true.
        /// </summary>
        public static readonly DependencyProperty ShowBorderProperty = DependencyProperty.Register(
            "ShowBorder",
            typeof(bool),
            typeof(GridWithLines),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty GridLineBrushProperty = DependencyProperty.Register(
            "GridLineBrush",
            typeof(Brush),
            typeof(GridWithLines),
            new UIPropertyMetadata(Brushes.Black));

        /// <summary>
        /// This grid's own property, used only for the outer rectangle.
        /// </summary>
        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register(
            "BorderBrush",
            typeof(Brush),
            typeof(GridWithLines),
            new UIPropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty GridLineThicknessProperty = DependencyProperty.Register(
            "GridLineThickness",
            typeof(double),
            typeof(GridWithLines),
            new UIPropertyMetadata(1D));

        /// <summary>
        /// A single double for the pen width of the border, not a four-sided Thickness.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register(
            "BorderThickness",
            typeof(double),
            typeof(GridWithLines),
            new UIPropertyMetadata(1D));

        public static readonly DependencyProperty GridLineDashStyleProperty = DependencyProperty.Register(
            "GridLineDashStyle",
            typeof(DashStyle),
            typeof(GridWithLines),
            new UIPropertyMetadata(DashStyles.Solid));

        /// <summary>
        /// Points default-style lookup at this type, so a theme style keyed to GridWithLines
        /// applies instead of the plain Grid style.
        /// </summary>
        static GridWithLines()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GridWithLines), new FrameworkPropertyMetadata(typeof(GridWithLines)));
        }

        public Brush BorderBrush
        {
            get
            {
                return (Brush)GetValue(BorderBrushProperty);
            }
            set
            {
                SetValue(BorderBrushProperty, value);
            }
        }

        public Brush GridLineBrush
        {
            get
            {
                return (Brush)GetValue(GridLineBrushProperty);
            }
            set
            {
                SetValue(GridLineBrushProperty, value);
            }
        }

        public bool ShowCustomGridLines
        {
            get
            {
                return (bool)GetValue(ShowCustomGridLinesProperty);
            }
            set
            {
                SetValue(ShowCustomGridLinesProperty, value);
            }
        }

        public bool ShowBorder
        {
            get
            {
                return (bool)GetValue(ShowBorderProperty);
            }
            set
            {
                SetValue(ShowBorderProperty, value);
            }
        }

        public double GridLineThickness
        {
            get
            {
                return (double)GetValue(GridLineThicknessProperty);
            }
            set
            {
                SetValue(GridLineThicknessProperty, value);
            }
        }

        public double BorderThickness
        {
            get
            {
                return (double)GetValue(BorderThicknessProperty);
            }
            set
            {
                SetValue(BorderThicknessProperty, value);
            }
        }

        public DashStyle GridLineDashStyle
        {
            get
            {
                return (DashStyle)GetValue(GridLineDashStyleProperty);
            }
            set
            {
                SetValue(GridLineDashStyleProperty, value);
            }
        }

        /// <summary>
        /// Lines are drawn at the start of each row and column. For rows of height 20 and 30, lines
        /// fall at y = 0 and y = 20, and the bottom edge at 50 gets a line only from the border.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            if (ShowCustomGridLines)
            {
                foreach (var rowDef in RowDefinitions)
                {
                    // A new pen per line picks up the current brush, thickness and dash values
                    // each time the grid renders.
                    var pen = new Pen(GridLineBrush, GridLineThickness) { DashStyle = GridLineDashStyle };
                    dc.DrawLine(pen, new Point(0, rowDef.Offset), new Point(ActualWidth, rowDef.Offset));
                }

                foreach (var colDef in ColumnDefinitions)
                {
                    var pen = new Pen(GridLineBrush, GridLineThickness) { DashStyle = GridLineDashStyle };
                    dc.DrawLine(pen, new Point(colDef.Offset, 0), new Point(colDef.Offset, ActualHeight));
                }

                if (ShowBorder)
                {
                    // A transparent fill keeps the inside unpainted while the pen strokes the full
                    // ActualWidth by ActualHeight outline.
                    dc.DrawRectangle(Brushes.Transparent, new Pen(BorderBrush, BorderThickness), new Rect(0, 0, ActualWidth, ActualHeight));
                }
            }

            base.OnRender(dc);
        }
    }
}
