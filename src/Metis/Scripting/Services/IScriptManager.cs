/*
 * An empty interface that ScriptManager implements; it declares no members.
 */
namespace Metis.Scripting.Services
{
    public interface IScriptManager
    {
    }
}
