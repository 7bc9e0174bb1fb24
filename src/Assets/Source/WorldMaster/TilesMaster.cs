/*
 * Keeps exactly one city or one road tile shown at a time, taken from fixed pools, and hides and
 * resets every other piece. Update waits until no pooled city or tile is active, then places the
 * start piece: either the one in the saved data or the city whose location matches the saved
 * location. After that, each frame it plays the city background while a city is active and the
 * highway background otherwise. ShowCityNeighbors and ShowRoad set activeCity or activeTile, and
 * SaveTilesData reads them back as pool indices plus a transform. Pool order must therefore stay
 * the same between saving and loading.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using System;
using UnityEngine;

namespace Assets.Source.WorldMaster
{
    public class TilesMaster : MonoBehaviour, Utilities.ISingleton
    {

        /// <summary>
        /// Awake registers this through the duplicate check in singleton().
        /// </summary>
        public static TilesMaster instance;

        /// <summary>
        /// Saves store an index into this array, into citiesPool and into roads, so reordering any
        /// of them makes old saves restore the wrong piece.
        /// </summary>
        public Tile[] tilesPool;
        public City[] citiesPool;
        public Road[] roads;


        /// <summary>
        /// Stays false until Initialize finds every pooled city and tile inactive, and Update
        /// retries that check each frame until it does.
        /// </summary>
        public bool init;

        /// <summary>
        /// After ShowCityNeighbors or ShowRoad, exactly one of activeCity and activeTile is set;
        /// that choice decides the background sound and the kind of save.
        /// </summary>
        public City activeCity;
        public Tile activeTile;

        [Header("AUDIO")]
        public AudioSource cityBG;
        public AudioSource highwayBG;


        void Awake()
        {
            singleton();
        }
        void Update()
        {
            if (!init)
            {
                Initialize();
            }
            else {
                // Unity's object bool conversion is false both for null and for a destroyed
                // object.
                if (activeCity)
                {
                    if (!cityBG.isPlaying)
                    {
                        cityBG.Play();
                    }
                    if (highwayBG.isPlaying)
                    {
                        highwayBG.Stop();
                    }
                }
                else {
                    if (cityBG.isPlaying)
                    {
                        cityBG.Stop();
                    }
                    if (!highwayBG.isPlaying)
                    {
                        highwayBG.Play();
                    }
                }
            }
        }

        void Initialize()
        {
            // Falls back to the first city when no city matches the saved location; an empty
            // citiesPool throws here.
            City start = citiesPool[0];
            // Starts as true and is cleared if any city or tile is still active, so loading
            // happens only once the whole pool is hidden.
            init = true;
            foreach (City city in citiesPool)
            {
                if (city.active)
                {
                    init = false;
                }

                if (city.location == DataContainer.instance.location)
                {
                    start = city;
                }
            }
            foreach (Tile tile in tilesPool)
            {
                if (tile.active)
                {
                    init = false;
                }
            }

            if (init)
            {
                LoadTilesData(start);
            }
        }

        void LoadTilesData(City startLocation)
        {
            if (DataContainer.instance.loadGame)
            {
                TilesSavedData data = DataContainer.instance.tsd;
                if (data.city)
                {
                    // The saved index is used as is; an index outside the pool throws.
                    startLocation = citiesPool[data.index];
                    startLocation.transform.position = data.getPos();
                    startLocation.transform.rotation = data.getRot();
                    startLocation.Activate();
                    activeCity = startLocation;
                }
                else
                {
                    Tile startTile = tilesPool[data.index];
                    startTile.transform.position = data.getPos();
                    startTile.transform.rotation = data.getRot();
                    // Restores the tile's road from roadInd and lays its other tiles out from this
                    // one, so that ShowRoad can later find that road's first and last tiles.
                    startTile.parentRoad = roads[data.roadInd];
                    startTile.Activate();
                    activeTile = startTile;
                    Tile[] tiles = startTile.parentRoad.tiles;
                    for (int i = Array.IndexOf(tiles, startTile) - 1; i > -1; i--)
                    {
                        tiles[i].parentRoad = startTile.parentRoad;
                        tiles[i].frontCon.MoveToConnector(tiles[i + 1].rearCon);
                        tiles[i].Activate();
                    }
                    for (int i = Array.IndexOf(tiles, startTile) + 1; i < tiles.Length; i++)
                    {
                        tiles[i].parentRoad = startTile.parentRoad;
                        tiles[i].rearCon.MoveToConnector(tiles[i - 1].frontCon);
                        tiles[i].Activate();
                    }
                }
            }
            else {
                // A new game starts in the city chosen by Initialize.
                startLocation.Activate();
                activeCity = startLocation;
            }
        }

        /// <summary>
        /// Example: if the active tile is tilesPool[3] on roads[1], the result is city false, index
        /// 3, roadInd 1. With neither a city nor a tile active, it returns city true, index 0, the
        /// zero position and identity rotation.
        /// </summary>
        public TilesSavedData SaveTilesData()
        {
            bool city = true;
            int roadInd = 0;
            Vector3 pos = Vector3.zero;
            Quaternion rot = Quaternion.identity;
            int ind = 0;

            if (activeCity)
            {
                for (int i = 0; i < citiesPool.Length; i++)
                {
                    // The loop does not stop at a match, so if a city appears twice in the pool,
                    // the last index wins.
                    if (citiesPool[i] == activeCity)
                    {
                        ind = i;
                        pos = activeCity.transform.position;
                        rot = activeCity.transform.rotation;
                    }
                }
            }
            else if (activeTile)
            {
                city = false;
                for (int j = 0; j < tilesPool.Length; j++)
                {
                    if (tilesPool[j] == activeTile)
                    {
                        ind = j;
                        pos = activeTile.transform.position;
                        rot = activeTile.transform.rotation;
                        int counter = 0;
                        // roadInd stays 0 if the tile's parentRoad is not in roads.
                        foreach (Road road in roads)
                        {
                            if (road == activeTile.parentRoad)
                            {

                                roadInd = counter;
                            }
                            counter++;
                        }
                    }
                }
            }

            return new TilesSavedData(city, ind, pos, rot, roadInd);
        }




        /// <summary>
        /// Hides every tile and every city except this one. Then, for each road that starts or ends
        /// at one of this city's connectors, it shows the road's first or last tile so the roads
        /// leading out are visible.
        /// </summary>
        public void ShowCityNeighbors(City city)
        {
            activeCity = city;
            activeTile = null;

            GameMaster.instance.ApplySpeedLimit(true);
            ResetTiles();
            ResetCities(city);
            foreach (Road road in roads)
            {
                foreach (Connector con in city.connectors)
                {
                    if (road.startCityCon == con)
                    {
                        road.ActivateFirstTile();
                    }
                    if (road.finishCityCon == con)
                    {
                        road.ActivateLastTile();
                    }
                }
            }
        }
        /// <summary>
        /// Only the first or last tile of a road changes what is shown. For a middle tile, all
        /// cities have already been hidden, and the method returns before tiles are reset or the
        /// road is activated.
        /// </summary>
        public void ShowRoad(Tile tile)
        {
            activeCity = null;
            activeTile = tile;
            GameMaster.instance.ApplySpeedLimit(tile.speedLimit);
            Debug.Log("ResetCities - Tile = " + tile + " " + Time.realtimeSinceStartup);
            ResetCities();
            // On a road with a single tile, that tile matches this first branch, so only the start
            // city is shown.
            if (tile == tile.parentRoad.tiles[0])
            {
                Debug.Log("ShowStartCity - Tile = " + tile + " " + Time.realtimeSinceStartup);
                tile.parentRoad.ShowStartCity();
            }
            else if (tile == tile.parentRoad.tiles[tile.parentRoad.tiles.Length - 1])
            {
                Debug.Log("ShowFinishCity - Tile =" + tile +" "+ Time.realtimeSinceStartup);
                tile.parentRoad.ShowFinishCity();
            }
            else {
                Debug.Log("return - Tile = " + tile + " " + Time.realtimeSinceStartup);
                return;
            }
            Debug.Log("ResetTiles");
            ResetTiles(tile);
            tile.parentRoad.ActivateRoad(tile);

        }

        /// <summary>
        /// Moves every city except the given one to the origin with identity rotation and
        /// deactivates it; with the default null, every city is hidden.
        /// </summary>
        void ResetCities(City city = null)
        {
            foreach (City c in citiesPool)
            {
                if (c != city)
                {
                    c.transform.position = Vector3.zero;
                    c.transform.rotation = Quaternion.identity;
                    c.Deactivate();
                }
            }
        }
        /// <summary>
        /// Does the same as ResetCities for tiles; with the default null, every tile is hidden.
        /// </summary>
        void ResetTiles(Tile tile = null)
        {
            foreach (Tile t in tilesPool)
            {
                if (t != tile)
                {
                    t.transform.position = Vector3.zero;
                    t.transform.rotation = Quaternion.identity;
                    t.Deactivate();
                }
            }
        }

        /// <summary>
        /// Keeps the first registered instance and destroys the GameObject of any later duplicate.
        /// </summary>
        public void singleton()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }








        /// <summary>
        /// Stores the position as x, y, z and the rotation as x, y, z, w in plain float arrays;
        /// getPos and getRot rebuild them in the same order.
        /// </summary>
        [Serializable]
        public class TilesSavedData
        {
            
            public bool city;
            public int index;
            public int roadInd;
            public float[] pos = new float[3];
            public float[] rot = new float[4];
            

            public TilesSavedData(bool city, int index, Vector3 pos, Quaternion rot, int roadInd)
            {
                this.city = city;
                this.index = index;
                this.pos[0] = pos.x;
                this.pos[1] = pos.y;
                this.pos[2] = pos.z;
                this.rot[0] = rot.x;
                this.rot[1] = rot.y;
                this.rot[2] = rot.z;
                this.rot[3] = rot.w;
                this.roadInd = roadInd;
            }
            public Vector3 getPos()
            {
                return new Vector3(pos[0], pos[1], pos[2]);
            }
            public Quaternion getRot()
            {
                return new Quaternion(rot[0], rot[1], rot[2], rot[3]);
            }
        }

    }
}
