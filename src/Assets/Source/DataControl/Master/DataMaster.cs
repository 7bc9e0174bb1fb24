/*
 * Drives the data containers assigned in the inspector, in array order. Awake initializes each
 * one, and OnEnable loads and OnDisable saves them only while playing. Because of
 * ExecuteInEditMode, Update calls updateEditor on every container each frame, in the editor as
 * well.
 */
using System;
using System.Linq;
using Assets.Source.DataControl.Base;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.DataControl.Master
{
    /// <summary>
    /// Data managment master class
    /// </summary>
    [ExecuteInEditMode]
	public class DataMaster : MonoBehaviour {

		public static DataMaster instance;
		public BaseDataContainer[] dataContainers;

		public void Awake()
		{
			initializeContainers();
		}
		public void OnEnable(){
			if(Application.isPlaying){
				loadData ();
			}
		}

		public void OnDisable(){
			if(Application.isPlaying){
				saveData ();
			}
		}

		public void Update()
		{
			updateContainers();
		}
		private void initializeContainers()
		{
			if (dataContainers.Length == 0)
			{
				Debug.LogError("Data containers array is null");
			}
			// Set before any container is initialized, so it is already in place for the later
			// loads and saves.
			Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

			dataContainers.ToList().ForEach(c => c.initializeContainer());
		}
		
		private void updateContainers()
		{
			dataContainers.ToList().ForEach(c => c.updateEditor());
		}

		public void saveData(){
			dataContainers.ToList().ForEach(c => c.saveContainer());
		}
		public void loadData(){
			dataContainers.ToList().ForEach(c => c.loadContainer());
		}

		private void OnApplicationQuit()
		{
		}
	}
}
