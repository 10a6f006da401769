/*
 * A page opened on top of the home page. HomeScript's Back key closes the topmost child of the
 * canvas not tagged "permanent" through ClosePage, so every such page implements this.
 */
namespace AssemblyCSharp
{
    public interface PageInterface
    {
        void AddListener();

        void RemoveListner();

        void ClosePage();
    }
}
