// Stand-in for the business entities' list base (MELRILIX.Pfx.Document.BusinessEntities.Common.BaseList<T>).
namespace MELRILIX.Pfx.Document.BusinessEntities.Common
{
    using System.Collections.Generic;

    public class BaseList<T> : List<T>
    {
    }
}
