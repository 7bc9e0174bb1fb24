/*
 * Shows and sells per-truck upgrades for the truck selected in GarageMaster. Each Upgrade row maps
 * its type to a level stored in that truck's upgData, and upgPrices gives the cost of the next
 * level. BuyUpgrade charges the price, raises the level, saves, refreshes the rows and re-applies
 * upgrades to the driven truck through GameMaster.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Masters;
using System;

namespace Assets.Source.GarageMaster
{
    public class UpgradesMaster : MonoBehaviour
    {
        [Serializable]
        public class Upgrade
        {
            public enum UpgTypes { FUEL, ENGINE, CAPACITY }
            public UpgTypes type;
            public Text levelText;
            public int level;
            public Text priceText;
            public Button buyButton;
        }

        [SerializeField]
        public Upgrade[] upgrades;

        /// <summary>
        /// The price of going from level n to n + 1 sits at index n, and the array length is the
        /// level cap.
        /// </summary>
        public int[] upgPrices;

        private Assets.Source.DataControl.GameData.DataContainer dc;

        void OnEnable()
        {
            dc = Assets.Source.DataControl.GameData.DataContainer.instance;
            UpdateInfo();
        }

        //..call enable and after buying
        public void UpdateInfo()
        {
            Assets.Source.DataControl.GameData.TruckData data = dc.trucksData[GarageMaster.instance.selectedTruck];

            foreach (Upgrade u in upgrades)
            {
                int value = 0;

                if (u.type == Upgrade.UpgTypes.FUEL)
                {
                    value = data.upgData.fuel;
                }
                if (u.type == Upgrade.UpgTypes.ENGINE)
                {
                    value = data.upgData.engine;
                }
                if (u.type == Upgrade.UpgTypes.CAPACITY)
                {
                    value = data.upgData.capacity;
                }

                u.level = value;
                u.levelText.text = "LEVEL " + value;

                // With three prices, level 0 costs upgPrices[0], while level 3 shows MAX and hides
                // the buy button.
                if (value < upgPrices.Length)
                {
                    u.priceText.text = upgPrices[value].ToString();
                    u.buyButton.gameObject.SetActive(true);
                    u.buyButton.interactable = dc.userCash >= upgPrices[value]; //..disable button if no enough money
                }
                else
                {
                    u.buyButton.gameObject.SetActive(false);
                    u.levelText.text = "MAX";
                }
            }
        }

        //..call in Buttom onClick()
        public void BuyUpgrade(int i)
        {
            // u.level is cached by UpdateInfo, so UpdateInfo must have run for the current truck
            // before this price lookup.
            Upgrade u = upgrades[i];
            Assets.Source.DataControl.GameData.TruckData.UpgradesData data = dc.trucksData[GarageMaster.instance.selectedTruck].upgData;

            dc.userCash -= upgPrices[u.level];

            if (u.type == Upgrade.UpgTypes.FUEL)
            {
                data.fuel++;
            }
            if (u.type == Upgrade.UpgTypes.ENGINE)
            {
                data.engine++;
            }
            if (u.type == Upgrade.UpgTypes.CAPACITY)
            {
                data.capacity++;
            }

            dc.saveContainer();
            UpdateInfo();

            // GameMaster applies the upgrades of DataContainer.lastTruck, not of selectedTruck.
            GameMaster.instance.ApplyUpgrades();
        }
    }
}
