/*
 * Converts extended organization trees by hand between contract and model, carrying the custom
 * kind, its id and the external identifier in both directions. Every conversion maps null to null
 * and recurses through the children, and Project refreshes a fixed set of six fields on an
 * existing model.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    #region Usings

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.UtilityLibrary.Extensions;

    #endregion

    /// <summary>
    /// 
    /// </summary>
    public static class OrganizationExConverter
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static OrganizationExModel Convert(this OrganizationExDataContract dataContract)
        {
            // Null input returns null, which also covers null entries among the children.
            if(dataContract == null)
            {
                return null;
            }

            // Kind is cast by number between the two enum types; Site converts only when present.
            var model = new OrganizationExModel
            {
                Comment = dataContract.Comment,
                Id = dataContract.Id,
                Timestamp = dataContract.Timestamp,
                Name = dataContract.Name,
                ParentId = dataContract.ParentId,
                ParentName = dataContract.ParentName,

                Site = dataContract.Site != null ? dataContract.Site.Convert() : null,

                Kind = (OrganizationKindModel)dataContract.Kind,
                CustomKindId = dataContract.CustomKindId,
                CustomKind = dataContract.CustomKind,
                ExternalIdentifier = dataContract.ExternalIdentifier,
                IsSyncedFromAup = dataContract.IsSyncedFromAup,
            };

            // A null Children list gives a leaf; otherwise each child contract is converted
            // recursively and appended to the model's Organizations, which the constructor must
            // supply.
            foreach(OrganizationExDataContract child in dataContract.Children.NullAsEmpty())
            {
                model.Organizations.Add(child.Convert());
            }

            return model;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static OrganizationExDataContract Convert(this OrganizationExModel model)
        {
            if(model == null)
            {
                return null;
            }

            // Children is seeded with an ObservableCollection so the ICollection cast below has a
            // collection to add to.
            var dataContract = new OrganizationExDataContract
            {
                Comment = model.Comment,
                Id = model.Id,
                Timestamp = model.Timestamp,
                Name = model.Name,
                ParentId = model.ParentId,
                ParentName = model.ParentName,

                Site = model.Site != null ? model.Site.Convert() : null,

                Kind = (OrganizationKindDataContract)model.Kind,
                CustomKindId = model.CustomKindId,
                CustomKind = model.CustomKind,
                ExternalIdentifier = model.ExternalIdentifier,
                IsSyncedFromAup = model.IsSyncedFromAup,

                Children = new ObservableCollection<OrganizationExDataContract>(),
            };

            // Children are converted depth first in model order, e.g. a root with three direct
            // children adds three converted subtrees.
            foreach(OrganizationExModel child in model.Organizations)
            {
                ((ICollection<OrganizationExDataContract>)dataContract.Children).Add(child.Convert());
            }

            return dataContract;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Project(this OrganizationExModel source, OrganizationExModel target)
        {
            // Copies six fields; Id, Comment, ParentId, ParentName, Site, IsSyncedFromAup and
            // children on target are not changed.
            target.Kind = source.Kind;
            target.Name = source.Name;
            target.Timestamp = source.Timestamp;
            target.CustomKindId = source.CustomKindId;
            target.CustomKind = source.CustomKind;
            target.ExternalIdentifier = source.ExternalIdentifier;
        }
    }
}
