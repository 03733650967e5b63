using System;

namespace Host
{
    /// <summary>
    /// Class: Host
    /// Summary: A stand-in for the CAD host, which is not rebuilt. As the host does, it loads the
    /// subassembly's assembly, creates the class and calls its methods.
    /// Usage: Host.exe assemblyPath classFullName method [method ...]
    /// </summary>
    class Host
    {
        static private void Main(string[] args)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFrom(args[0]);
            Type classType = asm.GetType(args[1], true);
            object subassembly = Activator.CreateInstance(classType);
            for (int i = 2; i < args.Length; i++)
            {
                classType.GetMethod(args[i]).Invoke(subassembly, null);
            }
        }
    }
}
