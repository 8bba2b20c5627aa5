/*
 * Adds a printed header band above every page of an existing paginator. The constructor shrinks
 * the inner paginator's page to the full page minus the margins and a 70-unit band, then computes
 * its page count up front so each header can show the total. GetPage draws the header texts and a
 * rule at negative y offsets and puts the inner page's visual beneath them. It then shifts the
 * whole stack right by the left margin and down by the top margin plus 70, so the band sits at the
 * top and the content below it. Page count, validity and source pass straight through to the inner
 * paginator.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Assign.ApplicationParts.Print
{
    public class DocumentPaginatorWrapper : DocumentPaginator
    {
        /// <summary>
        /// One typeface is shared by every header text; only the size and the bold weight of the
        /// unit name vary.
        /// </summary>
        private const string TypefaceString = "Tahoma";
        private readonly Size pageSize;
        private readonly Typeface typeface = new Typeface(TypefaceString);
        private readonly DocumentPaginator paginator;
        private readonly string unitName;
        /// <summary>
        /// Supplies the shift count, the not-saved flag and the work shift that decide whether the
        /// third header line appears and what it says.
        /// </summary>
        private readonly Models.ExportInformationModel printInfo;
        private readonly Data.Login.UserInfo user;
        /// <summary>
        /// Used only for the final translation in GetPage and for shifting the page boxes in Move.
        /// </summary>
        private Thickness margin;

        public DocumentPaginatorWrapper(DocumentPaginator paginator, Size pageSize, Thickness margin, string unitName, Models.ExportInformationModel printInfo, Data.Login.UserInfo user)
        {
            this.pageSize = pageSize;
            this.margin = margin;
            this.paginator = paginator;
            // The content area loses both margins and the 70-unit header band; for example, a page
            // of 816 x 1056 with margins 57, 38, 38, 38 gives content of 721 x 910.
            this.paginator.PageSize = new Size(
                this.pageSize.Width - margin.Left - margin.Right,
                this.pageSize.Height - margin.Top - margin.Bottom - 70);

            this.unitName = unitName;
            this.printInfo = printInfo;
            this.user = user;
            // Runs after the reduced size is set, so the count matches the content area and is
            // ready before GetPage reads PageCount for the "of" total.
            paginator.ComputePageCount();
        }

        public override bool IsPageCountValid { get { return paginator.IsPageCountValid; } }

        public override int PageCount { get { return paginator.PageCount; } }

        /// <summary>
        /// Reports and sets the inner content size, not the full page size given to each
        /// DocumentPage, so a new value changes the area the inner paginator lays out.
        /// </summary>
        public override Size PageSize
        {
            get { return paginator.PageSize; }
            set { paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source { get { return paginator.Source; } }

        /// <summary>
        /// pageNumber is zero-based. Each call builds new header visuals whose y coordinates are
        /// relative to the content top, so the band runs from -70 up to 0.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            var headerDrawingVisual = new DrawingVisual();
            using (DrawingContext dc = headerDrawingVisual.RenderOpen())
            {
                // The page number is shifted to one-based; page index 0 of a three-page document
                // reads "Page: 1 of 3".
                var headerRightFormattedText = new FormattedText(
                    "Page: " + (pageNumber + 1) + " of " + paginator.PageCount,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    14,
                    Brushes.Black);
                // x is the content width minus the text width, so the text ends at the right edge
                // of the content area, on the same line as the unit name.
                dc.DrawText(
                    headerRightFormattedText,
                    new Point(paginator.PageSize.Width - headerRightFormattedText.Width, -70));
            }

            var unitNameDrawingVisual = new DrawingVisual();
            using (DrawingContext dc = unitNameDrawingVisual.RenderOpen())
            {
                var unitNameFormattedText = new FormattedText(
                    unitName,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    16,
                    Brushes.Black);

                unitNameFormattedText.SetFontWeight(FontWeights.Bold);

                dc.DrawText(
                    unitNameFormattedText,
                    new Point(0, -70));
            }

            // Stays null unless there is more than one shift or the assignments are unsaved; when
            // it is null, nothing is drawn at -50 and that row stays blank.
            DrawingVisual workShiftDrawingVisual = null;
            if (printInfo.NoOfShifts > 1 || printInfo.NotSaved)
            {
                workShiftDrawingVisual = new DrawingVisual();
                using (DrawingContext dc = workShiftDrawingVisual.RenderOpen())
                {
                    var text = string.Empty;
                    // With several shifts, the shift name comes first and is followed by the
                    // not-saved, activated or not-activated text, in that order of priority. With
                    // one shift or none, only an unsaved state reaches this point, so the line is
                    // just the not-saved text.
                    if (printInfo.NoOfShifts > 1)
                    {
                        if (printInfo.NotSaved)
                        {
                            text = printInfo.WorkShift.Name + ". " + LocalizedResources.Strings.PrintHeader_Assignments_Not_Saved;
                        }
                        else if (printInfo.WorkShift.IsActive)
                        {
                            text = printInfo.WorkShift.Name + ". " + LocalizedResources.Strings.PrintHeader_Shift_Activated;
                        }
                        else
                        {
                            text = printInfo.WorkShift.Name + ". " + LocalizedResources.Strings.PrintHeader_Shift_Not_Activated;
                        }
                    }
                    else
                    {
                        text = LocalizedResources.Strings.PrintHeader_Assignments_Not_Saved;
                    }

                    var notSavedFormattedText = new FormattedText(
                        text,
                        CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight,
                        typeface,
                        14,
                        Brushes.Black);

                    dc.DrawText(
                        notSavedFormattedText,
                        new Point(0, -50));
                }
            }

            var printedDrawingVisual = new DrawingVisual();
            using (DrawingContext dc = printedDrawingVisual.RenderOpen())
            {
                // The localized template receives the current local time and the user's given name
                // and surname joined by a space.
                var printedFormattedText = new FormattedText(
                    LocalizedResources.Strings.PrintHeader_Printed_At_By.Args(DateTime.Now, user.Givenname + " " + user.Sirname),
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    14,
                    Brushes.Black);

                dc.DrawText(
                       printedFormattedText,
                       new Point(0, -30));
            }

            var lineDrawingVisual = new DrawingVisual();
            using (DrawingContext dc = lineDrawingVisual.RenderOpen())
            {
                Pen myPen = new Pen(new SolidColorBrush(Color.FromRgb(0, 0, 0)), 2);

                // A 2-unit black rule at -8 spans the content width and separates the header band
                // from the content, which starts at 0.
                dc.DrawLine(
                    myPen,
                       new Point(0, -8),
                       new Point(paginator.PageSize.Width, -8));
            }

            DocumentPage page = paginator.GetPage(pageNumber);
            var container = new ContainerVisual();

            container.Children.Add(page.Visual);
            // An identity matrix, so the inner page stays at the container origin and only the
            // outer translation moves it.
            container.Transform = new MatrixTransform(1, 0, 0, 1, 0, 0);

            var elementsContainer = new ContainerVisual();

            // The page goes in first, so the header visuals added after it render on top of it.
            elementsContainer.Children.Add(container);
            elementsContainer.Children.Add(headerDrawingVisual);
            elementsContainer.Children.Add(unitNameDrawingVisual);

            if (workShiftDrawingVisual != null)
            {
                elementsContainer.Children.Add(workShiftDrawingVisual);
            }

            elementsContainer.Children.Add(printedDrawingVisual);
            elementsContainer.Children.Add(lineDrawingVisual);

            // With margins 57, 38, the content origin lands at (57, 108) and the top header line
            // at y = 38.
            elementsContainer.Transform = new TranslateTransform(margin.Left, margin.Top + 70);

            // The page reports the full pageSize, not the reduced content size, so the band and
            // the margins fit inside it.
            return new DocumentPage(
                elementsContainer,
                pageSize,
                Move(page.BleedBox),
                Move(page.ContentBox));
        }

        /// <summary>
        /// Offsets a page box by the left and top margins only. An empty rect is returned unchanged
        /// because Rect.Empty has negative-infinite size, which the Rect constructor rejects.
        /// </summary>
        private Rect Move(Rect rect)
        {
            if (rect.IsEmpty)
            {
                return rect;
            }
            return new Rect(rect.Left + margin.Left, rect.Top + margin.Top, rect.Width, rect.Height);
        }
    }
}
