/*
 * Payload that pairs a Source string with an IsFinished flag. Create builds one in a single call,
 * e.g. Create("tree", true).
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Events
{
  public class WaitForUpdatesCompleteEventArgs
  {
    public string Source { get; set; }
    public bool   IsFinished { get; set; }
    public static WaitForUpdatesCompleteEventArgs Create(string source, bool isFinished) => new WaitForUpdatesCompleteEventArgs() { IsFinished = isFinished, Source = source };
  }
}
