/*
 * Maps script class names to types and starts scripts by name. LoadScripts must run before
 * ExecuteScriptAsync, or the lookup by name throws. Every script gets the same ScriptCommands
 * instance, so a library added later is also visible to scripts built earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Metis.Tasking;

namespace Metis.Scripting.Services
{
    /// <summary>
    /// Finds the compiled scripts and runs one, by its name, on a background thread.
    /// </summary>
    public class ScriptManager : IScriptManager
    {
        private readonly ScriptCommands _commands = new ScriptCommands();
        private Dictionary<string, Type> _scripts = new Dictionary<string, Type>();

        public void AddLibrary<T>(T library)
        {
            _commands.AddLibrary<T>(library);
        }

        public void LoadScripts()
        {
            // Scans only the assembly that defines Script and keys each type by its short name;
            // two scripts with the same name in different namespaces make ToDictionary throw.
            _scripts = typeof(Script).Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(Script)) && !type.IsAbstract)
                .ToDictionary(type => type.Name);
        }

        public void ExecuteScriptAsync(string name)
        {
            // An unknown name throws KeyNotFoundException before anything starts; the script type
            // needs a constructor that takes ScriptCommands.
            var script = (Script)Activator.CreateInstance(_scripts[name], _commands);
            Concurrency.StartBackground(script.Execute);
        }
    }
}
