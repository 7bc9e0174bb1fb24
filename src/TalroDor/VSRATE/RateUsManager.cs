/*
 * Keeps the menu's rate-us window: shows and hides it, opens the store page and starts the feedback
 * mail. The static members act on the instance that the menu holds.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class RateUsManager : MonoBehaviour
    {
        static RateUsManager instance;

        public GameObject ratingWindow;
        public string rateUsUrl;
        public string feedbackEmail;

        void Awake()
        {
            instance = this;
        }

        public static void ShowRateUs(bool show)
        {
            instance.ratingWindow.SetActive(show);
        }

        public static bool RateUsIsVisible()
        {
            return instance.ratingWindow.activeSelf;
        }

        public static void HideRateUsWindows()
        {
            ShowRateUs(false);
        }

        public static void OpenRateUsURL()
        {
            Application.OpenURL(instance.rateUsUrl);
        }

        public static void SendEmail()
        {
            Application.OpenURL("mailto:" + instance.feedbackEmail);
        }
    }
}
