/*
 * Holds one page of query results plus the total row count. The parameterless constructor starts
 * with an empty list.
 */
using System.Collections.Generic;

namespace Wspolny.DAL
{
  public class PagedResult<T>
  {
    public IList<T> Items { get; protected set; }
    public long TotalItems { get; set; }

    public PagedResult()
    {
      this.Items = new List<T>();
    }

    public PagedResult(IList<T> items, long totalItems)
    {
      this.Items = items;
      this.TotalItems = totalItems;
    }
  }
}
