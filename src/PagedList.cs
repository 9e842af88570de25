/*
 * Holds one page of a larger sequence, as a list, together with the paging and sort settings used
 * to cut it. The constructor counts the whole source and, when a property name is given, orders
 * the items by that property's value through reflection. It then skips the earlier pages and keeps
 * up to pageSize items. The source is enumerated once to count and once to take the page, so it
 * must be readable more than once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obvovik
{
    /// <summary>
    /// 分页列表：保存排序后的一页数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PagedList<T> : List<T>
    {
        /// <summary>
        /// 按sortExpression排序后取出第pageIndex页(从0开始)
        /// </summary>
        /// <param name="source">全部数据</param>
        /// <param name="pageIndex">页码，从0开始</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="sortExpression">排序的属性名，为空时保持原顺序</param>
        /// <param name="identityColumnName">主键属性名</param>
        public PagedList(IEnumerable<T> source, int pageIndex, int pageSize, string sortExpression, string identityColumnName)
        {
            PageIndex = pageIndex;
            SortExpression = sortExpression;
            IdentityColumnName = identityColumnName;
            // The count is taken before sorting and rounded up, so 11 items at 5 a page give 3
            // pages.
            TotalPageCount = (int)Math.Ceiling((double)source.Count() / pageSize);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                // GetProperty returns null for a name T lacks, and the query then fails when
                // AddRange runs it.
                var property = typeof(T).GetProperty(sortExpression);
                // OrderBy is stable, so items with equal values keep their original order.
                source = from item in source orderby property.GetValue(item, null) select item;
            }
            // Page 1 of 1..11 at size 5 skips 5 and takes 6..10, and a page past the end leaves
            // the list empty.
            AddRange(source.Skip(pageIndex * pageSize).Take(pageSize));
        }

        public int PageIndex { get; private set; }

        public int TotalPageCount { get; private set; }

        public string SortExpression { get; private set; }

        public string IdentityColumnName { get; private set; }
    }
}
