// The namespaces CST, CST.CSVFile and Debugger are imported by the game's files; a namespace exists only with a type in it.
namespace CST.CSVFile
{
    internal static class CsvNamespace { }
}

namespace Debugger
{
    internal static class DebuggerNamespace { }
}
