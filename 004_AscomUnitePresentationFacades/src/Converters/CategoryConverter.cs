/*
 * Converts categories between contract and model through AutoMapper, projects one model onto
 * another, and wraps a category as a broadcast member-or-candidate of a messaging group.
 */
using System;
using System.Linq;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class CategoryConverter
    {
        static CategoryConverter() => MapperInitializer.Initialize();

        /// <summary>
        /// protect(true) runs before the mapping and protect(false) runs in finally, so the flag is
        /// cleared again even when the mapping throws.
        /// </summary>
        public static void Project(this CategoryModel source, CategoryModel target, Action<bool> protect)
        {
            protect(true);
            try
            {
                Project(source, target);
            }
            finally
            {
                protect(false);
            }
        }

        public static void Project(this CategoryModel source, CategoryModel target)
        {
            // AutoMapper writes into the existing target instance instead of creating a new one,
            // so references to target stay valid.
            Mapper.Map(source, target);
        }

        public static CategoryModel Convert(this CategoryDataContract dataContract)
        {
            return Mapper.Map<CategoryModel>(dataContract);
        }

        public static CategoryDataContract Convert(this CategoryModel model)
        {
            return Mapper.Map<CategoryDataContract>(model);
        }

        public static MessagingGroupBroadcastMemberOrCandidateModel ConvertToMessagingGroupBroadcastMemberOrCandidateModel(
            this CategoryDataContract dataContract, MessagingGroupModel messagingGroup)
        {
            var result = new MessagingGroupBroadcastMemberOrCandidateModel()
            {
                Category = Mapper.Map<CategoryModel>(dataContract),
            };

            if (result.Category != null)
            {
                // messagingGroup and its BroadcastCategories are dereferenced, so neither may be
                // null. IsMember is true when any broadcast category Id equals the mapped
                // category's Id; only IsEnabledInGui is set, and IsSelectable is not assigned
                // here.
                result.IsMember = messagingGroup.BroadcastCategories.Any(item => item.Id == result.Category.Id);
            }

            result.IsEnabledInGui = true;

            return result;
        }
    }
}
