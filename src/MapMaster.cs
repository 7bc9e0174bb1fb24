/*
 * Moves the player mark on the map. In a city it goes onto that city's map point; on a road it
 * goes between the road's two city points, according to the active tile's place along the road.
 */
using UnityEngine;
using Assets.Source.WorldMaster;

public class MapMaster : MonoBehaviour
{
    public Transform playerMark;
    TilesMaster tm;

    void Start()
    {
        tm = TilesMaster.instance;
    }
    // Update is called once per frame
    void Update()
    {
        if (tm.activeCity)
        {
            playerMark.localPosition = tm.activeCity.mapPoint.localPosition;
        }
        else
        {
            Road curRoad = tm.activeTile.parentRoad;
            int tilesCount = 0;
            int maxTiles = curRoad.tiles.Length + 1;
            City startC = curRoad.startCityCon.GetComponentInParent<City>();
            City finishC = curRoad.finishCityCon.GetComponentInParent<City>();
            // With 4 tiles and the player on tiles[1], tilesCount is 2 and maxTiles is 5, so ratio
            // is 0.6 and the mark sits 60% of the way from finishC toward startC. If the tile is
            // not found, ratio stays 1 and the mark lands on startC.
            for (int i = 0; i < curRoad.tiles.Length; i++)
            {
                if (curRoad.tiles[i] == tm.activeTile)
                {
                    tilesCount = i + 1;
                }
            }

            //..get ratio thru all tiles in road
            float ratio = 1 - (float)tilesCount / maxTiles;

            //..set player mark
            playerMark.localPosition = ((startC.mapPoint.localPosition - finishC.mapPoint.localPosition) * ratio) + finishC.mapPoint.localPosition;
        }
    }
}
