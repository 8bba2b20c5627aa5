using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Converters.Rules;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Rules;
using Xunit;

// The user converter runs through MapperInitializer, which loads models with WPF image fields (DeviceTypeModel,
// UserModel): those types cannot load under Mono, so only the hand-written location converter is tested here.
public class ConverterTests
{
    [Fact]
    public void Location_MapsTreeToModelAndBack()
    {
        var contract = new LocationExDataContract
        {
            Id = 1, Name = "Ward A", Kind = LocationKindDataContract.Floor,
            Children = new[] { new LocationExDataContract { Id = 2, ParentId = 1, Name = "Room 1", Kind = LocationKindDataContract.Room } }
        };

        var model = contract.Convert();
        Assert.Equal(LocationKindModel.Floor, model.Kind);
        var room = Assert.Single(model.Locations);
        Assert.Equal(LocationKindModel.Room, room.Kind);

        var back = model.Convert();
        Assert.Equal("Ward A", back.Name);
        var child = Assert.Single(back.Children);
        Assert.Equal(1, child.ParentId);
        Assert.Equal(LocationKindDataContract.Room, child.Kind);
    }

    [Fact]
    public void PassFilter_WithoutEntriesOrConditionsConvertsToEmptyLists()
    {
        var node = new PassFilterDataContract { Id = 2, Name = "Pass" }.Convert();

        Assert.Empty(node.FilterEntries);
        Assert.Empty(node.Conditions);
    }
}
