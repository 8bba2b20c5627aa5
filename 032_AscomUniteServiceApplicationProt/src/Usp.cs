/*
 * Serves as the base type of the message classes. It holds the shared id, sequence number and
 * local and UTC timestamps, and converts an instance to and from XML through UspDataUtils. Writing
 * builds the element path for the class name and fills it from the annotated properties. Parsing
 * creates the instance from the root element, walks down the same path and reads the properties
 * from the element it reaches. Class comes from the runtime type, so each subclass gets its
 * element names with no extra code.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    public class Usp
    {
        [AsapNumber(Path = "@id", Format = AsapNumberAttribute.NumberFormat.Hex)]
        public uint Id { get; set; }

        [AsapNumber(Path = "@SeqNo", Format = AsapNumberAttribute.NumberFormat.Hex)]
        public uint SeqNo { get; set; }

        /// <summary>
        /// Both timestamps default to the clock at construction, so a message carries its creation
        /// time unless these are set.
        /// </summary>
        [AsapTime(Path = "@time", Format = AsapTimeAttribute.TimeFormat.TwoDigitYear)]
        public DateTime Time { get; set; } = DateTime.Now;

        [AsapTime(Path = "@UTC", Format = AsapTimeAttribute.TimeFormat.TwoDigitYear, Utc = true)]
        public DateTime TimeUtc { get; set; } = DateTime.UtcNow;

        public string Class
        {
            get { return ClassNameFromType(GetType()); }
        }

        public static string ClassNameFromType(Type t)
        {
            return UspDataUtils.GetClassNameFromType(t);
        }

        /// <summary>
        /// The encoder writes no byte order mark, so no BOM character ends up at the start of the
        /// decoded string. The writer must be disposed, which flushes it, before ToArray reads the
        /// stream.
        /// </summary>
        public override string ToString()
        {
            XDocument document = new XDocument();
            ToXml(document);
            using (MemoryStream ms = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(ms, new UTF8Encoding(false)))
                {
                    document.Save(writer, SaveOptions.DisableFormatting);
                }

                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public void ToXml(XContainer startNode)
        {
            var classAttrib = UspDataUtils.GetClassAttribute(GetType());

            UspDataUtils.BuildProperties(UspDataUtils.CreateInheritenceStructure(startNode, classAttrib.Name, false),
                this);
        }

        public static Usp Parse(string value)
        {
            return Parse(XDocument.Parse(value, LoadOptions.None).Root);
        }

        /// <summary>
        /// UspDataUtils.CreateInstance chooses and builds the instance from the element. The
        /// properties are then read from the element that the class path leads to, which is below
        /// value whenever Class has more than one part.
        /// </summary>
        public static Usp Parse(XElement value)
        {
            var usp = UspDataUtils.CreateInstance(value);
            UspDataUtils.ParseProperties(usp.FindInheritenceStructure(value, usp), usp);
            return usp;
        }

        internal XElement CreateUspClass(XContainer element, string name)
        {
            return UspDataUtils.CreateInheritenceStructure(element, name, false);
        }

        /// <summary>
        /// Class is split on '+'. The walk starts at rootElement, so the first part is skipped, and
        /// each later part must be a child of the element before it. For a class A+B+C the search
        /// goes from the root to its B child, then to that child's C child. A missing step throws
        /// ArgumentException naming the part.
        /// </summary>
        internal XElement FindInheritenceStructure(XElement rootElement, Usp usp)
        {
            string uspClass = usp.Class;
            var uspClassSplit = uspClass.Split(new[] { '+' });
            XElement currentElement = rootElement;
            for (int i = 1; i < uspClassSplit.Length; i++)
            {
                XElement next = currentElement.Element(uspClassSplit[i]);
                if (next == null)
                    throw new ArgumentException("Unable to find matching xml structure for the class '" + uspClass +
                                                "', could not locate '" + uspClassSplit[i] + "'");
                currentElement = next;
            }

            return currentElement;
        }
    }
}
