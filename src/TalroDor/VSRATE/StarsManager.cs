/*
 * Shows a star rating in which every star starts fully transparent. Clicking star num makes stars
 * 0 through num opaque, hides the rest and raises onNewratingEvent with num. For example, num 2
 * with five stars shows three and hides two.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TalroDor.VSRATE
{
    public class StarsManager : MonoBehaviour
    {

        public delegate void OnNewratingEventHandler(int index);
        public static event OnNewratingEventHandler onNewratingEvent;

        public GameObject[] stars;

        void Awake()
        {
            for (int i = 0; i < stars.Length; i++)
            {
                SetColorAlpha(stars[i], 0);
            }
        }
        //This method will called when clicked button in the start rate us window
        public void OnClicked(int num)
        {
            // num must be below stars.Length, otherwise indexing throws; a negative num hides
            // every star.
            for (int i = 0; i <= num; i++)
            {   
                SetColorAlpha(stars[i], 1);
            }

            for (int i = num + 1; i < stars.Length; i++)
            {
                SetColorAlpha(stars[i], 0);
            }


            // The null check skips raising the event when no listener is subscribed.
            if (onNewratingEvent != null)
            {
                onNewratingEvent(num);
            }

        }

        void SetColorAlpha(GameObject obj, float alpha)
        {
            Color color = obj.GetComponent<Image>().color;
            color.a = alpha;
            obj.GetComponent<Image>().color = color;
        }
    }
}
