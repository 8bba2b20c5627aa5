/*
 * Command result that returns an optional AlertEventId and passes false to the base constructor.
 */
namespace Ascom.Unite.Services.Commands.CommandResults
{
	public class AddAlertEventCommandResult : CommandResult
	{
		public AddAlertEventCommandResult() : base(false) { }

		public int? AlertEventId { get; set; }
	}
}
