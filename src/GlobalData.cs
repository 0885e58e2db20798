/*
 * Static access point for data shared between scenes, backed by one ScriptableObject instance
 * created on first use. Every accessor calls refresh first, which creates the instance in memory
 * when none exists. CarData holds the list that GameCars passes in. CarPrefabs builds a new array
 * of each entry's prefab, or an empty array when no list has been set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GlobalData : ScriptableObject
{
    private const string asset_path = "Assets/GameGlobalData.asset";

    // singleton pattern
    private static GlobalData _me = null;

    [SerializeField] private string _stuff;
    [SerializeField] private List<GameCarData> _carData;


    protected void OnEnable()
    {
        Debug.Log("GlobalData::OnEnabe()");
    }

    // if gameglobaldata doesnt exist, this
    // will create a new one and make it
    // our current instance!
    private static void refresh()
    {
        if(_me == null)
        {
            if(_me == null)
            {
                Debug.Log(asset_path +" does not exist!");
                _me = GlobalData.CreateInstance<GlobalData>();
            }
            else
            {
                Debug.Log("found in "+asset_path);
            }
        }
        else
        {
            Debug.Log("found alive!");
        }
    }


    // really only needed more for assement in-game editing
    private static void update()
    {
        if(_me != null)
        {
            Debug.Log("updating ... already existed :D");
        }
    }

    // probably not to bright to call this so much, but its simple.
    public static string stuff
    {
        get
        {
            refresh();
            return _me._stuff;
        }
        set
        {
            refresh();
            _me._stuff = value;
            update();
        }
    }

    public static List<GameCarData> CarData
    {
        get
        {
            refresh();
            return _me._carData;
        }
        set
        {
            refresh();
            // Stores the list reference, not a copy, so later edits to the passed list show up
            // here.
            _me._carData = value;
        }
    }
    public static GameObject[] CarPrefabs
    {
        get
        {
            refresh();
            GameObject[] result = null;
            if(_me._carData != null)
            {
                // Example: three car entries give a three-element array in the same order; a null
                // prefab stays null in the array.
                result = new GameObject[_me._carData.Count];
                for(int a=0; a<_me._carData.Count; a++)
                {
                    result[a] = _me._carData[a].prefab;
                }
            }
            else
            {
                result = new GameObject[0];
            }
            return result;
        }
    }
}
