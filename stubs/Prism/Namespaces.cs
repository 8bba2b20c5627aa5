// Stand-in for Prism 6: namespaces that files of this code base only name in using-lines.
namespace Prism.Ioc { internal static class NamespaceDoc { } }

namespace Prism.Wpf { internal static class NamespaceDoc { } }

namespace Prism.Logging { internal static class NamespaceDoc { } }

namespace Prism.Services { internal static class NamespaceDoc { } }

namespace Prism.Common { internal static class NamespaceDoc { } }

namespace Prism.Mef.Regions { internal static class NamespaceDoc { } }

namespace Prism.Mef.Wpf { internal static class NamespaceDoc { } }

namespace Prism.Mef.Composition { internal static class NamespaceDoc { } }

namespace Prism.Regions.Behaviors { internal static class NamespaceDoc { } }
