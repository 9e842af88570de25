using System.Linq;
using System.Text.RegularExpressions;
using Obvovik.Example;
using Xunit;

namespace Obvovik.Tests
{
    public class GridViewHelperTests
    {
        private static Product[] Products(int count)
        {
            return (from i in Enumerable.Range(1, count) select new Product(i, "P" + i, i)).ToArray();
        }

        // The grid that a view draws of one page of source, with "Id" as the identity column.
        private static string Grid(Product[] source, int pageIndex, int pageSize, string sortExpression)
        {
            return Program.CreateHtmlHelper(new PagedList<Product>(source, pageIndex, pageSize, sortExpression, "Id")).GridView<Product>();
        }

        private static readonly Product[] Shop = new Product[]
        {
            new Product(1, "Tea", 3m),
            new Product(2, "Milk", 1m),
            new Product(3, "Coffee", 4m),
            new Product(4, "Apple", 2m),
        };

        // Job 1: both overloads draw a column per property, encoded, null as an empty cell.
        [Fact]
        public void GridView_RendersModelOrGivenData()
        {
            var list = new PagedList<Product>(new Product[] { new Product(1, "<b>Tea</b>", 3m), new Product(2, null, 1m) }, 0, 10, null, "Id");
            var html = Program.CreateHtmlHelper(list).GridView<Product>();

            Assert.True(html.IndexOf(">Id</a>") < html.IndexOf(">Name</a>") && html.IndexOf(">Name</a>") < html.IndexOf(">Price</a>"));
            Assert.Contains("<td>1</td><td>&lt;b&gt;Tea&lt;/b&gt;</td><td>3</td>", html);
            Assert.Contains("<td>2</td><td></td><td>1</td>", html);
            Assert.Equal(html, Program.CreateHtmlHelper(null).GridView<Product>(list));
        }

        // Job 2: a header link sends orderby, and the list is ordered by it before the page is cut.
        [Fact]
        public void SortByColumn_HeaderLinksAndOrderedPage()
        {
            var html = Grid(Shop, 0, 10, null);
            Assert.Contains("<a href=\"/Products/List?orderby=Name\">Name</a>", html);

            var page = new PagedList<Product>(Shop, 1, 2, "Name", "Id");
            Assert.Equal(new string[] { "Milk", "Tea" }, from p in page select p.Name);
        }

        // Job 3, and no button cells with both buttons off.
        [Fact]
        public void ChosenColumnsWithCaptions_NoButtons()
        {
            var options = new GridViewOption();
            options.Columns = new string[] { "Product", "Cost" };
            options.ShowEditButton = false;
            options.ShowDeleteButton = false;
            var list = new PagedList<Product>(Shop, 0, 10, null, "Id");
            var html = Program.CreateHtmlHelper(null).GridView<Product>(list, new string[] { "Name", "Price" }, options);

            Assert.Contains("<th><a href=\"/Products/List?orderby=Name\">Product</a></th><th><a href=\"/Products/List?orderby=Price\">Cost</a></th>", html);
            Assert.Contains("<td>Tea</td><td>3</td>", html);
            Assert.DoesNotContain("Id", html);
            Assert.DoesNotContain("<th></th>", html);
        }

        // Job 4: the default options end each row in Edit and Delete links; Delete asks first.
        [Fact]
        public void EditAndDeleteLinks()
        {
            var html = Grid(Shop, 0, 10, null);

            Assert.Contains("<th></th>", html);
            Assert.Contains("<td><a href=\"/Products/Edit/2\">Edit</a> <a ", html);
            var delete = Regex.Match(html, "<a [^>]*href=\"/Products/Delete/2\"[^>]*>Delete</a></td>").Value;
            Assert.Contains(" onclick=\"return confirm(&#39;确认删除?&#39;);\"", delete);
        }

        // Job 5: previous, numbers and next links carry the one-based page and the sort.
        [Fact]
        public void PagerRow_LinksAndCurrentPage()
        {
            var html = Grid(Shop, 1, 1, "Name");

            Assert.Contains("<td colspan=\"4\"><a href=\"/Products/List?PageIndex=1&amp;SortExpression=Name\">&lt;&lt;&lt;</a>&nbsp;"
                + "<a href=\"/Products/List?PageIndex=1&amp;SortExpression=Name\">1</a>&nbsp;<strong>2</strong>&nbsp;"
                + "<a href=\"/Products/List?PageIndex=3&amp;SortExpression=Name\">3</a>&nbsp;"
                + "<a href=\"/Products/List?PageIndex=4&amp;SortExpression=Name\">4</a>&nbsp;"
                + "<a href=\"/Products/List?PageIndex=3&amp;SortExpression=Name\">&gt;&gt;&gt;</a>&nbsp;</td>", html);
        }

        [Fact]
        public void PagerRow_NotWrittenForOnePage()
        {
            var html = Grid(Shop, 0, 4, null);
            Assert.DoesNotContain("colspan", html);
        }

        // Over 10 pages: a window round the current page, with 1 2 ... before and ... 49 50 after it.
        [Theory]
        [InlineData(0, 1, 10, false, true)]
        [InlineData(20, 17, 24, true, true)]
        [InlineData(49, 41, 50, true, false)]
        public void PagerWindow_OverTenPages(int pageIndex, int first, int last, bool head, bool tail)
        {
            var html = Grid(Products(50), pageIndex, 1, null);

            Assert.Contains("<strong>" + (pageIndex + 1) + "</strong>", html);
            for (int page = 1; page <= 50; page++)
            {
                bool shown = (page >= first && page <= last) || (head && page <= 2) || (tail && page >= 49);
                bool drawn = html.Contains("PageIndex=" + page + "\">" + page + "</a>") || html.Contains("<strong>" + page + "</strong>");
                Assert.True(shown == drawn, "page " + page);
            }
        }

        // Job 6: one zero-based page of the whole list, and the page count rounded up.
        [Fact]
        public void PagedList_CutsOnePage()
        {
            var page = new PagedList<int>(Enumerable.Range(1, 11), 1, 5, null, null);
            Assert.Equal(new int[] { 6, 7, 8, 9, 10 }, page);
            Assert.Equal(3, page.TotalPageCount);
        }
    }
}
