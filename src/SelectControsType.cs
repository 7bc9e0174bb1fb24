/*
 * Stores the chosen control type and, when a GameMaster exists in the scene, applies it to the
 * current truck. WHEEL mode also clears the on-screen steering wheel texture.
 */
using UnityEngine;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl;
using Assets.Source.Masters;

public class SelectControsType : MonoBehaviour
{
    public DataContainer.ControlTypes controlType;

    public void ChangeControls()
    {
        DataContainer.instance.controlType = this.controlType;

        //..check first time game starts, instance is empty yet.
        if (GameMaster.instance)
        {
            GameMaster.instance.ApplyControlsType();

            if (controlType == DataContainer.ControlTypes.WHEEL)
            {
                GameMaster.instance.playerCar.GetComponent<RCCCarControllerV2>().steeringWheelTexture = null;
            }
        }
    }
}
