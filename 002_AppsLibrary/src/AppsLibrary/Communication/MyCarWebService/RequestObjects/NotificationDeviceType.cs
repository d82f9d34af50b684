/*
 * Enums naming the application and the device platform passed with notification tokens.
 */
namespace AppsLibrary.Communication.MyCarWebService.RequestObjects
{
    public enum NotificationApplicationId : short
    {
        Driver = 0,
        MyCarGPS,
        MyCarBusiness
    }

    public enum NotificationDeviceType
    {
        None,
        Android,
        iOS
    }
}
