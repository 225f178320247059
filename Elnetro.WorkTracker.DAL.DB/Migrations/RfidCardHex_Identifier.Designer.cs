namespace Elnetro.WorkTracker.DAL.DB.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class RfidCardHex_Identifier : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RfidCardHex_Identifier));
        
        string IMigrationMetadata.Id {
            get { return "201711061130517_RfidCardHex_Identifier"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
