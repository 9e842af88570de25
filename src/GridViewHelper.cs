/*
 * Renders a sequence of objects as an HTML table string for MVC views. GridView builds the table,
 * calls RenderHeader for the head row and RenderRow once per item, then calls RenderPagerRow for
 * the page links at the foot. Columns are public property names of T, read by reflection. Header
 * cells link back to the current action with an orderby value, and each row can end with
 * Edit/Delete links that carry the item's identity value. All output goes through one
 * HtmlTextWriter over a StringWriter, so each RenderBeginTag is paired with a RenderEndTag in
 * nesting order. The data must be a PagedList<T>, which supplies the identity column and the
 * paging state.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.IO;
using System.Web.UI;
using System.Linq;
using System.Reflection;
using System.Web;

namespace Obvovik
{
    public static class GridViewHelper
    {
        /// <summary>
        /// 使用当前的ViewData中的数据来绘制GridView
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="helper"></param>
        /// <returns></returns>
        public static string GridView<T>(this HtmlHelper helper)
        {
            // Passing null as data makes the core overload fall back to ViewData.Model, and null
            // columns means every public property is shown.
            return helper.GridView<T>(null, null, new GridViewOption());
        }

        public static string GridView<T>(this HtmlHelper helper, object data)
        {
            return helper.GridView<T>(data, null, new GridViewOption());
        }

        public static string GridView<T>(this HtmlHelper helper, object data, string[] columns, GridViewOption options)
        {
            // The data is cast, not converted, so a non-null argument of another type throws here;
            // when it is null the view's model is used instead, and the model must also be
            // IEnumerable<T>.
            var list = (IEnumerable<T>)data;
            if (list == null)
                list = (IEnumerable<T>)helper.ViewData.Model;
            //如果没有指定要显示的列名，则使用所有的属性名
            if (columns == null)
                columns = (from p in typeof(T).GetProperties() select p.Name).ToArray();

            HtmlTextWriter writer = new HtmlTextWriter(new StringWriter());
            writer.RenderBeginTag(HtmlTextWriterTag.Table);


            writer.RenderBeginTag(HtmlTextWriterTag.Thead);
            RenderHeader(helper, writer, columns, options);
            writer.RenderEndTag();

            // The list is also cast to PagedList<T> for its identity column name and again for
            // paging, so a plain enumerable passes the first cast but throws InvalidCastException
            // here.
            string identityColumnName = ((PagedList<T>)list).IdentityColumnName;

            writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
            foreach (var item in list)
                RenderRow(helper, writer, columns, item, identityColumnName, options);

            writer.RenderEndTag();

            //添加分页行
            RenderPagerRow(helper, writer, (PagedList<T>)list, columns.Count() + (options.ShowEditButton || options.ShowDeleteButton ? 1 : 0));

            // Closes the table, with the pager row written after tbody as a direct child of the
            // table. Its span is the data columns plus one when the Edit/Delete column is shown,
            // e.g. 4 properties with the edit button on give 5.
            writer.RenderEndTag();
            // InnerWriter is the StringWriter created above, so its text is the whole table
            // markup.
            return writer.InnerWriter.ToString();
        }


        /// <summary>
        /// 绘制表头
        /// </summary>
        /// <param name="helper"></param>
        /// <param name="writer"></param>
        /// <param name="columns"></param>
        /// <param name="options"></param>
        private static void RenderHeader(HtmlHelper helper, HtmlTextWriter writer,
            string[] columns, GridViewOption options)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);


            int i = 0;
            foreach (var col in columns)
            {

                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                // Each header cell links to the current action with orderby set to the property
                // name, whatever display text is used.
                var action = (string)helper.ViewContext.RouteData.Values["action"];//当前的Action名称
                string link = null;
                if (options.Columns == null)
                {
                    link = helper.ActionLink(col, action, new { orderby = col }).ToHtmlString();
                }
                else
                {
                    // Display names in options.Columns are matched by position to columns, so it
                    // needs at least as many entries as there are columns shown; i only advances
                    // on this branch.
                    link = helper.ActionLink(options.Columns[i], action, new { orderby = col }).ToHtmlString();
                    i++;
                }
                writer.Write(link);
                writer.RenderEndTag();
            }
            bool isShowButton = options.ShowEditButton || options.ShowDeleteButton;
            if (isShowButton)
            {
                //添加一列，供Edit/Delete按钮
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                // The empty header cell keeps the head row as wide as the body rows, which get the
                // button cell.
                writer.Write(helper.Encode(""));
                writer.RenderEndTag();
            }

            writer.RenderEndTag();
        }

        /// <summary>
        /// 绘制内容行
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="helper"></param>
        /// <param name="writer"></param>
        /// <param name="columns"></param>
        /// <param name="item"></param>
        /// <param name="identityColumnName"></param>
        /// <param name="options"></param>
        private static void RenderRow<T>(HtmlHelper helper, HtmlTextWriter writer, string[] columns,
            T item, string identityColumnName, GridViewOption options)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            //显示内容列
            foreach (var col in columns)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                // A column name that is not a public property of T makes GetProperty return null
                // and this line throw; a null property value prints as an empty cell.
                var val = typeof(T).GetProperty(col).GetValue(item, null) ?? string.Empty;
                // Values are HTML-encoded, so markup in the data is shown as text.
                writer.Write(helper.Encode(val.ToString()));
                writer.RenderEndTag();
            }

            bool isShowButton = options.ShowEditButton || options.ShowDeleteButton;
            if (isShowButton)
            {
                // The identity value feeds the id route value of both links; identityColumnName
                // comes from the PagedList and must name a property of T.
                var id = typeof(T).GetProperty(identityColumnName).GetValue(item, null);

                //输出一列，显示Edit/Delete按钮
                writer.RenderBeginTag(HtmlTextWriterTag.Td);

                if (options.ShowEditButton)
                {
                    MvcHtmlString html = helper.ActionLink(options.EditButtonText,
                        options.EditAction, new { id });
                    writer.Write(html);
                    // The space separates the Edit link from a Delete link that may follow.
                    writer.Write(" ");
                }
                if (options.ShowDeleteButton)
                {
					// The onclick attribute asks the browser for a confirmation before the link is followed.
					MvcHtmlString html = helper.ActionLink(options.DeleteButtonText, options.DeleteAction, new { id }, new { onclick = "return confirm('确认删除?');" });
					writer.Write(html);
                }


                writer.RenderEndTag();
            }

            writer.RenderEndTag();
        }

        private static void RenderPagerRow<T>(HtmlHelper helper, HtmlTextWriter writer, PagedList<T> items, int columnCount)
        {
            // Largest number of page links shown before the list is cut down to a window with
            // ellipses.
            var totalAcceptPage = 10;
            // A single page needs no pager, so no row is written at all.
            if (items.TotalPageCount == 1)
                return;
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            // The attribute must be added before RenderBeginTag so that it lands on the td. The
            // span covers every column, the Edit/Delete one included.
            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, columnCount.ToString());

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            var action = (string)helper.ViewContext.RouteData.Values["action"];

            // PageIndex is zero-based while links carry one-based numbers, so passing PageIndex
            // unchanged points at the previous page: index 3 (page 4) links to page 3.
            if (items.PageIndex >= 1)
            {
                var previousLink = helper.ActionLink("<<<", action, new { PageIndex = items.PageIndex, SortExpression = items.SortExpression });
                writer.Write(previousLink + "&nbsp;");
            }

            //计算显示页码位起点,终点
            var contentStart = 0; //起点
            var contentEnd = items.TotalPageCount;//终点

            //超出定义显示最大页范围采用分页方式
            if (items.TotalPageCount > totalAcceptPage)
            {
                // With 10 allowed links this is ceil(5) - 1 = 4 indexes on each side of the
                // current one.
                var middlePage = (int)Math.Ceiling((double)totalAcceptPage / 2) - 1;
                contentStart = items.PageIndex - middlePage;
                contentEnd = items.PageIndex + middlePage;
                // Near the start (index below 8) pages 1 to 10 are shown, and near the end the
                // last 10. With 30 pages, index 15 gives indexes 11 to 18, shown as pages 12 to
                // 19. Index 25 gives an end of 29, which is above 26, so pages 21 to 30 are shown.
                if (contentStart < 4)
                {
                    contentEnd = totalAcceptPage;
                    contentStart = 0;
                }
                else if (contentEnd > items.TotalPageCount - 4)
                {
                    contentEnd = items.TotalPageCount;
                    contentStart = items.TotalPageCount - totalAcceptPage;
                }
            }
            //首页
            if (contentStart > 3)
            {
                // Pages 1 and 2 and an ellipsis stand in for the skipped head, which only happens
                // once the window starts past index 3.
                var firstLink = helper.ActionLink("1", action, new { PageIndex = 1, SortExpression = items.SortExpression });
                writer.Write(firstLink + "&nbsp;");

                var secondLink = helper.ActionLink("2", action, new { PageIndex = 2, SortExpression = items.SortExpression });
                writer.Write(secondLink + "&nbsp;");

                writer.Write("...");
            }
            //计数状态
            for (int i = contentStart; i < contentEnd; i++)
            {
                // The current page is bold text instead of a link.
                if (i == items.PageIndex)
                {
                    writer.Write(string.Format("<strong>{0}</strong>&nbsp;", i + 1));
                }
                else
                {
                    var pageLink = helper.ActionLink((i + 1).ToString(), action, new { PageIndex = i + 1, SortExpression = items.SortExpression });
                    writer.Write(pageLink + "&nbsp;");
                }
            }
            //末页
            if (contentEnd < items.TotalPageCount - 3)
            {
                // This mirrors the head: the last two pages follow an ellipsis when the window
                // ends more than three pages before the end, e.g. ending at 19 of 30.
                writer.Write("...");

                var secondLastLink = helper.ActionLink((items.TotalPageCount - 1).ToString(), action, new { PageIndex = items.TotalPageCount - 1, SortExpression = items.SortExpression });
                writer.Write(secondLastLink + "&nbsp;");

                var lastLink = helper.ActionLink(items.TotalPageCount.ToString(), action, new { PageIndex = items.TotalPageCount, SortExpression = items.SortExpression });
                writer.Write(lastLink + "&nbsp;");
            }

            // A next link appears while the one-based next page, PageIndex + 2, still exists.
            if (items.PageIndex + 2 <= items.TotalPageCount)
            {
                var nextLink = helper.ActionLink(">>>", action, new { PageIndex = items.PageIndex + 2, SortExpression = items.SortExpression });
                writer.Write(nextLink + "&nbsp;");
            }

            // Closes the td, then the tr.
            writer.RenderEndTag();
            writer.RenderEndTag();
        }
    }
}
