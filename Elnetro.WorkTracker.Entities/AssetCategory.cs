/*
 * A named category of assets; Assets holds the assets that point to it through Asset.IdCategory.
 */
using System.Collections.Generic;

namespace Elnetro.WorkTracker.Entities
{
    public partial class AssetCategory
    {
        public int IdCategory { get; set; }
        public string Name { get; set; }

        public virtual ICollection<Asset> Assets { get; set; }
    }
}
