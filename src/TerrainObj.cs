using UnityEngine;

public class TerrainObj : MonoBehaviour {

	/*
	 * We add spawner script to obj
	 * 
	 * this script handles weather setting 
	 * 
	 * as we wanted, physics mat change, save points, going to be merged with spline
	 * */
	public Transform[] saherPoints;
	public ChatPanelManager[] chatPanels;
	// Use this for initialization
	void Start () {
		foreach (ChatPanelManager chatPanel in chatPanels) {
			chatPanel.gameObject.SetActive(false);
		}
		//test
		for(int i=0 ,c=chatPanels.Length; i<c ;i++)
		{
			updateChatPanels(i);
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void updateChatPanels(int index)
	{
		int count =chatPanels.Length;
		index = index % count;
		for(int i=0 ; i < count ; i++)
		{
			ChatPanelManager panel = chatPanels[i];
			if(i == index)
			{
				//show
				panel.gameObject.SetActive(true);
				panel.updateText();
			}
			else
			{
				panel.gameObject.SetActive(false);
			}
		}
	}

}
