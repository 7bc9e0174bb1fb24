/*
 * What the editor's scene and asset files would hold: the assets (DataContainer from its data file,
 * ContentContainer with the truck prefabs, the city block and the scene loader's prefab) and the
 * builders of the two scenes, "Menu" (build index 0) and "Game" (1). Assets are made once here;
 * scene objects are made fresh by each builder call, since scenes reload.
 */
using Assets.Source.DataControl.Base;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Master;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static DataContainer data;
    static ContentContainer content;
    static GameObject cityBlock, sceneObjects;

    // Creates the assets and registers the scenes in build order.
    public static void Register(string dataFile)
    {
        data = ScriptableObject.CreateInstance<DataContainer>();
        JsonUtility.FromJsonOverwrite(System.IO.File.ReadAllText(dataFile), data);
        content = ScriptableObject.CreateInstance<ContentContainer>();
        content.trucksContent = new ContentContainer.TruckContent[data.trucksData.Length];
        for (int i = 0; i < content.trucksContent.Length; i++)
        {
            content.trucksContent[i] = new ContentContainer.TruckContent
            {
                prefab = MakeTruck("Truck" + (i + 1)),
                icon = new Sprite { name = "TruckIcon" + (i + 1) },
                cabin = new Sprite { name = "TruckCabin" + (i + 1) }
            };
        }

        cityBlock = EngineHost.MakePrefab("CityBlock");
        cityBlock.AddComponent<BoxCollider>().size = new Vector3(20, 10, 20);
        cityBlock.AddComponent<MeshRenderer>();

        sceneObjects = EngineHost.MakePrefab("SceneObjects");
        Mesh("Scenery", sceneObjects.transform, new Vector3(0, 0, -400));

        EngineHost.AddScene("Menu", BuildMenu);
        EngineHost.AddScene("Game", BuildGame);
    }

    // A truck: tagged "Player", a light per LightMaster image (the first on), a trailer for every
    // cargo type, and a camera that keeps looking at the truck.
    static GameObject MakeTruck(string name)
    {
        GameObject truck = EngineHost.MakePrefab(name);
        truck.tag = "Player";
        truck.AddComponent<RCCCarControllerV2>();
        truck.AddComponent<Rigidbody>();
        truck.AddComponent<BoxCollider>().size = new Vector3(3, 4, 10);
        Lights lights = truck.AddComponent<Lights>();
        lights.lights = new GameObject[3];
        for (int i = 0; i < lights.lights.Length; i++)
        {
            lights.lights[i] = Obj("HeadLight" + (i + 1), truck.transform, new Vector3(0, 1.5f, 5), i == 0);
            lights.lights[i].AddComponent<Light>();
        }
        Trailer("TankerTrailer", truck.transform, "PETROL", "CHEMICALS");
        Trailer("BoxTrailer", truck.transform, "ELECTRONICS", "FOOD", "SPARE PARTS", "TEXTILE", "COSMETICS");
        Trailer("CarTrailer", truck.transform, "CARS");
        Add<RCCChildFixedCam>("FixedCam", truck.transform, new Vector3(8, 6, -12)).player = truck.transform;
        return truck;
    }

    static void Trailer(string name, Transform truck, params string[] cargoTypes)
    {
        GameObject trailer = Obj(name, truck, new Vector3(0, 0, -12), false);
        trailer.tag = "Trailer";
        trailer.AddComponent<BoxCollider>().size = new Vector3(3, 4, 14);
        trailer.AddComponent<TrailerMaster>().cargoTypes = cargoTypes;
    }

    // The data master of both scenes, holding both assets.
    static void DataMasterObject()
    {
        Add<DataMaster>("DataMaster", null).dataContainers = new BaseDataContainer[] { data, content };
    }

    // A button for each control type, named by it.
    static void ControlButtons(Transform parent)
    {
        foreach (DataContainer.ControlTypes type in System.Enum.GetValues(typeof(DataContainer.ControlTypes)))
        {
            GameObject go = Obj(type.ToString(), parent);
            SelectControsType select = go.AddComponent<SelectControsType>();
            select.controlType = type;
            Click(go, select.ChangeControls);
        }
    }

    // Children are parented before they get components, so that nothing inside a prefab wakes.
    static GameObject Obj(string name, Transform parent, Vector3 localPos = default(Vector3), bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = localPos;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    static T Add<T>(string name, Transform parent, Vector3 localPos = default(Vector3)) where T : Component
    {
        return Obj(name, parent, localPos).AddComponent<T>();
    }

    static GameObject Mesh(string name, Transform parent, Vector3 localPos = default(Vector3))
    {
        GameObject go = Obj(name, parent, localPos);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, bool filled = false, bool active = true)
    {
        Image image = Obj(name, parent, Vector3.zero, active).AddComponent<Image>();
        if (filled)
        {
            image.type = Image.Type.Filled;
        }
        return image;
    }

    // The editor's persistent onClick listeners.
    static Button Click(GameObject go, params UnityAction[] calls)
    {
        Button button = go.AddComponent<Button>();
        foreach (UnityAction call in calls)
        {
            button.onClick.AddListener(call);
        }
        return button;
    }

    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        return Click(Obj(name, parent), calls);
    }
}
