// Namespaces that LayoutPanel and QuerySimulationValueForm import and use nothing of. An empty
// namespace is seen only inside its own assembly, so they stand here.
namespace CircuitCalculator
{
}

namespace Definitions.Compilation
{
}
