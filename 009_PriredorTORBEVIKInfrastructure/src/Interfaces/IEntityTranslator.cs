/*
 * Describes a pluggable type-conversion scheme. Each IEntityTranslator converts a source object to
 * a target type. IEntityTranslatorService answers the same CanTranslate and Translate calls, and
 * translators can be registered and removed at run time.
 */
namespace Priredor.TORBEVIK.Infrastructure.Interfaces
{
    public interface IEntityTranslator
    {
        bool CanTranslate(System.Type targetType, System.Type sourceType);
        bool CanTranslate<TTarget, TSource>();
        /// <summary>
        /// The service is passed in, so a translator can call back into it for nested values.
        /// </summary>
        object Translate(IEntityTranslatorService service, System.Type targetType, object source, object[] param);
        TTarget Translate<TTarget>(IEntityTranslatorService service, object source, object[] param);
    }

    public interface IEntityTranslatorService
    {
        bool CanTranslate(System.Type targetType, System.Type sourceType);
        bool CanTranslate<TTarget, TSource>();
        object Translate(System.Type targetType, object source, params object[] param);
        TTarget Translate<TTarget>(object source, params object[] param);
        void RegisterEntityTranslator(IEntityTranslator translator);
        void RemoveEntityTranslator(IEntityTranslator translator);
    }
}
