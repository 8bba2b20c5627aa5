/*
 * Handles the settings screen's team editing, team icon upload, static assignment, automatic shift
 * scheduling, clearing of past shifts, and the loading of events, settings and user roles for the
 * selected unit. Team editing works on a mapped copy held in CurrentTeam. The copy goes back to
 * the server and the result is mapped into the listed team. An uploaded icon lives in a single
 * extra NoSpecific entry kept at the end of AllTeams, which EditTeam, UploadTeamIcon and
 * RemoveAnyUploadedIconFromAllTeams all rely on. Server calls run as tasks whose continuations
 * update bound state, mostly on the captured UI context or through Dispatcher.BeginInvoke. Each
 * long call raises a BusyWaiter key and lowers the same key when it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Media;
using System.Security;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Resources;

using Microsoft.Win32;

using Prism.Mef;
using Prism.Logging;
using Prism.Regions;
using Prism.Events;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;

using AutoMapper;

using Ascom.Unite;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using Ascom.Unite.Services.Commands.DataContracts;

using Ascom.Unite.CriticalAlarm.Presentation.Common.ViewModels;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications;

using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    #region WorkShiftSettingsShellViewModel class

    public partial class WorkShiftSettingsShellViewModel :
ValidationObject
    {
        /// <summary>
        /// Edits go to a mapped copy, and the messaging group is mapped separately, so the listed
        /// team keeps its values until UpdateTeam maps the server result back into it.
        /// </summary>
        private void EditTeam( TeamWithOptionalIconModel team )
        {
            CurrentTeam = Mapper.Map< TeamWithOptionalIconModel >( team );
            CurrentTeam.MessagingGroup = Mapper.Map< MessagingGroupModel >( team.MessagingGroup );

            // Outside the React strategies AllTeams leaves out the kinds in use; editing offers the
            // team's own kind too, and cancel or save takes the kinds in use out again.
            if( !strategy.OneOf( WorkShiftStrategy.WebReact, WorkShiftStrategy.TemplateBasedReact ) )
                ResetAllTeams( teams.Where( t => t != team ) );

            // A team with its own icon has that icon placed in the upload holder, the last
            // AllTeams entry, and the holder is appended first if the last entry carries no icon.
            // Otherwise the stock entry of the team's kind is selected, and First needs an entry
            // of that kind to be present in AllTeams.
            if ( team.UploadedIcon != null && team.UploadedIcon.Length > 0 )
            {
                if( AllTeams.Last().UploadedIcon == null || AllTeams.Last().UploadedIcon.Length == 0 )
                    AllTeams.Add( new TeamWithOptionalIconModel() { Kind = TeamKind.NoSpecific } );

                AllTeams.Last().UploadedIcon = team.UploadedIcon;
                CurrentTeamIcon = AllTeams.Last();
            }
            else
                CurrentTeamIcon = AllTeams.First( t => t.Kind == team.Kind );
        }

        /// <summary>
        /// Discards the working copy and the icon choice, and gives AllTeams back its reduced set
        /// of kinds outside the React strategies.
        /// </summary>
        private void CancelEditTeam()
        {
            CurrentTeam = new TeamWithOptionalIconModel();
            CurrentTeamIcon = null;
            if( !strategy.OneOf( WorkShiftStrategy.WebReact, WorkShiftStrategy.TemplateBasedReact ) )
                ResetAllTeams( teams );
        }

        /// <summary>
        /// Does nothing unless an icon entry is chosen and the name is non-empty. The icon entry's
        /// Kind and bytes are copied onto the team before it is sent.
        /// </summary>
        private void UpdateTeam()
        {
            if( CurrentTeamIcon != null && !string.IsNullOrEmpty( CurrentTeamName ) )
            {
                currentTeam.Kind = currentTeamIcon.Kind;
                currentTeam.UploadedIcon = currentTeamIcon.UploadedIcon;

                // In the Autonomous and OnCall strategies the messaging group's name follows the
                // team name.
                if ( strategy.OneOf( WorkShiftStrategy.Autonomous, WorkShiftStrategy.OnCall ) )
                    currentTeam.MessagingGroup.Name = CurrentTeamName;

                // The continuation runs on the synchronization context captured here, so
                // UpdateTeam must be called on the UI thread. On a fault nothing is reset, and the
                // edit stays open for another try.
                UserAssignmentFacade.Instance.UpdateTeamWithOptionalIcon( currentTeam, MessagingGroupExceptionHandler ).ContinueWith(
                    t =>
                    {
                        if( !t.IsFaulted )
                        {
                            // The team is matched by Id in the listed teams, and First needs it to
                            // be present. The server result is mapped into that existing object so
                            // bindings to it stay intact.
                            var teamInSource = teams.First( target => target.Id == currentTeam.Id );
                            Mapper.Map( t.Result, teamInSource );
                            teamsViewSource.View.Refresh();

                            CurrentTeam = new TeamWithOptionalIconModel();
                            CurrentTeamIcon = null;

                            // remove uploaded icon from TeamIcons(working copy of DB team icons)
                            RemoveAnyUploadedIconFromAllTeams();
                            if( !strategy.OneOf( WorkShiftStrategy.WebReact, WorkShiftStrategy.TemplateBasedReact ) )
                                ResetAllTeams( teams );
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext() );
            }
        }

        /// <summary>
        /// Returns true only when the exception is one of the two call-id conflict faults, after
        /// queuing an error dialog with the matching resource text. It returns false for null and
        /// for every other exception.
        /// </summary>
        private bool MessagingGroupExceptionHandler( Exception exception )
        {
            if( exception == null )
                return false;

            var statement = string.Empty;

            if( exception is FaultException< CallIdOccupiedByMessagingGroupServiceFault > )
                statement = resourceManager.GetString( "MessagingGroups_CallIdOccupiedByMessagingGroupServiceFault_Statement" );
            else if( exception is FaultException<CallIdOccupiedByUserServiceFault> )
                statement = resourceManager.GetString( "MessagingGroups_CallIdOccupiedByUserServiceFault_Statement" );

            if( statement != string.Empty )
            {
                // BeginInvoke queues the dialog on the dispatcher, so the handler can show it
                // without running on that thread itself.
                Dispatcher.BeginInvoke( () =>
                {
                    CommonDialogHelpers.ShowInformationDialog(
                       () => resourceManager.GetString( "Error_Title" ),
                       () => statement.ToString(),
                       ModalDialogIconType.Error );
                } );

                return true;
            }

            return false;
        }

        /// <summary>
        /// Depends on the upload holder being the last entry. The entry is removed only if it
        /// actually carries icon bytes, so a stock last entry is left alone.
        /// </summary>
        private void RemoveAnyUploadedIconFromAllTeams()
        {
            if( AllTeams.Last().UploadedIcon != null && AllTeams.Last().UploadedIcon.Length > 0 )
                AllTeams.Remove( AllTeams.Last() );
        }

        /// <summary>
        /// Lets the user pick an image file and checks its real format. The image is shrunk when
        /// needed and its size is limited, and the bytes are then stored in the single upload
        /// holder entry, which becomes the selected icon.
        /// </summary>
        private void UploadTeamIcon()
        {
            var dlg = new OpenFileDialog { Title = "Select image to upload" };
            dlg.CheckFileExists = true;

            // Reopens the dialog in the folder of the last successful pick.
            if( !string.IsNullOrEmpty( teamIconDirectory ) )
                dlg.InitialDirectory = teamIconDirectory;

            dlg.Filter = "Image files (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg";

            var showDialogResult = dlg.ShowDialog();

            if( showDialogResult.HasValue && showDialogResult.Value == true )
            {
                // The lock is checked after the dialog closes, so a lock that happens while the
                // user is browsing still stops the upload.
                if( AutoLockControl.IsLocked )
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }
                
                var fileInfo = new FileInfo( dlg.FileName );

                // Reading DirectoryName can throw SecurityException. It is swallowed so the upload
                // goes on without remembering the folder.
                try
                {
                    if( dlg.CheckPathExists )
                        teamIconDirectory = fileInfo.DirectoryName;
                }
                catch( SecurityException )
                {
                }

                try
                {
                    byte[] imageData = null;

                    using( var fileStream = fileInfo.OpenRead() )
                    {
                        using( var image = Image.FromStream( fileStream ) )
                        {
                            // The format comes from the decoded image and not from the file
                            // extension. For example, a GIF renamed to .png is rejected here.
                            if( image.RawFormat.Guid != ImageFormat.Png.Guid && image.RawFormat.Guid != ImageFormat.Jpeg.Guid )
                            {
                                BadImageType();
                                return; 
                            }

                            // Only images over 96 pixels on either side are re-encoded. For
                            // example, a 200×100 image becomes 96×48, while a 96×40 image keeps
                            // its original bytes.
                            if( image.Height > 96 ||
                                image.Width > 96 )
                            {
                                imageData = Resize( image, 96 );
                            }
                            else
                            {
                                // Image.FromStream has moved the stream's position, so it is
                                // rewound to read the file's own bytes from the start.
                                fileStream.Position = 0;

                                using( var reader = new BinaryReader( fileStream ) )
                                    imageData = reader.ReadBytes( (int)fileStream.Length );
                            }

                            // The limit of 51200 bytes (50 × 1024) applies after any resize. A
                            // small image stored in a large file is therefore still rejected.
                            if( imageData.Length > 51200 )
                            {
                                CommonDialogHelpers.ShowInformationDialog( resourceManager,
                                                                            "Teams_UploadIconError_Title",
                                                                            "Teams_UploadIconFileSizeError_Stmt",
                                                                            ModalDialogIconType.Error );
                                return;
                            }

                            // An existing holder is reused so that at most one entry carries
                            // uploaded bytes. A new holder is appended and so ends up last.
                            TeamWithOptionalIconModel teamWithUploadedIcon = AllTeams.FirstOrDefault( t => t.UploadedIcon != null && t.UploadedIcon.Length > 0 );

                            if( teamWithUploadedIcon == null )
                            {
                                teamWithUploadedIcon = new TeamWithOptionalIconModel() { Kind = TeamKind.NoSpecific };
                                AllTeams.Add( teamWithUploadedIcon );
                            }

                            teamWithUploadedIcon.UploadedIcon = imageData;
                            CurrentTeamIcon = AllTeams.Last();
                        }
                    }
                }
                catch
                {
                    // Any failure while opening or decoding the file, such as a file that is not
                    // an image, is reported as a wrong image type.
                    BadImageType();
                }
            }
        }

        /// <summary>
        /// Shows the wrong-image-type error dialog and always returns false.
        /// </summary>
        private bool BadImageType()
        {
            CommonDialogHelpers.ShowInformationDialog(      resourceManager,
                                                                            "Teams_UploadIconError_Title",
                                                                            "Teams_UploadIconImageTypeError_Stmt",
                                                                            ModalDialogIconType.Error );
                            return false; 
        }

        /// <summary>
        /// Scales so the longer side equals maxWidthAndHeight and the aspect ratio is kept,
        /// truncating the shorter side. For example, 300×150 gives 96×48 and 150×300 gives 48×96. A
        /// square image takes the else branch, because a ratio of exactly 1 is not greater than 1,
        /// and 100×100 gives 96×96.
        /// </summary>
        private byte[] Resize( Image original, int maxWidthAndHeight )
        {
            byte[] imgData = null;
            int width = 0;
            int height = 0;

            if( (double)original.Width / original.Height > 1 )
            {
                width = maxWidthAndHeight;
                height = (int)( maxWidthAndHeight * ( (double)original.Height / original.Width ) );
            }
            else
            {
                width = (int)( maxWidthAndHeight * ( (double)original.Width / original.Height ) );
                height = maxWidthAndHeight;
            }

            // The bitmap has no alpha channel. It is painted white before drawing, so transparent
            // areas of a PNG come out white.
            using( var resized = new Bitmap( width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb ) )
            {
                using( var g = Graphics.FromImage( resized ) )
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    g.FillRectangle( System.Drawing.Brushes.White, new Rectangle( 0, 0, width, height ) );
                    g.DrawImage( original, new Rectangle( new System.Drawing.Point( 0, 0 ), new System.Drawing.Size( width, height ) ) );

                    using( var memoryStream = new MemoryStream() )
                    {
                        // The resized image is encoded in the source's format, so a PNG stays PNG
                        // and a JPEG stays JPEG.
                        resized.Save( memoryStream, original.RawFormat );
                        imgData = memoryStream.GetBuffer();
                    }
                }
            }

            return imgData;
        }

        #region Static Assign (StaticAssignUiModel)

        /// <summary>
        /// Reloads the static assignment for the selected organization and the current unit area,
        /// and clears it when no area is selected.
        /// </summary>
        private void LoadStaticAssignForUnit()
        {
            if( CurrentAssignmentAreaForUnit != null )
            {
                StaticAssign.Reload( SelectedOrganization.Id, CurrentAssignmentAreaForUnit );
            }
            else
            {
                StaticAssign.Clear();
            }
        }

        #endregion

        #region Automatic Shift Scheduling

        /// <summary>
        /// Starts automatic scheduling in two steps: shift jobs are added for the area, and only
        /// after that succeeds are the current work shift's assignments activated. The busy flag
        /// stays raised until the second step has finished, whether it succeeded or not.
        /// </summary>
        private void StartAutomaticShiftSchedulingForUnit()
        {
            if( CurrentAssignmentAreaForUnit != null )
            {
                BusyWaiter.SetBusyState( "StartAutomaticShiftSchedulingForUnit", true );

                UserAssignmentFacade.Instance.AddShiftJobsForAssignmentArea( CurrentAssignmentAreaForUnit.Id , null ).ContinueWith(
                    task =>
                    {
                        if ( !task.IsFaulted )
                        {
                            // Set before activation, so the flag shows as on even if activation
                            // itself reports an error.
                            AutoStartActivated = true;

                            if( CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf( WorkShiftStrategy.Call, WorkShiftStrategy.Autonomous ) )
                            {
                                // For the Call and Autonomous strategies the static shift group is
                                // rebuilt from the first shift group's template items, and
                                // ShiftGroups must not be empty.
                                ResetStaticShiftGroup( ShiftGroups.First().GetWorkshiftTemplateItems() );
                            }

                            UserAssignmentFacade.Instance.ActivateAssignmentsForCurrentWorkShift( CurrentAssignmentAreaForUnit.Id,
                                                                                                ( exception ) =>
                                                                                                {
                                                                                                    // A missing current work shift is shown as a warning
                                                                                                    // and any other activation fault as an error. Both
                                                                                                    // return true.
                                                                                                    if ( exception is FaultException<CurrentWorkshiftMissingServiceFault> )
                                                                                                    {
                                                                                                        CommonDialogHelpers.ShowInformationDialog( resourceManager,
                                                                                                                                                    "Settings_ActivateShift_Error_Title",
                                                                                                            "Settings_AutoActivateShift_Error_Text",
                                                                                                                                                    ModalDialogIconType.Warning );
                                                                                                        return true;
                                                                                                    }
                                                                                                    CommonDialogHelpers.ShowInformationDialog( resourceManager,
                                                                                                                                                "Settings_ActivateShift_Error_Title",
                                                                                                        "Settings_ActivateShift_Error_Text",
                                                                                                                                                ModalDialogIconType.Error );
                                                                                                    return true;
                                                                                                } ).ContinueWith( t => BusyWaiter.SetBusyState( "StartAutomaticShiftSchedulingForUnit", false ), TaskScheduler.FromCurrentSynchronizationContext() );
                        }
                        else
                        {
                            // If adding the shift jobs fails, no activation is tried, and the busy
                            // flag is lowered here instead.
                            CommonDialogHelpers.ShowInformationDialog( resourceManager,
                                                                                "Settings_StartAutoScheduling_Error_Title",
                                "Settings_StartAutoScheduling_Error_Text",
                                                                                ModalDialogIconType.Error );

                            BusyWaiter.SetBusyState( "StartAutomaticShiftSchedulingForUnit", false );
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext() );
            }
        }

        /// <summary>
        /// Removes the area's shift jobs. AutoStartActivated is cleared only on success, and the
        /// busy flag is lowered on both paths.
        /// </summary>
        private void StopAutomaticShiftSchedulingForUnit()
        {
            if( CurrentAssignmentAreaForUnit != null )
            {
                BusyWaiter.SetBusyState( "StopAutomaticShiftSchedulingForUnit", true );

                UserAssignmentFacade.Instance.RemoveShiftJobsForAssignmentArea( CurrentAssignmentAreaForUnit.Id, null ).ContinueWith(
                                                                                            ( task ) =>
                                                                                            {
                                                                                                    if( !task.IsFaulted )
                                                                                                    {
                                                                                                        AutoStartActivated = false;

                                                                                                        BusyWaiter.SetBusyState( "StopAutomaticShiftSchedulingForUnit", false );
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        CommonDialogHelpers.ShowInformationDialog( resourceManager,
                                                                                                            "Shift Scheduling Error", "Could not deactivate active shifts!",
                                                                                                                                                    ModalDialogIconType.Error );

                                                                                                        BusyWaiter.SetBusyState( "StopAutomaticShiftSchedulingForUnit", false );
                                                                                                    }
                                                                                                }, TaskScheduler.FromCurrentSynchronizationContext() );
            }
        }

        #endregion

        #region Past Shifts

        /// <summary>
        /// Asks for confirmation with No as the default button. A dismissed dialog gives null, and
        /// only an explicit true goes on to clear.
        /// </summary>
        private void TryClearPastShifts()
        {
            if( CurrentAssignmentAreaForUnit != null )
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                            resourceManager,
                                        "Settings_ClearPastShifts_Confirmation_Title",
                            "Settings_ClearPastShifts_Confirmation_Stmt",
                            "Settings_ClearPastShifts_Confirmation_Question",
                    success =>
                    {
                        if ( success.HasValue && success.Value == true )
                        {
                            ClearPastShifts();
                        }
                    },
                    ConfirmationViewModel.DefaultButton.No );

            }
        }

        /// <summary>
        /// Clears work shifts that ended before the current local time. The count returned chooses
        /// the message text: 3 uses the plural message, 1 the one-found text and 0 the none-found
        /// text, each formatted with the count.
        /// </summary>
        private void ClearPastShifts()
        {
            if( CurrentAssignmentAreaForUnit != null )
            {
                BusyWaiter.SetBusyState( "ClearPastShifts", true );

                UserAssignmentFacade.Instance.ClearPastWorkshiftsByAssignmentArea( CurrentAssignmentAreaForUnit.Id, DateTime.Now, null ).ContinueWith(
                                                                                            ( task ) =>
                                                                                            {
                                                                                                    if( !task.IsFaulted )
                                                                                                    {
                                                                                                        CommonDialogHelpers.ShowInformationDialog( () =>
                                                                                                            {
                                                                                                                return resourceManager.GetString( "Settings_ClearPastShifts_Success_Title" );
                                                                                                            },
                                                                                                            () =>
                                                                                                            {
                                                                                                                if( task.Result > 0 )
                                                                                                                {
                                                                                                                    if( task.Result > 1 )
                                                                                                                        return string.Format( resourceManager.GetString( "Settings_ClearPastShifts_Success_Message" ), task.Result );
                                                                                                                    return string.Format( resourceManager.GetString( "Settings_ClearPastShifts_Success_Message_OneFound" ), task.Result );
                                                                                                                }
                                                                                                                return string.Format( resourceManager.GetString( "Settings_ClearPastShifts_Success_Message_NoneFound" ), task.Result );
                                                                                                            },
                                                                                                            ModalDialogIconType.Information );

                                                                                                        BusyWaiter.SetBusyState( "ClearPastShifts", false );
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        CommonDialogHelpers.ShowInformationDialog( resourceManager,
                                                                                                            "Settings_ClearPastShifts_Error_Title",
                                                                                                            "Settings_ClearPastShifts_Error_Message",
                                                                                                                                                    ModalDialogIconType.Error );

                                                                                                        BusyWaiter.SetBusyState( "ClearPastShifts", false );
                                                                                                    }
                                                                                                }, TaskScheduler.FromCurrentSynchronizationContext() );
            }
        }

        #endregion

        /// <summary>
        /// Flattens the template items of every shift group and is true only if each one passes
        /// CheckIsValid. With no groups or no items it is true.
        /// </summary>
        private bool AllShiftsAreAValid()
        {
            return ( from @group in ShiftGroups
                     from shiftTemplate in @group.TemplateItems
                     select shiftTemplate ).All( shiftTemplate => shiftTemplate.CheckIsValid() );
        }

        /// <summary>
        /// Starts three requests at once: the organization's events, every setting of the current
        /// unit area, and the user roles. The busy flag is raised, and the results are combined
        /// once all three have finished. CurrentAssignmentAreaForUnit must be set before this is
        /// called.
        /// </summary>
        private void LoadEventsAndAssignmentRoles( int orgId )
        {
            var eventsTask = AlarmManagementFacade.Instance.GetLocationWithEventsByOrganization( orgId );

            // The key is built with an empty suffix and matched as a prefix, so one query returns
            // all of the area's settings. The Get*Setting helpers then pick exact keys out of that
            // list.
            var settingsTask = CommandFacade.SendQuery< ApplicationSettingLiteQueryResult >(
                                                new ApplicationSettingLiteQuery()
                                                {
                                                    ApplicationIdentifier = Constants.PlatformApplicationIdentifierGuid,
                                                    SettingKey = Constants.AssignApplication.GetAssignmentAreaSettingsKey( CurrentAssignmentAreaForUnit.Id,
                                                                                                                            string.Empty ),
                                                    SettingKeyStartsWith = true
                                                }, null, null );
            
            var userRolesTask = GetUserRolesIfNecessary();

            BusyWaiter.SetBusyState( "LoadEventsAndSettings", true );

            // This continuation has no UI scheduler, so everything bound is changed through
            // Dispatcher.BeginInvoke. The user roles task is only waited on here, because it fills
            // its own list.
            Task.Factory.ContinueWhenAll( new[] { eventsTask, settingsTask, userRolesTask }, ( tasks ) =>
                {
                    // Result rethrows if a request faulted. That ends this continuation before the
                    // busy flag is lowered, which is why the ContinueWith below lowers it as well.
                    var eventsResult = ( (Task<IEnumerable<LocationWithEventModel>>)tasks[ 0 ] ).Result;
                    var settingsResult = ( (Task<ApplicationSettingLiteQueryResult>)tasks[ 1 ] ).Result;

                    if( IsWebAssign )
                    {
                        // The status notification receivers are bound lists: they are refilled on the UI thread.
                        var roles = AssignmentRoles.Select( a => a.AssignmentRole ).ToList();
                        Dispatcher.BeginInvoke( () => StatusNotifications.LoadAssignmentRoles( roles ) );
                    }

                    // Automatic start counts as off when the setting is missing or has no bool
                    // value.
                    AutoStartActivated = GetBoolSetting( settingsResult.Items,
                                                        Constants.AssignApplication.GetAssignmentAreaSettingsKey( CurrentAssignmentAreaForUnit.Id,
                                                                                                                  Constants.AssignApplication.AutoStartShifts ),
                                                                                                                  false);

                    // The unit's events (each once, from every location) and its saved default
                    // override event; the escalations are built from them with the roles.
                    var events = eventsResult.SelectMany( location => location.FlattenHierarchy( l => l.Locations.NullAsEmpty() ) )
                                             .SelectMany( location => location.Events.NullAsEmpty() )
                                             .GroupBy( @event => @event.Id ).Select( group => group.First() ).ToList();
                    // The value −1 stands for no saved override event. In that case no event
                    // matches, and SelectedEvent becomes null.
                    var overrideEventId = GetIntSetting( settingsResult.Items,
                                                        Constants.AssignApplication.GetDefaultOverrideEventIdSettingsKey( CurrentAssignmentAreaForUnit.Id ), -1 );
                    // The events and the selection are set on the dispatcher. The backing field is
                    // written directly and the change is raised by hand, before the assignment
                    // roles are loaded against the new event list.
                    Dispatcher.BeginInvoke( () =>
                    {
                        OrganizationEvents.Clear();
                        OrganizationEvents.AddRange( events );
                        selectedEvent = events.FirstOrDefault( @event => @event.Id == overrideEventId );
                        OnPropertyChanged( () => SelectedEvent );
                        LoadAssignmentRoles();
                    } );

                    // Lowers the busy flag when all three results have been read without error.
                    BusyWaiter.SetBusyState( "LoadEventsAndSettings", false );
                } ).ContinueWith( ( t ) =>
                    {
                        // Runs however the combined continuation ended, so a faulted request still
                        // clears the busy state.
                        BusyWaiter.SetBusyState( "LoadEventsAndSettings", false );
                    } );
        }

        /// <summary>
        /// Looks up the first setting with exactly this key. It returns the default when there is
        /// no such setting or when its BoolValue is null.
        /// </summary>
        private bool GetBoolSetting( IEnumerable< ApplicationSettingLiteContract > settings, string settingsKey, bool defaultValue )
        {
            var setting = settings.FirstOrDefault( s => s.SettingKey == settingsKey );

            return setting == null ? defaultValue : ( setting.BoolValue ?? defaultValue );
        }

        /// <summary>
        /// Same lookup as GetBoolSetting, applied to IntValue. For example, a present key with a
        /// null IntValue gives defaultValue.
        /// </summary>
        private int GetIntSetting( IEnumerable< ApplicationSettingLiteContract > settings, string settingsKey, int defaultValue )
        {
            var setting = settings.FirstOrDefault( s => s.SettingKey == settingsKey );

            return setting == null ? defaultValue : ( setting.IntValue ?? defaultValue );
        }

        /// <summary>
        /// Same lookup as GetBoolSetting, applied to StringValue. A null string falls back to
        /// defaultValue, while an empty string is returned as it is.
        /// </summary>
        private string GetStringSetting( IEnumerable< ApplicationSettingLiteContract > settings, string settingsKey, string defaultValue )
        {
            var setting = settings.FirstOrDefault( s => s.SettingKey == settingsKey );

            return setting == null ? defaultValue : ( setting.StringValue ?? defaultValue );
        }

        #region UserRole
        /// <summary>
        /// The roles come from the organization of the first area in
        /// AllAssignmentAreasInOrganization, which must not be empty. The bound role list is then
        /// refilled on the dispatcher.
        /// </summary>
        private async Task GetUserRolesIfNecessary()
        {            
                var result = await UserRoleFacade.Instance.GetUserRoleByOrganization( AllAssignmentAreasInOrganization.First().Organization.Id, null );

                Dispatcher.BeginInvoke( () =>
                {
                    AllUserRoles.Clear();

                    AllUserRoles.AddRange( result );
                } );
        }

        /// <summary>
        /// Rebuilds the role choices on the dispatcher, so it can be called from any thread. The
        /// list starts with one empty entry, followed by each role that no assignment role uses
        /// yet. For example, roles A, B and C with B assigned give the empty entry, A and C.
        /// </summary>
        public void FilterUserRoles()
        {
            Dispatcher.BeginInvoke( () =>
                                    {
                                        FilteredUserRoles.Clear();
                                        FilteredUserRoles.Add( new UserRoleNewModel() );

                                        FilteredUserRoles.AddRange( AllUserRoles.Where( ur => !AssignmentRoles.Any( ar => ar.AssignmentRole.UserRole_Id == ur.Id ) ) );

                                        // In web assign mode the status notification receivers are
                                        // refilled from the current assignment roles at the same
                                        // time.
                                        if( IsWebAssign )
                                        {
                                            StatusNotifications.LoadAssignmentRoles( AssignmentRoles.Select( a => a.AssignmentRole ).ToList() );
                                        }
                                    } );
        }
        #endregion
    }

    #endregion
}
