// Stand-in for the admin service's Entity contract: the tax id the client filter also searches.
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    public partial class Entity
    {
        public string TaxID { get; set; }
    }
}
