// Controls, map, HUD, adverts, rate us, links, messages, car tools, one of each master.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Ads;
using Assets.Source.DataControl.GameData;
using Assets.Source.GarageMaster;
using Assets.Source.Masters;
using Assets.Source.Misc;
using Assets.Source.Missions;
using Assets.Source.Traffic;
using Assets.Source.WorldMaster;
using Heyzap;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact drives the game through console commands (call, set, wait, enter, key, move, show),
/// then checks engine objects or the values that show prints.
/// </summary>
public class HudAndServicesTests : GameTest
{
    /// <summary>
    /// OneOfEachMaster reads each of these types through a public static field named instance. If a
    /// type lacks that field, GetField returns null and the test throws.
    /// </summary>
    static readonly Type[] Masters = { typeof(GameMaster), typeof(TilesMaster), typeof(MissionMaster), typeof(TruckConditionMaster),
        typeof(AdsMaster), typeof(TrafficManager), typeof(LightMaster), typeof(GarageMaster) };

    /// <summary>
    /// The controller is looked up again on every read, so it follows whatever car
    /// GameMaster.instance holds at that moment.
    /// </summary>
    RCCCarControllerV2 Controller { get { return GameMaster.instance.playerCar.GetComponent<RCCCarControllerV2>(); } }
    /// <summary>
    /// GameObject.Find returns null for an object that is missing or inactive. In that case these
    /// helpers throw instead of returning a value.
    /// </summary>
    static bool Playing(string name) { return GameObject.Find(name).GetComponent<AudioSource>().isPlaying; }
    /// <summary>
    /// Local positions are compared, so the mark and the map points are matched in their own
    /// parents' space rather than in world space.
    /// </summary>
    static Vector3 Mark() { return GameObject.Find("MapMark").transform.localPosition; }
    static Vector3 MapPoint(string city) { return GameObject.Find("MapPoint" + city).transform.localPosition; }

    /// <summary>
    /// Added to the player car so that GetInPrompt can see who got in: a call to Act stores its
    /// argument in by.
    /// </summary>
    class Actor : MonoBehaviour
    {
        public GameObject by;
        void Act(GameObject who) { by = who; }
    }

    [Fact]
    public void Controls()
    {
        // Clicking DENVER starts a game. Choosing ARROW must then set the stored control type and
        // switch off both wheel and tilt steering on the car's controller.
        Run("call DENVER LocationClick", "wait 0.1", "call ARROW OnPointerClick");
        Assert.Equal(DataContainer.ControlTypes.ARROW, DataContainer.instance.controlType);
        Assert.False(Controller.steeringWheelControl);
        Assert.False(Controller.useAccelerometerForSteer);
    }

    [Fact]
    public void TypeChosenInMenuIsAppliedAndWheelTurnsTiltOff()
    {
        // GYRO is chosen in the menu before any car exists, so the first assertion checks that the
        // stored choice reaches the new car. Choosing WHEEL later from the pause settings must
        // turn tilt off.
        Run("call GYRO OnPointerClick");
        NewGame();
        Assert.True(Controller.useAccelerometerForSteer);
        Run("call PauseButton OnPointerClick", "call SettingsButton OnPointerClick", "call WHEEL OnPointerClick");
        Assert.True(Controller.steeringWheelControl);
        Assert.False(Controller.useAccelerometerForSteer);
    }

    [Fact]
    public void Map()
    {
        NewGame();
        // Entering a city must move the mark onto that city's map point, checked for two cities in
        // turn.
        Run("enter Denver", "wait 0.1");
        Assert.Equal(MapPoint("Denver"), Mark());
        Run("enter KansasCity", "wait 0.1");
        Assert.Equal(MapPoint("KansasCity"), Mark());
    }

    [Fact]
    public void OnTheRoadTheMarkSitsAsFarAlongAsTheActiveTile()
    {
        NewGame();
        Vector3 denver = MapPoint("Denver"), kansasCity = MapPoint("KansasCity");
        // The expected mark is a straight blend between the two city points. Tile 2 gives denver +
        // (kansasCity - denver) * 0.5, the midpoint; tile 3 gives three quarters of the way.
        for (int tile = 1; tile <= 3; tile++)
        {
            Run("enter RoadTile" + tile, "wait 0.1");
            Assert.Equal(denver + (kansasCity - denver) * (tile / 4f), Mark());
        }
    }

    [Fact]
    public void Hud()
    {
        NewGame();
        // Money starts at 1500. Driving at speed 70 for just over ten seconds must bring the
        // ticket popup, which takes 200 and leaves 1300.
        Run("enter Denver");
        Assert.Equal("1500", Shown("MoneyText"));
        Run("set player speed 70", "wait 10.1");
        Assert.Equal("SPEEDING TICKET", Shown("PopupMessage"));
        Assert.Equal("200", Shown("PopupMoney"));
        Assert.Equal("1300", Shown("MoneyText"));
        // Four seconds later the popup must have slid above y 400. One second after that, its
        // message is no longer shown.
        Run("wait 4");
        Assert.True(GameObject.Find("Popup").transform.localPosition.y > 400);
        Run("wait 1");
        Assert.Null(Shown("PopupMessage"));
    }

    [Fact]
    public void BarFlashesWhileAskedAndSoundsFollowTheButtons()
    {
        NewGame();
        Image bar = GameObject.Find("FlashBar").GetComponent<Image>();
        // While flashing is asked for, green drops below 0.9 and red stays at 1. Once flashing is
        // turned off, green is back at 1 after a short wait.
        Run("set FlashBar needFlash true", "wait 0.3");
        Assert.True(bar.color.g < 0.9f && bar.color.r == 1f);
        Run("set FlashBar needFlash false", "wait 0.02");
        Assert.Equal(1f, bar.color.g);

        // The horn's sound follows the press: it plays while the button is held and stops on
        // release.
        Run("call HornButton OnPointerDown", "wait 0.1");
        Assert.True(Playing("HornButton"));
        Run("call HornButton OnPointerUp", "wait 0.02");
        Assert.False(Playing("HornButton"));

        // With the brake held, its sound must not have started after 0.4 s but must be playing by
        // 0.6 s. A release followed by a new press starts it again.
        Run("set BrakeButton input 1", "wait 0.4");
        Assert.False(Playing("BrakeButton"));
        Run("wait 0.2");
        Assert.True(Playing("BrakeButton"));
        Run("call BrakeButton Stop", "wait 1"); // the sound ends; held on, it does not play again
        Assert.False(Playing("BrakeButton"));
        Run("set BrakeButton input 0", "wait 0.02", "set BrakeButton input 1", "wait 0.6");
        Assert.True(Playing("BrakeButton"));
    }

    [Fact]
    public void ArrowInfoPanelAndPenaltyFollowTheMission()
    {
        NewGame();
        // Before any mission, the panel reads NO MISSION, the cancel screen stays hidden and no
        // target arrow exists.
        Run("enter Denver", "call InfoPanel OnPointerClick");
        Assert.Equal("NO MISSION", Shown("InfoCityText"));
        Assert.Null(Shown("CancelScreenTitle"));
        Assert.Null(GameObject.Find("TargetArrow"));

        // Taking the first mission point's job must fill the panel with the destination city and a
        // distance ending in KM.
        Run("enter MissionPointDenver1", "call MissionButton1 OnPointerClick", "wait 0.02");
        Assert.Equal("KANSAS-CITY", Shown("InfoCityText"));
        Assert.EndsWith(" KM", Shown("InfoDistText"));
        // The arrow, put to the right of its target (the road's start at z 200), turns to face -x.
        GameObject.Find("TargetArrow").transform.position = new Vector3(300, 8, 200);
        Run("wait 0.02");
        Assert.Equal(Vector3.left, GameObject.Find("TargetArrow").transform.forward);

        Run("call InfoPanel OnPointerClick", "call CancelJobButton OnPointerClick");
        // The penalty is a tenth of the first mission's reward, rounded. For example, a reward of
        // 1234 gives RoundToInt(123.4) = 123.
        int penalty = Mathf.RoundToInt(DataContainer.instance.missions[0].reward * 0.1f);
        Assert.Equal("IF YOU CANCEL YOUR JOB, PENALTY OF " + penalty + " WILL BE APPLIED.", Shown("CancelPenaltyText"));
    }

    [Fact]
    public void Adverts()
    {
        NewGame();
        // In the default development build, a fake message reading Interstitial appears right
        // after a new game. After it is closed, pausing brings it back.
        Assert.Equal("Interstitial", Shown("FakeMessageText"));
        Run("call CloseButton OnPointerClick");
        Assert.Null(Shown("FakeMessageText"));
        Run("call PauseButton OnPointerClick");
        Assert.Equal("Interstitial", Shown("FakeMessageText"));
    }

    [Fact]
    public void TimerShowsAnAdvertAfterItsPeriod()
    {
        // In the Menu: the first-run advert is closed, the timer is 240 s.
        Run("call CloseButton OnPointerClick", "wait 239");
        // At 239 s the period has not yet passed, so nothing is shown. The extra 1.5 s passes it
        // and the advert appears; after closing it, another must not follow within a second.
        Assert.Null(Shown("FakeMessageText"));
        Run("wait 1.5");
        Assert.Equal("Interstitial", Shown("FakeMessageText"));
        Run("call CloseButton OnPointerClick", "wait 1");
        Assert.Null(Shown("FakeMessageText"));
    }

    [Fact]
    public void ReleaseInterstitialKeepsThePauseRestoresTimeAndSoundAndFetchesAgain()
    {
        // Boots again as a release build. Pausing must show an advert (volume back at 1) yet keep
        // timeScale at 0, and a new advert must be available afterwards. A direct ShowAd after
        // resuming must restore both volume and time.
        Boot(developmentBuild: false);
        NewGame();
        Run("enter Denver");
        // The stand-in advert opens and closes at once; a volume back at 1 shows that one was shown.
        AudioListener.volume = 0.5f;
        Run("call PauseButton OnPointerClick");
        Assert.Null(Shown("FakeMessageText"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(HZInterstitialAd.IsAvailable());
        Run("call ResumeButton OnPointerClick");
        AudioListener.volume = 0.5f;
        Run("call AdsMaster ShowAd");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ReleaseRewardedResultsArePassedOnAndFetchedAgain()
    {
        Boot(developmentBuild: false);
        // Each of the two rewarded shows must raise IncentivizedComplited once. The handler is
        // removed before the assertion because the event is static and outlives the test.
        int completed = 0;
        Action done = () => completed++;
        MIBEVO_Show.IncentivizedComplited += done;
        Run("call MIBEVO_Show ShowIncentivized", "call MIBEVO_Show ShowIncentivized");
        MIBEVO_Show.IncentivizedComplited -= done;
        Assert.Equal(2, completed);
    }

    [Fact]
    public void RateUs()
    {
        // The same button toggles the window and its own label: the first click opens the window,
        // the second removes it.
        Run("call ShowRatingButton OnPointerClick", "wait 0.02");
        Assert.NotNull(GameObject.Find("RatingWindow"));
        Assert.Equal("Hide Rating Windows", Shown("ShowRatingLabel"));
        Run("call ShowRatingButton OnPointerClick", "wait 0.02");
        Assert.Null(GameObject.Find("RatingWindow"));
        Assert.Equal("Show Rating Windows", Shown("ShowRatingLabel"));
    }

    [Fact]
    public void WindowButtonsStarsAndClickThrough()
    {
        // Uses a bundle identifier of its own so the store address can be checked. Star 3 lights
        // stars 1 to 3 and reports 2; star 1 then clears star 2 and reports 0, so star n reports n
        // - 1.
        Boot(bundleIdentifier: "com.example.rated");
        var ratings = new List<int>();
        StarsManager.OnNewratingEventHandler rated = ratings.Add;
        StarsManager.onNewratingEvent += rated;
        Run("call ShowRatingButton OnPointerClick", "call Star3 OnPointerClick");
        float[] alpha = Enumerable.Range(1, 5).Select(i => GameObject.Find("Star" + i).GetComponent<Image>().color.a).ToArray();
        Run("call Star1 OnPointerClick");
        StarsManager.onNewratingEvent -= rated;
        Assert.Equal(new[] { 1f, 1f, 1f, 0f, 0f }, alpha);
        Assert.Equal(0f, GameObject.Find("Star2").GetComponent<Image>().color.a);
        Assert.Equal(new[] { 2, 0 }, ratings);

        // Rate opens the store page for this bundle and Email a mail address. Close removes the
        // window. The shade's raycast filter must print False, so clicks are not caught by it.
        Run("call RateButton OnPointerClick");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.rated", EngineHost.LastUrl);
        Run("call EmailButton OnPointerClick");
        Assert.Equal("mailto:support@example.com", EngineHost.LastUrl);
        Run("call CloseRatingButton OnPointerClick");
        Assert.Null(GameObject.Find("RatingWindow"));
        Assert.Equal("False", Run("call RatingShade IsRaycastLocationValid").Trim());
    }

    [Fact]
    public void Links()
    {
        // Both links embed the default bundle identifier that GameTest.Boot passes.
        Run("wait 0.02", "call MoreGamesButton OnPointerClick");
        Assert.Equal("https://play.google.com/store/apps/developer?id=Example", EngineHost.LastUrl);
        Run("call FacebookButton OnPointerClick");
        Assert.Equal("http://m.facebook.com/sharer.php?u=https://play.google.com/store/apps/details?id=com.example.truckdelivery", EngineHost.LastUrl);
    }

    [Fact]
    public void PrivacyPageByTheBundlesFirst15CharactersAndTheVkShare()
    {
        // The privacy address is looked up by the bundle's first 15 characters. This bundle maps
        // to a page, and the share link carries the bundle plus an escaped title and description.
        // A fresh boot with another bundle is then checked against the address the same button
        // leaves.
        Boot(bundleIdentifier: "com.blockygames.trucks");
        Run("wait 0.02", "call PrivacyButton OnPointerClick");
        Assert.Equal("http://publisher-three.example/privacy/", EngineHost.LastUrl);
        Run("call VkButton OnPointerClick");
        Assert.Equal("http://vkontakte.ru/share.php?url=https://play.google.com/store/apps/details?id=com.blockygames.trucks"
            + "&title=Truck%20Delivery&description=Deliver%20cargo%20between%20the%20cities%20of%20America", EngineHost.LastUrl);
        Boot(bundleIdentifier: "com.example.truckdelivery");
        Run("wait 0.02", "call PrivacyButton OnPointerClick");
        Assert.Equal("", EngineHost.LastUrl);
    }

    [Fact]
    public void ModelButtonBroadcasts()
    {
        int selected = 0;
        Action onSelected = () => selected++;
        // The listener is registered before the game starts, so it is in place when the garage's
        // model button broadcasts. Exactly one broadcast must arrive.
        Messenger.AddListener("MODEL_IS_SELECTED_IN_GAME", onSelected);
        NewGame();
        Run("call PauseButton OnPointerClick", "call GarageButton OnPointerClick", "call ModelButton OnPointerClick");
        Messenger.RemoveListener("MODEL_IS_SELECTED_IN_GAME", onSelected);
        Assert.Equal(1, selected);
    }

    [Fact]
    public void EachArityCallsItsListenersPassesReturnsAndRequiresAListener()
    {
        // A new Guid in the event name keeps these listeners apart from any others held by the
        // static messengers.
        string e = "JOB24-" + Guid.NewGuid(), got = "";
        const MessengerMode req = MessengerMode.REQUIRE_LISTENER;
        Action[] broadcast =
        {
            () => Messenger.Broadcast(e, req), () => Messenger<int>.Broadcast(e, 1, req),
            () => Messenger<int, string>.Broadcast(e, 2, "b", req), () => Messenger<int, string, bool>.Broadcast(e, 3, "c", true, req)
        };
        // With REQUIRE_LISTENER set and nothing registered, each of the four arities must throw.
        foreach (Action b in broadcast) Assert.Throws<InvalidOperationException>(b);

        Action a0 = () => got += "0;";
        Action<int> a1 = x => got += x + ";";
        Action<int, string> a2 = (x, y) => got += x + y + ";";
        Action<int, string, bool> a3 = (x, y, z) => got += x + y + z + ";";
        Messenger.AddListener(e, a0); Messenger<int>.AddListener(e, a1); Messenger<int, string>.AddListener(e, a2); Messenger<int, string, bool>.AddListener(e, a3);
        foreach (Action b in broadcast) b();
        // Each listener appends its arguments, so the four broadcasts give 0;, 1;, 2b; and 3cTrue;
        // in that order.
        Assert.Equal("0;1;2b;3cTrue;", got);

        var returned = new List<int>();
        Func<int> f0 = () => 10;
        Func<int, int> f1 = x => x * 2;
        Func<int, int, int> f2 = (x, y) => x + y;
        Func<int, int, int, int> f3 = (x, y, z) => x * y * z;
        Messenger.AddListener(e + "r", f0); Messenger<int>.AddListener(e + "r", f1); Messenger<int, int>.AddListener(e + "r", f2); Messenger<int, int, int>.AddListener(e + "r", f3);
        // Returning listeners pass their results to the callback: 10, then 4 * 2 = 8, then 4 + 5 =
        // 9, then 2 * 3 * 4 = 24.
        Messenger.Broadcast<int>(e + "r", returned.Add); Messenger<int>.Broadcast<int>(e + "r", 4, returned.Add);
        Messenger<int, int>.Broadcast<int>(e + "r", 4, 5, returned.Add); Messenger<int, int, int>.Broadcast<int>(e + "r", 2, 3, 4, returned.Add);
        Assert.Equal(new[] { 10, 8, 9, 24 }, returned);

        Messenger.RemoveListener(e, a0); Messenger<int>.RemoveListener(e, a1); Messenger<int, string>.RemoveListener(e, a2); Messenger<int, string, bool>.RemoveListener(e, a3);
        got = "";
        // Once removed, the event has no listeners again, so every broadcast throws once more and
        // nothing is appended.
        foreach (Action b in broadcast) Assert.Throws<InvalidOperationException>(b);
        Assert.Equal("", got);
    }

    [Fact]
    public void GetInPrompt()
    {
        NewGame();
        Actor actor = GameMaster.instance.playerCar.AddComponent<Actor>();
        // Moving the player to this spot must bring up the get-in label. E must then call Act with
        // the walking player object, and moving to 0 0 40 must clear every label.
        Run("move -2000 0 -1994", "wait 0.02");
        Assert.Contains("label: Press ''E'' key to Get In", Run("show"));
        Run("key E", "wait 0.02");
        Assert.Equal("EnterExitPlayer", actor.by.name);
        Run("move 0 0 40", "wait 0.02");
        Assert.DoesNotContain("label:", Run("show"));
    }

    [Fact]
    public void FixedCamLooksAtTheTruckAndRReloadsTheSceneWithItsObjectsPlacedOnce()
    {
        NewGame();
        Transform cam = GameObject.Find("FixedCam").transform, truck = GameMaster.instance.playerCar.transform;
        // The fixed camera must face the truck, and the cloned scene objects must sit at the
        // origin.
        Assert.Equal((truck.position - cam.position).normalized, cam.forward);
        Assert.Equal(Vector3.zero, GameObject.Find("SceneObjects(Clone)").transform.position);
        GameMaster before = GameMaster.instance;
        // R must reload the scene with a new, living GameMaster. The Scenery transform must exist
        // only once, so the scene objects are not placed twice.
        Run("key R", "wait 0.1");
        Assert.NotSame(before, GameMaster.instance);
        Assert.True(GameMaster.instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Scenery");
    }

    [Fact]
    public void OneOfEachMaster()
    {
        NewGame();
        foreach (Type master in Masters)
        {
            // For each master, an Instantiate'd copy must not remain as Name(Clone), while the
            // original stays found and stays the static instance. Find skips inactive objects, so
            // a clone that is deactivated rather than destroyed also passes.
            Component first = (Component)master.GetField("instance").GetValue(null);
            UnityEngine.Object.Instantiate(first.gameObject);
            Assert.Null(GameObject.Find(master.Name + "(Clone)"));
            Assert.NotNull(GameObject.Find(master.Name));
            Assert.Same(first, master.GetField("instance").GetValue(null));
        }
    }
}
