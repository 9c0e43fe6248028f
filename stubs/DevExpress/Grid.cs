// Stand-in for the DevExpress WPF grid (DevExpress.Xpf.Grid): GridControl with a TableView, built on WPF's DataGrid.
// A row handle is the row's index in the grid's current (filtered, grouped) order. Columns come from Columns; when none
// are declared, or AutoGenerateColumns is AddNew, a column is added for each public property of the rows; only a property
// with a public setter can be edited. Groups always show expanded, and there is no group or filter panel. FilterString
// takes the one form "[Field] = 'value'".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// This stub offers only None and AddNew, while DevExpress also has KeepOld and RemoveOld.
    /// </summary>
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew
    }

    /// <summary>
    /// This stub has no Cell mode, which DevExpress offers for selecting single cells.
    /// </summary>
    public enum MultiSelectMode
    {
        None,
        Row
    }

    /// <summary>
    /// This stub has no ShowAlways, which DevExpress offers besides Default and Never.
    /// </summary>
    public enum ShowFilterPanelMode
    {
        Default,
        Never
    }

    /// <summary>
    /// A plain class in this stub, so setting FieldName, Header or AllowEditing on a column already
    /// shown changes nothing until the columns are rebuilt. In DevExpress these are dependency
    /// properties whose changes show at once and can be bound.
    /// </summary>
    [RuntimeNameProperty("Name")]
    public class GridColumn
    {
        public GridColumn()
        {
            AllowEditing = true;
        }

        public string Name { get; set; }
        public string FieldName { get; set; }
        public object Header { get; set; }
        public bool AllowEditing { get; set; }
    }

    /// <summary>
    /// Empty in this stub, unlike DevExpress, whose args carry OldRow and NewRow.
    /// </summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class GridSelectionChangedEventArgs : EventArgs
    {
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    /// <summary>
    /// This stub's args give only Row, while DevExpress's also give the Column, the RowHandle and
    /// the Value.
    /// </summary>
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(object row)
        {
            Row = row;
        }

        public object Row { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>
    /// This stub's args give only Row and Cancel, while DevExpress's also give the Column, the
    /// RowHandle and the Value.
    /// </summary>
    public class ShowingEditorEventArgs : CancelEventArgs
    {
        public ShowingEditorEventArgs(object row)
        {
            Row = row;
        }

        public object Row { get; private set; }
    }

    public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);

    public class GridControl : SingleChildControl
    {
        private readonly ObservableCollection<GridColumn> columns = new ObservableCollection<GridColumn>();
        private readonly List<string> groupFields = new List<string>();
        private TableView view;
        private object dataSource;
        private string filterString;
        private bool refreshing;
        private bool columnsChanged;
        private Type shownRowType;

        public GridControl()
        {
            columns.CollectionChanged += (s, e) =>
            {
                columnsChanged = true;
                Refresh();
            };
            View = new TableView();
        }

        public ObservableCollection<GridColumn> Columns
        {
            get { return columns; }
        }

        public TableView View
        {
            get { return view; }
            set
            {
                if (view != null)
                    view.DataControl = null;
                view = value;
                HostedElement = view;
                if (view != null)
                {
                    view.DataControl = this;
                    columnsChanged = true;
                    Refresh();
                }
            }
        }

        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }

        /// <summary>The rows: a list, or the row type alone, which sets the columns and shows no rows.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Refresh();
            }
        }

        public string FilterString
        {
            get { return filterString; }
            set
            {
                filterString = value;
                Refresh();
            }
        }

        /// <summary>
        /// Read-only in this stub, unlike DevExpress, where SelectedItem can also be set or bound
        /// to select a row.
        /// </summary>
        public object SelectedItem
        {
            get { return view.Grid.SelectedItem; }
        }

        public IList SelectedItems
        {
            get { return view.Grid.SelectedItems; }
        }

        public object GetRow(int rowHandle)
        {
            ItemCollection items = view.Grid.Items;
            return rowHandle >= 0 && rowHandle < items.Count ? items[rowHandle] : null;
        }

        public void GroupBy(string fieldName)
        {
            if (!groupFields.Contains(fieldName))
                groupFields.Add(fieldName);
            Refresh();
        }

        /// <summary>Groups always show expanded.</summary>
        public void ExpandAllGroups()
        {
        }

        internal Type RowType
        {
            get
            {
                if (dataSource is Type)
                    return (Type)dataSource;
                IEnumerable rows = dataSource as IEnumerable;
                if (rows == null || dataSource is string)
                    return null;
                foreach (Type type in dataSource.GetType().GetInterfaces())
                {
                    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>) && type.GetGenericArguments()[0] != typeof(object))
                        return type.GetGenericArguments()[0];
                }
                foreach (object row in rows)
                {
                    if (row != null)
                        return row.GetType();
                }
                return null;
            }
        }

        private void Refresh()
        {
            if (view == null || refreshing)
                return;
            Type rowType = RowType;
            if (rowType != null && (AutoGenerateColumns == AutoGenerateColumnsMode.AddNew || columns.Count == 0))
            {
                refreshing = true;
                try
                {
                    foreach (PropertyInfo property in rowType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (property.GetIndexParameters().Length == 0 && !columns.Any(c => c.FieldName == property.Name))
                            columns.Add(new GridColumn { FieldName = property.Name, Header = property.Name });
                    }
                }
                finally { refreshing = false; }
            }
            if (columnsChanged || rowType != shownRowType)
                view.ShowColumns(rowType);
            columnsChanged = false;
            shownRowType = rowType;
            view.ShowRows(dataSource is IEnumerable && !(dataSource is string) ? (IEnumerable)dataSource : null, groupFields, ParseFilter(filterString));
        }

        private static Predicate<object> ParseFilter(string filter)
        {
            if (string.IsNullOrEmpty(filter))
                return null;
            Match match = Regex.Match(filter, @"^\s*\[([^\]]+)\]\s*=\s*'((?:[^']|'')*)'\s*$");
            if (!match.Success)
                throw new NotSupportedException("Filter not supported: " + filter);
            string field = match.Groups[1].Value;
            string value = match.Groups[2].Value.Replace("''", "'");
            return row => Convert.ToString(TableView.GetValue(row, field)) == value;
        }
    }

    public class TableView : SingleChildControl
    {
        private readonly DataGrid grid = new DataGrid();
        private readonly Dictionary<DataGridColumn, GridColumn> gridColumns = new Dictionary<DataGridColumn, GridColumn>();
        private object focusedRow;
        private bool autoWidth;

        public TableView()
        {
            grid.AutoGenerateColumns = false;
            grid.CanUserAddRows = false;
            grid.CanUserDeleteRows = false;
            grid.SelectionUnit = DataGridSelectionUnit.FullRow;
            grid.SelectionMode = DataGridSelectionMode.Single;
            grid.HeadersVisibility = DataGridHeadersVisibility.Column;
            FrameworkElementFactory header = new FrameworkElementFactory(typeof(TextBlock));
            header.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            header.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
            grid.GroupStyle.Add(new GroupStyle { HeaderTemplate = new DataTemplate { VisualTree = header } });
            grid.SelectionChanged += OnGridSelectionChanged;
            grid.BeginningEdit += OnGridBeginningEdit;
            grid.PreparingCellForEdit += OnGridPreparingCellForEdit;
            // The grid's cells mark mouse presses handled; the view's own MouseDown handlers still get them.
            grid.AddHandler(MouseDownEvent, new MouseButtonEventHandler((s, e) => e.Handled = false), true);
            PrintColumnHeaders = true;
            AllowEditing = true;
            HostedElement = grid;
        }

        public GridControl DataControl { get; internal set; }

        public bool AllowEditing
        {
            get { return !grid.IsReadOnly; }
            set { grid.IsReadOnly = !value; }
        }

        public bool AutoWidth
        {
            get { return autoWidth; }
            set
            {
                autoWidth = value;
                foreach (DataGridColumn column in grid.Columns)
                    column.Width = value ? new DataGridLength(1, DataGridLengthUnitType.Star) : DataGridLength.Auto;
            }
        }

        public MultiSelectMode MultiSelectMode
        {
            get { return grid.SelectionMode == DataGridSelectionMode.Single ? MultiSelectMode.None : MultiSelectMode.Row; }
            set { grid.SelectionMode = value == MultiSelectMode.None ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended; }
        }

        /// <summary>
        /// This stub only stores the value, and setting it to true shows no panel. In DevExpress it
        /// shows or hides the group panel.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool PrintAutoWidth { get; set; }
        public bool PrintColumnHeaders { get; set; }

        public IList SelectedRows
        {
            get { return grid.SelectedItems; }
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event GridSelectionChangedEventHandler SelectionChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event ShowingEditorEventHandler ShowingEditor;

        internal DataGrid Grid
        {
            get { return grid; }
        }

        public int[] GetSelectedRowHandles()
        {
            return grid.SelectedItems.Cast<object>().Select(row => grid.Items.IndexOf(row)).ToArray();
        }

        public void UnselectRow(int rowHandle)
        {
            object row = DataControl == null ? null : DataControl.GetRow(rowHandle);
            if (row != null)
                grid.SelectedItems.Remove(row);
        }

        public void BestFitColumns()
        {
            foreach (DataGridColumn column in grid.Columns)
                column.Width = DataGridLength.Auto;
        }

        /// <summary>
        /// CommitEdit with true also leaves editing mode, so the cell editor closes. DevExpress's
        /// PostEditor saves the value and leaves the editor open.
        /// </summary>
        public void PostEditor()
        {
            grid.CommitEdit(DataGridEditingUnit.Cell, true);
        }

        public void CancelRowEdit()
        {
            grid.CancelEdit(DataGridEditingUnit.Row);
        }

        /// <summary>The handle of the row under the mouse, or -1 when the mouse is on no row.</summary>
        public int GetRowHandleByMouseEventArgs(MouseEventArgs e)
        {
            // Because the search for a DataGridRow ends at a group header with no row found, group
            // rows get no handle here and give -1. DevExpress gives group rows negative handles
            // and reports a miss as GridControl.InvalidRowHandle.
            DependencyObject element = e.OriginalSource as DependencyObject;
            while (element != null && !(element is DataGridRow))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            return element == null ? -1 : ((DataGridRow)element).GetIndex();
        }

        /// <summary>The columns in their shown order, for printing and export.</summary>
        internal IList<GridColumn> VisibleColumns
        {
            get
            {
                return grid.Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex)
                    .Select(c => gridColumns[c]).ToList();
            }
        }

        /// <summary>The rows in their shown (filtered, grouped) order, for printing and export.</summary>
        internal IList<object> VisibleRows
        {
            get { return grid.Items.Cast<object>().Where(row => row != CollectionView.NewItemPlaceholder).ToList(); }
        }

        internal static object GetValue(object row, string fieldName)
        {
            object value = row;
            foreach (string name in fieldName.Split('.'))
            {
                if (value == null)
                    return null;
                PropertyInfo property = value.GetType().GetProperty(name);
                if (property == null)
                    return null;
                value = property.GetValue(value, null);
            }
            return value;
        }

        internal void ShowColumns(Type rowType)
        {
            grid.Columns.Clear();
            gridColumns.Clear();
            foreach (GridColumn column in DataControl.Columns)
            {
                PropertyInfo property = FindProperty(rowType, column.FieldName);
                bool editable = column.AllowEditing && property != null && property.GetSetMethod() != null;
                Binding binding = new Binding(column.FieldName)
                {
                    Mode = editable ? BindingMode.TwoWay : BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                Type type = property == null ? null : property.PropertyType;
                DataGridBoundColumn gridColumn = type == typeof(bool) || type == typeof(bool?)
                    ? (DataGridBoundColumn)new DataGridCheckBoxColumn() : new DataGridTextColumn();
                gridColumn.Binding = binding;
                gridColumn.Header = column.Header ?? column.FieldName;
                gridColumn.IsReadOnly = !editable;
                if (autoWidth)
                    gridColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                gridColumns.Add(gridColumn, column);
                grid.Columns.Add(gridColumn);
            }
        }

        internal void ShowRows(IEnumerable rows, IList<string> groupFields, Predicate<object> filter)
        {
            grid.ItemsSource = rows;
            grid.Items.GroupDescriptions.Clear();
            foreach (string field in groupFields)
                grid.Items.GroupDescriptions.Add(new PropertyGroupDescription(field));
            if (grid.Items.CanFilter)
                grid.Items.Filter = filter;
        }

        private static PropertyInfo FindProperty(Type type, string fieldName)
        {
            PropertyInfo property = null;
            foreach (string name in (fieldName ?? string.Empty).Split('.'))
            {
                if (type == null)
                    return null;
                property = type.GetProperty(name);
                type = property == null ? null : property.PropertyType;
            }
            return property;
        }

        private void OnGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != grid)
                return;
            GridSelectionChangedEventHandler selectionChanged = SelectionChanged;
            if (selectionChanged != null)
                selectionChanged(this, new GridSelectionChangedEventArgs());
            // The focused row here is the grid's SelectedItem, the first item of the selection.
            // With several rows selected, it need not be the row last clicked, as it would be in
            // DevExpress.
            object oldRow = focusedRow;
            focusedRow = grid.SelectedItem;
            FocusedRowChangedEventHandler focusedRowChanged = FocusedRowChanged;
            if (oldRow != focusedRow && focusedRowChanged != null)
                focusedRowChanged(this, new FocusedRowChangedEventArgs());
        }

        private void OnGridBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            ShowingEditorEventHandler handler = ShowingEditor;
            if (handler == null)
                return;
            ShowingEditorEventArgs args = new ShowingEditorEventArgs(e.Row.Item);
            handler(this, args);
            e.Cancel = args.Cancel;
        }

        private void OnGridPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            object row = e.Row.Item;
            GridColumn column = gridColumns[e.Column];
            CheckBox check = e.EditingElement as CheckBox;
            if (check != null)
            {
                // A click that starts the edit has already turned the box.
                if (!Equals(check.IsChecked, GetValue(row, column.FieldName)))
                    Dispatcher.BeginInvoke(new Action(() => RaiseCellValueChanging(row)));
                check.Click += (s, a) => RaiseCellValueChanging(row);
            }
            TextBox box = e.EditingElement as TextBox;
            if (box != null)
                box.TextChanged += (s, a) => RaiseCellValueChanging(row);
        }

        private void RaiseCellValueChanging(object row)
        {
            CellValueChangedEventHandler handler = CellValueChanging;
            if (handler != null)
                handler(this, new CellValueChangedEventArgs(row));
        }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    internal static class TreeListNamespace
    {
    }
}
