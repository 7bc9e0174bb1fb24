/*
 * Ping-pongs colorTimer between 0 and 300 seconds of scaled time. Along that range it blends fog,
 * ambient color and skybox tint from nightCol to dayCol, and scales the directional light's
 * intensity.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.GameData;

public class DayNight : MonoBehaviour
{
    public Material skyBox;
    public float colorTimer;
    private bool toDay;
    public Text timeTEXT;
    public Color dayCol, nightCol;
    Light dirLight;

    // Use this for initialization
    void Start()
    {
        transform.parent = null;
        dirLight = GetComponent<Light>();
        toDay = true;
        // Starts at full day, so the first Update turns direction toward night.
        colorTimer = 300;
    }

    public void ChangeDayTime(bool day, float timer)
    {
        toDay = day;
        colorTimer = timer;
    }

    public void SaveDayTime()
    {
        DataContainer.instance.day = toDay;
        DataContainer.instance.dayTimer = colorTimer;
    }

    void Update()
    {
        if (toDay)
        {
            colorTimer += Time.deltaTime;
        }
        else
        {
            colorTimer -= Time.deltaTime;
        }

        if (colorTimer >= 300)
        {
            toDay = false;
            colorTimer = 300;
        }

        if (colorTimer <= 0)
        {
            toDay = true;
            colorTimer = 0;
        }

        // At a timer of 150 the colors sit halfway between nightCol and dayCol and intensity is
        // 0.5. One full day-night loop takes 600 seconds.
        RenderSettings.fogColor = Color.Lerp(nightCol, dayCol, colorTimer / 300);
        RenderSettings.ambientSkyColor = Color.Lerp(nightCol, dayCol, colorTimer / 300);
        skyBox.SetColor("_Tint", Color.Lerp(nightCol, dayCol, colorTimer / 300));
        dirLight.intensity = colorTimer / 300;
    }
}
