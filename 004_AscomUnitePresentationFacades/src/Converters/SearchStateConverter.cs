using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting different DataContracts to <see cref="SearchStateModel"/> objects (and vice versa).
/// </summary>
public static class SearchStateConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SearchStateConverter"/> class.
  /// </summary>
  static SearchStateConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="SyncMulticastMessagingGroupSearchResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="SyncMulticastMessagingGroupSearchResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.SyncMulticastMessagingGroupSearchResultDataContract dataContract)
  {
    // All search-result overloads map to one SearchStateModel type; the fields filled in depend on
    // the rule registered for each source type.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="SyncBroadcastMessagingGroupSearchResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="SyncBroadcastMessagingGroupSearchResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.SyncBroadcastMessagingGroupSearchResultDataContract dataContract)
  {
    // Broadcast group results go through their own mapping rule into the shared search-state
    // model.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="SyncSequentialMessagingGroupSearchResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="SyncSequentialMessagingGroupSearchResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.SyncSequentialMessagingGroupSearchResultDataContract dataContract)
  {
    // Sequential group results use the rule registered for their type.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="SyncUserSearchResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="SyncUserSearchResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.SyncUserSearchResultDataContract dataContract)
  {
    // The synchronised user search result has its own rule, separate from the plain user result
    // below.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="UserSearchResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="UserSearchResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.UserSearchResultDataContract dataContract)
  {
    // Plain user search results are mapped independently of the synchronised variant above.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="DeviceAddressSearchResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="DeviceAddressSearchResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.DeviceAddressSearchResultDataContract dataContract)
  {
    // Device address results are turned into search state through the same shared target type.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="MessagingGroupSearchResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="MessagingGroupSearchResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.MessagingGroupSearchResultDataContract dataContract)
  {
    // Messaging group results map through the rule registered for this contract.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="AssignmentRoleSearchResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="AssignmentRoleSearchResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.AssignmentRoleSearchResultDataContract dataContract)
  {
    // Assignment role results map through the rule registered for this contract.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="SiteResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="SiteResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.SiteResultDataContract dataContract)
  {
    // Site results use their own registered rule.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="UniteMessageResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="UniteMessageResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.UniteMessageResultDataContract dataContract)
  {
    // Message results map to search state through their own registered rule.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="UniteMessageArchiveItemResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="UniteMessageArchiveItemResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.UniteMessageArchiveItemResultDataContract dataContract)
  {
    // Archived message items have a rule separate from live message results.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="RtlsBadgeResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="RtlsBadgeResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.RtlsBadgeResultDataContract dataContract)
  {
    // Badge result lists map through their own registered rule.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="TitleSearchResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="TitleSearchResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.TitleSearchResultDataContract dataContract)
  {
    // Title search results map through their own registered rule.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="WorkShiftResultDataContract"/> to <see cref="SearchStateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="WorkShiftResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="SearchStateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SearchStateModel Convert(
    this DataContracts.WorkShiftResultDataContract dataContract)
  {
    // Work shift results map through their own registered rule.
    return Mapper.Map<Model.SearchStateModel>(dataContract);
  }
}
