/*
 * Holds updateables; Update advances each, and GuiLibrary adds its typing text here.
 */
using Metis.Game;

namespace Metis.Services
{
    public interface IUpdateableManager
    {
        void Add(IUpdateable updateable);
        bool Remove(IUpdateable updateable);
        void Update();
    }
}
