/*
 * Loads a single Asset by IdAsset through the inherited repository, passing the properties string
 * to Query, and returns the default when nothing matches.
 */
using Elnetro.WorkTracker.Common.Helpers;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System.Linq;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class AssetBll : GenericBaseBll<Asset>
    {
        public AssetBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        public Asset GetById(int id, string properties) => Repository.Query(f => f.IdAsset == id, null, properties).FirstOrDefault();
    }
}
