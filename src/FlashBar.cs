/*
 * While needFlash is set, pulses the Image color between its starting color and colorFlash, taking
 * 0.6 seconds each way. Once needFlash is cleared, the starting color is restored a single time.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashBar : MonoBehaviour
{
    Image thisIm;
    public bool needFlash;
    float timer;
    bool up;
    Color startColor;
    bool colorOne;
    public Color colorFlash;

    void Start()
    {
        thisIm = GetComponent<Image>();
        timer = 0;
        startColor = thisIm.color;
    }

    void Update()
    {
        if (needFlash)

        {
            // colorOne records that flashing happened, so the restore in the else branch runs only
            // once.
            colorOne = true;
            // up starts false, so the first frame pushes timer below 0 and flips it to rising.
            // Lerp clamps the negative ratio.
            if (up)
            {
                timer += Time.deltaTime;
                thisIm.color = Color.Lerp(startColor, colorFlash, timer / .6f);
                if (timer >= .6f)
                {
                    up = false;
                }
            }
            else
            {
                timer -= Time.deltaTime;
                thisIm.color = Color.Lerp(startColor, colorFlash, timer / .6f);
                if (timer <= 0)
                {
                    up = true;
                }
            }
        }
        else if (colorOne)
        {
            thisIm.color = startColor;
            colorOne = false;
        }
    }
}
