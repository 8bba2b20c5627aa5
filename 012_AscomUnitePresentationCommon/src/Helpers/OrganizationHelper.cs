/*
 * Builds XML text describing organization trees, either flat lists of generated names or two-level
 * hierarchies of parent and child organizations. Public entry points first create
 * OrganizationModel or OrganizationExModel instances, with names from NamingHelper or from
 * counters. They then hand these to OrganizationsToXml or OrganizationsExToXml, which recurse
 * through each Organizations collection to nest Organization elements under Children. Every
 * element is placed in one shared namespace, and the returned string starts with an XML
 * declaration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Common.Helpers;

public static class OrganizationHelper
{
    /// <summary>
    /// Declared as the default xmlns on the root, so all elements, which share this namespace,
    /// serialize without a prefix.
    /// </summary>
    private static readonly XNamespace AscomUniteNamespace = "http://vendor.example/Unite";
    private const string Space = " ";

    public static string OrganizationKindToXml(OrganizationKindModel organizationKind, int count,
        OrganizationKindModel parentKind, string parentName, IEnumerable<string> siblingNames)
    {
        // Each generated name becomes an organization of the given kind with no children set here.
        // The names are produced lazily and consumed once during serialization.
        return OrganizationsToXml(NamingHelper
            .CreateSingleLevelNames(organizationKind.ToString(), count, parentKind.ToString(), parentName, siblingNames)
            .Select(name => new OrganizationModel {Kind = organizationKind, Name = name}));
    }

    public static string OrganizationKindToXmlEx(OrganizationKindModel organizationKind, int count,
        string suggestedName, string customKind, IEnumerable<string> siblingNames)
    {
        return OrganizationsExToXml(NamingHelper
            .CreateSingleLevelCustomNames(suggestedName, count, siblingNames)
            .Select(name => new OrganizationExModel
            {
                Kind = organizationKind,
                Name = name,
                CustomKind = customKind
            }));
    }

    public static string OrganizationKindToName(OrganizationKindModel organizationKind,
        OrganizationKindModel parentKind, string parentName, IEnumerable<string> siblingNames)
    {
        // Only one name is requested. If none comes back, the result is placeholder text with a
        // new Guid, so the caller never receives null.
        var name = NamingHelper.CreateSingleLevelNames(organizationKind.ToString(), 1, parentKind.ToString(), parentName,
            siblingNames).FirstOrDefault();
        return name ?? "Name could not be created: " + Guid.NewGuid();
    }

    public static string OrganizationKindsToXml(OrganizationKindModel topLevelKind, int topLevelCount,
        OrganizationKindModel bottomLevelKind, int bottomLevelCount, IEnumerable<string> siblingNames)
    {
        var suffixes = NamingHelper.CreateBottomLevelSuffixes(topLevelKind.ToString(), topLevelCount, siblingNames);

        // Each suffix yields one top-level organization plus bottomLevelCount children, named as
        // in CreateOrganizations and CreateOrganizationChildren.
        return OrganizationsToXml(CreateOrganizations(suffixes, topLevelKind, bottomLevelKind, bottomLevelCount));
    }

    public static string CreateOrganizationXml(string departmentName, string unitName, int departmentCount,
        int unitCount)
    {
        // Negative counts return an empty string instead of XML; zero counts are valid.
        if (departmentCount < 0 || unitCount < 0)
        {
            return string.Empty;
        }

        var organizations = new List<OrganizationModel>();

        // Example: departmentName "Ward", unitName "Room", counts 2 and 1 give Ward 1 and Ward 2,
        // each holding Room 1. With no departments the units become top-level organizations. With
        // both counts zero the root element is empty.
        if (departmentCount > 0)
        {
            for (var i = 0; i < departmentCount; i++)
            {
                var department = new OrganizationModel
                {
                    Kind = OrganizationKindModel.Department, Name = departmentName + Space + (i + 1)
                };
                AddUnits(unitName, unitCount, department);
                organizations.Add(department);
            }
        }
        else
        {
            organizations.AddRange(AddUnits(unitName, unitCount, null));
        }

        return OrganizationsToXml(organizations);
    }

    public static string OrganizationsToXml(IEnumerable<OrganizationModel> organizations)
    {
        var xDocument = new XDocument(
            new XDeclaration("1.0", "utf-8", "yes"));

        var organizationsXml = new XElement(AscomUniteNamespace + "Organizations", new XAttribute("xmlns", AscomUniteNamespace));
        foreach (var organization in organizations)
        {
            organizationsXml.Add(OrganizationToXml(organization));
        }

        xDocument.Add(organizationsXml);
        // XDocument.ToString omits the declaration, so it is prepended by hand; no line break
        // separates it from the root element.
        return xDocument.Declaration + xDocument.ToString();
    }

    public static string OrganizationsExToXml(IEnumerable<OrganizationExModel> organizations)
    {
        var xDocument = new XDocument(
            new XDeclaration("1.0", "utf-8", "yes"));

        var organizationsXml = new XElement(AscomUniteNamespace + "Organizations", new XAttribute("xmlns", AscomUniteNamespace));
        foreach (var organization in organizations)
        {
            organizationsXml.Add(OrganizationExToXml(organization));
        }

        xDocument.Add(organizationsXml);
        return xDocument.Declaration + xDocument.ToString();
    }

    private static IEnumerable<OrganizationModel> CreateOrganizations(IEnumerable<string> suffixes,
        OrganizationKindModel topLevelKind,
        OrganizationKindModel bottomLevelKind, int bottomLevelCount)
    {
        // Example: topLevelKind Department and suffix "3" give "Department 3"; string
        // concatenation uses the enum's name.
        return suffixes.Select(suffix => new OrganizationModel
        {
            Kind = topLevelKind,
            Name = topLevelKind + Space + suffix,
            Organizations = CreateOrganizationChildren(suffix, bottomLevelKind, bottomLevelCount)
        });
    }

    private static ICollection<OrganizationModel> CreateOrganizationChildren(string suffix,
        OrganizationKindModel kind, int count)
    {
        var organizations = new List<OrganizationModel>();
        // Numbering is 1-based, so kind Unit, suffix "3" and count 2 give children "Unit 3.1" and
        // "Unit 3.2". A count of 0 or less gives none.
        for (var index = 1; index <= count; index++)
        {
            organizations.Add(new OrganizationModel
            {
                Kind = kind,
                Name = kind + Space + suffix + "." + index
            });
        }

        return organizations;
    }

    private static XElement OrganizationToXml(OrganizationModel organization)
    {
        // Every element is always written: a null Comment gives an empty Comment element, Kind
        // holds the enum name, and Children stays empty for a leaf.
        var organizationXml = new XElement(AscomUniteNamespace + "Organization",
            new XElement(AscomUniteNamespace + "Name", organization.Name),
            new XElement(AscomUniteNamespace + "Comment", organization.Comment),
            new XElement(AscomUniteNamespace + "Kind", organization.Kind),
            new XElement(AscomUniteNamespace + "Children")
        );

        var childrenXml = organizationXml.Element(AscomUniteNamespace + "Children");
        foreach (var child in organization.Organizations)
        {
            childrenXml?.Add(OrganizationToXml(child));
        }

        return organizationXml;
    }

    private static XElement OrganizationExToXml(OrganizationExModel organization)
    {
        var organizationXml = new XElement(AscomUniteNamespace + "Organization",
            new XElement(AscomUniteNamespace + "Name", organization.Name),
            new XElement(AscomUniteNamespace + "Comment", organization.Comment),
            new XElement(AscomUniteNamespace + "Kind", organization.Kind),
            new XElement(AscomUniteNamespace + "CustomKind", organization.CustomKind),
            new XElement(AscomUniteNamespace + "ExternalIdentifier", organization.ExternalIdentifier),
            new XElement(AscomUniteNamespace + "Children")
        );

        var childrenXml = organizationXml.Element(AscomUniteNamespace + "Children");
        // Each child is cast to OrganizationExModel, so a plain OrganizationModel anywhere in the
        // tree throws InvalidCastException here.
        foreach (OrganizationExModel child in organization.Organizations)
        {
            childrenXml?.Add(OrganizationExToXml(child));
        }

        return organizationXml;
    }

    /// <summary>
    /// Units are numbered from 1 and are always returned. When a department is given, they are also
    /// appended to its Organizations, which must already be non-null. The caller that passes a
    /// department ignores the returned list.
    /// </summary>
    private static IEnumerable<OrganizationModel> AddUnits(string unitName, int unitCount, OrganizationModel department)
    {
        List<OrganizationModel> units = new();
        for (var i = 0; i < unitCount; i++)
        {
            var unit = new OrganizationModel
            {
                Kind = OrganizationKindModel.Unit, Name = unitName + Space + (i + 1)
            };
            department?.Organizations.Add(unit);
            units.Add(unit);
        }

        return units;
    }
}
