namespace Priredor.TORBEVIK.Composite.Interfaces
{
    /// <summary>
    /// A view that is told when its region activates or deactivates it.
    /// </summary>
    public interface IVOBCompositeView
    {
        void OnViewActivated();

        void OnViewDeactivated();
    }
}
