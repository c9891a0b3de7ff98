// Stand-in for the two classes of the EZ GUI library that InGame uses.
using UnityEngine;

public class SpriteText : Component
{
	string text = string.Empty;
	
	public string Text
	{
		get => text;
		set
		{
			text = value;
			Engine.Print("text " + name + ": " + value);
		}
	}
}

// Its panels are its child objects.
public class UIPanelManager : MonoBehaviour
{
	public GameObject CurrentPanel;
	
	public void BringIn(string panel)
	{
		foreach(Transform t in transform) t.gameObject.Set(t.name == panel);
		CurrentPanel = GameObject.Find(panel);
		Engine.Print("panel " + panel);
	}
	
	public void Dismiss()
	{
		if(CurrentPanel == null) return;
		CurrentPanel.Set(false);
		Engine.Print("dismissed " + CurrentPanel.name);
		CurrentPanel = null;
	}
}
