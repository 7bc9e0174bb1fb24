/*
 * Calls AdsMaster.instance.ShowAd each time this object becomes enabled.
 */
using UnityEngine;

namespace Assets.Source.Ads
{
	public class ShowAds : MonoBehaviour {

		void OnEnable () {
			AdsMaster.instance.ShowAd ();
		}
	}
}
