/*
 * Holds the event name string for a model selected in game; its value equals its name.
 */
using UnityEngine;

/*used for communication between entities */
public static class GarageEvents  {

	public const string MODEL_IS_SELECTED_IN_GAME = "MODEL_IS_SELECTED_IN_GAME";


}
