/*
 * One member, Return, for objects that can be given back.
 */
namespace Metis.Utilities.Misc
{
    public interface IPoolable
    {
        void Return();
    }
}
