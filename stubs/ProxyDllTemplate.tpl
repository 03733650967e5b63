// Stand-in for the CAD host's proxy template, which lies beside the host's executable. The
// subassembly class replaces its three tokens and compiles it into the proxy dll. Each method
// prints one line, so that a run shows the tokens were replaced and each call reached its own
// method.
using System;

namespace Autodesk.SubassemblyComposer.CivilRuntime
{
    public class %SubassemblyClassName_Proxy%
    {
        public void Draw()
        {
            Console.WriteLine("%SubassemblyClassName_Proxy%.Draw (%XamlFileName_Proxy%.xaml, %Version_Proxy%)");
        }

        public void GetLogicalNames()
        {
            Console.WriteLine("%SubassemblyClassName_Proxy%.GetLogicalNames (%XamlFileName_Proxy%.xaml, %Version_Proxy%)");
        }

        public void GetInputParameters()
        {
            Console.WriteLine("%SubassemblyClassName_Proxy%.GetInputParameters (%XamlFileName_Proxy%.xaml, %Version_Proxy%)");
        }

        public void GetOutputParameters()
        {
            Console.WriteLine("%SubassemblyClassName_Proxy%.GetOutputParameters (%XamlFileName_Proxy%.xaml, %Version_Proxy%)");
        }
    }
}
