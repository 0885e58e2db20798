/*
 * Builds a horizontal sticker picker inside a scroll view from an atlas's sprite list, with a
 * "no-sticker" item at index 0 followed by the other sprites. Each StickerItem forwards clicks to
 * its StickerSel. StickerSel records the index, writes the choice to BackDecals.selectedSticker
 * and moves the highlighter. Left and right on the active input device step through the list with
 * wrap-around. Start must build the items before the saved sticker is looked up.
 */
using UnityEngine;
using System.Collections.Generic;


public class StickerItem : MonoBehaviour
{
	public UISprite spr;
	public UIDragScrollView dragger;
	public StickerSel selector;
	public int id;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		selector.onItemClick(this);
	}
	
}

public class StickerSel : MonoBehaviour {
	public UIAtlas stickerAtlas;

	private List<UISpriteData> _sprites;
	private int _count;
	public UIScrollView scrollView;
	public GameObject stickerItemPrefab;
	public UISprite highlighter;
	private List<StickerItem> _stickerItems;
	private int _itemCount;
	private int _selected;
	// Use this for initialization
	void Start () {
		_sprites = stickerAtlas.spriteList;
		_count = _sprites.Count;
		_stickerItems = new List<StickerItem>();
		// Added first so it takes index 0, which savedStickerId returns when no item matches the
		// stored sticker.
		addItem("no-sticker");
		populateItems();
		// Item ids equal their list indices, so the index found here selects the item directly.
		_selected = savedStickerId;
		updateHighlighter();
	}

	int savedStickerId
	{
		get
		{
		
				string selectedSticker = BackDecals.selectedSticker;
				for(int i = 0 ;i< _itemCount ; i++)
				{
					StickerItem st = _stickerItems[i];
					if(st.spr.spriteName == selectedSticker)
					{
						return i;
					}
				}
		
				return 0;
		}
	}

	void populateItems()
	{
		//create sticker items on scoller
		foreach (UISpriteData sprite_item in _sprites)
		{
			// Skipped because the no-sticker item already exists at index 0.
			if(sprite_item.name == "no-sticker") continue;
			addItem(sprite_item.name);
		
		}
		scrollView.ResetPosition();
		scrollView.UpdatePosition();
		scrollView.UpdateScrollbars(true);
		
	}
	void scrollToSelected()
	{
		if(_itemCount>0)
		{
			scrollView.ResetPosition();
		
			Vector3 offset = Vector3.zero;
			offset.x = _stickerItems[_selected].transform.localPosition.x;
			scrollView.MoveAbsolute(offset);
			scrollView.UpdatePosition();
			scrollView.UpdateScrollbars(true);
		}
	}

	void updateHighlighter()
	{
		if(_itemCount ==0) 
		{
			highlighter.gameObject.SetActive(false);
		}
		else
		{
			highlighter.gameObject.SetActive(true);
			highlighter.transform.position = _stickerItems[_selected].transform.position;
		}
	}

	void addItem(string stickerName)
	{

		GameObject go = Instantiate(stickerItemPrefab) as GameObject;
		StickerItem script = go.transform.GetComponent<StickerItem>();
		// The id is the index this item will have in _stickerItems, which onItemClick and the
		// highlighter rely on.
		script.id = _itemCount;
		script.selector = this;
		script.dragger.scrollView = scrollView;
		script.transform.parent =scrollView.transform;
		script.spr.width = 80;
		script.spr.height = 80;
		script.transform.localScale = Vector3.one;
		
		Vector3 localPos = Vector3.zero;
		// Items sit 90 units apart, leaving a 10 unit gap between the 80-wide sprites: index 3
		// goes to x 270.
		localPos.x = _itemCount *90;
		localPos.y = 90;
		script.transform.localPosition = localPos;
		script.spr.spriteName = stickerName;
		go.name = stickerName;
		_stickerItems.Add(script);
		_itemCount++;
	}

	public void onItemClick(StickerItem item)
	{
		_selected = item.id;
		//store sticker as sticker
		if(item.name !="no-sticker")
		{
			BackDecals.selectedSticker = item.spr.name;
		}
		else
		{
			BackDecals.selectedSticker = string.Empty;
		}
	
	
		updateHighlighter();
	}

	
	// Update is called once per frame
	void Update () {
		if(SuperInput.device.Direction.Right.WasPressed)
		{
			selectNext();
		}
		if(SuperInput.device.Direction.Left.WasPressed)
		{
			selectPrev();
		}
	}
	

	public void selectNext()
	{
		_selected++;
		// Wraps: with 5 items, stepping past index 4 returns to 0, and selectPrev from 0 goes to
		// 4.
		if(_selected>=_itemCount) _selected =0;
		onItemClick(_stickerItems[_selected]);

	}

	public void selectPrev()
	{
		_selected--;
		if(_selected <0) _selected = _itemCount -1;
		onItemClick(_stickerItems[_selected]);
		
	}

	
}
