/*
 * The "Menu" scene: data master, a location button per city of the Game scene, the load button,
 * the advert object, control buttons, the rate-us window and the link buttons.
 */
using Assets.Source.DataControl.GameData;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VelneTix.Utilites;

public static partial class Scenes
{
    static void BuildMenu()
    {
        DataMasterObject();
        Add<EventSystem>("EventSystem", null);
        Transform ui = Obj("MenuCanvas", null).transform;

        // One button per city, in the same two locations that the Game scene builds.
        foreach (DataContainer.Location location in new[] { DataContainer.Location.DENVER, DataContainer.Location.KANSASCITY })
        {
            GameObject go = Obj(location.ToString(), ui);
            ChooseLocation choose = go.AddComponent<ChooseLocation>();
            choose.location = location;
            Click(go, choose.LocationClick);
        }

        GameObject load = Obj("LoadButton", ui);
        LoadGameManager loadManager = load.AddComponent<LoadGameManager>();
        // The load manager is given its own button.
        loadManager.loadGameButton = Click(load, loadManager.LoadGame);

        // These are the same control-type buttons as on the Game scene's settings screen.
        ControlButtons(ui);

        // The advert object keeps itself across scenes; its canvas starts hidden.
        GameObject ads = Obj("MIBEVO_Show", null);
        GameObject adCanvas = Obj("AdCanvas", ads.transform, Vector3.zero, false);
        Txt("FakeMessageText", adCanvas.transform);
        Btn("CloseButton", adCanvas.transform);
        MIBEVO_Show show = ads.AddComponent<MIBEVO_Show>();
        show.show_on_first_run = true;
        // It shows on the first run and on a 240-second timer.
        show.show_on_timer = true;
        show.timer = 240f;

        // Rate us: the manager stays active, its window starts hidden.
        GameObject rate = Obj("RateUs", ui);
        RateUsManager rateUs = rate.AddComponent<RateUsManager>();
        // Read while the scene is built, so Boot must set the bundle identifier before the first
        // scene starts.
        rateUs.rateUsUrl = "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier;
        rateUs.feedbackEmail = "support@example.com";
        rateUs.ratingWindow = Obj("RatingWindow", rate.transform, Vector3.zero, false);
        Transform window = rateUs.ratingWindow.transform;
        // The shade is a child of the manager, not of the window, so it stays active while the
        // window is hidden.
        Img("RatingShade", rate.transform).gameObject.AddComponent<GraphicIgnoreRaycast>();

        GameObject toggle = Obj("ShowRatingButton", ui);
        ButtonShowRatingWindows showRating = toggle.AddComponent<ButtonShowRatingWindows>();
        showRating.text = Txt("ShowRatingLabel", toggle.transform);
        Click(toggle, showRating.OnClicked);

        GameObject closeButton = Obj("CloseRatingButton", window);
        // Each window button gets its own handler component, added just before it is wired.
        Click(closeButton, closeButton.AddComponent<ButtonClose>().OnClickedClose);
        GameObject rateButton = Obj("RateButton", window);
        Click(rateButton, rateButton.AddComponent<ButtonRateUs>().OnClikedRateUs);
        GameObject emailButton = Obj("EmailButton", window);
        Click(emailButton, emailButton.AddComponent<ButtonSendEmail>().OnClikedSendEmail);

        StarsManager stars = Add<StarsManager>("Stars", window);
        stars.stars = new GameObject[5];
        for (int i = 0; i < stars.stars.Length; i++)
        {
            // A copy is taken so each star passes its own index 0–4 rather than the final loop
            // value.
            int star = i;
            stars.stars[i] = Img("Star" + (i + 1), stars.transform).gameObject;
            Click(stars.stars[i], () => stars.OnClicked(star));
        }

        GMSocialButtons social = Add<GMSocialButtons>("SocialButtons", ui);
        social.ios_identifier = "000000000";
        social.title = "Truck Delivery";
        social.description = "Deliver cargo between the cities of America";
        // Three link buttons are placed under the social object.
        social.facebookButton = Btn("FacebookButton", social.transform);
        social.vkButton = Btn("VkButton", social.transform);
        social.privacyButton = Btn("PrivacyButton", social.transform);

        GameObject more = Obj("MoreGamesButton", ui);
        OpenUrl openUrl = more.AddComponent<OpenUrl>();
        openUrl.link = "https://play.google.com/store/apps/developer?id=Example";
        // Clicking opens the link set above.
        Click(more, openUrl.OpenLink);
    }
}
