/*
 * Tests the utility library's helpers through their public entry points: natural sorting,
 * single-line CSV parsing with quotes and an item limit, comma-list expansion with ranges, integer
 * parsing filtered by prefix, duplicate removal by predicate, DES crypt, and recognition of
 * virtual module host names. Each test builds literal input and compares it with the exact
 * expected output, so any change in ordering, splitting or hashing shows up as a failed equality.
 */
using System;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Encryption;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Helpers;
using Xunit;

public class UtilityLibraryTests
{
    [Fact]
    public void NaturalSortOrdersDigitRunsByValue()
    {
        // Unit 1, 2, 2a, 2b and 10 share a prefix. Plain ordinal ordering would put Unit 10 before
        // Unit 2, so the expected order holds only if digit runs compare by numeric value.
        var names = new[] { "Unit 10", "Bed 2", "Unit 2", "Unit 2b", "Unit 2a", "Unit 1" };

        var sorted = names.OrderBy(name => name, new NaturalSortComparer()).ToArray();

        Assert.Equal(new[] { "Bed 2", "Unit 1", "Unit 2", "Unit 2a", "Unit 2b", "Unit 10" }, sorted);
    }

    [Fact]
    public void CsvLineIsSplitIntoItemsHonouringQuotesAndLimit()
    {
        // The two calls differ only in the second argument. With true, the empty field between the
        // commas is left out; with false, it is kept as an empty string. The leading space of " d"
        // survives, and a doubled quote inside a quoted field becomes one quote character.
        Assert.Equal(new[] { "a", "b,c", " d" }, CsvParser.ParseOneLine("a,\"b,c\",, d", true, true, 10));
        Assert.Equal(new[] { "a", "", "\"" }, CsvParser.ParseOneLine("a,,\"\"\"\"", false, true, 10));
        // Three items against a limit of 2 must throw rather than be cut short.
        Assert.Throws<ArgumentException>(() => CsvParser.ParseOneLine("1,2,3", true, true, 2));
    }

    [Fact]
    public void ExpandReadsRangesAndQuotedItems()
    {
        // 0098-0100 expands to three items that keep their four-digit zero padding. The quoted x,y
        // stays one item, and the empty field between the commas is dropped.
        Assert.Equal(new[] { "0098", "0099", "0100", "x,y", "7" }, "0098-0100, \"x,y\",,7".Expand(10));
        // 1-5 would give five items, one more than the limit of 4, so it throws.
        Assert.Throws<ArgumentException>(() => "1-5".Expand(4));
    }

    [Fact]
    public void ExpandKeepsADashedIdWithALongerFirstPart()
    {
        // The first part, ward, is longer than b, so the text comes back whole as one item and is
        // not read as a range.
        Assert.Equal(new[] { "ward-b" }, "ward-b".Expand(10));
    }

    [Fact]
    public void ToIntEnumerableWorksWithoutDefault()
    {
        // Only items with the given prefix are read: uid:3 is skipped and 7 is parsed after tid:.
        // No default value is passed.
        Assert.Equal(new[] { 7 }, "uid:3, tid:7".ToIntEnumerable("tid:"));
    }

    [Fact]
    public void PredicateOnlyEqualityDecidesDuplicates()
    {
        var items = new[] { Tuple.Create(1, "a"), Tuple.Create(1, "b"), Tuple.Create(2, "c") };

        // The first of each group the predicate calls equal is kept, so (1, "b") is removed
        // because it matches (1, "a") on Item1 alone.
        Assert.Equal(new[] { "a", "c" }, items.WithoutDuplicates((x, y) => x.Item1 == y.Item1).Select(t => t.Item2));
    }

    [Fact]
    public void UnixCryptGivesTraditionalDesHashes()
    {
        Assert.Equal("abJnggxhB/yWI", UnixCrypt.Crypt("ab", "password"));
        // Only the first eight password characters count.
        Assert.Equal("ZzIyHEjAFZRko", UnixCrypt.Crypt("Zz", "longpassword12"));
        Assert.Equal("ZzIyHEjAFZRko", UnixCrypt.Crypt("Zz", "longpassXYZ"));
    }

    [Fact]
    public void VirtualModuleAddressesAreRecognised()
    {
        Assert.True(VirtualModuleAddressHelper.IsVirtualModuleHost("virtual-Messaging-3"));
        Assert.True(VirtualModuleAddressHelper.IsVirtualModuleHost("1.0.5.3"));
        Assert.False(VirtualModuleAddressHelper.IsVirtualModuleHost("10.0.5.3"));
        Assert.False(VirtualModuleAddressHelper.IsVirtualModuleHost("module.example"));
    }
}
