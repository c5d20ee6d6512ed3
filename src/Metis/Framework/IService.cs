/*
 * An empty marker interface implemented by GuiManager, TimerManager, TweenManager and
 * UpdateableManager.
 */
namespace Metis.Framework
{
    public interface IService
    {
    }
}
