/*
 * Hides the rate-us window through RateUsManager when the close button is clicked.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class ButtonClose : MonoBehaviour
    {

        //Happen when user pressed Close Button
        public void OnClickedClose()
        {
            RateUsManager.HideRateUsWindows();
        }

    }
}
