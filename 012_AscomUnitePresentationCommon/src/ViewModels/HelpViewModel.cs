/*
 * Turns a tree of help articles and elements into WPF content, either as controls stacked in a
 * StackPanel for the screen or as a print layout built through a HelpPrintHelper. ParseArticles
 * skips articles by Media, numbers the rest and hands each to ParseArticle, which calls
 * ParseContent. ParseContent collects inline elements into a current Paragraph and writes it out
 * before block-level elements (nested articles, paragraphs, lists), which recurse back into
 * ParseArticles, ParseContent or ParseListItems. A ref flag, noExtraSpaceBeforeHeader, is passed
 * through every level and decides whether a separating gap is added before the next header or
 * flushed paragraph. EnvironmentVariables and the default margins are read during parsing, so they
 * must be set before ParseArticles is called.
 */
namespace Ascom.Unite.Presentation.Common.ViewModels
{
 using Ascom.Unite.Presentation.Common.Controls;
    using Ascom.Unite.Presentation.Common.Models;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    /// <summary>
    /// Takes help options from settings and prepares for display within StackPanel
    /// </summary>
    public class HelpViewModel
    {
        /// <summary>
        /// The default top margin
        /// </summary>
        public double DefaultTopMargin { get; set; }

        /// <summary>
        /// The default bottom margin
        /// </summary>
        public double DefaultBottomMargin { get; set; }

        /// <summary>
        /// The environment variables
        /// </summary>
        public string[] EnvironmentVariables { get; set; }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        /// <value>
        /// The application version.
        /// </value>
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Gets the bitmap image.
        /// </summary>
        /// <param name="imageUrl">The image url.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <returns></returns>
        public BitmapImage GetBitmap(string imageUrl, string assemblyName = null)
        {
            // A path starting with "http" at index 0, in any case (so "https" too), is loaded as
            // an absolute URI; any other value is treated as a relative resource path.
            if (imageUrl.IndexOf("http", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new BitmapImage(new Uri(imageUrl, UriKind.Absolute));
            }
            else
            {
                // A value that already contains ";component/" is taken as a complete resource URI,
                // such as "/Lib;component/Resources/x.png", and is passed on unchanged.
                if (imageUrl.IndexOf(";component/", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return ResourceHelper.GetBitmap(new Uri(imageUrl, UriKind.Relative));
                }
                else if (assemblyName != null)
                {
                    // A bare file name is placed under the Resources folder of the given assembly:
                    // assemblyName "Lib" and imageUrl "a.png" give
                    // "/Lib;component/Resources/a.png".
                    return ResourceHelper.GetBitmap(new Uri(string.Format(CultureInfo.InvariantCulture, "/{0};component/Resources/{1}", assemblyName, imageUrl), UriKind.Relative), assemblyName);
                }
                else
                {
                    // With no assembly name, the assembly holding this code is used.
                    var assembly = Assembly.GetExecutingAssembly();
                    // FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...",
                    // so element 0 of the comma split is the simple name used in the path.
                    var assemblyInformation = assembly.FullName.Split(new[] { ',' });
                    // The path uses the simple name, but the second argument to ResourceHelper is
                    // the full assembly name.
                    return ResourceHelper.GetBitmap(new Uri(string.Format(CultureInfo.InvariantCulture, "/{0};component/Resources/{1}", assemblyInformation[0], imageUrl), UriKind.Relative), assembly.FullName);
                }
            }
        }

        /// <summary>
        /// Parses the articles.
        /// </summary>
        /// <param name="articles">The articles.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="helpPrintHelper">The help print helper.</param>
        /// <param name="headerLevel">The header level.</param>
        /// <param name="isPrint">if set to <c>true</c> [is print].</param>
        /// <param name="noExtraSpaceBeforeHeader">if set to <c>true</c> [no extra space before header].</param>
        /// <param name="headLineNumber">The head line number.</param>
        public void ParseArticles(IEnumerable<Article> articles, StackPanel panel, HelpPrintHelper helpPrintHelper, int headerLevel, bool isPrint, ref bool noExtraSpaceBeforeHeader, string headLineNumber)
        {
            // The counter starts at 1 on every call, so each nesting level numbers its own
            // siblings 1, 2, 3. It only advances when an article reaches ParseArticle, so skipped
            // articles leave no gaps in the numbering.
            int headerNumber = 1;
            foreach (var rootElement in articles)
            {
                // "Screen" articles are left out of print output and "Print" articles out of
                // screen output. Any other Media value, such as null or "Both", is kept in both
                // modes.
                if (rootElement.Media == "Screen" & isPrint)
                {
                    continue;
                }
                if (rootElement.Media == "Print" && !isPrint)
                {
                    continue;
                }
                ParseArticle(rootElement, panel, helpPrintHelper, headerLevel, isPrint, ref noExtraSpaceBeforeHeader, headLineNumber, headerNumber++);
            }
        }

        /// <summary>
        /// Gets the assembly version.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns></returns>
        public string GetAssemblyVersion(Assembly assembly)
        {
            // Only the attribute declared directly on the assembly is read (inherit is false).
            // When none is found, the method falls through to the empty string.
            object[] infos = assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
            if (infos.Length > 0)
            {
                var info = infos[0] as AssemblyInformationalVersionAttribute;
                if (info != null)
                {
                    // Keeps the text before the first '(', so "1.2.3 (build x)" gives "1.2.3 "
                    // with its trailing space. A version without '(' is returned whole.
                    return info.InformationalVersion.Split(new[] { '(' })[0];
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// News the paragraph.
        /// </summary>
        /// <returns></returns>
        private static Paragraph NewParagraph()
        {
            // Every paragraph starts with the same font, size 11, colors and line height 12.5.
            // Runs copy its FontFamily, and list bullets and item text copy its font, size and
            // Foreground, so changing these values restyles lists as well.
            return new Paragraph
            {
                FontSize = 11,
                Background = new SolidColorBrush(Colors.White),
                Foreground = new SolidColorBrush(Colors.Black),
                FontFamily = new FontFamily("Tahoma"),
                LineHeight = 12.5
            };
        }

        /// <summary>
        /// Creates the rich text box.
        /// </summary>
        /// <returns></returns>
        private static RichTextBox CreateRichTextBox()
        {
            var doc = new FlowDocument();
            // IsDocumentEnabled lets the hyperlinks and embedded image containers inside the
            // read-only document react to the mouse. The box has no border, and its negative
            // horizontal padding shifts the text 5 units outward on each side.
            var helpBox = new RichTextBox()
            {
                Document = doc,
                IsDocumentEnabled = true,
                IsReadOnly = true,
                Padding = new Thickness(-5, 0, -5, 0),
                BorderThickness = new Thickness(0),
            };

            return helpBox;
        }

        /// <summary>
        /// Adds the header.
        /// </summary>
        /// <param name="helpPrintHelper">The help print helper.</param>
        /// <param name="headerLevel">The header level.</param>
        /// <param name="text">The text.</param>
        /// <param name="paragraphContent">Content of the paragraph.</param>
        /// <param name="noExtraSpaceBeforeHeader">if set to <c>true</c> [no extra space before header].</param>
        /// <param name="isPrint">if set to <c>true</c> [is print].</param>
        /// <param name="reserveHeight">if set to <c>true</c> [reserve height].</param>
        /// <returns></returns>
        private static Paragraph AddHeader(HelpPrintHelper helpPrintHelper, int headerLevel, string text, Paragraph paragraphContent, ref bool noExtraSpaceBeforeHeader, bool isPrint = false, double reserveHeight = 0)
        {
            var header = new Run()
            {
                Text = text,
                FontWeight = FontWeights.Bold,
                FontFamily = paragraphContent.FontFamily
            };

            // Size drops with level: 1 gives 18, 2 gives 16, 3 gives 14 and 4 gives 12, all bold.
            // Level 5 is 12 bold italic, and any other value (0, 6 and up) is 12 italic at normal
            // weight. Deeply nested articles reach that default.
            switch (headerLevel)
            {
                case 1:
                    header.FontSize = 18;
                    break;
                case 2:
                    header.FontSize = 16;
                    break;
                case 3:
                    header.FontSize = 14;
                    break;
                case 4:
                    header.FontSize = 12;
                    break;
                case 5:
                    header.FontSize = 12;
                    header.FontStyle = FontStyles.Italic;
                    break;
                default:
                    header.FontWeight = FontWeights.Normal;
                    header.FontSize = 12;
                    header.FontStyle = FontStyles.Italic;
                    break;
            }

            // When the previous output was not a header, page break or paragraph start, a
            // separation is added first. On screen this is a LineBreak; in print a non-empty
            // paragraph is written out.
            if (!noExtraSpaceBeforeHeader)
            {
                paragraphContent = AddPossiblyPendingLineBreak(helpPrintHelper, isPrint, paragraphContent);
            }

            // add space after headline.
            if (reserveHeight <= 0)
            {
                // Default space reserved after the header in print: level 1 (size 18) gives 18/4 +
                // 20 = 24.5, and level 4 (size 12) gives 23.
                reserveHeight = (header.FontSize / 4) + 20;
            }

            paragraphContent.Inlines.Add(header);
            paragraphContent.Inlines.Add(new LineBreak());
            if (isPrint)
            {
                // In print, the paragraph holding the header goes to AddParagraph with the
                // reserved height, and the paragraph it returns becomes the current one. A further
                // quarter of the font size (4.5 for level 1) is then requested as spacing.
                paragraphContent = helpPrintHelper.AddParagraph(paragraphContent, true, reserveHeight);
                helpPrintHelper.AddLineBreakIfNecessary(header.FontSize / 4);
            }

            // Tells the caller a header was just written. Inside ParseContent's loop the flag is
            // cleared again at the end of the same element, so it only affects spacing decisions
            // until then.
            noExtraSpaceBeforeHeader = true;
            return paragraphContent;
        }

        /// <summary>
        /// Adds the paragraph to panel.
        /// </summary>
        /// <param name="helpBox">The help box.</param>
        /// <param name="paragraphContent">Content of the paragraph.</param>
        private static void AddParagraphToPanel(StackPanel helpBox, Paragraph paragraphContent)
        {
            // Each written-out paragraph gets its own RichTextBox in the stack instead of sharing
            // one FlowDocument.
            var helpPanel = CreateRichTextBox();
            helpPanel.Document.Blocks.Add(paragraphContent);
            helpBox.Children.Add(helpPanel);
        }

        /// <summary>
        /// Adds the possibly pending line break.
        /// </summary>
        /// <param name="helpPrintHelper">The help print helper.</param>
        /// <param name="isPrint">if set to <c>true</c> [is print].</param>
        /// <param name="paragraphContent">Content of the paragraph.</param>
        /// <returns></returns>
        private static Paragraph AddPossiblyPendingLineBreak(HelpPrintHelper helpPrintHelper, bool isPrint, Paragraph paragraphContent)
        {
            // In print, a non-empty paragraph is written out through AddParagraph and replaced by
            // the one it returns. An empty paragraph instead asks for spacing equal to its line
            // height (12.5).
            if (isPrint)
            {
                if (paragraphContent.Inlines.Count > 0)
                {
                    paragraphContent = helpPrintHelper.AddParagraph(paragraphContent, false, 0);
                }
                else
                {
                    helpPrintHelper.AddLineBreakIfNecessary(paragraphContent.LineHeight);
                }
            }
            else
            {
                // On screen the break stays inside the same paragraph, which is returned
                // unchanged.
                paragraphContent.Inlines.Add(new LineBreak());
            }

            return paragraphContent;
        }

        /// <summary>
        /// Returns an Int new to Roman
        /// </summary>
        /// <param name="i">The i.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Value must be in the range 1 - 3999.</exception>
        private static string IntToRoman(int i)
        {
            // Zero, negatives and values above 3999 throw. CreateBullet passes i + 1, so an
            // ordered list of style "I" or "i" with more than 3999 items would throw here.
            if (i <= 0 || i > 3999)
            {
                throw new ArgumentException("Value must be in the range 1 - 3999.");
            }

            // The two tables run in parallel, in descending order, and include the subtractive
            // pairs. Greedy subtraction then builds the numeral: 1994 takes M (994 left), CM (94),
            // XC (4) and IV, giving "MCMXCIV".
            int[] arabMagnitude = new[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] romanMagnitude = new[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

            StringBuilder roman = new StringBuilder();

            int index = 0;
            while (index < arabMagnitude.Length)
            {
                while (i >= arabMagnitude[index])
                {
                    i = i - arabMagnitude[index];
                    roman.Append(romanMagnitude[index]);
                }

                index++;
            }

            return roman.ToString();
        }

        /// <summary>
        /// Flushes if necessary.
        /// </summary>
        /// <param name="panel">The help box.</param>
        /// <param name="helpPrintHelper">The help print helper.</param>
        /// <param name="isPrint">if set to <c>true</c> [is print].</param>
        /// <param name="noExtraSpaceBeforeHeader">if set to <c>true</c> [no extra space before header].</param>
        /// <param name="paragraphContent">Content of the paragraph.</param>
        private static void FlushIfNecessary(StackPanel panel, HelpPrintHelper helpPrintHelper, bool isPrint, bool noExtraSpaceBeforeHeader, Paragraph paragraphContent)
        {
            // An empty paragraph is ignored, so repeated flushes never create empty boxes.
            if (paragraphContent.Inlines.Count > 0)
            {
                if (isPrint)
                {
                    if (!noExtraSpaceBeforeHeader)
                    {
                        // In print, a line-height gap is added only when the flag is false.
                        helpPrintHelper.AddLineBreakIfNecessary(paragraphContent.LineHeight);
                    }

                    // The paragraph returned by AddParagraph is not kept, and callers create a new
                    // paragraph after this call.
                    helpPrintHelper.AddParagraph(paragraphContent, false, 0);
                }
                else
                {
                    // On screen a trailing LineBreak leaves a blank line below the paragraph
                    // before it goes into its own RichTextBox.
                    paragraphContent.Inlines.Add(new LineBreak());
                    AddParagraphToPanel(panel, paragraphContent);
                }
            }
        }

        /// <summary>
        /// Removes the double spacing and convert br.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static string RemoveDoubleSpacingAndConvertBr(string value)
        {
            // Every run of whitespace, including newlines and tabs, collapses to one space.
            // Whitespace must be collapsed before the break tags are converted, or the inserted
            // newlines would be turned back into spaces.
            var whiteSpaceRemoved = Regex.Replace(value, @"\s+", " ");
            // Converts "<br>", "<br/>" and "<br />" (lower case only) to Environment.NewLine. For
            // example, "a\n\n  b<br />c" becomes "a b", a newline, then "c".
            return Regex.Replace(whiteSpaceRemoved, @"(<br)(( \/)|(\/)){0,1}(>)", Environment.NewLine);
        }

        /// <summary>
        /// Parses the article.
        /// </summary>
        /// <param name="rootElement">The root element.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="helpPrintHelper">The help print helper.</param>
        /// <param name="headerLevel">The header level.</param>
        /// <param name="isPrint">if set to <c>true</c> [is print].</param>
        /// <param name="noExtraSpaceBeforeHeader">if set to <c>true</c> [no extra space before header].</param>
        /// <param name="parentHeadLineNumber">The parent head line number.</param>
        /// <param name="articleNumber">The article number.</param>
        private void ParseArticle(Article rootElement, StackPanel panel, HelpPrintHelper helpPrintHelper, int headerLevel, bool isPrint, ref bool noExtraSpaceBeforeHeader, string parentHeadLineNumber, int articleNumber)
        {
            // The article control shows the headline as its title and starts collapsed. Its
            // HelpBox becomes the panel that receives the article's content.
            var helpArticle = new HelpArticleControl()
            {
                Title = rootElement.ArticleHeadLine,
                Expanded = false
            };

            // A page break before an article applies only to print. Setting the flag afterward
            // stops the header from adding another gap at the top of the new page.
            if (isPrint && rootElement.PageBreakBefore)
            {
                helpPrintHelper.AddPageBreak();
                noExtraSpaceBeforeHeader = true;
            }

            // Level 1 articles are numbered "1", "2", and so on. Deeper levels append to the
            // parent's number: article 3 under "2" becomes "2.3", and its first child becomes
            // "2.3.1".
            var headLineNumbering = headerLevel == 1 ? articleNumber.ToString(CultureInfo.InvariantCulture) : parentHeadLineNumber + '.' + articleNumber.ToString(CultureInfo.InvariantCulture);
            this.ParseContent(rootElement.Content, helpArticle.HelpBox, helpPrintHelper, headerLevel, isPrint, ref noExtraSpaceBeforeHeader, rootElement.ArticleHeadLine, headLineNumbering);

            // Only the screen path adds the article control to the panel.
            if (!isPrint)
            {
                panel.Children.Add(helpArticle);
            }

            // Balances the PushIndention that ParseContent performs for articles at level 3 and
            // below. The conditions in the two places must stay in step.
            if (isPrint && headerLevel > 2)
            {
                helpPrintHelper.PopIndention();
            }
        }

        /// <summary>
        /// Parses the content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="panel">The help box.</param>
        /// <param name="helpPrintHelper">The help print helper.</param>
        /// <param name="headerLevel">The header level.</param>
        /// <param name="isPrint">if set to <c>true</c> [is print].</param>
        /// <param name="noExtraSpaceBeforeHeader">if set to <c>true</c> [no extra space before header].</param>
        /// <param name="articleHeadLine">The article head line.</param>
        /// <param name="headLineNumber">The head line number.</param>
        private void ParseContent(IEnumerable<Element> content, StackPanel panel, HelpPrintHelper helpPrintHelper, int headerLevel, bool isPrint, ref bool noExtraSpaceBeforeHeader, string articleHeadLine, string headLineNumber)
        {
            var paragraphContent = NewParagraph();
            // The header is drawn here only for print. On screen the article control shows the
            // headline through its Title.
            if (isPrint && !string.IsNullOrEmpty(articleHeadLine))
            {
                if (headerLevel > 2)
                {
                    // Articles at level 3 and below are laid out in an indented grid instead of
                    // getting a number. Its indent width is twice the paragraph font size, 22.
                    var grid = helpPrintHelper.CreateIndentionGrid(paragraphContent.FontSize * 2);
                    helpPrintHelper.PushIndention(grid);
                    helpPrintHelper.AddIndentionGridRow(ref grid, null);
                }
                else
                {
                    // Levels 1 and 2 get the number as a prefix with two spaces, for example "2.3
                    // Setup".
                    articleHeadLine = headLineNumber + "  " + articleHeadLine;
                }

                paragraphContent = AddHeader(helpPrintHelper, headerLevel, articleHeadLine, paragraphContent, ref noExtraSpaceBeforeHeader, true);
            }

            foreach (var element in content)
            {
                if (element.Media == "Screen" & isPrint)
                {
                    continue;
                }

                if (element.Media == "Print" && !isPrint)
                {
                    continue;
                }

                // Elements with a non-empty Environment that is not listed in EnvironmentVariables
                // are skipped.
                if (!this.MatchingEnvironment(element.Environment))
                {
                    continue;
                }

                // Types are compared exactly with GetType(), so a subclass of one of these element
                // types matches only a branch written for its own type.
                if (element.GetType() == typeof(ArticlesElement))
                {
                    // Pending inline content is written out first, so it appears above the nested
                    // articles. Those articles are parsed one level deeper, using this article's
                    // number as their prefix.
                    FlushIfNecessary(panel, helpPrintHelper, isPrint, noExtraSpaceBeforeHeader, paragraphContent);
                    if (element as ArticlesElement != null)
                    {
                        this.ParseArticles(((ArticlesElement)element).Articles, panel, helpPrintHelper, headerLevel + 1, isPrint, ref noExtraSpaceBeforeHeader, headLineNumber);
                    }

                    // A new paragraph is needed because the old one may already belong to a
                    // document, and a WPF block can have only one parent.
                    paragraphContent = NewParagraph();
                }

                if (element.GetType() == typeof(Text))
                {
                    // Text is appended to the current paragraph without writing it out, so
                    // neighbouring inline elements share one paragraph.
                    paragraphContent.Inlines.Add(new Run
                    {
                        Text = RemoveDoubleSpacingAndConvertBr(element.Value),
                        FontFamily = paragraphContent.FontFamily
                    });
                }
                else if (element.GetType() == typeof(ParagraphElement))
                {
                    ParagraphElement paragraph = element as ParagraphElement;
                    // Setting the flag before the flush means the paragraph's own top margin
                    // replaces the usual line-height gap in print.
                    noExtraSpaceBeforeHeader = true;
                    FlushIfNecessary(panel, helpPrintHelper, isPrint, noExtraSpaceBeforeHeader, paragraphContent);
                    // The margin is the element's own TopMargin when it is positive, otherwise
                    // DefaultTopMargin. A result of zero or less adds no space. On screen, the
                    // spacing is an empty StackPanel with that bottom margin.
                    double topMargin = paragraph.TopMargin > 0 ? paragraph.TopMargin : this.DefaultTopMargin;
                    if (topMargin > 0)
                    {
                        if (!isPrint)
                        {
                            panel.Children.Add(new StackPanel
                            {
                                Margin = new Thickness(0, 0, 0, topMargin)
                            });
                        }
                        else
                        {
                            helpPrintHelper.AddLineBreakIfNecessary(topMargin);
                        }
                    }

                    // The nested content is parsed with a null headline and number, so no header
                    // is drawn. It writes to the same panel and shares the flag by reference.
                    this.ParseContent(paragraph.Content, panel, helpPrintHelper, headerLevel, isPrint, ref noExtraSpaceBeforeHeader, null, null);
                    // The bottom margin follows the same fallback rule as the top margin.
                    var bottomMargin = paragraph.BottomMargin > 0 ? paragraph.BottomMargin : this.DefaultBottomMargin;
                    if (bottomMargin > 0)
                    {
                        if (!isPrint)
                        {
                            panel.Children.Add(new StackPanel
                            {
                                Margin = new Thickness(0, 0, 0, bottomMargin)
                            });
                        }
                        else
                        {
                            helpPrintHelper.AddLineBreakIfNecessary(bottomMargin);
                        }
                    }

                    // The recursive call wrote out its own paragraphs, so parsing continues in a
                    // new one.
                    paragraphContent = NewParagraph();
                }
                else if (element.GetType() == typeof(LineBreakElement))
                {
                    paragraphContent = AddPossiblyPendingLineBreak(helpPrintHelper, isPrint, paragraphContent);
                }
                else if (element.GetType() == typeof(ImageElement))
                {
                    var imageElement = element as ImageElement;
                    if (imageElement != null)
                    {
                        // The src attribute is preferred; when it is empty, the element's text is
                        // used as the image path.
                        var container = this.GetImageFrameworkElement(isPrint, string.IsNullOrEmpty(imageElement.src) ? imageElement.Value : imageElement.src, imageElement.width, imageElement.height, imageElement.alt);
                        // The image is kept inline in the text flow, wrapped in an
                        // InlineUIContainer.
                        paragraphContent.Inlines.Add(new InlineUIContainer
                        {
                            Child = container
                        });
                    }
                }
                else if (element.GetType() == typeof(UnderlineElement))
                {
                    // Underline, bold, strong and italic elements each wrap a single Run of their
                    // cleaned text. BoldElement and strong render the same way.
                    var underline = new Underline();
                    underline.Inlines.Add(new Run
                    {
                        Text = RemoveDoubleSpacingAndConvertBr(element.Value),
                        FontFamily = paragraphContent.FontFamily
                    });
                    paragraphContent.Inlines.Add(underline);
                }
                else if (element.GetType() == typeof(BoldElement))
                {
                    var bold = new Bold();
                    bold.Inlines.Add(new Run
                    {
                        Text = RemoveDoubleSpacingAndConvertBr(element.Value),
                        FontFamily = paragraphContent.FontFamily
                    });
                    paragraphContent.Inlines.Add(bold);
                }
                else if (element.GetType() == typeof(strong))
                {
                    var strong = new Bold();
                    strong.Inlines.Add(new Run
                    {
                        Text = RemoveDoubleSpacingAndConvertBr(element.Value),
                        FontFamily = paragraphContent.FontFamily
                    });
                    paragraphContent.Inlines.Add(strong);
                }
                else if (element.GetType() == typeof(ItalicElement))
                {
                    var italic = new Italic();
                    italic.Inlines.Add(new Run
                    {
                        Text = RemoveDoubleSpacingAndConvertBr(element.Value),
                        FontFamily = paragraphContent.FontFamily
                    });

                    paragraphContent.Inlines.Add(italic);
                }
                else if (element.GetType() == typeof(Heading1Element))
                {
                    // Among the heading elements, only Heading1 can request a page break.
                    if (isPrint && ((Heading1Element)element).PageBreakBefore)
                    {
                        helpPrintHelper.AddPageBreak();
                        noExtraSpaceBeforeHeader = true;
                    }

                    // AddHeader is called without isPrint here, so its print-only AddParagraph
                    // branch is not taken. The heading stays inline in the current paragraph in
                    // both modes.
                    paragraphContent = AddHeader(helpPrintHelper, 1, element.Value, paragraphContent, ref noExtraSpaceBeforeHeader);
                }
                else if (element.GetType() == typeof(Heading2Element))
                {
                    paragraphContent = AddHeader(helpPrintHelper, 2, element.Value, paragraphContent, ref noExtraSpaceBeforeHeader);
                }
                else if (element.GetType() == typeof(Heading3Element))
                {
                    paragraphContent = AddHeader(helpPrintHelper, 3, element.Value, paragraphContent, ref noExtraSpaceBeforeHeader);
                }
                else if (element.GetType() == typeof(Heading4Element))
                {
                    paragraphContent = AddHeader(helpPrintHelper, 4, element.Value, paragraphContent, ref noExtraSpaceBeforeHeader);
                }
                else if (element.GetType() == typeof(LinkElement))
                {
                    var linkElement = element as LinkElement;
                    // The link shows its cleaned text, or the raw href when the text is empty, and
                    // the same string becomes CommandParameter.
                    var linkText = string.IsNullOrEmpty(element.Value) ? linkElement.href : RemoveDoubleSpacingAndConvertBr(element.Value);
                    Hyperlink link = new Hyperlink()
                    {
                        CommandParameter = linkText,
                    };
                    if (linkElement != null)
                    {
                        // The href may be relative or absolute. Navigation is handled by
                        // link_RequestNavigate, wired up just below.
                        link.NavigateUri = new Uri(linkElement.href, UriKind.RelativeOrAbsolute);
                        link.TargetName = "_blank";
                        link.Inlines.Add(new Run
                        {
                            Text = linkText,
                            FontFamily = paragraphContent.FontFamily
                        });
                        // Besides navigation, empty Click and MouseDown handlers are attached to
                        // the link.
                        link.RequestNavigate += this.link_RequestNavigate;
                        link.Click += this.HyperlinkOnClick;
                        link.MouseDown += this.HyperlinkOnMouseDown;
                    }

                    paragraphContent.Inlines.Add(link);
                }
                else if (element.GetType() == typeof(ListElement))
                {
                    var listElement = element as ListElement;
                    if (listElement != null)
                    {
                        // Panel and paragraph are passed by reference so ParseListItems can
                        // replace the current paragraph after writing out the list.
                        this.ParseListItems(helpPrintHelper, headerLevel, isPrint, listElement, ref panel, ref paragraphContent);
                    }
                }
                else if (element.GetType() == typeof(OrderedListElement))
                {
                    var listElement = element as OrderedListElement;
                    if (listElement != null)
                    {
                        // Ordered lists share the same routine; CreateBullet tells the two kinds
                        // apart with a type check.
                        this.ParseListItems(helpPrintHelper, headerLevel, isPrint, listElement, ref panel, ref paragraphContent);
                    }
                }

                // Cleared after each element that passed the filters. A suppression set by the
                // caller, a header, a page break or a paragraph therefore lasts only until the
                // first processed element is done.
                noExtraSpaceBeforeHeader = false;
            }

            // The closing flush differs from FlushIfNecessary: on screen no trailing LineBreak is
            // added, and in print no line-height gap is added.
            if (paragraphContent.Inlines.Count > 0)
            {
                if (isPrint)
                {
                    helpPrintHelper.AddParagraph(paragraphContent, false, 0);
                }
                else
                {
                    AddParagraphToPanel(panel, paragraphContent);
                }
            }
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="mouseButtonEventArgs">
        /// The <see cref="MouseButtonEventArgs" /> instance containing the event data.
        /// </param>
        private void HyperlinkOnMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            /* Don't remove */
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="routedEventArgs">
        /// The <see cref="RoutedEventArgs" /> instance containing the event data.
        /// </param>
        private void HyperlinkOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Don't remove this
        }

        /// <summary>
        /// Navigates in browser
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Navigation.RequestNavigateEventArgs"/> instance containing the event data.</param>
        public void link_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the link's absolute URI as a new process start target.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops further processing of the navigation request.
            e.Handled = true;
        }

        /// <summary>
        /// Matching the environment.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <returns></returns>
        private bool MatchingEnvironment(string environment)
        {
            // A null or empty environment always matches. Otherwise the name must appear in
            // EnvironmentVariables, compared without case, and the array must then be non-null.
            return string.IsNullOrEmpty(environment) || this.EnvironmentVariables.Contains(environment, StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Gets the image framework element.
        /// </summary>
        /// <param name="isPrint">if set to <c>true</c> [is print].</param>
        /// <param name="imageUri">The image URI.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="alt">The alt.</param>
        /// <returns></returns>
        private FrameworkElement GetImageFrameworkElement(bool isPrint, string imageUri, double width, double height, string alt)
        {
            FrameworkElement uiContentElement;

            // Read floww image
            BitmapImage bitmap = this.GetBitmap(imageUri);
            // With a bitmap, a given dimension is used as is. If only one is given, the other is
            // NaN (auto), so the image scales: width 100 and height 0 give 100 by auto. With
            // neither given, the image is 20 by 20.
            if (bitmap != null)
            {
                uiContentElement = new Image()
                {
                    Source = bitmap,
                    Width = width > 0 ? width : height > 0 ? double.NaN : 20,
                    Height = height > 0 ? height : width > 0 ? double.NaN : 20,
                    VerticalAlignment = VerticalAlignment.Top
                };
            }
            else
            {
                // When GetBitmap yields null, a placeholder square is drawn instead. A missing
                // side copies the other (width 50 gives 50 by 50), and a dashed black rectangle
                // fills the grid.
                uiContentElement = new Grid()
                {
                    Width = width > 0 ? width : height > 0 ? height : 20,
                    Height = height > 0 ? height : width > 0 ? width : 20,
                    VerticalAlignment = VerticalAlignment.Top
                };

                var rect = new Rectangle()
                {
                    StrokeThickness = 1,
                    StrokeDashArray = new DoubleCollection() { 4, 4 },
                    Stroke = new SolidColorBrush(Colors.Black)
                };

                (uiContentElement as Grid).Children.Add(rect);
            }

            // The alt text becomes a tooltip on screen only.
            if (!isPrint & !string.IsNullOrEmpty(alt))
            {
                ToolTipService.SetToolTip(uiContentElement, alt);
            }

            return uiContentElement;
        }

        /// <summary>
        /// Parses the list items.
        /// </summary>
        /// <param name="helpPrintHelper">The help print helper.</param>
        /// <param name="headerLevel">The header level.</param>
        /// <param name="isPrint">if set to <c>true</c> [is print].</param>
        /// <param name="list">The list.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="paragraphContent">Content of the paragraph.</param>
        private void ParseListItems(HelpPrintHelper helpPrintHelper, int headerLevel, bool isPrint, ListElement list, ref StackPanel panel, ref Paragraph paragraphContent)
        {
            // Items are kept when their Media is empty or whitespace, "Both", or matches the
            // current mode. The loop index i below counts positions in this filtered list.
            var filteredListItems = list.Items.Where(
                item => string.IsNullOrWhiteSpace(item.Media) || item.Media == "Both" || item.Media == "Print" & isPrint || item.Media == "Screen" && !isPrint).ToList();

            if (helpPrintHelper == null)
            {
                // A helper is created when none was passed, because the indented grid is built
                // through it on screen too.
                helpPrintHelper = new HelpPrintHelper();
            }

            // The indent is list.Indention when positive, otherwise twice the paragraph font size
            // (22).
            var indentedGrid = helpPrintHelper.CreateIndentionGrid(list.Indention > 0 ? list.Indention : paragraphContent.FontSize * 2);
            // The grid's top and bottom margins fall back to the defaults in the same way
            // paragraph margins do.
            indentedGrid.Margin = new Thickness(0, list.TopMargin > 0 ? list.TopMargin : this.DefaultTopMargin, 0, list.BottomMargin > 0 ? list.BottomMargin : this.DefaultBottomMargin);

            if (isPrint)
            {
                // In print, pending text is written out before the indentation is pushed, so it is
                // not placed inside the list.
                if (paragraphContent.Inlines.Count > 0)
                {
                    paragraphContent = helpPrintHelper.AddParagraph(paragraphContent, true, 0);
                }

                helpPrintHelper.PushIndention(indentedGrid);
            }

            for (int i = 0; i < filteredListItems.Count; i++)
            {
                var currentListItem = filteredListItems[i];
                var bulletUiElement = CreateBullet(isPrint, list, paragraphContent, i);

                // Each item adds a grid row holding its bullet and gets back the panel for that
                // row's content. The grid is passed by reference so the helper can replace it.
                StackPanel panelToAddContent = helpPrintHelper.AddIndentionGridRow(ref indentedGrid, bulletUiElement);

                if (!string.IsNullOrEmpty(currentListItem.Value))
                {
                    var contentPanel = new TextBlock
                    {
                        Text = currentListItem.Value,
                        FontFamily = paragraphContent.FontFamily,
                        Foreground = paragraphContent.Foreground,
                        FontSize = paragraphContent.FontSize,
                        TextWrapping = TextWrapping.Wrap
                    };

                    if (!isPrint)
                    {
                        // Space between list rows except after bullet of the last item..
                        if (i < filteredListItems.Count - 1)
                        {
                            // On screen, every item except the last gives its bullet and its text
                            // a bottom margin of half the font size (5.5), so the two stay
                            // aligned.
                            bulletUiElement.Margin = contentPanel.Margin = new Thickness(0, 0, 0, paragraphContent.FontSize / 2);
                        }

                        panelToAddContent.Children.Add(contentPanel);
                    }
                    else
                    {
                        // In print, the item text goes to the print layout. GetCurrentIndention
                        // then refreshes the grid and panel references, since a new page may have
                        // started a new grid.
                        helpPrintHelper.AddUiElement(contentPanel, false, 0);

                        // After content, check if a new page began. In that case indiction grid will be on top.
                        helpPrintHelper.GetCurrentIndention(ref indentedGrid, ref panelToAddContent);
                        if (panelToAddContent.Children.Count > 0)
                        {
                            // Don't add extra space after bullet content if there is no child content
                            if (i < filteredListItems.Count - 1 && currentListItem.Content.Count == 0)
                            {
                                // In print, a gap of half the font size plus RemainingBulletHeight
                                // goes between items. It is added here only when the item has no
                                // nested content, which gets its own gap below.
                                helpPrintHelper.AddLineBreakIfNecessary(paragraphContent.FontSize / 2 + helpPrintHelper.RemainingBulletHeight);
                            }
                        }
                    }
                }

                if (currentListItem.Content.Count > 0)
                {
                    // Nested item content starts with the flag set, so its first header or
                    // paragraph adds no leading gap. headerLevel is passed on unchanged.
                    bool noExtraSpaceBeforeHeader = true;
                    this.ParseContent(currentListItem.Content, panelToAddContent, helpPrintHelper, headerLevel, isPrint, ref noExtraSpaceBeforeHeader, null, null);
                    if (!isPrint)
                    {
                        // Space between list rows except after bullet of the last item..
                        if (i < filteredListItems.Count - 1)
                        {
                            // On screen, an empty StackPanel after the nested content spaces this
                            // item from the next, except after the last item.
                            panelToAddContent.Children.Add(new StackPanel
                            {
                                Margin = new Thickness(0, 0, 0, paragraphContent.FontSize / 2)
                            });
                        }
                    }
                    else
                    {
                        // After content, check if a new page began. In that case indiction grid will be on top.
                        helpPrintHelper.GetCurrentIndention(ref indentedGrid, ref panelToAddContent);
                        if (panelToAddContent.Children.Count > 0)
                        {
                            if (i < filteredListItems.Count - 1)
                            {
                                // After nested content in print, the same half-font-size gap plus
                                // RemainingBulletHeight separates the item from the next one.
                                helpPrintHelper.AddLineBreakIfNecessary(paragraphContent.FontSize / 2 + helpPrintHelper.RemainingBulletHeight);
                            }
                        }
                    }
                }
            }

            if (isPrint)
            {
                // Balances the PushIndention done before the items.
                helpPrintHelper.PopIndention();
            }
            else
            {
                // On screen, text collected before the list is written out only now, but before
                // the grid is added, so it still appears above the list. The caller then continues
                // with a new paragraph through the ref parameter.
                FlushIfNecessary(panel, helpPrintHelper, isPrint, true, paragraphContent);
                panel.Children.Add(indentedGrid);
                paragraphContent = NewParagraph();
            }
        }

        /// <summary>
        /// Creates the bullet.
        /// </summary>
        /// <param name="isPrint">if set to <c>true</c> [is print].</param>
        /// <param name="list">The list.</param>
        /// <param name="paragraphContent">Content of the paragraph.</param>
        /// <param name="i">The i.</param>
        /// <returns></returns>
        private FrameworkElement CreateBullet(bool isPrint, ListElement list, TextElement paragraphContent, int i)
        {
            // Unordered lists use BulletType literally as the bullet text. Ordered lists read it
            // as a style code.
            var bullet = list.BulletType;
            if (list is OrderedListElement)
            {
                // "A" gives "A.", "B." and so on; "a" gives lowercase letters; "I" and "i" give
                // upper or lower roman numerals; any other code gives "1.", "2.", "3.".
                switch (list.BulletType)
                {
                    case "A":
                        bullet = string.Format(CultureInfo.InvariantCulture, "{0}.", (char)('A' + i));
                        break;
                    case "a":
                        bullet = string.Format(CultureInfo.InvariantCulture, "{0}.", (char)('a' + i));
                        break;
                    case "I":
                        // Roman bullets have no trailing period, unlike the other ordered styles.
                        bullet = IntToRoman(i + 1);
                        break;
                    case "i":
                        bullet = IntToRoman(i + 1).ToLower();
                        break;
                    default:
                        bullet = string.Format(CultureInfo.InvariantCulture, "{0}.", (i + 1));
                        break;
                }
            }
            else
            {
                // An unordered list with src uses an image for every bullet, sized like an inline
                // image.
                if (!string.IsNullOrEmpty(list.src))
                {
                    // Replaces the builtet with an image
                    return this.GetImageFrameworkElement(isPrint, list.src, list.width, list.height, list.alt);
                }

                if (string.IsNullOrEmpty(bullet))
                {
                    // An unordered list with no BulletType falls back to a dot bullet.
                    bullet = "•";
                }
            }

            // Text bullets copy the paragraph's font, size and color. In print they get a left
            // margin of 1, and each bullet's top margin is read from list.Items[i].
            return new TextBlock
            {
                Text = bullet,
                FontFamily = paragraphContent.FontFamily,
                Foreground = paragraphContent.Foreground,
                FontSize = paragraphContent.FontSize,
                Margin = new Thickness(isPrint ? 1 : 0, list.Items[i].BulletTopMargin, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
            };
        }
    }
}
