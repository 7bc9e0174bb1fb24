/*
 * Opens the rating page through RateUsManager when the rate button is clicked.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class ButtonRateUs : MonoBehaviour
    {

        // cliced RateUs button if user will give rate befor
        public void OnClikedRateUs()
        {
            RateUsManager.OpenRateUsURL();
        }

    }
}
