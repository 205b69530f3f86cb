// Stands for the PagedList package (IPagedList, ToPagedList; not served on NuGet): one page of a
// sequence, with the size of the whole. On an IQueryable the count and the page (Skip/Take) are
// run by the query provider, so LINQ to SQL fetches only the rows of the page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PagedList
{
    public interface IPagedList<out T> : IEnumerable<T>
    {
        int Count { get; }
        int TotalItemCount { get; }
    }

    public class PagedList<T> : IPagedList<T>
    {
        private readonly List<T> _subset;

        /// <summary>
        /// Page numbers start at 1. A page past the last one is empty.
        /// </summary>
        public PagedList(IQueryable<T> superset, int pageNumber, int pageSize)
        {
            if (pageNumber < 1)
            {
                throw new ArgumentOutOfRangeException("pageNumber", pageNumber, "PageNumber cannot be below 1.");
            }
            if (pageSize < 1)
            {
                throw new ArgumentOutOfRangeException("pageSize", pageSize, "PageSize cannot be less than 1.");
            }

            TotalItemCount = superset == null ? 0 : superset.Count();
            if (superset != null && TotalItemCount > 0)
            {
                _subset = pageNumber == 1
                    ? superset.Take(pageSize).ToList()
                    : superset.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            }
            else
            {
                _subset = new List<T>();
            }
        }

        public PagedList(IEnumerable<T> superset, int pageNumber, int pageSize)
            : this(superset == null ? null : superset.AsQueryable(), pageNumber, pageSize)
        {
        }

        public int TotalItemCount { get; private set; }

        public int Count
        {
            get { return _subset.Count; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _subset.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class PagedListExtensions
    {
        public static IPagedList<T> ToPagedList<T>(this IQueryable<T> superset, int pageNumber, int pageSize)
        {
            return new PagedList<T>(superset, pageNumber, pageSize);
        }

        public static IPagedList<T> ToPagedList<T>(this IEnumerable<T> superset, int pageNumber, int pageSize)
        {
            return new PagedList<T>(superset, pageNumber, pageSize);
        }
    }
}
