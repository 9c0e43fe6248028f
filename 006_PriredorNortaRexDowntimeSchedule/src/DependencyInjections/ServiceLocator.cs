/*
 * Keeps one StructureMap container in a static field, so any code can resolve services without
 * injection. Init replaces the container and Reset clears it. IsInitialized lets callers such as
 * LocalizeExtension check first, because every resolve method dereferences the field directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using StructureMap;

namespace Priredor.NortaRex.DowntimeScheduler.Client.DependencyInjections
{
    public class ServiceLocator
    {
        private static IContainer container;
        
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
            return container.GetInstance<T>();
        }

        /// <summary>
        /// TryGetInstance returns null or the type's default instead of throwing when nothing is
        /// registered for the type.
        /// </summary>
        public static T TryResolve<T>()
        {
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
            return container.GetAllInstances<T>();
        }

        public static IEnumerable ResolveAll(Type type)
        {
            return container.GetAllInstances(type);
        }
    }
}
