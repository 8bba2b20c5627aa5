/*
 * Parses EhrElement entries from an XML stream into EhrElementTemplate trees. Parse lazily yields
 * one template per matched element, filling flags and numbers with defaults when their text
 * doesn't parse, and resolves its category by Guid against the supplied category templates. Any
 * Children elements go to LoadChildren, which builds the same shape recursively, sets ParentId and
 * attaches each child to its parent's Children. The category list is materialized once and shared
 * down the whole recursion.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Models;


    public class EhrElementTemplateReader
    {
        public static IEnumerable<EhrElementTemplate> Parse(Stream stream, IEnumerable<EhrCategoryTemplate> ehrCategoryTemplates)
        {
            using (var reader = new StreamReader(stream))
            {
                // Descendants matches EhrElement at any depth in the document, not only the direct
                // children of the root.
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants("EhrElement");

                // Listed once so each SingleOrDefault lookup, here and in every LoadChildren call,
                // scans the same in-memory list instead of re-enumerating the caller's sequence.
                var ehrCategoryTemplatesList = ehrCategoryTemplates.ToList();

                foreach (var s in segments)
                {
                    // Each TryParse below falls back to a default when the text is not a valid
                    // value: Mandatory, Required and IsAttribute default to false, VisibleInUI to
                    // true, Order to 0 and Comparison to -1. For example, Comparison text "2"
                    // gives 2, while "abc" gives -1.
                    if (!bool.TryParse(s.GetElementValue("Mandatory"), out var mandatory))
                    {
                        mandatory = false;
                    }

                    if (!bool.TryParse(s.GetElementValue("VisibleInUI"), out var visibleInUi))
                    {
                        visibleInUi = true;
                    }

                    if (!bool.TryParse(s.GetElementValue("Required"), out var required))
                    {
                        required = false;
                    }

                    if (!bool.TryParse(s.GetElementValue("IsAttribute"), out var isAttribute))
                    {
                        isAttribute = false;
                    }

                    if (!int.TryParse(s.GetElementValue("Order"), out var order))
                    {
                        order = 0;
                    }

                    if (!int.TryParse(s.GetElementValue("Comparison"), out var comparison))
                    {
                        comparison = -1;
                    }

                    var ehrElement = new EhrElementTemplate
                    {
                        Id = new Guid(s.GetElementValue("Id")),
                        DisplayName = s.GetElementValue("DisplayName"),
                        ProtocolName = s.GetElementValue("ProtocolName"),
                        Criteria = s.GetElementValue("Criteria"),
                        Comparison = comparison,
                        Mandatory = mandatory,
                        Required = required,
                        IsAttribute = isAttribute,
                        RepeatingSegment = s.GetElementValue("RepeatingSegment"),
                        Order = order,
                        VisibleInUi = visibleInUi
                    };

                    // Guid.Parse throws on invalid category text, so a category id is required;
                    // SingleOrDefault then gives null if no template has that Id and throws if
                    // several do.
                    var ehrCategoryId = Guid.Parse(s.GetElementValue("EhrCategory"));
                    ehrElement.EhrCategory = ehrCategoryTemplatesList.SingleOrDefault(x => x.Id == ehrCategoryId);

                    // The null-conditional leaves children null when there is no Children element;
                    // top-level templates get no ParentId here.
                    var children = s.Element("Children")?.Elements();
                    if (children != null && children.Any())
                    {
                        LoadChildren(children, ehrElement, ehrCategoryTemplatesList);
                    }

                    yield return ehrElement;
                }
            }

        }

        /// <summary>
        /// Works depth-first: each child is added to its parent's Children before its own
        /// grandchildren are loaded, so siblings keep document order. It uses the same defaults as
        /// Parse.
        /// </summary>
        private static void LoadChildren(IEnumerable<XElement> children, EhrElementTemplate ehrElement, List<EhrCategoryTemplate> ehrCategoryTemplatesList)
        {
            foreach (var c in children)
            {
                if (!bool.TryParse(c.GetElementValue("Mandatory"), out var mandatory))
                {
                    mandatory = false;
                }

                if (!bool.TryParse(c.GetElementValue("Required"), out var required))
                {
                    required = false;
                }

                if (!bool.TryParse(c.GetElementValue("VisibleInUI"), out var visibleInUi))
                {
                    visibleInUi = true;
                }

                if (!bool.TryParse(c.GetElementValue("IsAttribute"), out var isAttribute))
                {
                    isAttribute = false;
                }

                if (!int.TryParse(c.GetElementValue("Order"), out var order))
                {
                    order = 0;
                }

                if (!int.TryParse(c.GetElementValue("Comparison"), out var comparison))
                {
                    comparison = -1;
                }

                var child = new EhrElementTemplate
                {
                    Id = new Guid(c.GetElementValue("Id")),
                    DisplayName = c.GetElementValue("DisplayName"),
                    ProtocolName = c.GetElementValue("ProtocolName"),
                    Criteria = c.GetElementValue("Criteria"),
                    Mandatory = mandatory,
                    Required = required,
                    Comparison = comparison,
                    Order = order,
                    IsAttribute = isAttribute,
                    RepeatingSegment = c.GetElementValue("RepeatingSegment"),
                    ParentId = ehrElement.Id,
                    VisibleInUi = visibleInUi
                };

                var ehrCategoryId = Guid.Parse(c.GetElementValue("EhrCategory"));
                child.EhrCategory = ehrCategoryTemplatesList.SingleOrDefault(x => x.Id == ehrCategoryId);

                ehrElement.Children.Add(child);

                // ToList runs the Elements query once, so Any and the recursive loop don't
                // enumerate it twice.
                var grandChildren = c.Element("Children")?.Elements().ToList();
                if (grandChildren != null && grandChildren.Any())
                {
                    LoadChildren(grandChildren, child, ehrCategoryTemplatesList);
                }
            }
        }
    }
}
