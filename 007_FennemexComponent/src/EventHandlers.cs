using System.ComponentModel;

namespace Fennemex.Component
{
    /// <summary>
    /// 列表项被选中时发生（TextBoxEx、AutoCompleteTextBox）
    /// </summary>
    public delegate void ItemSelectedEventHandler(object sender, ItemSelectedEventArgs e);

    /// <summary>
    /// 操作发生前（如粘贴），设置 e.Cancel 可取消该操作
    /// </summary>
    public delegate void OperationEventHandler(object sender, CancelEventArgs e);

    /// <summary>
    /// 点击操作列中的按钮时发生（DataGridViewEx）
    /// </summary>
    public delegate void RowDataActionEventHandler(object sender, DataGridViewActionCellMouseEventArgs e);

    public partial class DatagridViewCheckBoxHeaderCell
    {
        /// <summary>
        /// 点击列头复选框时发生
        /// </summary>
        public delegate void CheckBoxClickedHandler(int columnIndex, bool state);
    }
}
