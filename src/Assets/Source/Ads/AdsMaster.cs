/*
 * Registers the first instance in a static field and destroys the game object of any later copy
 * during Awake. From Start, it calls ShowAd when showOnStart is set.
 */
using UnityEngine;

namespace Assets.Source.Ads
{
	public class AdsMaster : MonoBehaviour {

		public static AdsMaster instance;

		public bool showOnStart;

		void Awake () {
			singleton();
		}

		// Use this for initialization
		void Start () {
			if(showOnStart){
				ShowAd ();
			}
		}
		public void ShowAd(){	
			Debug.Log ("Show Ad");
			MIBEVO_Show.Instance.ShowNow ();
		}
		public void singleton(){
			if(instance == null){
				instance = this;
			}else{
				DestroyImmediate(this.gameObject);
			}
		}
	}
}
