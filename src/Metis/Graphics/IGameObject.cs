/*
 * Destroy ends an object's life; Layout's version also destroys its components.
 */
namespace Metis.Graphics
{
    public interface IGameObject
    {
        void Destroy();
    }
}
