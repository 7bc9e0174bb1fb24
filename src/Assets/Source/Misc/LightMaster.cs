/*
 * Cycles the player truck's light modes. images and lights are parallel arrays, and one index at a
 * time has its image and light GameObjects active. GameMaster fills lights from the truck's Lights
 * component and calls Reset after a truck swap.
 */
using UnityEngine;
using Assets.Source.Utilities;

namespace Assets.Source.Misc
{
    public class LightMaster : MonoBehaviour, ISingleton
    {
        public static LightMaster instance;

        public GameObject[] images;
        public GameObject[] lights;

        int active;

        void Awake()
        {
            singleton();
        }

        public void ChangeLight()
        {
            // The next index follows the active image: with three modes and image 2 active, active
            // becomes 3 and wraps to 0. If no image is active, active keeps its previous value.
            for (int i = 0; i < images.Length; i++)
            {
                if (images[i].activeSelf)
                {
                    images[i].SetActive(false);
                    lights[i].SetActive(false);
                    active = i + 1;
                }
            }
            if (active >= images.Length)
                active = 0;
            images[active].SetActive(true);
            lights[active].SetActive(true);
        }

        /// <summary>
        /// Turns every mode off, then turns mode 0 on.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].SetActive(false);
                lights[i].SetActive(false);
            }
            active = 0;
            images[active].SetActive(true);
            lights[active].SetActive(true);
        }

        #region SINGLETON

        public void singleton()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                DestroyImmediate(this.gameObject);
            }
        }

        #endregion
    }
}
