/*
 * Module fault exception kinds, numbered from 0 in declared order, so GeneralException is the
 * default; the last two name particular assertion failures.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum ModuleFaultExceptionKindModel
    {
        GeneralException,
        ModuleSynchronizationException,
        ModuleOperationException,
        ModuleCommunicationException,
        ModuleAssertionException,
        MissingCategoriesModuleAssertionException,
        UserWithUnsupportedCategoryModuleAssertionException
    }
}
