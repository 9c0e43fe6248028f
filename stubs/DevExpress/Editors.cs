// Stand-in for the DevExpress WPF editors (DevExpress.Xpf.Editors): TextEdit, DateEdit, ComboBoxEdit and CheckEdit, each
// hosting the matching WPF control (TextBox, DatePicker, ComboBox, CheckBox) and keeping EditValue in step with it.
// Validate is raised by DoValidate and on every change of EditValue; an invalid editor shows its error as tooltip.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Validation;

namespace DevExpress.Xpf.Editors.Validation
{
    /// <summary>
    /// This stub's args carry only Value, IsValid and ErrorContent, while DevExpress's
    /// ValidationEventArgs also gives ErrorType and a SetError method for reporting the error.
    /// </summary>
    public class ValidationEventArgs : EventArgs
    {
        public ValidationEventArgs(object value)
        {
            Value = value;
            IsValid = true;
        }

        public object Value { get; private set; }
        public bool IsValid { get; set; }
        public object ErrorContent { get; set; }
    }

    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Empty in this stub, unlike DevExpress, whose args carry OldValue and NewValue, so a handler
    /// here must read EditValue from the sender itself.
    /// </summary>
    public class EditValueChangedEventArgs : EventArgs
    {
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public abstract class BaseEdit : SingleChildControl
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        private readonly Control editor;
        private bool updating;

        protected BaseEdit(Control editor)
        {
            this.editor = editor;
            HostedElement = editor;
        }

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public event EditValueChangedEventHandler EditValueChanged;

        public event ValidationEventHandler Validate;

        public bool DoValidate()
        {
            ValidationEventArgs args = new ValidationEventArgs(EditValue);
            ValidationEventHandler handler = Validate;
            if (handler != null)
                handler(this, args);
            if (args.IsValid)
            {
                ClearValue(ToolTipProperty);
                editor.ClearValue(BorderBrushProperty);
            }
            else
            {
                ToolTip = args.ErrorContent;
                editor.BorderBrush = Brushes.Red;
            }
            return args.IsValid;
        }

        /// <summary>Called by a subclass when its WPF control changed the value.</summary>
        protected void SetEditValueFromEditor(object value)
        {
            if (updating)
                return;
            updating = true;
            try { EditValue = value; }
            finally { updating = false; }
        }

        /// <summary>Shows a new EditValue in the WPF control.</summary>
        protected abstract void ShowEditValue(object value);

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BaseEdit edit = (BaseEdit)d;
            if (!edit.updating)
            {
                edit.updating = true;
                try { edit.ShowEditValue(e.NewValue); }
                finally { edit.updating = false; }
            }
            EditValueChangedEventHandler handler = edit.EditValueChanged;
            if (handler != null)
                handler(edit, new EditValueChangedEventArgs());
            if (edit.Validate != null)
                edit.DoValidate();
        }
    }

    public class TextEdit : BaseEdit
    {
        private readonly TextBox box;

        public TextEdit()
            : this(new TextBox())
        {
        }

        private TextEdit(TextBox box)
            : base(box)
        {
            this.box = box;
            box.SetBinding(VerticalContentAlignmentProperty, new Binding("VerticalContentAlignment") { Source = this });
            box.TextChanged += (s, e) => SetEditValueFromEditor(box.Text);
        }

        public string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public bool IsReadOnly
        {
            get { return box.IsReadOnly; }
            set { box.IsReadOnly = value; }
        }

        public TextWrapping TextWrapping
        {
            get { return box.TextWrapping; }
            set { box.TextWrapping = value; }
        }

        public bool AcceptsReturn
        {
            get { return box.AcceptsReturn; }
            set { box.AcceptsReturn = value; }
        }

        public void SelectAll()
        {
            box.SelectAll();
        }

        protected override void ShowEditValue(object value)
        {
            box.Text = value == null ? string.Empty : value.ToString();
        }
    }

    public class DateEdit : BaseEdit
    {
        private readonly DatePicker picker;

        public DateEdit()
            : this(new DatePicker())
        {
        }

        private DateEdit(DatePicker picker)
            : base(picker)
        {
            this.picker = picker;
            picker.SelectedDateChanged += (s, e) => SetEditValueFromEditor(picker.SelectedDate);
        }

        protected override void ShowEditValue(object value)
        {
            picker.SelectedDate = value == null ? (DateTime?)null : Convert.ToDateTime(value);
        }
    }

    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox check;

        public CheckEdit()
            : this(new CheckBox())
        {
        }

        private CheckEdit(CheckBox check)
            : base(check)
        {
            this.check = check;
            RoutedEventHandler changed = (s, e) => SetEditValueFromEditor(check.IsChecked);
            check.Checked += changed;
            check.Unchecked += changed;
            check.Indeterminate += changed;
            SetEditValueFromEditor(check.IsChecked);
        }

        public object Content
        {
            get { return check.Content; }
            set { check.Content = value; }
        }

        public bool? IsChecked
        {
            get { return check.IsChecked; }
            set { check.IsChecked = value; }
        }

        protected override void ShowEditValue(object value)
        {
            check.IsChecked = value as bool?;
        }
    }

    public class ListItemCollection : ObservableCollection<object>
    {
        public void AddRange(IEnumerable<object> items)
        {
            foreach (object item in items)
                Add(item);
        }
    }

    public class ComboBoxEditItem : ComboBoxItem
    {
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            TextSearch.SetText(this, newContent == null ? string.Empty : newContent.ToString());
        }
    }

    public class ComboBoxEdit : BaseEdit
    {
        private readonly ComboBox combo;
        private readonly ListItemCollection items = new ListItemCollection();

        public ComboBoxEdit()
            : this(new ComboBox())
        {
        }

        private ComboBoxEdit(ComboBox combo)
            : base(combo)
        {
            this.combo = combo;
            combo.IsEditable = true;
            combo.ItemsSource = items;
            combo.SelectionChanged += (s, e) =>
            {
                SetEditValueFromEditor(combo.SelectedItem);
                RoutedEventHandler handler = SelectedIndexChanged;
                if (handler != null)
                    handler(this, new RoutedEventArgs());
            };
        }

        public event RoutedEventHandler SelectedIndexChanged;

        public ListItemCollection Items
        {
            get { return items; }
        }

        public System.Collections.IEnumerable ItemsSource
        {
            get { return combo.ItemsSource == items ? null : combo.ItemsSource; }
            set { combo.ItemsSource = value ?? items; }
        }

        public object SelectedItem
        {
            get { return combo.SelectedItem; }
            set { combo.SelectedItem = value; }
        }

        public int SelectedIndex
        {
            get { return combo.SelectedIndex; }
            set { combo.SelectedIndex = value; }
        }

        public string Text
        {
            get { return combo.Text; }
            set { combo.Text = value; }
        }

        public bool IsTextEditable
        {
            get { return combo.IsEditable; }
            set { combo.IsEditable = value; }
        }

        protected override void ShowEditValue(object value)
        {
            combo.SelectedItem = value;
        }
    }
}
