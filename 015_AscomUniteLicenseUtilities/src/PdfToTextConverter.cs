using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;

namespace Ascom.Unite.License.Utilities
{
    /// <summary>
    /// Convert a PDF to plain text
    /// </summary>
    /// <remarks>
    /// Here is the link to the page where this class is used:
    /// http://stackoverflow.com/questions/2310974/how-to-extract-text-from-a-pdf-in-c-sharp
    /// Notes about PDF and some clues post as code comments here were taken form:
    /// http://bytes.com/topic/c-sharp/answers/632614-extract-text-pdf
    /// </remarks>
    internal class PdfToTextConverter
    {
        /// <summary>
        /// Keep this many characters from the end of the data stream
        /// </summary>
        private const int NumberOfCharsToKeep = 15;

        /// <summary>
        /// Detect instances of the p.d.f. 
        /// </summary>
        private static readonly Regex PdfTableRegex = new Regex(@"\(.*\)Tj", RegexOptions.Compiled);

        /// <summary>
        /// The table which begins each PDF text section.
        /// </summary>
        private const string PdfTableFormat = @"\(.*\)Tj";

        /// <summary>
        /// Converts the text.
        /// </summary>
        /// <param name="fileStream">
        /// The stream.</param>
        /// <returns></returns>
        public static string ConvertToText(Stream fileStream)
        {
            // Rewinds because the caller may already have read the stream.
            fileStream.Position = 0;

            var pdfText = string.Empty;
            using (var ms = new MemoryStream())
            {
                var pdfReader = new PdfReader(fileStream);
                // iTextSharp numbers pages from 1, so the loop includes NumberOfPages. Page texts
                // are joined with no separator.
                for (int i = 1; i <= pdfReader.NumberOfPages; i++)
                {
                    var page = pdfReader.GetPageContent(i);
                    pdfText += ExtractTextFromPdfBytes(page);
                }
            }

            return pdfText;
        }

        /// <summary>
        /// Process the input p.d.f. data and extracts textual parts.
        /// </summary> 
        /// <param name="input">
        /// The input file's bytes.
        /// </param>
        /// <returns>
        /// Returns the converted text.
        /// </returns>
        public static string ExtractTextFromPdfBytes(byte[] input)
        {
            // Each byte is taken as one character, so only single-byte text in string literals is
            // recovered. Any exception discards the whole page and returns empty.
            if (input == null || input.Length == 0)
            {
                return string.Empty;
            }

            try
            {
                string resultString = string.Empty;

                // Flag showing if we are we currently inside a text table.
                bool inTextTable = false;
                bool currentCharacterIsEscaped = false;
                int bracketDepth = 0;

                // Sliding window of the last 15 characters. It is prefilled with spaces so a token
                // at the very start still sees a whitespace boundary.
                var recent = new char[NumberOfCharsToKeep];
                for (int i = 0; i < NumberOfCharsToKeep; i++)
                {
                    recent[i] = ' ';
                }

                foreach (var c in input.Select(t => (char)t))
                {
                    // The checks in this block run before c enters the window, so they see
                    // characters only up to the previous one.
                    if (inTextTable)
                    {
                        // Operators are recognised only outside a string literal, where bracket
                        // depth is 0.
                        if (bracketDepth == 0)
                        {
                            // PDF text redndering is achieved by using operators.
                            if (CheckToken(new[] { "TD", "Td" }, recent))
                            {
                                resultString += "\n\r";
                            }
                            else if (CheckToken(new[] { "'", "T*", "\"" }, recent))
                            {
                                resultString += "\n";
                            }
                            else if (CheckToken(new[] { "Tj" }, recent))
                            {
                                resultString += " ";
                            }
                        }

                        // If we have found the table flag which indicates 'end of text', finish.
                        if (bracketDepth == 0 && CheckToken(new[] { "ET" }, recent))
                        {
                            // On ET the current character is not treated as text, and a space
                            // separates this block from the next one.
                            inTextTable = false;
                            resultString += " ";
                        }

                        // Handle text content of the p.d.f if found.
                        else
                        {
                            // Only one nesting level is tracked. An unescaped '(' inside a string
                            // is kept as text, and the first unescaped ')' ends the string.
                            if (c == '(' && bracketDepth == 0 && !currentCharacterIsEscaped)
                            {
                                bracketDepth = 1;
                            }
                            else if (c == ')' && bracketDepth == 1 && !currentCharacterIsEscaped)
                            {
                                bracketDepth = 0;
                            }
                            else if (bracketDepth == 1)
                            {
                                // Handle escape characters.
                                if (c == '\\' && !currentCharacterIsEscaped)
                                {
                                    // The backslash is dropped and the next character is kept as
                                    // it is, so "\(" gives "(".
                                    currentCharacterIsEscaped = true;
                                }
                                else
                                {
                                    // Keeps printable ASCII 0x20–0x7E and 128–254. Other control
                                    // bytes are dropped.
                                    if ((c >= ' ' && c <= '~') || (c >= 128 && c < 255))
                                    {
                                        resultString += c.ToString(CultureInfo.InvariantCulture);
                                    }

                                    currentCharacterIsEscaped = false;
                                }
                            }
                        }
                    }

                    // Store the recent characters for when we have to go back for a checking.
                    for (int i = 0; i < NumberOfCharsToKeep - 1; i++)
                    {
                        // Shift left by one, dropping the oldest character.
                        recent[i] = recent[i + 1];
                    }

                    recent[NumberOfCharsToKeep - 1] = c;

                    // Start of a text table.
                    if (!inTextTable && CheckToken(new[] { "BT" }, recent))
                    {
                        // BT is checked after the shift, so it is found as soon as the delimiter
                        // after T arrives.
                        inTextTable = true;
                    }
                }

                return resultString;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Check if a certain 2 character token just came along (e.g. BT).
        /// </summary>
        /// <param name="tokens">
        /// The characters that identify the token.
        /// </param>
        /// <param name="recent">
        /// The characters that makeup the current accumulating word.
        /// </param>
        /// <returns>
        /// Returns true if the current word being processed is any one of a set of
        /// specified tokens.
        /// </returns>
        private static bool CheckToken(IEnumerable<string> tokens, IList<char> recent)
        {
            foreach (string token in tokens)
            {
                if (token.Length > 1)
                {
                    // A two-character token matches only at window positions 12–13, with space, CR
                    // or LF at 11 and 14, as in " BT\n". A tab or a delimiter such as ']' does not
                    // count.
                    if ((recent[NumberOfCharsToKeep - 3] == token[0]) &&
                        (recent[NumberOfCharsToKeep - 2] == token[1]) &&
                        ((recent[NumberOfCharsToKeep - 1] == ' ') ||
                            (recent[NumberOfCharsToKeep - 1] == 0x0d) ||
                            (recent[NumberOfCharsToKeep - 1] == 0x0a)) &&
                        ((recent[NumberOfCharsToKeep - 4] == ' ') ||
                            (recent[NumberOfCharsToKeep - 4] == 0x0d) ||
                            (recent[NumberOfCharsToKeep - 4] == 0x0a)))
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }

            return false;
        }
    }
}
