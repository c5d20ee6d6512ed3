/*
 * Base for scripts, built by ScriptManager with shared commands and run in background.
 */
namespace Metis.Scripting
{
    public abstract class Script
    {
        protected ScriptCommands _commands;

        protected Script(ScriptCommands commands)
        {
            _commands = commands;
        }

        public abstract void Execute();
    }
}
