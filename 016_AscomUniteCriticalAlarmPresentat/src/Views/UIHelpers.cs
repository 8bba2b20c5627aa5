/*
 * Gives rows of an items control alternating background colours. Each time the items change, it
 * recolours the first Grid found inside each row's ContentPresenter container, choosing the colour
 * by whether the row index is even or odd.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.Facades;
using Utils = Ascom.Unite.Presentation.Common.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views
{
    using System.Windows;

    public static class UIHelpers
    {
        /// <summary>
        /// Set the background for the rows in the grid
        /// </summary>
        /// <param name="gridControl">The grid</param>
        public static void GenerateStripedGridBackground(ItemsControl gridControl)
        {
            // Each call adds a new ItemsChanged handler. The recolouring is passed to the Facades
            // Dispatcher's BeginInvoke rather than run inside the handler itself.
            gridControl.ItemContainerGenerator.ItemsChanged += (sender, args) =>
            {
                Unite.Presentation.Facades.Dispatcher.BeginInvoke(
                    () =>
                    {
                        for (int i = 0; i < gridControl.Items.Count; i++)
                        {
                            // Return ends the whole pass, not just this item. Rows after the first
                            // one without a ContentPresenter or a Grid keep their earlier
                            // background.
                            if (!(gridControl.ItemContainerGenerator.ContainerFromIndex(i) is ContentPresenter
                                container))
                            {
                                return;
                            }

                            if (!(container
                                .Descendants()
                                .OfType<Grid>()
                                .FirstOrDefault() is Grid grid))
                            {
                                return;
                            }

                            // Even indexes get the first colour and odd indexes the second; for
                            // example, rows 0, 1 and 2 get first, second and first.
                            grid.Background = i % 2 == 0
                            ? new SolidColorBrush(Utils.ColorFromString.ToColor("FFFEFEFE"))
                            : new SolidColorBrush(Utils.ColorFromString.ToColor("FFEDEDE6"));
                        }
                    });
            };
        }
    }
}
