using System;
using System.Collections.Generic;
using StructureMap;

namespace Priredor.TORBEVIK.Modules.Common.DependencyInjections
{
    /// <summary>
    /// Holds one static StructureMap container that the whole process shares and resolves services
    /// from it. Init must run before any Resolve call. Reset clears the container, and
    /// IsInitialized reports whether one is currently set.
    /// </summary>
    public class ServiceLocator
    {
        private static IContainer container;

        /// <summary>
        /// Each call replaces the previous container, so instances resolved earlier keep coming
        /// from the old one.
        /// </summary>
        public static void Init(IContainer container)
        {
            ServiceLocator.container = container;
        }

        public static bool IsInitialized => container != null;

        public static void Reset()
        {
            container = null;
        }

        public static T Resolve<T>()
        {
            // This uses the held container as is, so callers must make sure Init has already run.
            return container.GetInstance<T>();
        }

        public static T TryResolve<T>()
        {
            // With StructureMap, TryGetInstance returns null instead of throwing when the type
            // cannot be resolved.
            return container.TryGetInstance<T>();
        }

        public static object Resolve(Type type)
        {
            return container.GetInstance(type);
        }

        public static object TryResolve(Type type)
        {
            return container.TryGetInstance(type);
        }

        public static IEnumerable<T> ResolveAll<T>()
        {
            // This returns every registered instance of T. If none are registered, the result is
            // empty.
            return container.GetAllInstances<T>();
        }

        public static System.Collections.IEnumerable ResolveAll(Type type)
        {
            return container.GetAllInstances(type);
        }
    }
}
