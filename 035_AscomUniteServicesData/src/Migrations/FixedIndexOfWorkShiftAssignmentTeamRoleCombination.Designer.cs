using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class FixedIndexOfWorkShiftAssignmentTeamRoleCombination : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(FixedIndexOfWorkShiftAssignmentTeamRoleCombination));
        
        string IMigrationMetadata.Id
        {
            get { return "202009211229454_FixedIndexOfWorkShiftAssignmentTeamRoleCombination"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
