/*
 * Simple holder that pairs a notification's title with its text.
 */
namespace MyCar.Shared.Firebase
{
    public class PushNotification
    {
        public string Title { get; set; }

        public string Text { get; set; }
    }
}
