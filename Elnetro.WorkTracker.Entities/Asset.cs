/*
 * Describes an asset with its cost, acquisition and removal data. It has an optional category link
 * through IdCategory and the assignments that reference it in AssetAssignments.
 */
using System;
using System.Collections.Generic;

namespace Elnetro.WorkTracker.Entities
{
    public partial class Asset
    {
        public int IdAsset { get; set; }
        public string Name { get; set; }
        public string Reference { get; set; }
        public Nullable<System.DateTime> AcquisitionDate { get; set; }
        public Nullable<decimal> Cost { get; set; }
        /// <summary>
        /// Nullable, so an asset can exist without a category; AssetCategory is then empty.
        /// </summary>
        public Nullable<int> IdCategory { get; set; }

        public virtual AssetCategory AssetCategory { get; set; }
        /// <summary>
        /// Removal date and removal reason are both optional, and nothing here ties one to the
        /// other.
        /// </summary>
        public Nullable<System.DateTime> RemovalDate { get; set; }
        public string RemovalReason { get; set; }
        public virtual ICollection<AssetAssignment> AssetAssignments { get; set; }
    }
}
