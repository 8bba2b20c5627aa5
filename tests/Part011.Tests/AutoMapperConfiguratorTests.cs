/*
 * Declares small contract, model, command and summary types. Checks that AutoMapperConfigurator,
 * scanning the assembly that holds PersonModel, registers maps from the IMapFrom and IMapTo
 * markers and from each IHaveCustomMappings.CreateMappings. Also checks that GlobalIgnore unmaps a
 * named member for destinations deriving from a base type. Each test reloads the maps before using
 * the static Mapper.
 */
using AutoMapper;
using Xunit;

namespace Ascom.Unite.UtilityLibrary.AutoMapperHelpers.Tests
{
    public class PersonContract
    {
        public int Id { get; set; }
        public string First { get; set; }
        public string Last { get; set; }
        public int Version { get; set; }
    }

    public class ModelBase
    {
        public int Version { get; set; }
    }

    /// <summary>
    /// Mapped from PersonContract and to PersonCommand; Version reaches both maps through
    /// ModelBase.
    /// </summary>
    public class PersonModel : ModelBase, IMapFrom<PersonContract>, IMapTo<PersonCommand>
    {
        public int Id { get; set; }
        public string First { get; set; }
        public string Last { get; set; }
    }

    public class PersonCommand
    {
        public int Id { get; set; }
        public string Last { get; set; }
        public int Version { get; set; }
    }

    public class PersonSummary : IHaveCustomMappings
    {
        public int Id { get; set; }
        public string FullName { get; set; }

        public void CreateMappings(IConfiguration configuration)
        {
            // FullName joins first and last with one space, so First "A" and Last "B" give "A B".
            configuration.CreateMap<PersonContract, PersonSummary>()
                .ForMember(d => d.FullName, o => o.MapFrom(s => s.First + " " + s.Last));
        }
    }

    // The maps live in one static configuration, so the tests run one after the other.
    public class AutoMapperConfiguratorTests
    {
        /// <summary>
        /// Id 7 and Version 3 are the values the assertions trace through each map.
        /// </summary>
        private static readonly PersonContract Contract = new PersonContract { Id = 7, First = "Ada", Last = "Lovelace", Version = 3 };

        [Fact]
        public void ScannedIMapFromAndIMapToTypesAreMapped()
        {
            AutoMapperConfigurator.LoadMapsFromAssemblyContainingType<PersonModel>();
            AutoMapperConfigurator.AssertConfigurationIsValid();

            var model = Mapper.Map<PersonModel>(Contract);
            var command = Mapper.Map<PersonCommand>(model);

            Assert.Equal(new object[] { 7, "Ada", "Lovelace", 3 }, new object[] { model.Id, model.First, model.Last, model.Version });
            Assert.Equal(new object[] { 7, "Lovelace", 3 }, new object[] { command.Id, command.Last, command.Version });
        }

        [Fact]
        public void CustomMappingsAreRegistered()
        {
            AutoMapperConfigurator.LoadMapsFromAssemblyContainingType<PersonModel>();

            var summary = Mapper.Map<PersonSummary>(Contract);

            Assert.Equal(7, summary.Id);
            Assert.Equal("Ada Lovelace", summary.FullName);
        }

        [Fact]
        public void GlobalIgnoreLeavesNamedMembersOfDerivedDestinationsUnmapped()
        {
            AutoMapperConfigurator.LoadMapsFromAssemblyContainingType<PersonModel>();

            // NoSuchProperty matches nothing and raises no error. PersonModel derives from
            // ModelBase and loses Version, giving 0, while PersonCommand does not derive from it
            // and keeps 3.
            AutoMapperConfigurator.GlobalIgnore(typeof(ModelBase), "Version", "NoSuchProperty");

            Assert.Equal(0, Mapper.Map<PersonModel>(Contract).Version);
            Assert.Equal(3, Mapper.Map<PersonCommand>(new PersonModel { Version = 3 }).Version);
        }
    }
}
