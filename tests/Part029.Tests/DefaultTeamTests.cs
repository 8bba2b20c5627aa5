using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Xunit;

namespace Part029.Tests
{
    public class DefaultTeamTests
    {
        private static T OnTheWire<T>(T sent)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, sent);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void ATeamWithItsOwnIconIsNotASecondDefaultTeamOfTheUnit()
        {
            // The team map as the facades' MapperInitializer registers it (it loads WPF types,
            // which Mono lacks, as does the icon team model the settings screen sends).
            Mapper.CreateMap<TeamDataContract, TeamModel>();

            // The unit's teams as the staff screen loads them: the unit's own team without a kind,
            // a team with an uploaded icon and a colour team.
            var teams = OnTheWire(new[]
            {
                new TeamDataContract { Id = 1, Name = "None", Kind = TeamKindDataContract.None },
                new TeamDataContract { Id = 2, Name = "Trauma", Kind = TeamKindDataContract.NoSpecific },
                new TeamDataContract { Id = 3, Name = "Blue", Kind = TeamKindDataContract.Blue },
            }).Select(team => Mapper.Map<TeamModel>(team)).ToList();

            // ManageStaffViewModel.DefaultTeam: the single team of kind Default takes new staff.
            Assert.Equal(1, teams.Single(team => team.Kind == TeamKind.Default).Id);
            Assert.Equal(TeamKind.NoSpecific, teams[1].Kind);
        }
    }
}
