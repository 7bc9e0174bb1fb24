/*
 * Each click on this object's Button broadcasts GarageEvents.MODEL_IS_SELECTED_IN_GAME through
 * Messenger. The delegate is kept in a field so OnDestroy removes exactly the listener Awake
 * added.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModelIsSelectedInGame : MonoBehaviour
{
    private Button button;
    public event System.Action ModelIsSelected;
    private UnityEngine.Events.UnityAction broadcast = () => Messenger.Broadcast(GarageEvents.MODEL_IS_SELECTED_IN_GAME);
    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(broadcast);
    }
    void OnDestroy() { button.onClick.RemoveListener(broadcast); }

}
