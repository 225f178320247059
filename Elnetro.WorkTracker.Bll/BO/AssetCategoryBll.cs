/*
 * Business rules for asset categories: fetches one category by id with the named related
 * properties eagerly loaded, and reports whether another category already uses a given name.
 */
using Elnetro.WorkTracker.DAL;
using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using Entities = Elnetro.WorkTracker.Entities;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class AssetCategoryBll : GenericBaseBll<AssetCategory>
    {
        public AssetCategoryBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        public AssetCategory GetById(int id, string properties)
        {
            return Repository.Query(f => f.IdCategory == id, null, properties).FirstOrDefault();
        }

        public bool ExistsName(Entities.AssetCategory assetCategory)
        {
            // The category's own id is excluded, so an existing category keeping its current name
            // is not reported as a duplicate.
            return Policy.Execute(() => Repository.Query(r => r.Name == assetCategory.Name && assetCategory.IdCategory != r.IdCategory).Count() > 0);
        }
    }
}
