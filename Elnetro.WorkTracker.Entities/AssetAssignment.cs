using System;

namespace Elnetro.WorkTracker.Entities
{
    public partial class AssetAssignment
    {
        /// <summary>
        /// IdAsset, IdEmployee and StartDate form the key.
        /// </summary>
        public int IdAsset { get; set; }
        public System.Guid IdEmployee { get; set; }
        public System.DateTime StartDate { get; set; }
        /// <summary>
        /// Null while the employee still holds the asset.
        /// </summary>
        public Nullable<System.DateTime> EndDate { get; set; }
        public string Annotations { get; set; }

        public virtual Asset Asset { get; set; }
        public virtual Employee Employee { get; set; }
    }
}
