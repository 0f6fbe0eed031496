// Stands in for the Windows Phone 8 platform: namespaces that src/ names in using directives and takes
// nothing from, each held by one internal placeholder type.
namespace System.Windows.Ink
{
    internal static class Placeholder
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal static class Placeholder
    {
    }
}

namespace System.Windows.Resources
{
    internal static class Placeholder
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    internal static class Placeholder
    {
    }
}
