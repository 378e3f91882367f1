using UnityEngine;

/// <summary>
/// Shows the text of its id in the chosen language on the UILabel of the same object.
/// </summary>
public class UIMultilangLabel : MonoBehaviour {
	
	public TextId id;
	
	void Start () {
		UpdateLabel();
	}
	
	public void UpdateLabel () {
		GetComponent<UILabel>().text = Lang.GetTextById(id);
	}
}
