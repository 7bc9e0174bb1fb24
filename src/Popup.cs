/*
 * After ShowPopup sets the texts and show, Update waits one second, then slides the panel upward
 * at 200 units per second. When its anchored y reaches 722 it hides the panel. On frames where
 * show is false, the timer and position are reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public bool show;
    public Text message, money;
    float timer = 1;

    void Update()
    {
        if (GetComponent<RectTransform>().anchoredPosition.y >= 722f)
        {
            show = false;
            gameObject.SetActive(false);
        }
        if (show)
        {
            gameObject.SetActive(true);
            if (timer <= 0)
            {
                transform.Translate(Vector3.down * 200 * (-Time.deltaTime));
            }
            else
            {
                timer -= Time.deltaTime;
            }
        }
        else
        {
            timer = 1;
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }

    public void ShowPopup(string mes, int mon)
    {
        message.text = mes;
        money.text = mon.ToString();
        show = true;
    }
}
