/*
 * Contract for objects that register and unregister themselves for messages.
 */
using UnityEngine;

namespace Assets.Source.Utilities {
	public interface IMessaging {
		void subscribe ();
		void unsubscribe ();
	}
}
