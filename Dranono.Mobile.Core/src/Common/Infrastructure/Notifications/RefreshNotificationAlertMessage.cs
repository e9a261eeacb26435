/*
 * Immutable message carrying a count, with a string constant declared alongside it.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications
{
	public class RefreshNotificationAlertMessage
	{
		public const string RefreshAlertBadage = "RefreshAlertBadage";

		public readonly int Count;

		public RefreshNotificationAlertMessage(int count)
		{
			Count = count;
		}
	}
}
