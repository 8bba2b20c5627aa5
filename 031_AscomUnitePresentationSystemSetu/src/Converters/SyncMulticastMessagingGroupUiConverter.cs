namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts a <see cref="SyncMulticastMessagingGroupModel"/> to a <see cref="SyncMulticastMessagingGroupUiModel"/>,
    /// naming its categories from the module categories; a category id the module does not hold is listed as incomplete or bad.
    /// </summary>
    public static class SyncMulticastMessagingGroupUiConverter
    {
        public static SyncMulticastMessagingGroupUiModel Convert(SyncMulticastMessagingGroupModel model, IEnumerable<CategoryModel> moduleCategories)
        {
            var group = UiMapper.Map<SyncMulticastMessagingGroupModel, SyncMulticastMessagingGroupUiModel>(model);
            var categoryIds = model.ModuleCategoryIds ?? Enumerable.Empty<int>();
            var categories = categoryIds.Select(id => moduleCategories.FirstOrDefault(category => category.ModuleCategoryId == id)).ToList();
            group.MemberCount = model.MessagingGroupMembers?.Count() ?? 0;
            group.CategoryNames = categories.Where(category => category != null).Select(category => category.Name).ToList();
            group.IncompleteOrBadCategories = categoryIds.Where((id, index) => categories[index] == null)
                .Select(id => new SyncMulticastMessagingGroupIncompleteOrBadCategory { ModuleCategoryId = id, Name = id.ToString() }).ToList();
            return group;
        }
    }
}
