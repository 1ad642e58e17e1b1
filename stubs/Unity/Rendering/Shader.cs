// Stand-in for the Unity engine (UnityEngine.Shader): a named shader; Find gives the one shader of that name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

        internal Shader() { }

        // Every shader name is "found": there are no shader files to look in.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!byName.TryGetValue(name, out Shader s) || s == null)
            {
                s = new Shader();
                s.name = name;
                byName[name] = s;
            }
            return s;
        }

        public int renderQueue { get; set; } = 2000;
        public bool isSupported { get { return true; } }
    }
}
