/*
 * Stores the player's save state in a ScriptableObject and persists it through DataSerializer to
 * GameData.dat under Application.persistentDataPath. initializeContainer publishes the static
 * instance and resets starting values when PlayerPrefs lacks the FirstRun key. Save and create
 * copy the fields into a GameDataObject and write it. loadContainer reads one back and copies
 * every field in; if anything throws, it writes the current fields out instead.
 */
using System;
using Assets.Source.DataControl.Base;
using Assets.Source.Missions;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.DataControl.GameData
{
	[CreateAssetMenu(fileName = "DataContainer", menuName= "Dt container", order = 1)]
	public class DataContainer : BaseDataContainer {

		/// <summary>
		/// Assigned by initializeContainer, so it stays null until that has run.
		/// </summary>
		public static DataContainer instance;

		/// <summary>
		/// Every field from here down to missions is copied into GameDataObject on save and copied
		/// back on load.
		/// </summary>
		[Header("SAVED DATA")]
		public int userCash;
		
		[SerializeField]
		public ControlTypes controlType;
		public int lastTruck;
		[SerializeField]
		public Vector3 lastPos;
		[SerializeField]
		public Quaternion lastRot;
		[SerializeField]
		public Location location;

		public bool loadGame;

		//TILES SAVED DATA
		public Assets.Source.WorldMaster.TilesMaster.TilesSavedData tsd;

		//GAME MIN AND DAY TIMMER
		public bool day;
		public float dayTimer;

		public float fuel;
		public float health;

		[Header("TRUCKS")]
		public TruckData[] trucksData;

		/// <summary>
		/// Index into missions. CancelMissionPenalty reads missions[currentMission], so this value
		/// must stay within that array.
		/// </summary>
		public int currentMission;

		[SerializeField]
		[Header("MISSIONS")]
		public Mission[] missions = new Mission[3];

		/// <summary>
		/// Adds cash to the balance. A negative amount lowers it, and there is no lower bound or
		/// overflow check.
		/// </summary>
		public void GetCash( int cash)
		{
			userCash += cash;
		}

		/// <summary>
		/// Disk form of the saved fields. Vector3 and Quaternion are held as plain float arrays,
		/// and loadContainer rebuilds them.
		/// </summary>
		[Serializable]
		public class GameDataObject
		{			
			public int userCash;
			public ControlTypes controlType;
			public int lastTruck;
			public float[] lastPos = new float[3];
			public float[] lastRot = new float[4];
			public Location location;
			public bool loadGame;
			public Assets.Source.WorldMaster.TilesMaster.TilesSavedData tsd;
			public TruckData[] trucksData;
			public Mission[] missions;
			//currentMission
			public int currentMission;
			public bool day;
			public float dayTimer;
			public float fuel;
			public float health;

			/// <summary>
			/// Position goes into slots 0–2 as x, y, z and rotation into slots 0–3 as x, y, z, w.
			/// These are the same indexes loadContainer reads back.
			/// </summary>
			public GameDataObject(int userCash, ControlTypes controlType, int lastTruck, Vector3 lastPos, Quaternion lastRot, Location location, bool loadGame, Assets.Source.WorldMaster.TilesMaster.TilesSavedData tsd, TruckData[] trucksData, Mission[] missions, int currentMission, bool day, float dayTimer,float fuel,float health){
				this.userCash = userCash;
				this.controlType = controlType;
				this.lastTruck = lastTruck;
				this.lastPos[0] = lastPos.x;
				this.lastPos[1] = lastPos.y;
				this.lastPos[2] = lastPos.z;
				this.lastRot[0] = lastRot.x;
				this.lastRot[1] = lastRot.y;
				this.lastRot[2] = lastRot.z;
				this.lastRot[3] = lastRot.w;
				this.location = location;
				this.loadGame = loadGame;
				this.tsd = tsd;
				// These array references are stored as they are, so the snapshot shares the same
				// TruckData and Mission objects as the container.
				this.trucksData = trucksData;
				this.missions = missions;
				this.currentMission = currentMission;
				this.day = day;
				this.dayTimer = dayTimer;
				this.fuel = fuel;
				this.health = health;
			}
		}

		[SerializeField]
		public enum ControlTypes
		{
			WHEEL,
			ARROW,
			GYRO
		}
		[SerializeField]
		public enum Location
		{
			DENVER,
			KANSASCITY,
			MINNEAPOLIS,
			CHICAGO,
			DETROIT,
			NEWYORK,
			ALBUQUERQUE,
			DALLAS,
			ATLANTA,
			NEWCITY,
		}

		public override void initializeContainer()
		{
			instance = this;
			if (!PlayerPrefs.HasKey("FirstRun"))
			{
				// DataMaster initializes containers in Awake and loads them in OnEnable. After a
				// successful load, these reset values are therefore replaced by the saved ones.
				resetAllToInitialValues ();
			}
			Debug.Log ("<b>Data Container initialized</b>");
		}

		public override void saveContainer()
		{
			GameDataObject data = new GameDataObject(userCash, controlType, lastTruck,lastPos,lastRot, location,loadGame,tsd,trucksData,missions,currentMission,day,dayTimer,fuel,health);

			const string dataFileName = "GameData.dat";
			var filePath = Application.persistentDataPath;
			// The same persistentDataPath/GameData.dat path is also built in loadContainer and
			// createContainerData, and all three must match.
			var fileFullPath = string.Format("{0}/{1}", filePath, dataFileName);
			DataSerializer.WriteToBinaryFile(fileFullPath, data);

			Debug.Log("<color=green>[Save report] saved <b>levels</b> resources</color>" + "\npath: " + fileFullPath);
		}

		public override void loadContainer()
		{
			// Any exception, such as a missing or unreadable file, ends in the catch. Fields
			// assigned before the throw keep their loaded values.
			try
			{
				const string dataFileName = "GameData.dat";
				var filePath = Application.persistentDataPath;
				var fileFullPath = string.Format("{0}/{1}", filePath, dataFileName);
				var data = DataSerializer.ReadFromBinaryFile<GameDataObject>(fileFullPath);

				userCash = data.userCash;
				controlType = data.controlType;
				lastTruck = data.lastTruck;
				lastPos = new Vector3(data.lastPos[0], data.lastPos[1], data.lastPos[2]);
				lastRot = new Quaternion(data.lastRot[0], data.lastRot[1], data.lastRot[2],data.lastRot[3]);
				location = data.location;
				trucksData = data.trucksData;
				missions = data.missions;
				currentMission = data.currentMission;
				loadGame = data.loadGame;
				tsd = data.tsd;
				day = data.day;
				dayTimer = data.dayTimer;
				fuel = data.fuel;
				health = data.health;

				Debug.Log("<color=orange>[Load report] loaded <b>levels</b> resources</color>" + "\npath: " + fileFullPath);
			}
			catch (System.Exception)
			{
				// Writes out the values currently in memory, so a failed load replaces the file
				// with whatever the asset holds now.
				createContainerData();
			}
		}

        public override void createContainerData()
        {
			GameDataObject data = new GameDataObject(userCash, controlType, lastTruck,lastPos,lastRot, location,loadGame,tsd, trucksData,missions,currentMission,day,dayTimer,fuel,health);

			const string dataFileName = "GameData.dat";
			var filePath = Application.persistentDataPath;
			var fileFullPath = string.Format("{0}/{1}", filePath, dataFileName);
			DataSerializer.WriteToBinaryFile(fileFullPath, data);

			Debug.Log("<color=red>[Create report] created <b>levels</b> resources</color>" + "\npath: " + fileFullPath);
		}
		 

		/// <summary>
		/// Sets the starting state: 1500 cash and truck 0 selected. Every truck is locked with
		/// upgrade levels of 1, then truck 0 is unlocked. Requires a non-empty trucksData with each
		/// upgData set.
		/// </summary>
		public void resetAllToInitialValues()
		{
			userCash = 1500;
			lastTruck = 0;
			for(int i = 0; i < trucksData.Length; i++){
				trucksData [i].isUnlocked = false;
				trucksData [i].upgData.capacity = 1;
				trucksData [i].upgData.fuel = 1;
				trucksData [i].upgData.engine = 1;
			}
			// Placed after the loop so truck 0 ends unlocked. An empty trucksData throws at this
			// index.
			trucksData [0].isUnlocked = true;
			loadGame = false;
		}
	}

	/// <summary>
	/// Defaults to 900 cash, WHEEL controls, truck 0 and DENVER, which differs from the 1500 cash
	/// set by resetAllToInitialValues.
	/// </summary>
	[Serializable]
	public class SavedData
	{
		public int userCash;

		[SerializeField]
		public DataContainer.ControlTypes controlType;
		public int lastTruck;
		[SerializeField]
		public Vector3 lastPos;
		[SerializeField]
		public Quaternion lastRot;
		[SerializeField]
		public DataContainer.Location location;
		public SavedData(){
			userCash = 900;
			controlType = DataContainer.ControlTypes.WHEEL;
			lastTruck = 0;
			location = DataContainer.Location.DENVER;
		}

	}
	/// <summary>
	/// One entry per truck. The whole array goes into the save file, and resetAllToInitialValues
	/// sets isUnlocked and the upgrade levels.
	/// </summary>
	[Serializable]
	public class TruckData
	{
		public string name;
		public int price;
		public bool isUnlocked;
		//upgradable
		public float speed;
		public float health;
		public float accel;
		[SerializeField]
		public UpgradesData upgData;
		[Serializable]
		public class UpgradesData{
			public int engine;
			public int fuel;
			public int capacity;
		}
	}
}
