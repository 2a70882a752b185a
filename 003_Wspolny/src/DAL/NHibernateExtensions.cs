/*
 * Pages an NHibernate criteria query by running two clones. One counts all rows with its orders
 * cleared; the other fetches aPageSize rows starting at aStartIndex. aCriteria itself is left
 * unchanged.
 */
using NHibernate;
using NHibernate.Criterion;

namespace Wspolny.DAL
{
  public static class NHibernateExtensions
  {
    public static PagedResult<T> GetPagedResult<T>(this ICriteria aCriteria, int aStartIndex, int aPageSize)
    {
      var aCountQuery = CriteriaTransformer.Clone(aCriteria).SetProjection(Projections.RowCountInt64());
      aCountQuery.ClearOrders();

      return new PagedResult<T>(
        CriteriaTransformer.Clone(aCriteria).SetMaxResults(aPageSize).SetFirstResult(aStartIndex).List<T>(),
        (long)aCountQuery.UniqueResult());
    }
  }
}
