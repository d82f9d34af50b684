/*
 * Shows the title and text given to its constructor, and leaves closing to the caller through the
 * callback stored at construction.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCar.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        private Action OnClose;

        public NotificationPage(string title, string text, Action onClose)
        {
            InitializeComponent();

            LabelTitle.Text = title;
            LabelText.Text = text;

            OnClose = onClose;
        }

        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            // A null callback makes this handler do nothing.
            OnClose?.Invoke();
        }
    }
}
