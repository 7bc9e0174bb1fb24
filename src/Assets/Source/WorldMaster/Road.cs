/*
 * Holds one road as an ordered chain of tiles between a start and a finish city connector, and
 * snaps them together at run time. Each attachment goes through Connector.MoveToConnector, which
 * moves and rotates the tile or city to meet its target and links both sides' traffic waypoints.
 * ActivateRoad works forward from the start city when given the first tile, otherwise backward
 * from the finish city. The Show*City methods place a city against the end tile, and Deactivate
 * hides every tile and returns it to the origin.
 */
using UnityEngine;

namespace Assets.Source.WorldMaster
{
    [System.Serializable]
    public class Road
    {
        public string name;
        public bool active;
        // all containing logic, every road where to connect
        public Connector startCityCon;
        public Tile[] tiles;
        public Connector finishCityCon;

        public void ActivateRoad(Tile tile)
        {
            // from start to finish or reverse
            if (tile == tiles[0])
            {
                for (int i = 0; i < tiles.Length; i++)
                {
                    // An already active tile keeps its place and becomes the anchor for the next
                    // tile in the chain.
                    if (tiles[i].active)
                    {
                        continue;
                    }
                    tiles[i].parentRoad = this;
                    if (i == 0)
                    {
                        tiles[i].rearCon.MoveToConnector(startCityCon);
                    }
                    else
                    {
                        tiles[i].rearCon.MoveToConnector(tiles[i - 1].frontCon);
                    }
                    tiles[i].Activate();
                }
            }
            else
            {
                // Any tile other than tiles[0] takes this reverse pass: the last tile anchors to
                // finishCityCon and each earlier tile to the one after it.
                for (int i = tiles.Length - 1; i > -1; i--)
                {
                    if (tiles[i].active)
                    {
                        continue;
                    }

                    tiles[i].parentRoad = this;
                    if (i == tiles.Length - 1)
                    {
                        tiles[i].frontCon.MoveToConnector(finishCityCon);
                    }
                    else
                    {
                        tiles[i].frontCon.MoveToConnector(tiles[i + 1].rearCon);
                    }
                    tiles[i].Activate();
                }
            }
            active = true;
        }

        public void ActivateFirstTile()
        {
            if (tiles[0].active)
            {
                // This only logs; the tile is still activated and moved again.
                Debug.LogError("Already activate!" + tiles[0].name);
            }
            // Here Activate runs before the move, the reverse of the order in ActivateLastTile.
            tiles[0].Activate();
            tiles[0].rearCon.MoveToConnector(startCityCon);
            
            tiles[0].parentRoad = this;
        }
        public void ActivateLastTile()
        {
            if (tiles[tiles.Length - 1].active)
            {
                Debug.LogError("Already activate!" + tiles[tiles.Length - 1].name);
            }
            tiles[tiles.Length - 1].frontCon.MoveToConnector(finishCityCon);
            tiles[tiles.Length - 1].parentRoad = this;
            tiles[tiles.Length - 1].Activate();
        }
        // call for city logic
        public void ShowStartCity()
        {
            // An already active city is left in place, so it is not moved or given a second block.
            if (startCityCon.GetComponentInParent<City>().active)
            {
                return;
            }
            startCityCon.MoveToConnector(tiles[0].rearCon);
            startCityCon.GetComponentInParent<City>().Activate();
        }
        public void ShowFinishCity()
        {
            if (finishCityCon.GetComponentInParent<City>().active)
            {
                return;
            }
            finishCityCon.MoveToConnector(tiles[tiles.Length - 1].frontCon);
            finishCityCon.GetComponentInParent<City>().Activate();
        }
        public void Deactivate()
        {
            foreach (Tile tile in tiles)
            {
                tile.Deactivate();
                // The reset gives the next MoveToConnector a known starting transform.
                tile.transform.position = Vector3.zero;
                tile.transform.rotation = Quaternion.identity;
            }
            active = false;
        }
    }
}
