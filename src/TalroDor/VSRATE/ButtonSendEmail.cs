/*
 * Starts the feedback email through RateUsManager when the email button is clicked.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class ButtonSendEmail : MonoBehaviour
    {

        // cliced Buttom Send Email if user will sent as email 
        public void OnClikedSendEmail()
        {
            RateUsManager.SendEmail();
        }

    }
}
