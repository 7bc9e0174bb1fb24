/*
 * While the player's car speed is 61 or more, a bar fills over 10 seconds and a looping warning
 * sound plays. Each time the timer passes 10 seconds, the penalty is charged with a popup and the
 * timer restarts. Dropping below that speed clears the timer, the bar and the sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.GameData;

public class SpeedLimitManager : MonoBehaviour
{
    public Image fillImage;

    float timer;
    RCCCarControllerV2 cc;
    AudioSource sound;

    public int penalty = 200;

    void OnEnable()
    {
        fillImage.fillAmount = 0;
        cc = Assets.Source.Masters.GameMaster.instance.playerCar.GetComponent<RCCCarControllerV2>();
        sound = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (cc == null) return;
        // The controller is fetched again whenever the player car's component differs, so a
        // swapped car is tracked. If cc was null at OnEnable, the early return stops all checks.
        if (cc != Assets.Source.Masters.GameMaster.instance.playerCar.GetComponent<RCCCarControllerV2>())
            cc = Assets.Source.Masters.GameMaster.instance.playerCar.GetComponent<RCCCarControllerV2>();
        if (cc.speed >= 61)
        {
            timer += Time.deltaTime;
            // The timer restarts at 0 after each ticket, so 25 seconds of steady speeding costs
            // two penalties.
            if (timer > 10)
            {
                Assets.Source.Masters.GameMaster.instance.ShowPopup("SPEEDING TICKET", penalty);
                DataContainer.instance.GetCash(-1 * penalty);
                timer = 0;
            }
            fillImage.fillAmount = timer / 10;
            if (!sound.isPlaying)
                sound.Play();
        }
        else
        {
            timer = 0;
            fillImage.fillAmount = 0;
            if (sound.isPlaying)
                sound.Stop();
        }
    }
}
