/*
 * A per-frame hook; UpdateableManager calls Update on each added item.
 */
namespace Metis.Game
{
    public interface IUpdateable
    {
        void Update();
    }
}
