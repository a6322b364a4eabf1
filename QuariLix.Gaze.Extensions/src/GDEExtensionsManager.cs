/*
 * Loads extensions when constructed. Each .dll in the given folder is loaded, and each exported
 * concrete type with a parameterless constructor that implements an interface with the extension
 * interface's name is instantiated. Only after every instance exists does each one receive the
 * same data sheet through Init. Instances keep the order of the enumerated files and of the types
 * within each assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Gaze.Data;
using System.IO;
using System.Reflection;

namespace QuariLix.Gaze.Extensions
{
    public class GDEExtensionsManager
    {
        private IGDEExtension[] extensions;
        /// <summary>
        /// The setter is private, so the set stays as the constructor filled it.
        /// </summary>
        public IGDEExtension[] Extensions { get => extensions; private set => extensions = value; }

        private static IGDEExtension[] getExtensionsFromAssembly(Assembly assembly)
        {
            Type[] exportedTypes = assembly.GetExportedTypes();
            List<IGDEExtension> extensions = new List<IGDEExtension>();
            foreach (Type type in exportedTypes)
            {                
                // Matched by interface name only, so any same-named interface from another
                // namespace also qualifies. Abstract types and types without a parameterless
                // constructor can't be created, so they are passed over.
                string typeName = typeof(IGDEExtension).Name;
                if (type.GetInterface(typeName) != null && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    extensions.Add((IGDEExtension)Activator.CreateInstance(type));
            }
            return extensions.ToArray();
        }

        private static IGDEExtension[] getExtensionsFromFolder(string extensionsFolderPath)
        {
            // A missing folder stops construction with a DirectoryNotFoundException that names the
            // path.
            if (!Directory.Exists(extensionsFolderPath))
                throw new DirectoryNotFoundException("Folder " + extensionsFolderPath + " does not exists");
            string[] dllFiles = Directory.EnumerateFiles(extensionsFolderPath, "*.dll").ToArray();
            List<IGDEExtension> extensions = new List<IGDEExtension>();
            foreach (var file in dllFiles)
            {
                // Each file matching *.dll is loaded. A file that cannot be loaded as an assembly
                // throws out of the loop, so the scan returns no extensions at all.
                Assembly assembly = Assembly.LoadFrom(file);
                IGDEExtension[] assemblyExtensions = getExtensionsFromAssembly(assembly); 
                extensions.AddRange(assemblyExtensions);
            }
            return extensions.ToArray();
        }

        public GDEExtensionsManager(string extensionsFolderPath, IGazeDataSheet gazeData)
        {
            Extensions = getExtensionsFromFolder(extensionsFolderPath);
            // Init runs only after every extension has been created.
            foreach (IGDEExtension e in Extensions)
                e.Init(gazeData);
        }
    }
}
