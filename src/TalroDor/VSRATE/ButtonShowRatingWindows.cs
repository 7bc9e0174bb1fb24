/*
 * Toggles the rate-us window on click and rewrites the label every frame from RateUsManager's
 * current state, so the label also follows changes made elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
    public class ButtonShowRatingWindows : MonoBehaviour
    {

        public Text text;

        void Update()
        {
            SetText();
        }

        // Click button show rate us windows
        public void OnClicked()
        {
            // Passes the opposite of the current visibility, so each click flips it.
            RateUsManager.ShowRateUs(!RateUsManager.RateUsIsVisible());
        }

        // Change text when clicked this buttom
        void  SetText()
        {
            if (RateUsManager.RateUsIsVisible())
            {
                text.text = "Hide Rating Windows";
            }
            else
            {
                text.text = "Show Rating Windows";
            }
        }
    }
}
