// Stand-in for the resource table an Android build compiles into the app: maps the ids of the app's
// generated Resource classes (Resource.designer.cs: nested Id, Layout, Drawable, String … classes, found in
// the assemblies registered with HostEnvironment) to names and to the files in the resource folders
// (HostEnvironment.ResourceDirectories), for layout inflation and menus.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;

namespace Android.Content.Res
{
    public static class ResourceTable
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, Dictionary<string, int>> idsByName = new Dictionary<string, Dictionary<string, int>>();
        static readonly Dictionary<string, Dictionary<int, string>> namesById = new Dictionary<string, Dictionary<int, string>>();
        static readonly List<Type> resourceClasses = new List<Type>();
        static int assembliesRead;

        /// <summary>
        /// Host hook: registers an app's or a part's Resource class (read by reflection: each nested class is a
        /// kind, "Id" → "id", each int field a name; its assembly is registered with HostEnvironment too) and
        /// the resource folders it ships (each holding layout/, menu/, values/ …).
        /// </summary>
        public static void Register(Type resourceClass, params string[] resourceFolders)
        {
            lock (gate)
            {
                if (resourceClass != null && !resourceClasses.Contains(resourceClass))
                {
                    resourceClasses.Add(resourceClass);
                    AddKinds(resourceClass);
                }
                foreach (var folder in (resourceFolders ?? new string[0]).Select(Path.GetFullPath))
                {
                    if (!HostEnvironment.ResourceDirectories.Contains(folder))
                    {
                        HostEnvironment.ResourceDirectories.Insert(0, folder);
                    }
                }
            }
            if (resourceClass != null)
            {
                HostEnvironment.RegisterAssembly(resourceClass.Assembly);
            }
            Resources.Instance.Reload();
        }

        /// <summary>Reads the Resource classes of app assemblies registered with HostEnvironment since the last look.</summary>
        static void Refresh()
        {
            var assemblies = HostEnvironment.Assemblies;
            if (assemblies.Count == assembliesRead)
            {
                return;
            }
            foreach (var assembly in assemblies.Skip(assembliesRead))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types.Where(t => t.Name == "Resource" && t.DeclaringType == null && !resourceClasses.Contains(t)))
                {
                    resourceClasses.Add(type);
                    AddKinds(type);
                }
            }
            assembliesRead = assemblies.Count;
        }

        static void AddKinds(Type resourceClass)
        {
            foreach (var nested in resourceClass.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
            {
                var kind = nested.Name == "Dimension" ? "dimen" : nested.Name.ToLowerInvariant();
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                             .Where(f => f.FieldType == typeof(int)))
                {
                    Add(kind, field.Name, (int)field.GetValue(null));
                }
            }
        }

        static void Add(string kind, string name, int id)
        {
            if (!idsByName.TryGetValue(kind, out var byName))
            {
                idsByName[kind] = byName = new Dictionary<string, int>();
                namesById[kind] = new Dictionary<int, string>();
            }
            byName[name] = id;
            if (!namesById[kind].ContainsKey(id))
            {
                namesById[kind][id] = name;
            }
        }

        /// <summary>The name an id has under a kind ("id", "layout", "string" …), or null.</summary>
        public static string NameOf(string kind, int id)
        {
            lock (gate)
            {
                Refresh();
                return namesById.TryGetValue(kind, out var byId) && byId.TryGetValue(id, out var name) ? name : null;
            }
        }

        /// <summary>The id a name has under a kind, or 0.</summary>
        public static int IdOf(string kind, string name)
        {
            lock (gate)
            {
                Refresh();
                return idsByName.TryGetValue(kind, out var byName) && byName.TryGetValue(name, out var id) ? id : 0;
            }
        }

        /// <summary>
        /// The id a layout reference names: "@+id/x", "@id/x", "@layout/y" in the app's table, "@android:id/z" in
        /// the framework's. A "@+id/x" the table lacks gets a fresh id, so that lookups in the same tree still work.
        /// </summary>
        public static int Resolve(string reference)
        {
            if (string.IsNullOrEmpty(reference) || reference[0] != '@')
            {
                return 0;
            }
            var body = reference.Substring(1).TrimStart('+');
            var slash = body.IndexOf('/');
            if (slash < 0)
            {
                return 0;
            }
            var kind = body.Substring(0, slash);
            var name = body.Substring(slash + 1);
            if (kind.StartsWith("android:", StringComparison.Ordinal))
            {
                return Android.Resource.IdOf(kind.Substring("android:".Length), name);
            }
            lock (gate)
            {
                var id = IdOf(kind, name);
                if (id == 0 && reference.StartsWith("@+", StringComparison.Ordinal))
                {
                    id = 0x7f7f0000 + (idsByName.TryGetValue(kind, out var known) ? known.Count : 0);
                    Add(kind, name, id);
                }
                return id;
            }
        }

        /// <summary>The file a resource id names in a folder kind ("layout", "menu", "xml" …), or null.</summary>
        public static string FindFile(string kind, int id)
        {
            var name = NameOf(kind, id);
            return name == null ? null : Resources.FindResourceFile(kind, name);
        }

        /// <summary>The text an attribute value stands for: a literal as written, "@string/x" the app's string.</summary>
        public static string ResolveText(string value)
        {
            if (value == null || !value.StartsWith("@string/", StringComparison.Ordinal))
            {
                return value;
            }
            var id = Resolve(value);
            try
            {
                return Resources.Instance.GetString(id);
            }
            catch (Resources.NotFoundException)
            {
                return value.Substring("@string/".Length);
            }
        }
    }
}
