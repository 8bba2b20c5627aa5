/*
 * Gives partial NamespaceDoc an empty public constructor marked never to be inlined.
 */
using System.Runtime.CompilerServices;

namespace Ascom.Unite.Presentation.Facades
{
    internal partial class NamespaceDoc
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NamespaceDoc()
        {
        }
    }
}
