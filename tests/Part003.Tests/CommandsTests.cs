/*
 * Exercises command and data-contract classes: single-field validation, nested location trees,
 * composite parts, member-wise equality of a contract, and DataContractSerializer round trips.
 * RoundTrip is the shared helper. Tests pass Command or QueryResult as its type argument, so the
 * serializer knows only the base type and must reach the subclass through known types. Validate
 * fills Errors, which the tests read by key or join into the assertion message so that a failure
 * shows its reasons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Xunit;

namespace Part003.Tests
{
    public class CommandsTests
    {
        // Serializes through the declared base type, as the WCF operations do, so only the known
        // types that the base class lists make the subclass readable again.
        private static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // Rewinds the stream after writing. Without this, ReadObject would start at the
                // end and find no data.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void Validation_helpers_accept_a_valid_command_and_report_each_bad_field()
        {
            // Id 3 with a non-blank identifier passes.
            Assert.True(new UpdateBeaconLocationCommand(3, "beacon-1", 7).Validate());

            // Id 0 and a whitespace-only identifier each fail. The sorted set makes the key
            // comparison independent of dictionary order, but the expected keys are these exact
            // names, so renaming an error key breaks the test.
            var invalid = new UpdateBeaconLocationCommand(0, "  ", 7);
            Assert.False(invalid.Validate());
            Assert.Equal(new[] { "externalIdentifier", "id" }, new SortedSet<string>(invalid.Errors.Keys));
        }

        [Fact]
        public void Regular_expression_string_list_is_checked_as_a_json_string_array()
        {
            // The value is a JSON array whose one item, 1234, matches ^[0-9]+$, so validation is
            // expected to pass. The joined Errors become the assertion message if it does not.
            var command = new ApplicationSettingAddOrUpdateCommand(Guid.NewGuid(), "Messaging", "AllowedNumbers", "[\"1234\"]")
            {
                ConstraintType = ApplicationSettingConstraintTypeEnum.RegularExpressionStringList,
                JsonStringArrayConstraintSpecification = new ApplicationSettingCommonParts.JsonStringArrayConstraint { RegExp = "^[0-9]+$" },
            };

            Assert.True(command.Validate(), string.Join("; ", command.Errors.Values));
        }

        [Fact]
        public void Location_tree_rooted_at_a_site_validates_and_a_site_below_a_building_does_not()
        {
            // A site holding a building is accepted. A building with ParentId 1 holding a site is
            // refused, and the error is filed under the key Child.
            var site = new AddLocationCommand("Site", LocationKind.Site);
            site.Children = new List<AddLocationCommand> { new AddLocationCommand("House", LocationKind.Building) };
            Assert.True(site.Validate());

            var building = new AddLocationCommand("House", LocationKind.Building) { ParentId = 1 };
            building.Children = new List<AddLocationCommand> { new AddLocationCommand("Site", LocationKind.Site) };
            Assert.False(building.Validate());
            Assert.True(building.Errors.ContainsKey("Child"));
        }

        [Fact]
        public void DeepEquals_compares_member_values_and_list_items()
        {
            // The local function builds separate but equal instances, so Assert.Equal relies on
            // the contract's own equality and not on reference identity. Calls differ only in the
            // second list item.
            AlertOrganizationOrLocationWithOptionsContract Make(LocationKind kind) => new AlertOrganizationOrLocationWithOptionsContract
            {
                Id = 4,
                IncludeChildren = true,
                LocationKindsToChooseFrom = new List<LocationKind> { LocationKind.Room, kind },
            };

            Assert.Equal(Make(LocationKind.Bed), Make(LocationKind.Bed));
            Assert.NotEqual(Make(LocationKind.Bed), Make(LocationKind.Toilet));
            var other = Make(LocationKind.Bed);
            // Make never sets Include, so changing that one member must be enough to make the two
            // instances unequal.
            other.Include = true;
            Assert.NotEqual(Make(LocationKind.Bed), other);
        }

        [Fact]
        public void Command_round_trips_through_its_base_type_with_the_known_types()
        {
            // The constructor arguments are positional. The fourth, 30, is read back as Minutes,
            // and the copy is expected to still validate.
            var command = new UpdateRoundingTimerCommand(0, 0, 1, 30, 0) { Id = 9, Name = "Round", AllLocations = true };

            // Fails unless the deserialized object is exactly UpdateRoundingTimerCommand, which
            // needs it among the known types of Command.
            var copy = Assert.IsType<UpdateRoundingTimerCommand>(RoundTrip<Command>(command));

            Assert.Equal(9, copy.Id);
            Assert.Equal("Round", copy.Name);
            Assert.Equal(30, copy.Minutes);
            Assert.True(copy.AllLocations);
            Assert.True(copy.Validate());
        }

        [Fact]
        public void Query_result_round_trips_with_a_fault_subclass_and_a_renamed_status()
        {
            var result = new ServerCheckCredentialsQueryResult
            {
                CredentialStatus = CredentialStatus.TimeSkewIssue,
                IsFaulted = true,
                ServiceFault = new CommandArgumentServiceFault { Message = "bad" },
            };

            // The status is written as TimeSkewIssue, and the test expects it to read back as
            // TimeSkewError.
            var copy = Assert.IsType<ServerCheckCredentialsQueryResult>(RoundTrip<QueryResult>(result));

            Assert.Equal(CredentialStatus.TimeSkewError, copy.CredentialStatus);
            // The fault must come back as CommandArgumentServiceFault with its message, not as a
            // more general fault type.
            Assert.Equal("bad", Assert.IsType<CommandArgumentServiceFault>(copy.ServiceFault).Message);
        }

        [Fact]
        public void Composite_category_with_two_bad_part_addresses_fails_validation()
        {
            // Both composite parts carry the addresses x and y, which validation is expected to
            // refuse, with the error under CompositeParts.
            var command = new AddCategoryCommand("0.0.0.0", "svc", "ext", "Composite", 1)
            {
                IsComposite = true,
                CompositeParts = new[] { new CategoryCompositePartContract { Ip = "x" }, new CategoryCompositePartContract { Ip = "y" } },
            };

            Assert.False(command.Validate());
            Assert.True(command.Errors.ContainsKey("CompositeParts"));
        }

        [Fact]
        public void Command_keeps_its_values_and_originator_id_across_the_wire()
        {
            // OriginatorId is not set here. The test only requires that whatever value the command
            // holds after construction arrives unchanged after serialization.
            var command = new UpdateRtlsBadgeCommand { Id = 4, BadgeId = "badge-4", Timestamp = new byte[] { 1 }, SiteId = 2 };

            var copy = Assert.IsType<UpdateRtlsBadgeCommand>(RoundTrip<Command>(command));

            Assert.Equal(command.OriginatorId, copy.OriginatorId);
            Assert.True(copy.Validate(), string.Join("; ", copy.Errors.Values));
        }

        [Fact]
        public void Image_sent_without_an_avatar_validates_and_an_image_with_a_chosen_avatar_does_not()
        {
            // Avatar is left unset, so the round trip checks that an image alone survives
            // serialization and still validates.
            var copy = Assert.IsType<SetUserImageCommand>(RoundTrip<Command>(new SetUserImageCommand { Id = 3, Image = new byte[] { 1, 2 } }));
            Assert.True(copy.Validate(), string.Join("; ", copy.Errors.Values));

            // Giving both an image and a chosen avatar is refused.
            var both = new SetUserImageCommand { Id = 3, Image = new byte[] { 1, 2 }, Avatar = SetUserImageCommand.UserAvatar.Nurse_male };
            Assert.False(both.Validate());
        }

        [Fact]
        public void User_contract_keeps_credential_hashes_off_the_wire()
        {
            // Both hash fields are set on the sender but expected to be null after the round trip,
            // so the serializer must not write them, while Firstname does cross.
            var user = new UserContract { Firstname = "Ann", PinHash = "pin-hash", PasswordHash2 = "password-hash" };

            var copy = RoundTrip(user);

            Assert.Equal("Ann", copy.Firstname);
            Assert.Null(copy.PinHash);
            Assert.Null(copy.PasswordHash2);
        }
    }
}
