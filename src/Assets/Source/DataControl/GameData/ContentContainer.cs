/*
 * Holds per-truck assets (icon sprite, prefab, cabin sprite) for the inspector.
 * initializeContainer publishes the asset as the static instance, and its save, load, create and
 * reset steps do nothing.
 */
using System;
using Assets.Source.DataControl.Base;
using UnityEngine;

namespace Assets.Source.DataControl.GameData
{
	public class ContentContainer : BaseDataContainer
	{
		public static ContentContainer instance;
		[Header("TRUCKS")]
		public TruckContent[] trucksContent;

		public override void initializeContainer()
		{
			instance = this;
		}
		public override void saveContainer ()
		{
		}

		public override void loadContainer ()
		{

		}
		public override void createContainerData ()
		{

		}
		public void resetAllToInitialValues ()
		{
		}
		[Serializable]
		public class TruckContent
		{
			public Sprite icon;
			public GameObject prefab;
			public Sprite cabin;
		}
	}
}
