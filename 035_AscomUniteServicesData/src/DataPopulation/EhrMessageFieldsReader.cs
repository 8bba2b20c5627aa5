/*
 * Reads Segment elements into EhrMessageFieldTemplate trees. A top-level field's Description and
 * three-character Value are both derived from its Description text, and child fields are attached
 * recursively and take their Value directly. Unlike the lazy readers, Parse builds the whole list
 * before returning, so the stream is read and disposed during the call.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Models;


    internal static class EhrMessageFieldsReader
    {
        /// <summary>
        /// Element names shared by top-level and child parsing.
        /// </summary>
        private const string Id = "Id";

        private const string Segment = "Segment";

        private const string Value = "Value";

        private const string Description = "Description";

        private const string IsRepeating = "IsRepeating";

        private const string Children = "Children";

        private const string IsOptional = "IsOptional";

        public static IEnumerable<EhrMessageFieldTemplate> Parse(Stream stream)
        {
            var result = new List<EhrMessageFieldTemplate>();
            using (var reader = new StreamReader(stream))
            {
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants(Segment);

                foreach (var s in segments)
                {
                    var name = s.GetElementValue(Description);
                    // Name is the text before the first '('. The type comes from the second piece
                    // when there are exactly two pieces, otherwise from the third. With "Header
                    // (ABC)" the pieces are "Header " and "ABC)", so name is "Header " with its
                    // trailing space and the type is "ABC". Text without any '(' yields a single
                    // piece, and indexing the third throws.
                    var descriptions = name.Split(new[] { '(' });
                    name = descriptions[0];
                    var messageType = descriptions.Count() == 2 ? descriptions[1] : descriptions[2];
                    // Stripping '[', '{' and spaces before Substring lets the three characters
                    // come from a piece like "[ABC]"; fewer than three remaining characters throw.
                    messageType = messageType.Replace("(", string.Empty).Replace("[", string.Empty).Replace("{", string.Empty).Replace(" ", string.Empty)
                                             .Substring(0, 3);
                    var messageField = new EhrMessageFieldTemplate
                    {
                        Id = Guid.Parse(s.GetElementValue(Id)),
                        Value = messageType,
                        Description = name,
                        IsRepeating = bool.Parse(s.GetElementValue(IsRepeating)),
                        IsOptional = bool.Parse(s.GetElementValue(IsOptional))
                    };

                    var children = s.Element(Children);
                    LoadChildren(children?.Elements(), messageField);
                    result.Add(messageField);
                }
            }

            return result;
        }

        /// <summary>
        /// A null children sequence ends the recursion; each child gets its parent's Id as ParentId
        /// and is added before its own children are loaded.
        /// </summary>
        private static void LoadChildren(IEnumerable<XElement> children, EhrMessageFieldTemplate messageField)
        {
            if (children == null)
            {
                return;
            }

            foreach (var c in children)
            {
                var mFieldChild = new EhrMessageFieldTemplate
                {
                    Id = Guid.Parse(c.GetElementValue(Id)),
                    Value = c.GetElementValue(Value),
                    Description = c.GetElementValue(Description),
                    IsRepeating = bool.Parse(c.GetElementValue(IsRepeating)),
                    IsOptional = bool.Parse(c.GetElementValue(IsOptional)),
                    ParentId = messageField.Id
                };

                messageField.Children.Add(mFieldChild);

                var grandChildren = c.Element(Children);
                LoadChildren(grandChildren?.Elements().ToList(), mFieldChild);
            }
        }
    }
}
