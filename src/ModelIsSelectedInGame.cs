using UnityEngine;
using UnityEngine.UI;

public class ModelIsSelectedInGame : MonoBehaviour
{
    private Button button;
    public event System.Action ModelIsSelected;
    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(() => Messenger.Broadcast("MODEL_IS_SELECTED_IN_GAME"));
    }
    void OnDestroy() { button.onClick.RemoveListener(() => Messenger.Broadcast("MODEL_IS_SELECTED_IN_GAME")); }

}
