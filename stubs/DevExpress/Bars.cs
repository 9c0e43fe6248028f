// Stand-in for the DevExpress WPF bars (DevExpress.Xpf.Bars): a BarManager shows each Bar as a WPF ToolBar docked where
// its BarDockInfo says, with a button for each item link, above (or beside) its content.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Bars
{
    public enum BarContainerType
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }

    public class BarDockInfo
    {
        public BarDockInfo()
        {
            ContainerType = BarContainerType.Top;
        }

        public BarContainerType ContainerType { get; set; }
    }

    [RuntimeNameProperty("Name")]
    public class BarButtonItem
    {
        public string Name { get; set; }
        public object Content { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
    }

    public class BarButtonItemLink
    {
        public string BarItemName { get; set; }
    }

    public class Bar
    {
        private readonly ObservableCollection<BarButtonItemLink> itemLinks = new ObservableCollection<BarButtonItemLink>();

        public Bar()
        {
            DockInfo = new BarDockInfo();
        }

        public string Caption { get; set; }
        public BarDockInfo DockInfo { get; set; }
        public ObservableCollection<BarButtonItemLink> ItemLinks
        {
            get { return itemLinks; }
        }
    }

    [ContentProperty("Child")]
    public class BarManager : SingleChildControl
    {
        private readonly DockPanel root = new DockPanel();
        private readonly ObservableCollection<BarButtonItem> items = new ObservableCollection<BarButtonItem>();
        private readonly ObservableCollection<Bar> bars = new ObservableCollection<Bar>();
        private UIElement child;

        public BarManager()
        {
            Items.CollectionChanged += (s, e) => Layout();
            Bars.CollectionChanged += (s, e) => Layout();
            HostedElement = root;
        }

        public ObservableCollection<BarButtonItem> Items
        {
            get { return items; }
        }

        public ObservableCollection<Bar> Bars
        {
            get { return bars; }
        }

        public UIElement Child
        {
            get { return child; }
            set
            {
                child = value;
                Layout();
            }
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            Layout();
        }

        /// <summary>
        /// Rebuilds every tray, toolbar and button from scratch, but only on initialization and on
        /// changes to Items, Bars or Child. Later edits to a bar's ItemLinks, Caption or DockInfo,
        /// or to an item's properties, show nothing until one of those happens. DevExpress bars
        /// update live.
        /// </summary>
        private void Layout()
        {
            if (!IsInitialized)
                return;
            root.Children.Clear();
            foreach (BarContainerType side in new[] { BarContainerType.Top, BarContainerType.Bottom, BarContainerType.Left, BarContainerType.Right })
            {
                Bar[] bars = Bars.Where(b => (b.DockInfo == null ? BarContainerType.Top : b.DockInfo.ContainerType) == side).ToArray();
                if (bars.Length == 0)
                    continue;
                ToolBarTray tray = new ToolBarTray();
                if (side == BarContainerType.Left || side == BarContainerType.Right)
                    tray.Orientation = Orientation.Vertical;
                DockPanel.SetDock(tray, side == BarContainerType.Top ? Dock.Top : side == BarContainerType.Bottom ? Dock.Bottom : side == BarContainerType.Left ? Dock.Left : Dock.Right);
                foreach (Bar bar in bars)
                {
                    ToolBar toolBar = new ToolBar { Header = bar.Caption };
                    foreach (BarButtonItemLink link in bar.ItemLinks)
                    {
                        BarButtonItem item = Items.FirstOrDefault(i => i.Name == link.BarItemName);
                        if (item != null)
                            toolBar.Items.Add(new Button { Content = item.Content, Command = item.Command, CommandParameter = item.CommandParameter });
                    }
                    tray.ToolBars.Add(toolBar);
                }
                root.Children.Add(tray);
            }
            if (child != null)
                root.Children.Add(child);
        }
    }
}
