/*
 * Contract for view models with a separate initialisation step.
 */
namespace Priredor.NortaRex.Client.Common.MVVM
{
    public interface IBaseViewModelInterface
    {
        void Init();
    }
}
