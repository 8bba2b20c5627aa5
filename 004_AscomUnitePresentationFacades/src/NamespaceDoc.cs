using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Ascom.Unite.Presentation.Facades
{
  /// <exclude/> 
  [ExcludeFromCodeCoverage]
  [CompilerGenerated]
  partial class NamespaceDoc
  {
  }
}
