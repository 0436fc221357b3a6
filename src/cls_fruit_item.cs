/*
 * Forwards a click on this item to a target object, passing the item itself, but only when its
 * cell is not empty.
 */
using UnityEngine;

public class cls_fruit_item : MonoBehaviour {

    public GameObject target;
    public Cell cell;
    public TilePoint point;
    public UISprite sprite;
	public void OnClick()
    {
        // The click is dropped if no target is set, and DontRequireReceiver means a target without
        // OnClickAction raises no error.
        if (!cell.IsEmpty && target != null)
            target.SendMessage("OnClickAction", this, SendMessageOptions.DontRequireReceiver);
    }

    void Start()
    {
        // Any sprite assigned beforehand is replaced by the UISprite on this object.
        sprite = gameObject.GetComponent<UISprite>();
    }
}
