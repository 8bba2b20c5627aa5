/*
 * Lays out help content onto fixed-size WPF print pages. Callers add elements, paragraphs, spacers
 * and nested indentation, and each one is measured at the current width; a new StackPanel page
 * starts when it would overflow the page height minus the footer. Elements flagged keep-with-next
 * are held back and placed together with the element after them. Indentation is a stack of
 * two-column grids that is rebuilt on each new page, and a bullet with no text yet is carried
 * across. After layout, GetNextPage hands out the pages in order, framed with margins, page number
 * and footer, while HasMorePages holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Ascom.Unite.Presentation.Common.Extensions;

namespace Ascom.Unite.Presentation.Common.Models
{
    public class HelpPrintHelper
    {
        /// <summary>
        /// Space kept at the bottom of each page for the separator, page number and footer.
        /// CreatePrintPage subtracts it from the usable height, and GetNextPage gives it its own
        /// row.
        /// </summary>
        private const double FooterHeight = 26;

        /// <summary>
        /// Elements and pages are attached here only while they are measured, then removed again,
        /// because a WPF element can have only one parent.
        /// </summary>
        private readonly StackPanel measureHelper;
        private readonly List<StackPanel> pages = new List<StackPanel>();
        /// <summary>
        /// Open indentation grids, innermost on top. The last child of each grid is the text panel
        /// that content goes into.
        /// </summary>
        private readonly Stack<Grid> indentionStack = new Stack<Grid>();
        /// <summary>
        /// Elements held back so that the group lands on one page with the next normal element;
        /// keepWithNextHeight is their summed height.
        /// </summary>
        private readonly List<UIElement> keepWithNextList = new List<UIElement>();

        private readonly bool isPrinting;
        private readonly double printableAreaHeight;
        private readonly double printableAreaWidth;
        private readonly double pageMarginLeft;
        private readonly double pageMarginTop;
        private readonly double pageMarginRight;
        private readonly double pageMarginBottom;

        /// <summary>
        /// 1-based number of the page the next GetNextPage call returns.
        /// </summary>
        private int pageNumber = 1;

        /// <summary>
        /// currentPanel is where new elements go: either currentPage or the text panel of the
        /// innermost indentation.
        /// </summary>
        private StackPanel currentPage;
        private StackPanel currentPanel;
        private double currentWidth;
        private double effectivePageHeight;
        private double currentHeight;
        private double keepWithNextHeight;

        /// <summary>
        /// Non-printing mode. The measuring panel is also the page and the content panel, and pages
        /// stays empty, so content collects in one panel and page breaks are skipped.
        /// </summary>
        public HelpPrintHelper()
        {
            this.measureHelper = this.currentPage = this.currentPanel = new StackPanel();
            this.printableAreaHeight = 7016;
            this.printableAreaWidth = 4960;
        }

        /// <summary>
        /// Printing mode. The device margins passed in are later taken off the standard page
        /// margins, and the first page is created at once so content can be added right away.
        /// </summary>
        public HelpPrintHelper(StackPanel measureHelper, double printableAreaHeight, double printableAreaWidth,
            double pageMarginLeft = 0, double pageMarginTop = 0, double pageMarginRight = 0, double pageMarginBottom = 0)
        {
            this.isPrinting = true;
            this.measureHelper = measureHelper;
            this.printableAreaHeight = printableAreaHeight;
            this.printableAreaWidth = printableAreaWidth;
            this.pageMarginLeft = pageMarginLeft;
            this.pageMarginTop = pageMarginTop;
            this.pageMarginRight = pageMarginRight;
            this.pageMarginBottom = pageMarginBottom;
            this.pageNumber = 1;
            CreatePrintPage();
        }

        /// <summary>
        /// Height of the last bullet that is not yet matched by text beside it; it is taken off the
        /// next measured elements. For example, a 20-high bullet adds 20, 15-high text beside it
        /// then counts 0 and leaves 5, and a following 30-high element counts 25.
        /// </summary>
        public double RemainingBulletHeight { get; private set; }

        /// <summary>
        /// GetNextPage advances pageNumber on each call, so this becomes false once the last page
        /// has been returned.
        /// </summary>
        public bool HasMorePages => this.pageNumber <= pages.Count;

        /// <summary>
        /// Builds a two-row header. An optional 48x48 image spans both rows of the 70-wide first
        /// column, the bold title sits in row 0 and the version text in row 1 of the second column.
        /// The grid itself is placed in row 1 of its parent grid.
        /// </summary>
        public static Grid CreateFirstPageHeader(ImageSource imageSource, string headerText, string softwareVersionText)
        {
            var headerGrid = new Grid();
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(27) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition());
            headerGrid.Margin = new Thickness(0, 2, 0, 2);

            Image image = null;
            if (imageSource != null)
            {
                image = new Image
                {
                    Source = imageSource,
                    Height = 48,
                    Width = 48,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top
                };
            }

            var header = new TextBlock
            {
                Text = headerText,
                FontWeight = FontWeights.Bold,
                FontSize = 20,
                Margin = new Thickness(2)
            };

            var headerSoftwareVersion = new TextBlock
            {
                Text = softwareVersionText,
                Margin = new Thickness(2),
                VerticalAlignment = VerticalAlignment.Top
            };

            if (image != null)
            {
                Grid.SetRowSpan(image, 2);
            }

            Grid.SetColumn(header, 1);
            Grid.SetColumn(headerSoftwareVersion, 1);
            Grid.SetRow(headerSoftwareVersion, 1);
            if (image != null)
            {
                headerGrid.Children.Add(image);
            }

            headerGrid.Children.Add(header);
            headerGrid.Children.Add(headerSoftwareVersion);

            Grid.SetRow(headerGrid, 1);

            return headerGrid;
        }

        /// <summary>
        /// Callers must check HasMorePages first, because past the last page the index runs beyond
        /// the list. The page panel spans every cell, so its own Margin positions it, while the
        /// footer row lies inside the margins. For example, MaxHeight 1000 and a top margin of 50
        /// give rows of 50, 974, 26 and the bottom margin.
        /// </summary>
        public UIElement GetNextPage(string footerText)
        {
            if (this.pages.Count == 0)
            {
                return new StackPanel();
            }

            var pageStacker = this.pages[this.pageNumber - 1];

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(pageStacker.Margin.Top) },
                    new RowDefinition { Height = new GridLength(pageStacker.MaxHeight - FooterHeight) },
                    new RowDefinition { Height = new GridLength(FooterHeight) }, // extraSpace for page number and Footer
                    new RowDefinition { Height = new GridLength(pageStacker.Margin.Bottom) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(pageStacker.Margin.Left) },
                    new ColumnDefinition { Width = new GridLength(pageStacker.Width) },
                    new ColumnDefinition { Width = new GridLength(pageStacker.Margin.Right) }
                }
            };

            Grid.SetRow(pageStacker, 0);
            Grid.SetRowSpan(pageStacker, 4);
            Grid.SetColumnSpan(pageStacker, 3);
            grid.Children.Add(pageStacker);

            var pageNumberTextBlock = new TextBlock
            {
                Text = $"{this.pageNumber++} ({this.pages.Count})",
                FontSize = 10,
                FontFamily = new FontFamily("Tahoma"),
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Right
            };
            Grid.SetRow(pageNumberTextBlock, 2);
            Grid.SetColumn(pageNumberTextBlock, 1);
            grid.Children.Add(pageNumberTextBlock);

            var seperatorLine = new Border
            {
                BorderThickness = new Thickness(0, 0.5, 0, 0),
                BorderBrush = new SolidColorBrush(Colors.Black),
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(seperatorLine, 2);
            Grid.SetColumn(seperatorLine, 1);
            grid.Children.Add(seperatorLine);

            var footerTextBlock = new TextBlock
            {
                Text = footerText,
                FontSize = 10,
                FontFamily = new FontFamily("Tahoma"),
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            Grid.SetRow(footerTextBlock, 2);
            Grid.SetColumn(footerTextBlock, 1);
            grid.Children.Add(footerTextBlock);

            return grid;
        }

        /// <summary>
        /// Adds a page break, in other words takes the currently active StackPanel and adds a new one
        /// </summary>
        public void AddPageBreak()
        {
            CreatePrintPage();
        }

        /// <summary>
        /// Measuring happens first and may already start a new page. Keep-with-next elements are
        /// queued. A normal element first flushes the queue, so the group and this element are
        /// output together.
        /// </summary>
        public void AddUiElement(UIElement element, bool keepWithNext = false, double reserveHeight = 0)
        {
            var elementHeight = MeasureAndCreatePageIfNecessary(element, reserveHeight);

            if (keepWithNext)
            {
                // On an empty page, a group taller than the page can never fit together, so the
                // queue is flushed here instead of growing further.
                if (CurrentPageIsEmpty() && (this.keepWithNextHeight + elementHeight > this.effectivePageHeight))
                {
                    OutputKeepWithNextList();
                }

                this.keepWithNextList.Add(element);
                this.keepWithNextHeight += elementHeight;
            }
            else
            {
                OutputKeepWithNextList();
                OutputUiElement(element, elementHeight);
            }
        }

        /// <summary>
        /// Wraps the gathered paragraph in a read-only RichTextBox and adds it. It then returns a
        /// new empty paragraph with the same font settings for the caller to keep filling. An empty
        /// paragraph adds nothing and is returned unchanged.
        /// </summary>
        public Paragraph AddParagraph(Paragraph paragraph, bool keepWithNext = false, double reserveHeight = 0)
        {
            if (paragraph.Inlines.Count > 0)
            {
                if (paragraph.Inlines.Last() is LineBreak)
                {
                    paragraph.Inlines.Remove(paragraph.Inlines.Last());
                }

                AddUiElement(CreateRichTextBox(paragraph), keepWithNext, reserveHeight);
                return new Paragraph
                {
                    FontFamily = paragraph.FontFamily,
                    FontSize = paragraph.FontSize,
                    FontStyle = paragraph.FontStyle,
                    FontWeight = paragraph.FontWeight,
                    Foreground = paragraph.Foreground,
                    LineHeight = paragraph.LineHeight
                };
            }

            return paragraph;
        }

        /// <summary>
        /// Adds a spacer of lineHeight, capped at the usable page height, and skips it while both
        /// the page and the queue are empty. While a group is queued the spacer joins the group;
        /// otherwise it is added at once, with no page-break check.
        /// </summary>
        public void AddLineBreakIfNecessary(double lineHeight)
        {
            if (this.currentHeight + this.keepWithNextHeight > 0 && lineHeight > 0)
            {
                var result = new StackPanel { Height = Math.Min(lineHeight, this.effectivePageHeight) };
                if (this.keepWithNextHeight > 0)
                {
                    keepWithNextList.Add(result);
                    this.keepWithNextHeight += lineHeight;
                }
                else
                {
                    OutputUiElement(result, result.Height);
                }
            }
        }

        /// <summary>
        /// Column 0 has the fixed indent width and holds bullets; column 1 takes the rest of the
        /// width and holds the text panels.
        /// </summary>
        public Grid CreateIndentionGrid(double indentionWidth)
        {
            return new Grid
            {
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(indentionWidth) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
        }

        /// <summary>
        /// Adds an auto-height row with an optional bullet in column 0 and a new text panel in
        /// column 1, and makes that panel current. The panel stays the grid's last child, which
        /// GetCurrentIndentionStacker relies on.
        /// </summary>
        public StackPanel AddIndentionGridRow(ref Grid grid, FrameworkElement bullet = null)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            if (bullet != null)
            {
                if (this.isPrinting)
                {
                    // The bullet's height is added to currentHeight below and is also kept in
                    // RemainingBulletHeight, so the text beside it is not counted again.
                    this.RemainingBulletHeight = MeasureAndCreatePageIfNecessary(bullet, 0);
                    if (this.indentionStack.Count > 0)
                    {
                        // page break might have happened while measure the bullet signs -> use the new grid on the new page
                        grid = this.indentionStack.Peek();
                    }
                }

                Grid.SetRow(bullet, grid.RowDefinitions.Count - 1);
                grid.Children.Add(bullet);
                this.currentHeight += this.RemainingBulletHeight;
            }
            else
            {
                this.RemainingBulletHeight = 0;
            }

            var textStacker = new StackPanel();
            Grid.SetRow(textStacker, grid.RowDefinitions.Count - 1);
            Grid.SetColumn(textStacker, 1);
            grid.Children.Add(textStacker);
            currentPanel = textStacker;
            return textStacker;
        }

        /// <summary>
        /// In printing mode, queued elements are flushed and the grid is attached to the current
        /// panel. Tag records the depth. currentWidth shrinks by the indent, so later measurements
        /// match the narrower column. Each call needs a matching PopIndention.
        /// </summary>
        public void PushIndention(Grid indentionGrid)
        {
            if (this.isPrinting)
            {
                OutputKeepWithNextList();
                this.currentPanel.Children.Add(indentionGrid);
            }

            this.indentionStack.Push(indentionGrid);
            indentionGrid.Tag = this.indentionStack.Count;
            this.currentWidth -= indentionGrid.ColumnDefinitions[0].Width.Value;
        }

        /// <summary>
        /// When the innermost grid's last child is not a StackPanel, a new row is added. With no
        /// open indentation, both ref arguments are left unchanged.
        /// </summary>
        public void GetCurrentIndention(ref Grid indentionGrid, ref StackPanel indentionStacker)
        {
            if (this.indentionStack.Count > 0)
            {
                indentionGrid = this.indentionStack.Peek();
                indentionStacker = GetCurrentIndentionStacker(indentionGrid);
                if (indentionStacker == null)
                {
                    indentionStacker = AddIndentionGridRow(ref indentionGrid);
                }
                else
                {
                    this.currentPanel = indentionStacker;
                }
            }
        }

        public void PopIndention(ref Grid indentionGrid, ref StackPanel indentionStacker)
        {
            PopIndention();
            GetCurrentIndention(ref indentionGrid, ref indentionStacker);
        }

        /// <summary>
        /// Restores the indent width and sends content back to the parent's text panel, or to the
        /// page at the outermost level. Stack&lt;T&gt;.Pop throws if nothing was pushed.
        /// </summary>
        public void PopIndention()
        {
            this.currentWidth += indentionStack.Pop().ColumnDefinitions[0].Width.Value;
            this.currentPanel = indentionStack.Count == 0 ? this.currentPage : GetCurrentIndentionStacker(indentionStack.Peek());
        }

        private static StackPanel GetCurrentIndentionStacker(Grid indentionGrid)
        {
            return indentionGrid.Children.Last() as StackPanel;
        }

        private static RichTextBox CreateRichTextBox(Paragraph paragraph)
        {
            var document = new FlowDocument();
            document.Blocks.Add(paragraph);
            var uiElement = new RichTextBox
            {
                Document = document,
                Margin = new Thickness(-4.1, 0, 0, 0), // Margin must be negative in order to keep RichTextBoxes to the left instead of having a padding
                IsReadOnly = true,
                Padding = new Thickness(0),
                BorderThickness = new Thickness(0)
            };
            return uiElement;
        }

        /// <summary>
        /// If the innermost text panel is still empty and a non-panel child (its bullet) sits just
        /// before it, the bullet is taken out of the old grid. It is then put in row 0 of the
        /// rebuilt grid, so it moves to the new page with its text.
        /// </summary>
        private void CreatePrintPage()
        {
            FrameworkElement emptyPanel = null;
            if (this.indentionStack.Count > 0)
            {
                var currentIndention = this.indentionStack.Peek();
                var currentIndentionStacker = currentIndention.Children.Count > 0 ? currentIndention.Children.Last() as StackPanel : null;
                if (currentIndentionStacker != null && currentIndention.Children.Count > 1 && currentIndentionStacker.Children.Count == 0)
                {
                    emptyPanel = currentIndention.Children[currentIndention.Children.Count - 2] as FrameworkElement;
                    if (emptyPanel is StackPanel)
                    {
                        emptyPanel = null; // just a bullet, we move it to the next page
                    }
                    else
                    {
                        currentIndention.Children.RemoveAt(currentIndention.Children.Count - 2); // The bullet character
                    }
                }
            }

            // The page is portrait when it is narrower than it is tall. Device margins are taken
            // off the standard margins, never below zero: a standard 50 with a device margin of 20
            // leaves 30.
            var pageMargin = this.printableAreaWidth < this.printableAreaHeight ? PrintConstants.PortraitPageMargin : PrintConstants.LandscapePageMargin;
            pageMargin = new Thickness(Math.Max(0, pageMargin.Left - this.pageMarginLeft), Math.Max(0, pageMargin.Top - this.pageMarginTop), Math.Max(0, pageMargin.Right - this.pageMarginRight), Math.Max(0, pageMargin.Bottom - this.pageMarginBottom));
            this.currentPanel = this.currentPage = new StackPanel { Width = this.printableAreaWidth - pageMargin.Left - pageMargin.Right, MaxHeight = this.printableAreaHeight - pageMargin.Top - pageMargin.Bottom, Margin = pageMargin};
            this.currentWidth = this.currentPanel.Width;
            this.pages.Add(this.currentPage);
            this.effectivePageHeight = this.currentPage.MaxHeight - FooterHeight;
            this.currentHeight = 0;

            if (this.indentionStack.Count > 0)
            {
                // The stack is read from bottom to top, so pushing in that order keeps the
                // nesting on the new page.
                var currentIndentionArray = this.indentionStack.Reverse().ToArray();
                this.indentionStack.Clear();
                foreach (var currentIndention in currentIndentionArray)
                {
                    // Each new grid copies the old one's indent width and bottom margin.
                    // PushIndention attaches it to the current panel, and AddIndentionGridRow
                    // makes its text panel current, so the next level nests inside it. The old
                    // grids stay on the previous page.
                    var newIndention = CreateIndentionGrid(currentIndention.ColumnDefinitions[0].Width.Value);
                    newIndention.Margin = new Thickness(0, 0, 0, currentIndention.Margin.Bottom);
                    PushIndention(newIndention);
                    this.currentPanel = AddIndentionGridRow(ref newIndention);
                }

                if (emptyPanel != null)
                {
                    // The moved bullet goes into row 0, beside the text panel that will take the
                    // content that follows.
                    var currentIndention = this.indentionStack.Peek();
                    Grid.SetRow(emptyPanel, 0);
                    currentIndention.Children.Insert(0, emptyPanel);
                }
            }
        }

        private bool CurrentPageIsEmpty()
        {
            return this.currentHeight <= 0;
        }

        /// <summary>
        /// Outputs queued elements in order and re-measures each one, because the page may have
        /// changed since it was queued; a page may break between them.
        /// </summary>
        private void OutputKeepWithNextList()
        {
            while (keepWithNextList.Count > 0)
            {
                var uiElement = keepWithNextList[0];
                keepWithNextList.RemoveAt(0);
                OutputUiElement(uiElement, MeasureAndCreatePageIfNecessary(uiElement));
            }

            keepWithNextHeight = 0;
        }

        private void OutputUiElement(UIElement uiElement, double height)
        {
            this.currentPanel.Children.Add(uiElement);
            this.currentHeight += height;
        }

        /// <summary>
        /// Returns the element's height minus any unfilled bullet height. In printing mode it
        /// re-measures the page and starts a new one when this element, the queued group and
        /// reserveHeight together would exceed the usable height. The page must already hold
        /// something, so an element taller than a page is placed on an empty page instead of
        /// breaking again.
        /// </summary>
        private double MeasureAndCreatePageIfNecessary(UIElement element, double reserveHeight = 0)
        {
            var elementHeight = MeasureHeight(element);
            if (elementHeight <= this.RemainingBulletHeight)
            {
                this.RemainingBulletHeight -= elementHeight;
                elementHeight = 0;
            }
            else
            {
                elementHeight -= this.RemainingBulletHeight;
                this.RemainingBulletHeight = 0;
            }

            if (this.isPrinting)
            {
                this.currentHeight = MeasureCurrentPageHeight();
                if (elementHeight + this.currentHeight + this.keepWithNextHeight + reserveHeight > this.effectivePageHeight && this.currentHeight > 0)
                {
                    CreatePrintPage();
                }
            }

            return elementHeight;
        }

        /// <summary>
        /// DesiredSize includes the margin, so the top and bottom margins are subtracted to get the
        /// content height.
        /// </summary>
        private double MeasureCurrentPageHeight()
        {
            this.measureHelper.Children.Add(this.currentPage);
            this.currentPage.Measure(new Size { Width = this.currentPage.Width, Height = double.PositiveInfinity });
            var result = this.currentPage.DesiredSize.Height - this.currentPage.Margin.Top - this.currentPage.Margin.Bottom;
            this.measureHelper.Children.Remove(this.currentPage);
            return result;
        }

        /// <summary>
        /// Measuring at currentWidth makes indented text wrap the way it will on the page.
        /// </summary>
        private double MeasureHeight(UIElement element)
        {
            this.measureHelper.Children.Add(element);
            element.Measure(new Size { Width = this.currentWidth, Height = double.PositiveInfinity });
            var result = element.DesiredSize.Height;
            this.measureHelper.Children.Remove(element);

            return result;
        }
    }
}
