/*
 * Editor tool that turns the list of playable car prefabs into display-only copies for the car
 * selection screen. The inspector buttons call clearGameCars, generateSelectionCars and
 * respreadCars. Generation destroys the previous copies, creates one child per prefab, strips its
 * physics, sound and control parts, renames it, then lays the copies out. respreadCars also gives
 * the copies to the selection controller and stores gameCars in GlobalData, so those only reflect
 * the list after it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using HeavyDutyInspector;

/// <summary>
/// Prefab, display name and price for one car; GlobalData.CarPrefabs returns these prefabs in list
/// order.
/// </summary>
[System.Serializable]
public class GameCarData
{
    public GameObject prefab = null;
    public string carName;
    public int price = 0;
}

public class GameCars : MonoBehaviour
{
    [Button("Clear Data","clearGameCars",true)]
    public bool __dymmy;

    [Button("Generate Selections","generateSelectionCars",true)]
    public bool __dymmy2;

    [Button("Reorder Cars","respreadCars",true)]
    public bool __dymmy3;

    [ReorderableList(false,false)]
    public List<GameCarData> gameCars = new List<GameCarData>();
    public GameObject[] selectionCars;
    public SelScreenCont selectionContoller;
    public float carSpread = 3f;

    // Use this for initialization
    void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    // selection cars are stripped. 
    private void generateSelectionCars()
    {
        if(selectionCars != null && selectionCars.Length > 0)
        {
            foreach(GameObject car in selectionCars)
            {
                // DestroyImmediate is used because these buttons run in the editor, where deferred
                // Destroy can't be used.
                DestroyImmediate(car);
            }
        }

        int count = gameCars.Count;
        selectionCars = new GameObject[count];
        for(int a=0; a<count; a++)
        {
            GameCarData targetCarData = gameCars[a];
            GameObject obj = Instantiate(targetCarData.prefab) as GameObject;
            selectionCars[a] = obj;
            obj.transform.parent = transform;
            stripCar(obj);

            string objName = obj.name;
            // remove the clone part of the prefab
            int loc = objName.IndexOf("(Clone)");
            // Remove cuts from "(Clone)" to the end, so copy 2 of "Sedan(Clone)" becomes
            // "2_sel_Sedan".
            objName = objName.Remove(loc);
            // make it more organized
            objName = a + "_sel_" + objName;
            obj.name = objName;
        }

        respreadCars();
    }

    public void respreadCars()
    {
        int carNumber = 0;
        Quaternion sameRot = Quaternion.Euler( new Vector3(0,180,0));

        foreach(GameObject go in selectionCars)
        {
            Vector3 localPos = Vector3.zero;
            // Cars are spaced carSpread apart on local x; with 3, the car at index 3 sits at x 9.
            localPos.x += carNumber * carSpread;

            go.transform.localPosition = localPos;
            go.transform.localRotation = sameRot;
            carNumber++;
        }

        selectionContoller.cars = selectionCars;

        // this is a bit of a hacky wat to pass data.
        GlobalData.CarData = gameCars;
    }

    // just removes unnecessary components from car
    public void stripCar(GameObject targetCar)
    {
        // remove flasher
        Transform flasherTransf = targetCar.transform.Find("CarFlasher");
        flasherTransf.gameObject.SetActive(false);

        // destroy all 3D colliders
        Collider[] colliders = targetCar.transform.GetComponentsInChildren<Collider>(true);
        foreach(Collider go in colliders)
        {
            DestroyImmediate(go);
        }

        // Each call removes only the first child with that name, so a repeated name also removes a
        // second matching child if there is one.
        removeWithName(targetCar,"CarSound");
        removeWithName(targetCar,"tire-ground-hit");
        removeWithName(targetCar,"tire-ground-hit");
        removeWithName(targetCar,"GroundHitDetect");
        removeWithName(targetCar,"GroundHitDetect");
        removeWithName(targetCar,"FPSCam");

        // destroy all sounds
        AudioSource[] sources = targetCar.transform.GetComponentsInChildren<AudioSource>(true);
        foreach(AudioSource go in sources)
        {
            DestroyImmediate(go);
        }

        // The decal component is kept and set to update constantly, while the controller and
        // rigidbody are removed.
        BackDecals bk = targetCar.transform.GetComponent<BackDecals>();
        bk.enabled = true;
        bk.constantUpdate = true;
        
        CarController ctrl = targetCar.transform.GetComponent<CarController>();
        DestroyImmediate(ctrl);

        Rigidbody rgdbd = targetCar.transform.GetComponent<Rigidbody>();
        DestroyImmediate(rgdbd);
    }

    private void removeWithName(GameObject target,string objName)
    {
        Transform tf = target.transform.FindChild(objName);
        if(tf != null)
        {
            DestroyImmediate(tf.gameObject);
        }
    }

    public void clearGameCars()
    {
        gameCars = new List<GameCarData>();
        gameCars.Add(new GameCarData());
    }
}
