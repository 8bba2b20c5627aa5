/*
 * Names the three kinds of save the settings shell performs: add, update and delete.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;

public partial class WorkShiftSettingsShellViewModel : ValidationObject
{
 public enum SaveOperation
 {
  Add = 0,
  Update = 1,
  Delete = 2,
 }
}
