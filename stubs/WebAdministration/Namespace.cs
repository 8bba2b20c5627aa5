// Stand-in for Microsoft.Web.Administration: only the namespace, since the code loads the real IIS assembly by reflection.
namespace Microsoft.Web.Administration
{
    internal static class NamespaceDoc
    {
    }
}
