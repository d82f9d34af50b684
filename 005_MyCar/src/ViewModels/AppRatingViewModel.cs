/*
 * Backs an app rating dialog in which the user taps one of five stars, may type a review, then
 * sends or cancels. Star taps set Rating and announce RatingSelected through MessagingCenter.
 * Sending calls CacheMgr.UserRating with a callback that announces ReviewSent on success or offers
 * a retry on failure; cancelling records a measurement and announces ReviewCancelled. Showing the
 * dialog is itself recorded as a measurement when the view model is constructed. Listeners
 * subscribe with the three key constants and this class as the sender type.
 */
using AppsLibrary.Cache;
using AppsLibrary;
using System.Windows.Input;
using FentaTo.Measurement.MyCarMeasurement;
using Xamarin.Forms;

namespace MyCar.ViewModels
{
    public class AppRatingViewModel: BaseViewModel
    {
        /// <summary>
        /// Subscribers must use these exact strings, because MessagingCenter matches on both the
        /// message text and the sender type AppRatingViewModel.
        /// </summary>
        public const string RatingSelectedMessageKey = "RatingSelected";
        public const string ReviewSentMessageKey = "ReviewSent";
        public const string ReviewSentCancelledMessageKey = "ReviewCancelled";

        private byte RatingValue;
        /// <summary>
        /// Value from 1 to 5
        /// </summary>
        public byte Rating
        {
            get { return RatingValue; }
            // The five star flags are derived from Rating, so they are notified together here;
            // without this the bound stars would not redraw.
            set { SetProperty(ref RatingValue, value); OnPropertyChanged(new string [] { "FirstStarSelected", "SecondStarSelected", "ThirdStarSelected", "FourthStarSelected", "FifthStarSelected" });}
        }

        private string ReviewValue = "";

        public string Review
        {
            get { return ReviewValue; }
            set { SetProperty(ref ReviewValue, value); }
        }

        /// <summary>
        /// Stars fill cumulatively: with Rating 3 the first three flags are true and the fourth and
        /// fifth are false, while Rating 0 leaves all five false.
        /// </summary>
        public bool FirstStarSelected => Rating > 0;
        public bool SecondStarSelected => Rating > 1;
        public bool ThirdStarSelected => Rating > 2;
        public bool FourthStarSelected => Rating > 3;
        public bool FifthStarSelected => Rating > 4;

        /// <summary>
        /// Each read of a star command builds a new Command; the five commands differ only in the
        /// value passed to SetRating.
        /// </summary>
        public ICommand FirstStarTap
        {
            get
            {
                return new Command(() =>
                {
                    SetRating(1);
                });
            }
        }

        public ICommand SecondStarTap
        {
            get
            {
                return new Command(() =>
                {
                    SetRating(2);
                });
            }
        }

        public ICommand ThirdStarTap
        {
            get
            {
                return new Command(() =>
                {
                    SetRating(3);
                });
            }
        }

        public ICommand FourthStarTap
        {
            get
            {
                return new Command(() =>
                {
                    SetRating(4);
                });
            }
        }

        public ICommand FifthStarTap
        {
            get
            {
                return new Command(() =>
                {
                    SetRating(5);
                });
            }
        }

        public ICommand SendReviewCommand
        {
            get
            {
                return new Command(() =>
                {
                     SendReview();
                });
            }
        }
        
        public ICommand CancelCommand
        {
            get
            {
                return new Command(() =>
                {
                    CancelReview();
                });
            }
        }

        public AppRatingViewModel()
        {
            MyCarMeasurement.Event.OtherCategory.ShowAppRatingAction("");
        }

        private void SetRating(byte rating)
        {
            Rating = rating;
            MessagingCenter.Send(this, RatingSelectedMessageKey);
        }

        private void SendReview()
        {
            IsBusy = true;
            // IsBusy is cleared only in SendReviewComplete, which UserRating receives as its
            // completion callback.
            CacheMgr.UserRating(Rating, Review, SendReviewComplete);
        }

        private void CancelReview()
        {
            MyCarMeasurement.Event.OtherCategory.CancelAppRatingAction("");
            MessagingCenter.Send(this, ReviewSentCancelledMessageKey);
        }

        private void SendReviewComplete(Request request)
        {
            // UI state, messages and the alert are moved onto the main thread here, so the
            // callback can be invoked from any thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsBusy = false;

                if (request.ResultCode == Galtavan.Requests.ResultCodes.Ok)
                {
                    MessagingCenter.Send(this, ReviewSentMessageKey);
                    return;
                }

                // On failure the alert returns true for the retry button, which calls SendReview
                // again and sets IsBusy back on. Choosing cancel leaves the dialog open with
                // IsBusy false and no message sent.
                if (await Application.Current.MainPage.DisplayAlert("", "Wystąpił problem podczas wysyłania danych", "Próbuj ponownie", "Anuluj"))
                {
                    SendReview();
                }
                return;
            });
            
        }
    }
}
