using System;
using Priredor.TORBEVIK.Infrastructure.Interfaces;

namespace Priredor.TORBEVIK.Infrastructure.EntityTranslators
{
    /// <summary>
    /// Base of a translator for one type pair: import turns a TFirst into a TSecond, export turns a
    /// TSecond into a TFirst; which one runs follows from the type of the source.
    /// </summary>
    public abstract class EntityMapperTranslator<TFirst, TSecond> : IEntityTranslator
    {
        public virtual bool CanTranslate(Type targetType, Type sourceType)
        {
            return (targetType == typeof(TFirst) && sourceType == typeof(TSecond)) ||
                   (targetType == typeof(TSecond) && sourceType == typeof(TFirst));
        }

        public bool CanTranslate<TTarget, TSource>()
        {
            return CanTranslate(typeof(TTarget), typeof(TSource));
        }

        public object Translate(IEntityTranslatorService service, Type targetType, object source, object[] param)
        {
            if (source is TSecond)
            {
                return TranslateToExport(service, (TSecond)source);
            }

            if (source is TFirst)
            {
                return TranslateToImport(service, (TFirst)source, param);
            }

            throw new ArgumentException("Source type not supported: " + source?.GetType(), "source");
        }

        public TTarget Translate<TTarget>(IEntityTranslatorService service, object source, object[] param)
        {
            return (TTarget)Translate(service, typeof(TTarget), source, param);
        }

        protected virtual TSecond TranslateToImport(IEntityTranslatorService service, TFirst value, object[] param)
        {
            throw new NotSupportedException();
        }

        protected abstract TFirst TranslateToExport(IEntityTranslatorService service, TSecond value);
    }
}
