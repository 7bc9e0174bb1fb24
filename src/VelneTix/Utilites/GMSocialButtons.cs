/*
 * At Start, wires three buttons to open URLs built from the app's bundle identifier. Two are share
 * links that point to the app's Play Store page, and one is a privacy-policy page chosen by the
 * first 15 characters of the bundle. Each URL is built once and captured by its button's listener.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelneTix.Utilites 
{
	public class  GMSocialButtons: MonoBehaviour 
	{
	    const string IOS_URL_CONSTANT_PART = "https://itunes.apple.com/ru/app/id";
		const string ANDROID_URL_CONSTANT_PART = "https://play.google.com/store/apps/details?id=";

		[Tooltip("Ссылка на приложение для iOS")]
		public string ios_identifier;
		[Tooltip("Заголовок приложения")]
		public string title;
		[Tooltip("Описание приложения")]
		public string description;

		[Header("Button refs")]
		public Button facebookButton;
		public Button vkButton;
		public Button privacyButton;

		string bundle;
		string privacyButtonURL;

		void Start()
		{
			// Must be set before the URL builders run, because all three read it.
			bundle = Application.bundleIdentifier;

			SetUpButton(privacyButton, GetPrivacyURL());
			SetUpButton(facebookButton, GetFacebookURL());
			SetUpButton(vkButton, GetVkURL());
		}

		void SetUpButton(Button button, string url)
		{
			// The URL string is captured here, so later changes to title, description or bundle do
			// not reach the button.
			button.onClick.AddListener(() => Application.OpenURL(url));
		}

		string GetVkURL ()
		{
			string url = "http://vkontakte.ru/share.php?";
			url+="url=" + ANDROID_URL_CONSTANT_PART + bundle;
			// Title and description are added only when they are non-empty.
			if (!string.IsNullOrEmpty(title)) 
			{
				url+="&title="+System.Uri.EscapeDataString(title);
			}
			if (!string.IsNullOrEmpty(description)) 
			{
				url+="&description="+System.Uri.EscapeDataString(description);
			}

			return url;
		}

		string GetFacebookURL ()
		{
			return "http://m.facebook.com/sharer.php?u="+ ANDROID_URL_CONSTANT_PART + bundle;
		}

		string GetPrivacyURL()
		{
			// For example, "com.gamemaveric.stunts" is cut to "com.gamemaveric" and matches the
			// first case; every case is 15 characters long, so a shorter bundle can never match.
			string prefix = bundle.Length >= 15 ? bundle.Substring(0, 15) : bundle;
			switch (prefix) 
			{
				case "com.gamemaveric":
					return "http://publisher-one.example/privacy/";
				case "com.wildanimals":
					return "http://publisher-two.example/privacy/";
				case "com.blockygames":
					return "http://publisher-three.example/privacy/";
				case "com.games3dhere":
					return "http://publisher-four.example/privacy/";
				case "com.jackpotgame":
					return "http://publisher-five.example/privacy/";
				default:
					// An unknown prefix still wires the privacy button, but with an empty URL.
					Debug.LogError("VelneTix.Utilites.GMSocialButtons: Unknown account");
					return string.Empty;
			}
		}

	}
}
