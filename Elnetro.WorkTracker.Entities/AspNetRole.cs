/*
 * Holds one role row: its key, name, description and discriminator value.
 */
namespace Elnetro.WorkTracker.Entities
{
    public partial class AspNetRole
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Discriminator { get; set; }
    }
}
