// Stand-in for CLRSharp (the minigame IL interpreter): loads a module with System.Reflection and finds its types by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace CLRSharp
{
    public class CLRSharp_Environment
    {
        readonly ICLRSharp_Logger logger;
        readonly List<Assembly> modules = new List<Assembly>();

        public CLRSharp_Environment(ICLRSharp_Logger logger)
        {
            this.logger = logger;
        }

        public void LoadModule(Stream dllStream)
        {
            var memory = new MemoryStream();
            dllStream.CopyTo(memory);
            var assembly = Assembly.Load(memory.ToArray());
            modules.Add(assembly);
            logger.Log("CLRSharp: loaded module " + assembly.GetName().Name);
        }

        public ICLRType GetType(string name)
        {
            foreach (var module in modules)
            {
                var type = module.GetType(name);
                if (type != null)
                    return new CLRType(type);
            }
            foreach (var module in modules)
            {
                foreach (var type in module.GetTypes())
                {
                    if (type.Name == name)
                        return new CLRType(type);
                }
            }
            logger.Log_Error("CLRSharp: type not found: " + name);
            return null;
        }

        public ICLRType GetType(Type type)
        {
            return new CLRType(type);
        }
    }
}
