/*
 * Code-behind for a rating page: when AppRatingViewModel sends its rating-selected message, the
 * page fades out the rating layout, swaps in the review layout, fades it in and focuses the review
 * editor.
 */
using Xamarin.Forms;

namespace MyCar.Pages
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AppRatingPage : global::Xamarin.Forms.ContentPage
    {
        public AppRatingPage()
        {
            InitializeComponent();
            Xamarin.Forms.MessagingCenter.Subscribe<MyCar.ViewModels.AppRatingViewModel>(this, MyCar.ViewModels.AppRatingViewModel.RatingSelectedMessageKey, RatingSelected);
        }
        
        private async void RatingSelected(MyCar.ViewModels.AppRatingViewModel model)
        {
            await RatingLayout.FadeTo(0, 300);
            // Hidden only after the fade completes, so the fade-out stays visible and the layout
            // then stops taking space.
            RatingLayout.IsVisible = false;
            ReviewLayout.IsVisible = true;
            await ReviewLayout.FadeTo(1, 300);
            ReviewEditor.Focus();
        }
        
        private void BtnCancel_Clicked(object sender, System.EventArgs e)
        {
        }
    }
}
