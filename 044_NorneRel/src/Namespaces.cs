// Imported by the calculators; nothing of it is used. An empty namespace is seen only inside its
// own assembly, so it stands here.
namespace Editor.Extensions
{
}
