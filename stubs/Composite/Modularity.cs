// Stand-in for Microsoft.Practices.Composite.Modularity (Composite Application Library v1): the module contract.
namespace Microsoft.Practices.Composite.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
