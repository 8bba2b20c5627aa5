/*
 * XML-serializable model of a help page. The page carries a title, default top and bottom margins
 * and a list of articles. Each article carries a headline, layout hints and a list of content
 * elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ascom.Unite.Presentation.Common.Models
{
    public class OnlineHelpPage
    {
        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public double DefaultTopMargin { get; set; }

        [XmlAttribute]
        public double DefaultBottomMargin { get; set; }

        [XmlArray]
        public List<Article> Articles { get; set; }
    }

    public class Article
    {
        [XmlElement]
        public string ArticleHeadLine { get; set; }

        [XmlAttribute]
        public string Media { get; set; }

        [XmlAttribute]
        public bool PageBreakBefore { get; set; }

        [XmlAttribute]
        public double ReserveHeight { get; set; }

        /// <summary>
        /// Items are read and written as their derived types through the XmlInclude list on
        /// Element.
        /// </summary>
        [XmlArray]
        public List<Element> Content { get; set; }
    }
}
