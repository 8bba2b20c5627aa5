/*
 * Defines the XML shapes of help content for XmlSerializer: an abstract Element base with
 * attribute and value fields, a subclass per kind of content, and list, image, link and
 * nested-article types. XmlType gives the XML type name that tells subclasses apart; subclasses
 * without it use their class name, so renaming them changes the XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ascom.Unite.Presentation.Common.Models
{
    /// <summary>
    /// XmlSerializer only handles derived types it has been told about. Every subclass that may
    /// appear in a List&lt;Element&gt; must be listed here, or serializing it fails.
    /// </summary>
    [XmlInclude(typeof(ListElement))]
    [XmlInclude(typeof(OrderedListElement))]
    [XmlInclude(typeof(Heading4Element))]
    [XmlInclude(typeof(Heading3Element))]
    [XmlInclude(typeof(Heading2Element))]
    [XmlInclude(typeof(Heading1Element))]
    [XmlInclude(typeof(ItalicElement))]
    [XmlInclude(typeof(UnderlineElement))]
    [XmlInclude(typeof(strong))]
    [XmlInclude(typeof(ImageElement))]
    [XmlInclude(typeof(LinkElement))]
    [XmlInclude(typeof(Text))]
    [XmlInclude(typeof(ParagraphElement))]
    [XmlInclude(typeof(LineBreakElement))]
    [XmlInclude(typeof(BoldElement))]
    [XmlInclude(typeof(ArticlesElement))]
    public abstract class Element
    {
        [XmlAttribute]
        public string Media { get; set; }

        [XmlAttribute]
        public string Environment { get; set; }

        /// <summary>
        /// This has no XML attribute, so it is written as a child element named Value, not as an
        /// attribute.
        /// </summary>
        public string Value { get; set; }
    }

    [XmlType("br")]
    public class LineBreakElement : Element
    {
    }

    [XmlType("u")]
    public class UnderlineElement : Element
    {
    }

    [XmlType("b")]
    public class BoldElement : Element
    {
    }

    [XmlType("h1")]
    public class Heading1Element : Element
    {
        [XmlAttribute]
        public bool PageBreakBefore { get; set; }
    }

    [XmlType("h2")]
    public class Heading2Element : Element
    {
    }

    [XmlType("h3")]
    public class Heading3Element : Element
    {
    }

    [XmlType("h4")]
    public class Heading4Element : Element
    {
    }

    [XmlType("i")]
    public class ItalicElement : Element
    {
    }

    /// <summary>
    /// Paragraphs carry their own Content list, so they can nest further elements.
    /// </summary>
    [XmlType("p")]
    public class ParagraphElement : Element
    {
        [XmlArray]
        public List<Element> Content { get; set; }

        [XmlAttribute]
        public double TopMargin { get; set; }

        [XmlAttribute]
        public double BottomMargin { get; set; }
    }

    public class strong : Element
    {
    }

    public class Text : Element
    {
    }

    public class ImageElement : Element
    {
        [XmlAttribute]
        public string src { get; set; }

        [XmlAttribute]
        public string alt { get; set; }

        [XmlAttribute]
        public double width { get; set; }

        [XmlAttribute]
        public double height { get; set; }
    }

    /// <summary>
    /// This does not derive from Element, so it needs no XmlInclude entry; it is reached through
    /// ListElement.Items.
    /// </summary>
    public class ListItem
    {
        [XmlAttribute]
        public string Media { get; set; }

        public string Value { get; set; }

        [XmlArray]
        public List<Element> Content { get; set; }

        [XmlAttribute]
        public double BulletTopMargin { get; set; }
    }

    public class ListElement : Element
    {
        [XmlArray]
        public List<ListItem> Items { get; set; }

        [XmlAttribute]
        public string BulletType { get; set; }

        [XmlAttribute]
        public double Indention { get; set; }

        [XmlAttribute]
        public double TopMargin { get; set; }

        [XmlAttribute]
        public double BottomMargin { get; set; }

        [XmlAttribute]
        public string src { get; set; }

        [XmlAttribute]
        public string alt { get; set; }

        [XmlAttribute]
        public double width { get; set; }

        [XmlAttribute]
        public double height { get; set; }
    }

    /// <summary>
    /// This adds no members; only its XML type name sets it apart from ListElement.
    /// </summary>
    public class OrderedListElement : ListElement
    {
    }

    /// <summary>
    /// Nests whole Article lists inside content, so articles can contain further articles.
    /// </summary>
    public class ArticlesElement : Element
    {
        [XmlArray]
        public List<Article> Articles { get; set; }
    }

    public class LinkElement : Element
    {
        [XmlAttribute]
        public string href { get; set; }
    }
}
