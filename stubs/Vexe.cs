// Stand-in for the namespace of an inspector library: six delegate files import it and use
// nothing from it, so one empty type makes the namespace exist.
namespace Vexe.Runtime.Types
{
    internal static class Namespace
    {
    }
}
