/*
 * A static holder for one StructureMap container that every Resolve method forwards to. Init
 * stores the container and replaces any earlier one, and Reset clears it. IsInitialized tells
 * whether a container is currently set. The TryResolve methods use StructureMap's TryGetInstance,
 * which gives null or default instead of throwing when the type has no registration.
 */
namespace UserManagement.DependencyInjections {
    using System;
    using System.Collections.Generic;

    using StructureMap;


    public class ServiceLocator {

        #region Data.

        private static IContainer container;

        #endregion

        #region Methods

        public static void Init(IContainer container) {
            ServiceLocator.container = container;
        }

        #endregion Methods


        #region Properties

        public static bool IsInitialized => container != null;

        #endregion Properties


        #region Methods

        public static void Reset() {
            container = null;
        }
        /// <summary>
        /// Dereferences the container directly, so every call made before Init or after Reset
        /// throws NullReferenceException.
        /// </summary>
        public static T Resolve<T>() {
            return container.GetInstance<T>();
        }

        public static T TryResolve<T>() {
            return container.TryGetInstance<T>();
        }

        public static object Resolve(Type type) {
            return container.GetInstance(type);
        }

        public static object TryResolve(Type type) {
            return container.TryGetInstance(type);
        }

        /// <summary>
        /// Returns every registered instance of T, which is empty when none are registered.
        /// </summary>
        public static IEnumerable<T> ResolveAll<T>() {
            return container.GetAllInstances<T>();
        }

        public static System.Collections.IEnumerable ResolveAll(Type type) {
            return container.GetAllInstances(type);
        }

        #endregion Methods
    }

}
