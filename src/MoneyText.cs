using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.GameData;

public class MoneyText : MonoBehaviour
{
    Text moneyText;
    DataContainer dc;

    // Use this for initialization
    void Start()
    {
        moneyText = GetComponent<Text>();
        dc = DataContainer.instance;
    }

    // Update is called once per frame
    void Update()
    {
        moneyText.text = dc.userCash.ToString();
    }
}
