/*
 * Keeps one persistent object that shows Heyzap interstitial and rewarded adverts, pausing time
 * and muting audio while an interstitial is on screen. Awake sets up the singleton, registers both
 * display listeners and finds the child "AdCanvas" with its text and close button. Debug builds
 * show that canvas with a message instead of a real advert. OnEnable prefetches both advert types
 * and may show one at once on the first run, and Update counts down a timer that shows another.
 * Rewarded results are passed on through two static events.
 */
using UnityEngine;
using Heyzap;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MIBEVO_Show : MonoBehaviour {

	public bool show_on_first_run;
	public static MIBEVO_Show Instance;

	public float timer = 240f;
	public bool show_on_timer;
	/// <summary>
	/// Seconds left before the timed interstitial; ShowNow sets it back to timer.
	/// </summary>
	private float timer_val;
	/// <summary>
	/// Remembers that the game was already paused when an interstitial appeared, so PauseOff leaves
	/// it paused.
	/// </summary>
	private bool isPause;
	
	/// <summary>
	/// Static, so the first-run advert is shown once per app session, even across scene reloads.
	/// </summary>
	static bool first_time_shown = false;

	private GameObject adCanvasGO;
	private Button fakeAdevertButton;
	private Text fakeAdevertText;

	public static event System.Action IncentivizedComplited;
	public static event System.Action IncentivizedIncomplited;

	public static bool IncentivizedAvailable
	{
		get 
		{ 
			return HZIncentivizedAd.IsAvailable();
		}
	}

	void Awake()
	{
		// The first instance survives scene loads; later copies destroy themselves and return
		// before registering listeners again.
		if (Instance == null)
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		InitializeInterstitial ();
		InitializeIncentivized ();

		timer_val = timer;

		EventSystem system = EventSystem.current;
		if (system==null) 
		{
			Debug.LogError ("It seems that the scene doesn't have EventSystem.");
		}

		// The child names must match exactly; if a child is missing, the chained call throws and
		// the rest of Awake does not run.
		adCanvasGO = transform.FindChild ("AdCanvas").gameObject;
		fakeAdevertText = adCanvasGO.transform.FindChild ("FakeMessageText").GetComponent<Text> ();
		fakeAdevertButton = adCanvasGO.transform.FindChild ("CloseButton").GetComponent<Button> ();
		fakeAdevertButton.onClick.AddListener (CloseFakeAd);

		CloseFakeAd ();
	}

	void ShowFakeAd(string message)
	{
		adCanvasGO.SetActive (true);
		fakeAdevertText.text = message;
	}

	void CloseFakeAd()
	{
		adCanvasGO.SetActive (false);
	}
	
	static void InitializeIncentivized()
	{
		HZIncentivizedAd.AdDisplayListener myListener =

			delegate(string adState, string adTag)
		{
			// Only the complete and incomplete states are forwarded; the null checks cover the
			// case where nothing has subscribed.
			if (adState.Equals("incentivized_result_complete"))
				if (IncentivizedComplited != null)
			{
				IncentivizedComplited();
			}
			if (adState.Equals("incentivized_result_incomplete"))
				if (IncentivizedIncomplited != null)
			{
				IncentivizedIncomplited();
			}
		};

		HZIncentivizedAd.SetDisplayListener(myListener);
	}

	void InitializeInterstitial()
	{	
		HZInterstitialAd.AdDisplayListener myListener =
			
			delegate(string adState, string adTag)
		{
			// Only show and hide change anything; on hide the next interstitial is fetched so one
			// is ready for the following ShowNow.
			if (adState.Equals("show"))
			{
				PauseOn();
			}
			if (adState.Equals("hide"))
			{
				PauseOff();
				HZInterstitialAd.Fetch();
			}
			if (adState.Equals("click"))
			{
			}
			if (adState.Equals("failed"))
			{
			}
			if (adState.Equals("available"))
			{
			}
			if (adState.Equals("fetch_failed"))
			{
			}
			if (adState.Equals("audio_starting"))
			{
			}
			if (adState.Equals("audio_finished"))
			{
			}
		};
		
		HZInterstitialAd.SetDisplayListener(myListener);
	}

	void OnEnable()
	{
		if (show_on_first_run && !first_time_shown) 
		{
			first_time_shown = true;
			ShowNow();
		}

		HZInterstitialAd.Fetch();
		HZIncentivizedAd.Fetch();
	}

	void PauseOn()
	{
		// For example, if a pause menu has already set timeScale to 0, isPause becomes true, and
		// PauseOff sets the scale to 1 and then back to 0.
		if (Time.timeScale==0) 
		{
			isPause=true;
		}

		Time.timeScale = 0;
		AudioListener.volume = 0;
	}

	void PauseOff()
	{		
		Time.timeScale = 1;
		if (isPause) 
		{
			Time.timeScale = 0;
			isPause=false;
		}
		AudioListener.volume = 1;
	}

	void Update()
	{
		if (show_on_timer) 
		{
			// Time.deltaTime is scaled time, so the countdown stops while timeScale is 0.
			timer_val -= Time.deltaTime;
			if (timer_val<=0) 
			{
				ShowNow ();
			}
		}
	}

	public void ShowNow()
	{
		if (show_on_timer) 
		{
			// The timer is reset before the availability check, so when no advert is ready the
			// next attempt waits a full period.
			timer_val = timer;
		}
		if (Debug.isDebugBuild) 
		{
			ShowFakeAd ("Interstitial");
		} 
		else 
		{	
			if (HZInterstitialAd.IsAvailable())
			{
				HZInterstitialAd.Show();
			}
		}
	}

	public void ShowIncentivized()
	{
		if (Debug.isDebugBuild) 
		{
			ShowFakeAd ("Incentivized");
		} 
		else 
		{
			if (HZIncentivizedAd.IsAvailable())
			{
				HZIncentivizedAd.Show ();
			}
			// Fetches again after every request, so a later call can find an advert ready.
			HZIncentivizedAd.Fetch();
		}
	}
}
