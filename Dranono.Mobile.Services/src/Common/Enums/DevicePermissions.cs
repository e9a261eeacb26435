/*
 * Permissions are numbered from Battery at 0. Location is an alias holding LocationWhenInUse's
 * value, 9.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum DevicePermissions
	{
		Battery,
		CalendarRead,
		CalendarWrite,
		Camera,
		ContactsRead,
		ContactsWrite,
		FlashLight,
		LaunchApp,
		LocationAlways,
		LocationWhenInUse,
		Maps,
		Media,
		Microphone,
		NetworkState,
		Phone,
		Photos,
		Reminders,
		Sensors,
		Sms,
		Speech,
		StorageRead,
		StorageWrite,
		Vibrate,
		Location = LocationWhenInUse
    }
}
