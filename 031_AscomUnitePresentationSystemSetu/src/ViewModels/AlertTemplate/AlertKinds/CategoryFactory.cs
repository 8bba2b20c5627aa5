/*
 * Builds the fixed list of alert categories offered for selection, starting with the no-category
 * entry and ending with X-ray.
 */
using System.Collections.Generic;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds
{
    public static class CategoryFactory
    {
        public static IReadOnlyCollection<CategoryBaseViewModel> GetCategories()
        {
            // Each call creates a new list and new view model instances. The list holds thirteen
            // categories. Categories that CategoryExtension.Convert can also build, such as
            // PatientMonitor or NurseCall, are not offered here.
            var categoryViewModels = new List<CategoryBaseViewModel>
            {
                new NoCategoryViewModel(),
                new CategoryACategoryViewModel(),
                new CategoryBCategoryViewModel(),
                new CategoryCCategoryViewModel(),
                new CategoryDCategoryViewModel(),
                new CategoryECategoryViewModel(),
                new CodeACategoryViewModel(),
                new CodeBCategoryViewModel(),
                new EmergencyCallCategoryViewModel(),
                new FireCategoryViewModel(),
                new LaboratoryCategoryViewModel(),
                new ServiceCallCategoryViewModel(),
                new XrayCategoryViewModel()
            };
            return categoryViewModels;
        }
    }
}
