/*
 * Contract taking command-line arguments as a string list, returning a bool.
 */
using System.Collections.Generic;
namespace Microsoft.Shell
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
