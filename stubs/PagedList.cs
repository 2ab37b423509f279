// Stand-in for the PagedList package, which no registry here serves: ToPagedList and the members
// that TalleRex's views page with, nothing more.
using System.Collections.Generic;
using System.Linq;

namespace PagedList
{
    /// <summary>Page pageNumber (from 1) of size pageSize: items (pageNumber-1)*pageSize to pageNumber*pageSize-1 of the source.</summary>
    public class PagedList<T> : List<T>
    {
        public PagedList(IEnumerable<T> source, int pageNumber, int pageSize)
        {
            List<T> all = source.ToList();
            TotalItemCount = all.Count;
            PageNumber = pageNumber;
            PageCount = (all.Count + pageSize - 1) / pageSize;
            AddRange(all.Skip((pageNumber - 1) * pageSize).Take(pageSize));
        }
        public int PageNumber { get; }
        public int PageCount { get; }
        public int TotalItemCount { get; }
        public bool HasPreviousPage => PageNumber > 1;
        public bool HasNextPage => PageNumber < PageCount;
    }
    public static class PagedListExtensions
    {
        public static PagedList<T> ToPagedList<T>(this IEnumerable<T> source, int pageNumber, int pageSize)
        {
            return new PagedList<T>(source, pageNumber, pageSize);
        }
    }
}
