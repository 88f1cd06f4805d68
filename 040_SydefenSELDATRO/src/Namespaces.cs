// Imported by Access; nothing of it is used. An empty namespace is seen only inside its own
// assembly, so it stands here.
namespace Sydefen.Definitions.InputOutput
{
}
