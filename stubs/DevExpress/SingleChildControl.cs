// Stand-in for the DevExpress WPF controls: the base that lets an editor, grid or bar manager show one hosted WPF element.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    public abstract class SingleChildControl : Control
    {
        private FrameworkElement child;

        static SingleChildControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SingleChildControl), new FrameworkPropertyMetadata(typeof(SingleChildControl)));
        }

        protected FrameworkElement HostedElement
        {
            get { return child; }
            set
            {
                if (child != null)
                    RemoveVisualChild(child);
                child = value;
                if (child != null)
                    AddVisualChild(child);
                InvalidateMeasure();
            }
        }

        protected override int VisualChildrenCount
        {
            get { return child == null ? 0 : 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return child;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (child == null)
                return new Size();
            child.Measure(constraint);
            return child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (child != null)
                child.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this && child != null)
                child.Focus();
        }
    }
}
