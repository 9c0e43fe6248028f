// Stand-in for Microsoft.Practices.Composite.Regions and Microsoft.Practices.Composite.Wpf.Regions (Composite Application
// Library v1): regions hold named views and track which are active; the region manager holds regions by name.
// No WPF type here, so these load under Mono; the WPF controls that show a region are in RegionAdapters.cs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.Composite.Regions;

namespace Microsoft.Practices.Composite.Regions
{
    public interface IRegion
    {
        ReadOnlyObservableCollection<object> Views { get; }
        ReadOnlyObservableCollection<object> ActiveViews { get; }
        void Add(object view, string viewName);
        void Activate(object view);
        void Deactivate(object view);
        object GetView(string viewName);
    }

    public interface IRegionManager
    {
        IDictionary<string, IRegion> Regions { get; }
        void AttachNewRegion(object regionTarget, string regionName);
    }
}

namespace Microsoft.Practices.Composite.Wpf.Regions
{
    /// <summary>A region where at most one view is active; activating a view deactivates the others.</summary>
    public class SingleActiveRegion : IRegion
    {
        private readonly ObservableCollection<object> views = new ObservableCollection<object>();
        private readonly ObservableCollection<object> activeViews = new ObservableCollection<object>();
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public SingleActiveRegion()
        {
            Views = new ReadOnlyObservableCollection<object>(views);
            ActiveViews = new ReadOnlyObservableCollection<object>(activeViews);
        }

        public ReadOnlyObservableCollection<object> Views { get; private set; }
        public ReadOnlyObservableCollection<object> ActiveViews { get; private set; }

        public void Add(object view, string viewName)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            if (views.Contains(view))
                throw new InvalidOperationException("The view is already in the region.");
            if (viewName != null)
            {
                if (names.ContainsKey(viewName))
                    throw new InvalidOperationException("The region already holds a view named " + viewName + ".");
                names.Add(viewName, view);
            }
            views.Add(view);
        }

        public void Activate(object view)
        {
            if (!views.Contains(view))
                throw new ArgumentException("The view is not in the region.", "view");
            foreach (object active in new List<object>(activeViews))
            {
                if (active != view)
                    Deactivate(active);
            }
            if (!activeViews.Contains(view))
                activeViews.Add(view);
        }

        public void Deactivate(object view)
        {
            activeViews.Remove(view);
        }

        public object GetView(string viewName)
        {
            object view;
            return viewName != null && names.TryGetValue(viewName, out view) ? view : null;
        }
    }

    public class RegionManager : IRegionManager
    {
        private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

        public IDictionary<string, IRegion> Regions
        {
            get { return regions; }
        }

        /// <summary>
        /// Makes a ContentControl or Selector (e.g. TabControl) show a new region registered under regionName.
        /// </summary>
        public void AttachNewRegion(object regionTarget, string regionName)
        {
            if (regionTarget == null)
                throw new ArgumentNullException("regionTarget");
            regions.Add(regionName, RegionAdapters.CreateRegion(regionTarget));
        }
    }
}
