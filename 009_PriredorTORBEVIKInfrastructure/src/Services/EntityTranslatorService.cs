/*
 * Routes a translation request to the first registered translator whose CanTranslate accepts the
 * target type and the source's runtime type. If none does, Translate throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using Priredor.TORBEVIK.Infrastructure.Interfaces;

namespace Priredor.TORBEVIK.Infrastructure.Services
{
    /// <summary>
    /// Holds the registered translators in registration order; the first one that accepts a type
    /// pair does the translation.
    /// </summary>
    public class EntityTranslatorService : IEntityTranslatorService
    {
        /// <summary>
        /// Duplicates are allowed, and an earlier registration for the same type pair always wins.
        /// </summary>
        private readonly List<IEntityTranslator> translators = new List<IEntityTranslator>();

        public bool CanTranslate(Type targetType, Type sourceType)
        {
            return FindTranslator(targetType, sourceType) != null;
        }

        public bool CanTranslate<TTarget, TSource>()
        {
            return CanTranslate(typeof(TTarget), typeof(TSource));
        }

        public object Translate(Type targetType, object source, params object[] param)
        {
            // The lookup uses the source's runtime type, and EntityMapperTranslator matches types
            // exactly, so a subclass of a registered source type finds no translator. A null
            // source throws NullReferenceException here.
            IEntityTranslator translator = FindTranslator(targetType, source.GetType());

            if (translator == null)
            {
                throw new ArgumentException(string.Format("No translator from {0} to {1} is registered", source.GetType(), targetType));
            }

            return translator.Translate(this, targetType, source, param);
        }

        public TTarget Translate<TTarget>(object source, params object[] param)
        {
            return (TTarget)Translate(typeof(TTarget), source, param);
        }

        public void RegisterEntityTranslator(IEntityTranslator translator)
        {
            translators.Add(translator);
        }

        /// <summary>
        /// Removes only the first occurrence of this translator; nothing happens if it was never
        /// registered.
        /// </summary>
        public void RemoveEntityTranslator(IEntityTranslator translator)
        {
            translators.Remove(translator);
        }

        private IEntityTranslator FindTranslator(Type targetType, Type sourceType)
        {
            return translators.Find(t => t.CanTranslate(targetType, sourceType));
        }
    }
}
