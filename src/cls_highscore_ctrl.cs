/*
 * Loads the online high-score table a page at a time and builds one list row per player. GetScores
 * downloads a page as XML, fills _dir and raises ttLoad, and Update notices the flag and calls
 * LoadList to create the rows. LoadList then empties _dir and clears the flag so the next page
 * starts again from index 0. LoadMore, sent from a button, moves to the next page and downloads
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class cls_highscore_ctrl : MonoBehaviour {

	
	public GameObject _go_root_grid, _go_item;
	private string _str_total = null;
	/// <summary>
	/// 1-based number of the page being requested.
	/// </summary>
	int _stt_load = 1;
	/// <summary>
	/// Set once a page is parsed, so LoadList runs from Update.
	/// </summary>
	bool ttLoad = false;
	GameObject _go_loading;
	
	public struct TopPlayerData {
		public string _id, _name, _score, _email, _mark, _pos;
	}
	
	public System.Collections.Generic.Dictionary<int, TopPlayerData> _dir = new System.Collections.Generic.Dictionary<int, TopPlayerData>();
	
	
	IEnumerator GetScores(string _url) {
		// Before the first reply there is no total yet, so one page is assumed.
		if(string.IsNullOrEmpty(_str_total)){
			_str_total = "1";
		}
		// Requests stop once the page number passes the total reported by the server.
		if (_stt_load <= int.Parse (_str_total)) {
			WWW hs_get = new WWW (_url);
			yield return hs_get;
			if (hs_get.error != null) {
				UITooltip.ShowText ("There was an error getting the high score: " + hs_get.error);
			} else {
				// Takes the text after count= and splits on quotes, so count="4" gives 4.
				_str_total = hs_get.text.Substring (hs_get.text.IndexOf ("count=")).Split ('"') [1];
						
				XmlDocument _doc = new XmlDocument ();
				_doc.XmlResolver = null;
				_doc.LoadXml (hs_get.text);
				TopPlayerData _data = new TopPlayerData ();
				XmlNodeList _list = _doc.LastChild.ChildNodes;
				// Each child of the last node is one player, and its six children are read in
				// fixed order.
				for (int i = 0; i < _list.Count; i++) {
					XmlNode dataNode = _list [i];
					_data._id = dataNode.ChildNodes [0].InnerText;
					_data._name = dataNode.ChildNodes [1].InnerText;
					_data._score = dataNode.ChildNodes [2].InnerText;
					_data._email = dataNode.ChildNodes [3].InnerText;
					_data._mark = dataNode.ChildNodes [4].InnerText;
					_data._pos = dataNode.ChildNodes [5].InnerText;
					// The struct is copied into the dictionary, so reusing _data is harmless.
					_dir.Add (i, _data);
				}
				ttLoad = true;
			}
		}
	}
	
	// Use this for initialization

	void Awake(){
		float _width = GetComponent<UIPanel>().width;
		// Row height scales with the panel width, so a width of 858 gives 93 times 0.5, or 46.5.
		_go_item.GetComponent<UISprite>().SetRect(0,0,_width,(93*(429/_width)));

		_go_loading = GameObject.FindWithTag ("loading");
		StartCoroutine (GetScores (cls_public.urlTopPlayer + _stt_load));
	}
	
	void LoadMore() {
		_stt_load++;
		StartCoroutine (GetScores (cls_public.urlTopPlayer + _stt_load));
	}
	
	void LoadList() {
		for (int i = 0; i < _dir.Count; i++) {
			GameObject _go_new = NGUITools.AddChild (_go_root_grid, _go_item);
			// Names and ranks assume 30 rows per page, so page 2, row 0 is item31.
			_go_new.name = "item" + (i + 1 + ((_stt_load - 1) * 30));
			cls_public _class_tmp = new cls_public ();
			// On the first page the top three rows show medal sprites instead of a rank number.
			if (_stt_load == 1) {
				switch (i) {
					case 0:
						_go_new.GetComponentsInChildren<UISprite> () [1].spriteName = _class_tmp.Top_one;
						_go_new.GetComponentsInChildren<UILabel> () [2].text = string.Empty;
						break;
					case 1:
						_go_new.GetComponentsInChildren<UISprite> () [1].spriteName = _class_tmp.Top_two;
						_go_new.GetComponentsInChildren<UILabel> () [2].text = string.Empty;
						break;
					case 2:
						_go_new.GetComponentsInChildren<UISprite> () [1].spriteName = _class_tmp.Top_three;
						_go_new.GetComponentsInChildren<UILabel> () [2].text = string.Empty;
						break;
					default:
						_go_new.GetComponentsInChildren<UISprite> () [1].enabled = false;
						_go_new.GetComponentsInChildren<UILabel> () [2].text = (i + 1).ToString();
						break;
				}
			} else {
				_go_new.GetComponentsInChildren<UISprite> () [1].enabled = false;
				_go_new.GetComponentsInChildren<UILabel> () [2].text = (i + 1 + ((_stt_load - 1) * 30)).ToString();
			}
			// Label 0 holds the name, label 1 the score and label 2 the rank.
			_go_new.GetComponentsInChildren<UILabel> () [1].text = _dir [i]._score;
			_go_new.GetComponentsInChildren<UILabel> () [0].text = _dir [i]._name;
		}
		_dir.Clear ();
		ttLoad = false;
		_go_root_grid.GetComponent<UIGrid> ().Reposition ();
		if(GetComponent<SpringPanel>()){
			GetComponent<SpringPanel>().enabled = true;
		} else {
			gameObject.AddComponent<SpringPanel>();
		}
		// Jumps the panel down 3000 units per loaded page, plus 50.
		this.transform.localPosition = new Vector3 (0, (3000*(_stt_load-1) + 50));
	}
	
	// Update is called once per frame
	void Update () {
		
		// The loading text stays visible until at least one row exists.
		if(_go_root_grid.transform.childCount > 0){
			_go_loading.GetComponent<UILabel>().text = string.Empty;
		} else {
			_go_loading.transform.position = transform.position;
			_go_loading.GetComponent<UILabel>().text = "LOADING...";
		}
		if (ttLoad) {
			LoadList ();
		}
		
	}
}
