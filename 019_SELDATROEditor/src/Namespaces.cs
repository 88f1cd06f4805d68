// Namespaces the editor's files import and use nothing of. An empty namespace is seen only inside
// its own assembly, so they stand here.
namespace SELDATRO.CustomWindowsControls
{
}

namespace SELDATRO.LoggingFramework.Log
{
}

namespace LorviTor.SELDATROComand
{
}
