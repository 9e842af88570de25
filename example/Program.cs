/*
 * Prints to the console the output of GridView<Product>() for one page of seven sample products,
 * drawn as if in the List view of the Products controller. CreateHtmlHelper builds that view
 * setting: a route table, route values naming Products and List, a request for /Products/List, and
 * view data whose Model is the given object. Main reads a one-based page number and an optional
 * sort property from the arguments and turns them into a PagedList of page size 3 with "Id" as its
 * identity column.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Obvovik.Example
{
    public class Product
    {
        public Product(int id, string name, decimal price)
        {
            Id = id;
            Name = name;
            Price = price;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }
    }

    public static class Program
    {
        /// <summary>
        /// 模拟ProductsController的List页面：为model创建视图中的HtmlHelper
        /// </summary>
        public static HtmlHelper CreateHtmlHelper(object model)
        {
            var routes = new RouteCollection();
            // Links built from this table take the form controller/action/id, and id is left out
            // of the path when it is not given.
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { id = UrlParameter.Optional });
            var routeData = new RouteData();
            // These values stand for the current request, so URLs generated without a controller
            // or action name use Products and List.
            routeData.Values["controller"] = "Products";
            routeData.Values["action"] = "List";

            // The output the response writes goes to a StringWriter that is never read.
            var httpContext = new HttpContextWrapper(new HttpContext(
                new HttpRequest("", "http://localhost/Products/List", ""), new HttpResponse(new StringWriter())));
            var viewPage = new ViewPage();
            // The model given here becomes ViewData.Model, and a null model is passed through as
            // it is.
            viewPage.ViewData = new ViewDataDictionary(model);
            var viewContext = new ViewContext();
            viewContext.HttpContext = httpContext;
            viewContext.RouteData = routeData;
            viewContext.ViewData = viewPage.ViewData;
            return new HtmlHelper(viewContext, viewPage, routes);
        }

        /// <summary>
        /// 参数：PageIndex(从1开始，默认1) orderby(可选)
        /// </summary>
        public static void Main(string[] args)
        {
            // The argument is one-based and int.Parse throws on text that is not a number; "2"
            // becomes index 1 below and, unsorted, gives products 4 to 6.
            var pageIndex = args.Length > 0 ? int.Parse(args[0]) : 1;
            var orderby = args.Length > 1 ? args[1] : null;

            var products = new Product[]
            {
                new Product(1, "Tea", 3.5m),
                new Product(2, "Coffee", 4.2m),
                new Product(3, "Milk", 1.1m),
                new Product(4, null, 9.9m),
                new Product(5, "Bread", 2.4m),
                new Product(6, "Apple", 0.6m),
                new Product(7, "Honey", 7.3m),
            };
            // Seven products at 3 a page give a TotalPageCount of ceil(7/3) = 3.
            var model = new PagedList<Product>(products, pageIndex - 1, 3, orderby, "Id");
            Console.WriteLine(CreateHtmlHelper(model).GridView<Product>());
        }
    }
}
