/*
 * Fills an NGUI grid with one clickable item per plate, each showing the plate texture and holding
 * its PlateData. Items are parented here so PlateSelectorItem can find this controller through its
 * parent. returnBack closes the panel with the ActivateObject tween.
 */
using UnityEngine;

public class PlateSelectorController : MonoBehaviour
{
    public GameObject itemPrefab;

    public UISprite _container;
    public UIGrid _grid;


    // Use this for initialization
    void Start ()
    {
        populateChildren();
        _grid.Reposition();

    }

    // Update is called once per frame
    void Update ()
    {
    }

    void OnEnable()
    {
        _grid.Reposition();
    }

    private void populateChildren()
    {
        foreach(PlateData tempData in PlateManager.plates)
        {
            addItem(tempData);
        }
    }

    private void addItem(PlateData data)
    {
        GameObject obj = Instantiate(itemPrefab) as GameObject;
        PlateSelectorItem item = obj.GetComponent<PlateSelectorItem>();
        UITexture tex = obj.GetComponent<UITexture>();


        item.targetData = data;
        tex.mainTexture = data.texture;

        obj.transform.SetParent(this.transform);
        // Scale is reset after parenting because SetParent keeps world scale by default, which
        // would resize the item under a scaled UI root.
        obj.transform.localScale = Vector3.one;
        _grid.AddChild(obj.transform);
    }

    public void returnBack()
    {
        ActivateObject activate = transform.GetComponent<ActivateObject>();
        activate.tweenDeactivate();
    }
}
