// Stand-in for the WPF region adapters of the Composite Application Library v1: a ContentControl shows the one active
// view, a Selector (TabControl) shows all views and selects the active one.
// Only this file needs WPF; it loads only when a region is attached to a control.
using System;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Composite.Regions;

namespace Microsoft.Practices.Composite.Wpf.Regions
{
    internal static class RegionAdapters
    {
        public static IRegion CreateRegion(object target)
        {
            ContentControl content = target as ContentControl;
            if (content != null)
            {
                if (content.Content != null)
                    throw new InvalidOperationException("The ContentControl already has content.");
                SingleActiveRegion region = new SingleActiveRegion();
                ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += (s, e) =>
                    content.Content = region.ActiveViews.Count > 0 ? region.ActiveViews[0] : null;
                return region;
            }
            Selector selector = target as Selector;
            if (selector != null)
            {
                SingleActiveRegion region = new SingleActiveRegion();
                selector.ItemsSource = region.Views;
                ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += (s, e) =>
                    selector.SelectedItem = region.ActiveViews.Count > 0 ? region.ActiveViews[0] : null;
                selector.SelectionChanged += (s, e) =>
                {
                    if (e.OriginalSource == selector && selector.SelectedItem != null && region.Views.Contains(selector.SelectedItem))
                        region.Activate(selector.SelectedItem);
                };
                return region;
            }
            throw new ArgumentException("No region adapter for " + target.GetType().FullName + ".", "target");
        }
    }
}
