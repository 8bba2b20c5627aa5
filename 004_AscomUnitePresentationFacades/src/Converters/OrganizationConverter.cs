/*
 * Converts organization trees by hand between the service contract and the presentation model, and
 * into the extended OrganizationExModel. Each conversion copies the scalar fields, casts the kind
 * enum by numeric value, then recurses into the children so the whole subtree is rebuilt. Project
 * refreshes only a few fields of an existing model.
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
    public static class OrganizationConverter
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static OrganizationModel Convert(this OrganizationDataContract dataContract)
        {
            // A null contract yields null, which also ends the recursion at null children.
            if(dataContract == null)
            {
                return null;
            }

            // Kind is cast by its number, so any value the contract holds passes through as is;
            // Site is converted only when present.
            var model = new OrganizationModel
            {
                Comment = dataContract.Comment,
                Id = dataContract.Id,
                Timestamp = dataContract.Timestamp,
                Name = dataContract.Name,
                ParentId = dataContract.ParentId,
                ParentName = dataContract.ParentName,

                Site = dataContract.Site != null ? dataContract.Site.Convert() : null,

                IsSyncedFromAup = dataContract.IsSyncedFromAup,
                Kind = (OrganizationKindModel)dataContract.Kind,
            };

            // NullAsEmpty turns a missing child list into no iterations; Organizations is only
            // added to, so the model's constructor must provide it. A root with two children, each
            // with one child, makes five Convert calls.
            foreach(OrganizationDataContract child in dataContract.Children.NullAsEmpty())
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
        public static OrganizationDataContract Convert(this OrganizationModel model)
        {
            if(model == null)
            {
                return null;
            }

            // Children gets a fresh ObservableCollection, which is what lets the ICollection cast
            // below call Add.
            var dataContract = new OrganizationDataContract
            {
                Comment = model.Comment,
                Id = model.Id,
                Timestamp = model.Timestamp,
                Name = model.Name,
                ParentId = model.ParentId,
                ParentName = model.ParentName,

                Site = model.Site != null ? model.Site.Convert() : null,

                Kind = (OrganizationKindDataContract)model.Kind,
                IsSyncedFromAup = model.IsSyncedFromAup,
                Children = new ObservableCollection<OrganizationDataContract>(),
            };

            // Each child is converted recursively, so the contract's child order matches
            // model.Organizations.
            foreach(OrganizationModel child in model.Organizations)
            {
                ((ICollection<OrganizationDataContract>)dataContract.Children).Add(child.Convert());
            }

            return dataContract;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static OrganizationExModel ConvertToEx(this OrganizationModel model)
        {
            if(model == null)
            {
                return null;
            }

            // Site is assigned, not converted, so the Ex model and the source share one site
            // object; the extra Ex fields such as CustomKind are not set here.
            var modelEx = new OrganizationExModel
            {
                Comment = model.Comment,
                Id = model.Id,
                Timestamp = model.Timestamp,
                Name = model.Name,
                ParentId = model.ParentId,
                ParentName = model.ParentName,

                Site = model.Site,

                Kind = model.Kind,
                IsSyncedFromAup = model.IsSyncedFromAup,
                Organizations = new ObservableCollection<OrganizationExModel>(),
            };

            foreach (OrganizationModel child in model.Organizations)
            {
                modelEx.Organizations.Add(child.ConvertToEx());
            }

            return modelEx;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Project(this OrganizationModel source, OrganizationModel target)
        {
            // Only Kind, Name and Timestamp are copied; Id, Comment, parent fields, Site and child
            // organizations on target stay as they were.
            target.Kind = source.Kind;
            target.Name = source.Name;
            target.Timestamp = source.Timestamp;
        }
    }
}
