// Stand-in for the ILRuntime plug-in's AppDomain: the hot-patch assembly is loaded with .NET reflection and runs as ordinary compiled code; there is no interpreter.
using System;
using System.IO;
using System.Reflection;

namespace ILRuntime.Runtime.Enviorment
{
    public partial class AppDomain
    {
        private Assembly assembly;

        /// <summary>Loads the assembly from the stream, with its debug symbols when symbol is not null.</summary>
        public void LoadAssembly(Stream stream, Stream symbol)
        {
            byte[] image = ReadAll(stream);
            assembly = symbol == null ? Assembly.Load(image) : Assembly.Load(image, ReadAll(symbol));
        }

        /// <summary>The loaded assembly's type of that full name, or null.</summary>
        public Type GetType(string fullName)
        {
            return assembly == null ? null : assembly.GetType(fullName);
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
