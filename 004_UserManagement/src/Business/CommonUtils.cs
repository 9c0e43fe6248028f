/*
 * Static helpers for a WPF desktop app. They cover design-mode and directory lookups that are
 * computed on first read and cached, DataContractSerializer-based saving, loading, cloning and
 * data comparison, in-place filtering of an observable list, and running work on a pool thread
 * while an invisible modal window blocks the UI. The app directory feeds the cache directory, and
 * the save and load pair both build paths of the form name.cache inside it, so a file must be
 * loaded with the same T it was saved with.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Linq;
using System.Windows.Threading;
using UserManagement.Classes;

namespace UserManagement.Business
{
    public static class CommonUtils
    {
        /// <summary>
        /// Null until first read, then holds the default value of the design-mode property taken
        /// from the DependencyObject metadata.
        /// </summary>
        private static bool? isDesignMode;
        public static bool IsDesignMode
        {
            get
            {
                if (!isDesignMode.HasValue)
                    isDesignMode = (Boolean)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
                return isDesignMode.Value;
            }
        }

        private static string appDirectory;

        public static string AppDirectory
        {
            get
            {
                // Computed once. Starting at the entry assembly's folder, the loop walks up parent
                // folders until it finds one named exactly "bin", and the app directory becomes
                // that folder's parent. For example, root\App\bin\Debug gives root\App. With no
                // such ancestor, GetDirectoryName eventually returns null and the assembly's own
                // folder is kept.
                if (appDirectory == null)
                {
                    appDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                    var fullPath = appDirectory;
                    // The comparison is case-sensitive, so a folder named "Bin" does not match.
                    while (fullPath != null && Path.GetFileName(fullPath) != "bin")
                    {
                        fullPath = Path.GetDirectoryName(fullPath);
                    }
                    if (fullPath != null)
                    {
                        appDirectory = Path.GetDirectoryName(fullPath);
                    }
                }

                return appDirectory;
            }
        }

        private static string cacheDirectory;

        public static string CacheDirectory
        {
            get
            {
                if (cacheDirectory == null)
                {
                    // The folder is created on first access, so reading this property can touch
                    // the file system. The path stays cached even if the folder is deleted later.
                    cacheDirectory =
                        Path.Combine(AppDirectory, "Cache");
                    if (!Directory.Exists(cacheDirectory))
                        Directory.CreateDirectory(cacheDirectory);
                }
                return cacheDirectory;
            }
        }

        public static void SaveDataObject<T>(string fileName, T entry)
        {
            var serializer = new DataContractSerializer(typeof(T));
            var path = Path.Combine(CacheDirectory, fileName + ".cache");
            // FileMode.Create truncates any existing file of that name, so each save fully
            // replaces the previous entry.
            using (var st = File.Open(path, FileMode.Create))
            {
                serializer.WriteObject(st, entry);
            }
        }

        /// <summary>
        /// Makes a deep copy by serializing to memory and reading it back. Only members that the
        /// data contract serializer writes survive the round trip.
        /// </summary>
        public static T CloneObject<T>(this T obj)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var memoryStream = new MemoryStream())
            {
                serializer.WriteObject(memoryStream, obj);
                // The stream must be rewound after writing, or ReadObject would start at the end
                // and find nothing to read.
                memoryStream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.ReadObject(memoryStream);
            }
        }

        /// <summary>
        /// Treats two values as equal when their serialized forms are identical rather than when
        /// Equals says so. The same reference, including both being null, returns true without
        /// serializing.
        /// </summary>
        public static bool CheckObjectsEqualsByData<T>(this T a, T b)
        {
            if (ReferenceEquals(a, b))
                return true;

            var serializer = new DataContractSerializer(typeof(T));
            using (var memoryStream = new MemoryStream())
            {
                serializer.WriteObject(memoryStream, a);
                using (var anotherMemoryStream = new MemoryStream())
                {
                    serializer.WriteObject(anotherMemoryStream, b);
                    // A length difference settles inequality without decoding any text.
                    if (memoryStream.Length != anotherMemoryStream.Length)
                        return false;

                    memoryStream.Seek(0, SeekOrigin.Begin);
                    anotherMemoryStream.Seek(0, SeekOrigin.Begin);

                    // Disposing the readers also closes the memory streams. The full serialized
                    // text must match exactly, so any differing serialized member makes the values
                    // unequal.
                    using (var reader = new StreamReader(memoryStream))
                    using (var anotherReader = new StreamReader(anotherMemoryStream))
                    {
                        string text = reader.ReadToEnd();
                        string anotherText = anotherReader.ReadToEnd();
                        return string.Equals(text, anotherText);
                    }
                }
            }
        }

        public static T LoadDataObject<T>(string fileName)
        {
            var serializer = new DataContractSerializer(typeof(T));
            var path = Path.Combine(CacheDirectory, fileName + ".cache");
            // FileMode.Open throws if no cache file exists for this name.
            using (var st = File.Open(path, FileMode.Open))
            {
                return (T)serializer.ReadObject(st);
            }
        }

        /// <summary>
        /// Rearranges filteredCol into the items of wholeCol that pass the filter, in wholeCol's
        /// order, and keeps matching entries in place instead of removing and re-adding them.
        /// filteredIndex is the slot the next passing item must occupy. A null filteredCol is
        /// replaced through the ref parameter, and the default comparer is reference identity.
        /// </summary>
        public static void FilterCollection<T>(ref ObservableCollectionEx<T> filteredCol, Func<T, bool> checkSatisfyFilter, IList<T> wholeCol, Func<T, T, bool> equalityComparer = null)
        {
            var filteredIndex = 0;
            if (filteredCol == null)
                filteredCol = new ObservableCollectionEx<T>();
            if (equalityComparer == null)
                equalityComparer = (x, y) => ReferenceEquals(x, y);
            filteredCol.BeginUpdate(false);
            bool colChanged = false;
            foreach (var item in wholeCol)
            {
                if (checkSatisfyFilter(item))
                {
                    // Before a passing item is placed, entries at the cursor that no longer pass
                    // the filter are dropped.
                    while (filteredIndex < filteredCol.Count - 1 && !checkSatisfyFilter(filteredCol[filteredIndex]))
                    {
                        filteredCol.RemoveAt(filteredIndex);
                        colChanged = true;
                    }

                    if (filteredIndex == filteredCol.Count)
                    {
                        filteredCol.Add(item);
                        colChanged = true;
                    }
                    else if (!equalityComparer(filteredCol[filteredIndex], item))
                    {
                        filteredCol.Insert(filteredIndex, item);
                        colChanged = true;
                    }
                    ++filteredIndex;
                }
            }
            // Anything left beyond the cursor after the scan is surplus and is removed.
            while (filteredIndex < filteredCol.Count)
            {
                filteredCol.RemoveAt(filteredIndex);
                colChanged = true;
            }
            filteredCol.EndUpdate(colChanged);
        }

        /// <summary>
        /// Runs operation on a pool thread while a zero-sized, borderless modal window blocks input
        /// to its owner. ShowDialog pumps messages until the worker closes the window through its
        /// dispatcher, after which res holds the result.
        /// </summary>
        public static T MakeOperationWithSuspendingUI<T>(Func<T> operation)
        {
            var hw = new Window();
            // Closing is cancelled while this flag is true, so the user cannot dismiss the
            // blocking window.
            var disallowClose = true;
            hw.Closing += (s, e) => e.Cancel = disallowClose;
            hw.ResizeMode = System.Windows.ResizeMode.NoResize;
            hw.ShowInTaskbar = false;
            hw.ShowActivated = false;
            hw.WindowStyle = WindowStyle.None;
            hw.Height = 0.0;
            hw.Width = 0.0;
            // SingleOrDefault gives a null owner when no window is active and throws if more than
            // one window reports being active.
            hw.Owner = Application.Current.Windows.Cast<Window>().SingleOrDefault(w => w.IsActive);
            var res = default(T);
            ThreadPool.QueueUserWorkItem((o) => 
            {
                try
                {
                    res = operation();
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Closing runs in finally so the UI unblocks even when operation throws; the
                    // exception itself is dropped on the worker thread and default(T) is returned.
                    hw.Dispatcher.Invoke(new Action(() =>
                    {
                        // The flag is cleared before Close so that the Closing handler lets the
                        // window close.
                        disallowClose = false;
                        hw.Close();
                    }), DispatcherPriority.Send);
                }
            });            
            
            hw.ShowDialog();
            return res;
        }

    }
}
