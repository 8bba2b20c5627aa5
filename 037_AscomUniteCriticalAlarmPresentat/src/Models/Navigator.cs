/*
 * Static helpers that open one of two work-shift screens through Prism region navigation and then
 * announce which screen is shown. Each method runs three steps in a chain, each started from the
 * completion callback of the one before: load the shell into "ContentRegion", load the content
 * view into a region inside that shell, then load "ShiftSelector" into the shell's work-shift
 * region. Before that last step the helper detaches any ShiftSelector already in a region. When it
 * is placed, a SystemSetupNavigationEvent carries the content URI string to subscribers.
 */
using System;
using System.Linq;
using Prism.Events;
using Prism.Regions;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Views;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models
{
    public static class Navigator
    {
        /// <summary>
        /// The inner region names exist only once the shell view is loaded, which is why each
        /// request is made from the outer request's callback rather than in sequence.
        /// </summary>
        public static void NavigateToStaffScheduling(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            var contentDisplayUri = new Uri("ManageStaffView", UriKind.Relative);

            regionManager.RequestNavigate("ContentRegion",
                                          new Uri("ManageStaffShell", UriKind.Relative),
                                          result =>
                                              regionManager.RequestNavigate("ManageStaffContentRegion",
                                                                            contentDisplayUri,
                                                                            innerResult => {
                                                                                // ShiftSelector is exported as a shared part, so the
                                                                                // same instance is reused. It has to leave its old
                                                                                // region before it can be placed in the new one.
                                                                                RemoveSharedViewFromRegion(regionManager, typeof(ShiftSelector));

                                                                                regionManager.RequestNavigate("ManageStaffWorkShiftRegion",
                                                                                              new Uri("ShiftSelector", UriKind.Relative),
                                                                                              navigationResult => eventAggregator.GetEvent<Ascom.Unite.Presentation.Common.CompositeEvents.SystemSetupNavigationEvent>().Publish(contentDisplayUri.OriginalString));
                                                                            }));
        }

        public static void NavigateToStaffAssignment(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            var contentDisplayUri = new Uri("PatientAssignment", UriKind.Relative);

            regionManager.RequestNavigate("ContentRegion",
                                          new Uri("PatientAssignmentShell", UriKind.Relative),
                                          result =>
                                              regionManager.RequestNavigate("PatientAssignmentContentRegion",
                                                                            contentDisplayUri,
                                                                            innerResult => {
                                                                                RemoveSharedViewFromRegion(regionManager, typeof(ShiftSelector));

                                                                                regionManager.RequestNavigate("PatientAssignmentWorkShiftRegion", new Uri("ShiftSelector", UriKind.Relative),
                                                                                                                      navigationResult => eventAggregator.GetEvent<Ascom.Unite.Presentation.Common.CompositeEvents.SystemSetupNavigationEvent>().Publish(contentDisplayUri.OriginalString));
                                                                            }));
        }

        /// <summary>
        /// Matches on the exact runtime type, so subclasses are not found. Only the first region
        /// holding such a view is cleared. A type found in no region returns without change.
        /// </summary>
        private static void RemoveSharedViewFromRegion(IRegionManager regionManager, Type type)
        {
            var targetRegion = regionManager.Regions.FirstOrDefault(item => item.Views.Any(view => view.GetType() == type));
            if (targetRegion == null)
            {
                return;
            }

            var view          = targetRegion.Views.FirstOrDefault(item => item.GetType() == type);
            if (view != null)
            {
                targetRegion.Remove(view);
            }
        }
    }
}
