namespace Obvovik
{
    /// <summary>
    /// GridView的显示选项
    /// </summary>
    public class GridViewOption
    {
        /// <summary>
        /// 默认显示Edit/Delete按钮
        /// </summary>
        public GridViewOption()
        {
            ShowEditButton = true;
            ShowDeleteButton = true;
            EditButtonText = "Edit";
            EditAction = "Edit";
            DeleteButtonText = "Delete";
            DeleteAction = "Delete";
        }

        // Header captions, in the order of the columns shown; null shows the column names.
        public string[] Columns { get; set; }

        public bool ShowEditButton { get; set; }

        public bool ShowDeleteButton { get; set; }

        public string EditButtonText { get; set; }

        public string EditAction { get; set; }

        public string DeleteButtonText { get; set; }

        public string DeleteAction { get; set; }
    }
}
