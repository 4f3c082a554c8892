/*
 * Decides when to prompt for a store rating, keeping its counters and flags in PlayerPrefs so they
 * persist between sessions. Each CheckAndShowReviewNag call counts one occasion. A popup appears
 * once enough occasions have passed, the play time exceeds the wait time and the user has not
 * rated. The first prompt needs 5 occasions by default and later ones 10. Showing the popup resets
 * the count, and pressing OK opens the store page and marks the user as rated.
 */
using UnityEngine;
using GarnoNo.Popup;

namespace GarnoNo.Rating
{ 
    public class ReviewManager
    {
        const int DEFAULT_WAIT_COUNT = 10;
        const int DEFAULT_WAIT_COUNT_FOR_FIRST_APPEARANCE = 5;
        const float DEFAULT_WAIT_TIME = 0f;

        static bool Rated
        {
            get { return PlayerPrefs.GetInt("Rating.Rated", 0) == 1; }
            set { PlayerPrefs.SetInt("Rating.Rated", value ? 1 : 0); }
        }

        public static bool InitialPopupShown
        {
            get { return PlayerPrefs.GetInt("Rating.InitialPopupShown", 0) == 1; }
            private set { PlayerPrefs.SetInt("Rating.InitialPopupShown", value ? 1 : 0); }
        }

        static int WaitCount
        {
            get { return PlayerPrefs.GetInt("Rating.WaitCount", 0); }
            set { PlayerPrefs.SetInt("Rating.WaitCount", value); }
        }

        public static int ReviewPopupWaitCount
        {
            get { return PlayerPrefs.GetInt("Rating.ReviewPopupWaitCount", DEFAULT_WAIT_COUNT); }
            set { PlayerPrefs.SetInt("Rating.ReviewPopupWaitCount", value); }
        }

        public static int ReviewPopupFirstAppearanceWaitCount
        {
            get { return PlayerPrefs.GetInt("Rating.ReviewPopupFirstAppearanceWaitCount", DEFAULT_WAIT_COUNT_FOR_FIRST_APPEARANCE); }
            set { PlayerPrefs.SetInt("Rating.ReviewPopupFirstAppearanceWaitCount", value); }
        }

        public static float ReviewPopupWaitTime
        {
            get { return PlayerPrefs.GetFloat("Rating.ReviewPopupWaitTime", DEFAULT_WAIT_TIME); }
            set { PlayerPrefs.SetFloat("Rating.ReviewPopupWaitTime", value); }
        }

		public static void CheckAndShowReviewNag(string iTunesURL, bool canShow = true)
		{
            // Counted even when canShow is false or the user has rated, so a blocked check can let
            // the next allowed call show the popup.
            WaitCount++;
            // Fresh install with defaults: the 5th call shows the popup, and after that every 10th
            // call does.
            int reviewPopupWaitCount = InitialPopupShown ? ReviewPopupWaitCount : ReviewPopupFirstAppearanceWaitCount;
            // Time.time is seconds since startup, so the default wait of 0 passes at once.
            if (canShow && WaitCount >= reviewPopupWaitCount && Time.time > ReviewPopupWaitTime && !Rated)
			{
				CreatePopup("market://details?id=" + Application.identifier);
			}
		}

        public static void ShowReviewNag(string iTunesURL)
        {
			if (!Rated) 
			{
				CreatePopup("market://details?id=" + Application.identifier);
			}
        }

		private static void CreatePopup(string storeURL)
		{
			// Without a template nothing is shown, and the counter and first-appearance flag stay
			// unchanged.
			if (PopupManager.Instance.ContainsPopup<PopupRating>() == false)
			{
				Debug.Log("Manual rating popup template does not exist in popup manager. Rating popup will not be shown...");
			}
			else
			{
				PopupRating popup = PopupManager.Instance.Show<PopupRating>();

				popup.OnOkButtonPressed += () =>
				{
					Application.OpenURL(storeURL);
					// Rated is set only from OK; closing the popup another way leaves future
					// prompts enabled.
					Rated = true;
				};

				WaitCount = 0;
				InitialPopupShown = true;
			}
		}
    }
}
