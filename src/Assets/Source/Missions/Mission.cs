/*
 * Holds one delivery job: its start and finish, reward, distance, active flag and a cargo name
 * picked from a fixed list. The start and finish cities and points are stored as plain integer
 * indices into TilesMaster's city pool and each city's missionPoints array. The properties convert
 * those indices to scene objects and back.
 */
using Assets.Source.WorldMaster;

namespace Assets.Source.Missions
{
    [System.Serializable]
    public class Mission
    {
        public int _startCity, _startPoint;
        /// <summary>
        /// The getter indexes citiesPool directly. The setter stores the index that FindCity
        /// returns for the given city.
        /// </summary>
        public City startCity
        {
            get { return TilesMaster.instance.citiesPool[_startCity]; }
            set { _startCity = FindCity(value); }
        }
        public MissionPoint startPoint
        {
            get { return startCity.missionPoints[_startPoint]; }
            // The point is looked up in the city that _startCity currently holds, so startCity
            // must be assigned before startPoint.
            set { _startPoint = FindPoint(value, TilesMaster.instance.citiesPool[_startCity].missionPoints); }
        }

        public int _finishCity, _finishPoint;
        public City finishCity{
            get { return TilesMaster.instance.citiesPool[_finishCity]; }
            set { _finishCity = FindCity(value); }
        }
        public MissionPoint finishPoint{
            get{ return finishCity.missionPoints[_finishPoint]; }
            // This mirrors startPoint, so finishCity must be set before finishPoint.
            set { _finishPoint = FindPoint(value, TilesMaster.instance.citiesPool[_finishCity].missionPoints); }
        }

        public int reward;
        public float distance;
        public bool active;

        public string cargoType;
        string[] cargoTypes = { "PETROL", "ELECTRONICS", "FOOD", "SPARE PARTS", "CARS", "CHEMICALS", "TEXTILE", "COSMETICS" };


        public Mission()
        {
            _startCity = 0;
            _startPoint = 0;
            _finishCity = 0;
            _finishPoint = 0;
            reward = 0;
            distance = 0;
            active = false;
            cargoType = cargoTypes[0];
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so every index from 0 to
        /// Length-1 can be picked.
        /// </summary>
        public void RandomizeCargoType()
        {
            cargoType = cargoTypes[UnityEngine.Random.Range(0, cargoTypes.Length)];
        }

        /// <summary>
        /// This is a linear scan that keeps the last matching index. A city missing from the pool
        /// yields 0, which silently maps to the first city.
        /// </summary>
        int FindCity(City city)
        {
            int result = 0;
            for (int i = 0; i < TilesMaster.instance.citiesPool.Length; i++)
            {
                if (city == TilesMaster.instance.citiesPool[i])
                    result = i;
            }
            return result;
        }

        /// <summary>
        /// This works like FindCity on a given array. A missing point yields index 0.
        /// </summary>
        int FindPoint(MissionPoint point, MissionPoint[] array)
        {
            int result = 0;
            for (int i = 0; i < array.Length; i++)
            {
                if (point == array[i])
                    result = i;
            }
            return result;
        }
    }
}
