using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class AddWorkShiftAssignmentTeamRoleCombination : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddWorkShiftAssignmentTeamRoleCombination));
        
        string IMigrationMetadata.Id
        {
            get { return "202009151457553_AddWorkShiftAssignmentTeamRoleCombination"; }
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
