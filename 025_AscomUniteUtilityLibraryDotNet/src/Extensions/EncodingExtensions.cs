/*
 * Guesses the text encoding of a stream. It first compares the leading bytes with known byte order
 * marks. If none matches, it checks whether the whole content is valid UTF-8, and otherwise falls
 * back to the system default encoding. IsUtf8 walks the bytes one character at a time through
 * GetUtf8MultibyteRank, which classifies bytes with the four range tests. The stream must be
 * seekable with a known Length; it is read fully into memory and rewound to position 0 afterwards.
 */
using System;
using System.IO;
using System.Text;

namespace Ascom.Unite.UtilityLibrary.DotNet.Extensions
{
    /// <summary>
    /// Based on a StackOverFlow post "Using a StreamReader to read a file in C# gives continually wrong characters"
    /// </summary>
    public static class EncodingExtensions
    {
        /// <summary>
        /// Will return the system default encoding if no other encoding is found.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static Encoding GetEncoding(this Stream stream)
        {
            // Rewinding first means the check always covers the whole stream, wherever the caller
            // left the position.
            stream.Position = 0;

            var streamConsumedByStreamReader = new byte[stream.Length];

            stream.Read(streamConsumedByStreamReader, 0, (int)stream.Length);
            var bom = new byte[4];
            // Math.Min handles streams shorter than four bytes. The unfilled bom slots stay zero.
            Array.Copy(streamConsumedByStreamReader, bom, Math.Min(4, streamConsumedByStreamReader.Length));

            // Rewinding again lets the caller read from the start, including any byte order mark.
            stream.Position = 0;

            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76)
                return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf)
                return Encoding.UTF8;
            if (bom[0] == 0xff && bom[1] == 0xfe)
                return Encoding.Unicode; //// UTF-16LE 
            if (bom[0] == 0xfe && bom[1] == 0xff)
                return Encoding.BigEndianUnicode; //// UTF-16BE 
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff)
                return Encoding.UTF32;

            
            // Example: bytes 48 C3 A9 form a valid sequence and give UTF8, while a lone E9 does
            // not and gives Default. An empty stream or pure ASCII also passes and returns UTF8.
            if (!streamConsumedByStreamReader.IsUtf8())
            {// No valid UTF-8 byte sequence found

                return Encoding.Default; // System default encoding
            }

            return Encoding.UTF8; // Unicode UTF 8 encoding
        }

        /// <summary>
        /// Lead byte of a four-byte sequence: F0 to F7.
        /// </summary>
        private static bool IsLead4(byte b)
        {
            return b >= 0xF0 && b < 0xF8;
        }

        /// <summary>
        /// Lead byte of a three-byte sequence: E0 to EF.
        /// </summary>
        private static bool IsLead3(byte b)
        {
            return b >= 0xE0 && b < 0xF0;
        }

        /// <summary>
        /// Lead byte of a two-byte sequence: C0 to DF.
        /// </summary>
        private static bool IsLead2(byte b)
        {
            return b >= 0xC0 && b < 0xE0;
        }

        /// <summary>
        /// Continuation byte: 80 to BF.
        /// </summary>
        private static bool IsExtendedByte(byte b)
        {
            return b >= 0x80 && b < 0xC0;

        }

        /// <summary>
        /// http://en.wikipedia.org/wiki/UTF-8
        /// http://stackoverflow.com/questions/22431898/understanding-utf-8-based-on-ianaregex-from-effectiveutf-8-with-examples
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private static bool IsUtf8(this byte[] bytes, int offset = 0, int? length = null)
        {

            if (bytes == null)
                throw new ArgumentNullException("bytes");

            // Without a length, the rest of the buffer from offset is checked.
            length = length ?? bytes.Length - offset;

            if (offset < 0 || offset > bytes.Length)
                throw new ArgumentOutOfRangeException("offset", "Offset is out of range.");

            if (length < 0)
                throw new ArgumentOutOfRangeException("length");

            if (offset + length > bytes.Length)
                throw new ArgumentOutOfRangeException("offset", "The specified range is outside of the specified buffer.");

            int ln = length.Value;

            while (ln > 0)
            {
                // The window is capped at four bytes and at the bytes left, so the rank check
                // never reads past the range. Trace for C3 A9 41: rank Two moves the offset to 2
                // with 1 byte left, then rank One ends the loop with true.
                var rank = bytes.GetUtf8MultibyteRank(offset, Math.Min(4, ln));
                if (rank == MultibyteRank.None)
                    return false;

                // The rank's numeric value is the byte count of the sequence, so it advances the
                // offset directly.
                int offsetDelta = (int)rank;

                offset += offsetDelta;
                ln -= offsetDelta;
            }

            return true;

        }
        /// <summary>
        /// http://en.wikipedia.org/wiki/UTF-8
        /// http://stackoverflow.com/questions/22431898/understanding-utf-8-based-on-ianaregex-from-effectiveutf-8-with-examples
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private static MultibyteRank GetUtf8MultibyteRank(this byte[] bytes, int offset = 0, int length = 4)
        {

            if (bytes == null)
                throw new ArgumentNullException("bytes");

            if (offset < 0 || offset > bytes.Length)
                throw new ArgumentOutOfRangeException("offset", "Offset is out of range.");

            if (length < 0 || length > 4)
                throw new ArgumentOutOfRangeException("length", "Only values 1-4 are valid.");

            if (offset + length > bytes.Length)
                throw new ArgumentOutOfRangeException("offset", "The specified range is outside of the specified buffer.");

            // A lead byte is accepted only if enough bytes remain in the window. For example, E0
            // with only two bytes left skips every branch and returns None, so a truncated
            // sequence at the end is invalid.
            if (length > 3 && IsLead4(bytes[offset]))
            {
                if (IsExtendedByte(bytes[offset + 1]) &&
                    IsExtendedByte(bytes[offset + 2]) &&
                    IsExtendedByte(bytes[offset + 3]))
                {
                    return MultibyteRank.Four;
                }
            }
            else if (length > 2 && IsLead3(bytes[offset]))
            {
                if (IsExtendedByte(bytes[offset + 1]) &&
                    IsExtendedByte(bytes[offset + 2]))
                {
                    return MultibyteRank.Three;
                }
            }
            else if (length > 1 && IsLead2(bytes[offset]) &&
                IsExtendedByte(bytes[offset + 1]))
            {
                return MultibyteRank.Two;
            }
            // Reached when no multibyte pattern matched. An ASCII byte counts as one character,
            // while a stray continuation byte or a failed lead gives None.
            if (bytes[offset] < 0x80)
                return MultibyteRank.One;  //if lead bit == 0

            return MultibyteRank.None;

        }

        //// http://en.wikipedia.org/wiki/UTF-8

        private enum MultibyteRank
        {
            /// <summary>
            /// None must stay 0. IsUtf8 returns before adding it to the offset, which otherwise
            /// would not advance.
            /// </summary>
            None = 0,
            One = 1,
            Two = 2,
            Three = 3,
            Four = 4
        }
    }
}
