/*
 * Runs one round of a tap-to-clear fruit puzzle on an NGUI grid: Start sizes the cells from the
 * grid panel, lays out background tiles and drops in randomly typed fruit row by row, keeping each
 * fruit component in `tiles` and its Cell in `cells`. A tap goes through OnClickAction, which
 * flood-fills the connected same-type group. If the group is at least two, Action_Item blanks and
 * scores each tile, then CheckItemSelect and SortColumn make tiles fall down and shift emptied
 * columns left. `_isDoing` blocks new taps until that finishes. When no two neighbours match, the
 * remaining tiles are cleared for a bonus and NextLevel saves scores to PlayerPrefs and loads the
 * win or game-over scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cls_game_system : MonoBehaviour {

    /// <summary>
    /// Result of Check for one tile: each field is 1 when that neighbour shows the same sprite
    /// name, -1 when the neighbour is off the board or has a blank sprite, and 0 otherwise.
    /// </summary>
    struct Arrow_Item {
        public int _left;
        public int _right;
        public int _up;
        public int _down;
    }

    /// <summary>
    /// Where a score popup is spawned, and the group size that _score_plus multiplies by _power.
    /// </summary>
    struct _plus_item {
        public Transform _transform;
        public int _score;
    }

    private cls_public _cls= new cls_public();

    /// <summary>
    /// Number of fruit types dealt, reset in Start to 3 or 5 from the saved mode. It must stay at
    /// most the length of `sprites`, because types 1..n index sprites[type - 1].
    /// </summary>
    public int _max_choise_item = 3;
    private cls_score_ctrl _cls_score;
    /// <summary>
    /// Tap lock: set when a group starts clearing and released in SortColumn once tiles have
    /// settled.
    /// </summary>
    private bool _isDoing;

    /// <summary>
    /// Round outcome: -1 undecided, 0 target reached (win), 1 lost.
    /// </summary>
    private int _state_finish = -1;
    private bool flag = false;

    public GameObject grid;
    public GameObject panel;
    public GameObject fruitItemPrefab;
    public GameObject _go_score_plus;
    public GameObject _go_bg;
    public GameObject _effect1;
    public GameObject _effect2;
    public GameObject _effect_destroy;
    public GameObject _effect_column;
    public GameObject _lighting_row;
    public GameObject _lighting_column;
    public GameObject _excellent;
    public GameObject _good;
    public GameObject _super;
    public GameObject _go_win;
    public GameObject _go_gameover;
    public GameObject _go_bonus;

    /// <summary>
    /// Which extra effect _effect_item adds: -1 none, 0 row and column lightning, 1 crossed column
    /// effects.
    /// </summary>
    private int _state_effect = 0;
    private int _count_item = 0;
    private int _count_list_item = 0;
    /// <summary>
    /// Score multiplier per tile, set in Start to 5 for mode 0 and 10 otherwise.
    /// </summary>
    private int _power = 0;
    
    /// <summary>
    /// Sprite names indexed by cellType - 1, so type 1 shows "f1" and type 5 shows "f6".
    /// </summary>
    private string[] sprites = {"f1", "f2", "f3", "f4", "f6" };
    
    public float cellScaleWidth = 1f;
    public float cellScaleHeight = 1f;
    /// <summary>
    /// Ratios of the screen to a 480 x 800 reference, used only for the first cell-size estimate in
    /// Start.
    /// </summary>
    private float _w_tyle = 1;
    private float _h_tyle = 1;
    public float cellWidth = 72;
    public float cellHeight = 66.25f;

    private cls_fruit_item _tile_click;

    public AudioClip[] _sound_items;
    private AudioSource _audioSource;

    private List<cls_fruit_item> _item_select = new List<cls_fruit_item>();
    
    /// <summary>
    /// Board state indexed [x, y], with y = 0 as the bottom row. MovePosition swaps entries here in
    /// step with the tiles' points, so cells[p] is always the Cell of the tile whose point is p.
    /// </summary>
    private Cell[,] cells = new Cell[Data.tileWidth, Data.tileHeight];
    
    /// <summary>
    /// Scratch list filled by Count_List_Item and cleared before each tap.
    /// </summary>
    private List<cls_fruit_item> List_count = new List<cls_fruit_item>();
    
    /// <summary>
    /// Every fruit tile on the board. FindTile searches it linearly by point, so tiles never leave
    /// the list; cleared tiles stay with a blank sprite and an Empty cell.
    /// </summary>
    private List<cls_fruit_item> tiles;
    
    private Vector2 _sizeGrid;

    // Use this for initialization
    void Start() {
        _state_finish = -1;
        _DefaultPlayerPrefs();
        // Mode 0 gives power 5 and three fruit types; any other mode gives power 10 and five
        // types.
        _power = (PlayerPrefs.GetInt(_cls.Pp_muc_do) == 0) ? 5 : 10;
        _cls_score = GetComponent<cls_score_ctrl>();
        _max_choise_item = (PlayerPrefs.GetInt(_cls.Pp_muc_do) == 0) ? 3 : 5;
        // These screen-ratio sizes are replaced a few lines below by the grid panel's view size
        // divided by the tile counts, so only the panel-based size is used for layout.
        _w_tyle = (float)Screen.width / 480;
        _h_tyle = (float)Screen.height / 800;
        cellWidth = cellWidth * _w_tyle;
        cellHeight = cellHeight * _h_tyle;

        _sizeGrid = GameObject.FindWithTag("sizegrid").GetComponent<UIPanel>().GetViewSize();
        cellWidth = _sizeGrid.x / Data.tileWidth;
        cellHeight = _sizeGrid.y / Data.tileHeight;
        DisplayBackgroud();
        StartCoroutine(DisplayTileGrid());
        _count_item = 90;

        _go_bonus.GetComponent<UILabel>().width = (int)_sizeGrid.x;

        _go_gameover.transform.localScale = new Vector3(cellWidth / 60, cellHeight / 60);
        _go_win.transform.localScale = new Vector3(cellWidth / 60, cellHeight / 60);

       
         // Copies the score saved by the last win in the current mode into a temp key before this
         // round changes anything.
         switch (PlayerPrefs.GetInt(_cls.Pp_muc_do)) {
            case 0:
                PlayerPrefs.SetInt(_cls.Pp_temp_score_medium, PlayerPrefs.GetInt(_cls.Pp_score_medium));
                break;
            case 1:
                PlayerPrefs.SetInt(_cls.Pp_temp_score_hard, PlayerPrefs.GetInt(_cls.Pp_score_hard));
                break;
            default:
                break;
        }
    }

    public void DisplayBackgroud() {
        tiles = new List<cls_fruit_item>();
        for (int x = 0; x < Data.tileWidth; x++) {
            for (int y = 0; y < Data.tileHeight; y++) {
                // Centres column x around zero. For example, x = 0 gives (-4.5 * w) + w / 2 = -4w
                // and x = 8 gives +4w, so nine columns sit symmetrically. Rows stack upward from y
                // = 0.
                float _pos_x = (float)(x - 4.5) * cellWidth + cellWidth / 2;
                GameObject oj_item = NGUITools.AddChild(grid, _go_bg);
                oj_item.GetComponent<UISprite>().spriteName = "item1";
                oj_item.GetComponent<UISprite>().depth = -3;
                oj_item.transform.localScale = new Vector3(cellWidth / 60, cellHeight / 60);
                oj_item.transform.localPosition = new Vector3(_pos_x, y * cellHeight);
            }
        }
    }
    IEnumerator DisplayTileGrid() {
        AudioSource _audio_source = grid.AddComponent<AudioSource>();
        _audio_source.clip = this._sound_items[1];
        tiles = new List<cls_fruit_item>();
        for (int y = 0; y < Data.tileHeight; y++) {
            for (int x = 0; x < Data.tileWidth; x++) {
                cells[x, y] = new Cell();
                // Types run from 1 to _max_choise_item; Random.Range with int arguments excludes
                // the upper bound, so the +1 shifts 0..n-1 to 1..n.
                cells[x, y].cellType = (Data.TileTypes)(Random.Range(0, _max_choise_item) + 1);
                int type = (int)cells[x, y].cellType;
                string spriteName = sprites[type - 1];
                GameObject instance = NGUITools.AddChild(grid, fruitItemPrefab);
                instance.GetComponent<UISprite>().spriteName = spriteName;
                instance.GetComponent<UISprite>().depth = 3;
                instance.transform.localScale = new Vector3(cellWidth / 60, cellHeight / 60);

                float _pos_x = (float)(x - 4.5) * cellWidth + cellWidth / 2;
                instance.transform.localPosition = new Vector3(_pos_x, y * cellHeight);

                // Tiles on alternate squares of a checkerboard start one cell higher, so
                // neighbours fall in with a staggered look over 1.5 s.
                if ((x+y)%2==0)
                {
                    iTween.MoveFrom(instance, iTween.Hash("position", new Vector3(0, 100 + cellHeight), "time", 1.5f));
                }
                else
                {
                    iTween.MoveFrom(instance, iTween.Hash("position", new Vector3(0, 100), "time", 1.5f));
                }

                // Starts one delayed Play per tile, all on the same grid AudioSource, so each call
                // restarts the same clip 1.98 s after its tile was created.
                StartCoroutine(PlayAudioRows(1.98f, _audio_source));


                cls_fruit_item tile = instance.GetComponent<cls_fruit_item>();
                tile.target = gameObject;
                tile.cell = cells[x, y];
                tile.point = new TilePoint(x, y);
                tiles.Add(tile);
            }
            // Yields once per row, so the board fills from the bottom up at 0.25 s per row.
            yield return new WaitForSeconds(0.25f);
        }
    }

    IEnumerator PlayAudioRows(float _time, AudioSource _audio_source)
    {
        yield return new WaitForSeconds(_time);
        _audio_source.volume = 0.9f;
        _audio_source.Play();
    }
    
    /// <summary>
    /// Returns null when no tile has that point, including while DisplayTileGrid is still adding
    /// rows.
    /// </summary>
    cls_fruit_item FindTile(TilePoint point) {
        foreach (cls_fruit_item i in tiles) {
            if (i.point.Equals(point)) {
                return i;
            }
        }
        return null;
    }

    string _spriteName(TilePoint _point) {
        return FindTile(_point).sprite.spriteName;
    }

    /// <summary>
    /// The hard-coded limits allow x 0..8 and y 0..9. A neighbour outside them yields an empty
    /// string, which Check reads as "no neighbour".
    /// </summary>
    string _spriteName(TilePoint _point, int x, int y) {
        if ((_point.x + x) < 0 || (_point.y + y) < 0 || (_point.x + x) > 8 || (_point.y + y) > 9) {
            return string.Empty;
        }
        return FindTile(new TilePoint(_point.x + x, _point.y + y)).sprite.spriteName;
    }

    /// <summary>
    /// Same bounds as _spriteName, but returns the tile itself or null.
    /// </summary>
    cls_fruit_item FindTileNext(TilePoint _point, int x, int y) {
        if ((_point.x + x) < 0 || (_point.y + y) < 0 || (_point.x + x) > 8 || (_point.y + y) > 9) {
            return null;
        }
        return FindTile(new TilePoint(_point.x + x, _point.y + y));
    }

    /// <summary>
    /// Compares sprite names, not cell types. Cleared tiles have an empty sprite name, so they
    /// count as missing neighbours here, not as matches.
    /// </summary>
    Arrow_Item Check(cls_fruit_item a) {
        Arrow_Item _arrow_value;
        _arrow_value = new Arrow_Item();
        if (a.point.x > 0 || a.point.y > 0 || a.point.x < 8 || a.point.y < 9) {
            if (_spriteName(a.point) == _spriteName(a.point, 1, 0)) {
                _arrow_value._right = 1;
            }
            // Each -1 test runs after its match test and overrides it. Two adjacent blank tiles
            // both have empty names and would "match"; this resets that direction to -1.
            if (_spriteName(a.point, 1, 0) == string.Empty) {
                _arrow_value._right = -1;
            }

            if (_spriteName(a.point) == _spriteName(a.point, -1, 0)) {
                _arrow_value._left = 1;
            }

            if (_spriteName(a.point, -1, 0) == string.Empty) {
                _arrow_value._left = -1;
            }

            if (_spriteName(a.point) == _spriteName(a.point, 0, 1)) {
                _arrow_value._up = 1;
            }

            if (_spriteName(a.point, 0, 1) == string.Empty) {
                _arrow_value._up = -1;
            }

            if (_spriteName(a.point) == _spriteName(a.point, 0, -1)) {
                _arrow_value._down = 1;
            }
            if (_spriteName(a.point, 0, -1) == string.Empty) {
                _arrow_value._down = -1;
            }
        }
        return _arrow_value;
    }

    /// <summary>
    /// Returns true only when no tile has any matching neighbour. A break leaves only the inner y
    /// loop, but `check` can never return to true, so the result is still correct.
    /// </summary>
    bool CheckEndGame() {
        bool check = true;
        for (int x = 0; x < Data.tileWidth; x++) {
            for (int y = 0; y < Data.tileHeight; y++) {
                if (Check(FindTile(new TilePoint(x, y)))._down == 1) {
                    check = false;
                    break;
                }
                if (Check(FindTile(new TilePoint(x, y)))._up == 1) {
                    check = false;
                    break;
                }
                if (Check(FindTile(new TilePoint(x, y)))._left == 1) {
                    check = false;
                    break;
                }
                if (Check(FindTile(new TilePoint(x, y)))._right == 1) {
                    check = false;
                    break;
                }
            }
        }
        return check;
    }

    /// <summary>
    /// Recursive flood fill over same-type, non-empty neighbours, adding each tile to _item_select
    /// at most once. The Contains check stops the recursion from cycling, and the caller adds the
    /// tapped tile first so it is never re-added.
    /// </summary>
    void Select_List_Item(cls_fruit_item a) {
        if (a.point.x > 0 || a.point.y > 0 || a.point.x < 8 || a.point.y < 9) {
            if ((FindTileNext(a.point, 1, 0) != null) && a.cell.cellType == FindTileNext(a.point, 1, 0).cell.cellType && !FindTileNext(a.point, 1, 0).cell.IsEmpty) {
                cls_fruit_item _item = FindTile(new TilePoint(){ x = a.point.x + 1, y = a.point.y});
                if (!_item_select.Contains(_item)) {
                    _item_select.Add(_item);
                    Select_List_Item(_item);
                }
            }

            if ((FindTileNext(a.point, -1, 0) != null) && a.cell.cellType == FindTileNext(a.point, -1, 0).cell.cellType && !FindTileNext(a.point, -1, 0).cell.IsEmpty) {
                cls_fruit_item _item = FindTile(new TilePoint(){ x = a.point.x -1, y = a.point.y});
                if (!_item_select.Contains(_item)) {
                    _item_select.Add(_item);
                    Select_List_Item(_item);
                }
            }

            if ((FindTileNext(a.point, 0, 1) != null) && a.cell.cellType == FindTileNext(a.point, 0, 1).cell.cellType && !FindTileNext(a.point, 0, 1).cell.IsEmpty) {
                cls_fruit_item _item = FindTile(new TilePoint(){ x = a.point.x, y = a.point.y +1});
                if (!_item_select.Contains(_item)) {
                    _item_select.Add(_item);
                    Select_List_Item(_item);
                }
            }

            if ((FindTileNext(a.point, 0, -1) != null) && a.cell.cellType == FindTileNext(a.point, 0, -1).cell.cellType && !FindTileNext(a.point, 0, -1).cell.IsEmpty) {
                cls_fruit_item _item = FindTile(new TilePoint(){ x = a.point.x, y = a.point.y - 1});
                if (!_item_select.Contains(_item)) {
                    _item_select.Add(_item);
                    Select_List_Item(_item);
                }
            }
        }
    }

    /// <summary>
    /// Same flood fill as Select_List_Item but into List_count, returning its size. The tapped tile
    /// is not added first, so it gets in only when one of its neighbours links back to it. An
    /// isolated tile returns 0, and a group of N ≥ 2 tiles returns N.
    /// </summary>
    int Count_List_Item(cls_fruit_item a) {
        if (a.point.x > 0 || a.point.y > 0 || a.point.x < 8 || a.point.y < 9) {
            if ((FindTileNext(a.point, 1, 0) != null) && a.cell.cellType == FindTileNext(a.point, 1, 0).cell.cellType && !FindTileNext(a.point, 1, 0).cell.IsEmpty) {
                cls_fruit_item _item = FindTile(new TilePoint(){ x = a.point.x + 1, y = a.point.y});
                if (!List_count.Contains(_item)) {
                    List_count.Add(_item);
                    Count_List_Item(_item);
                }
            }

            if ((FindTileNext(a.point, -1, 0) != null ) && a.cell.cellType == FindTileNext(a.point, -1, 0).cell.cellType && !FindTileNext(a.point, -1, 0).cell.IsEmpty) {
                cls_fruit_item _item = FindTile(new TilePoint(){ x = a.point.x - 1, y = a.point.y});
                if (!List_count.Contains(_item)) {
                    List_count.Add(_item);
                    Count_List_Item(_item);
                }
            }

            if ((FindTileNext(a.point, 0, 1) != null ) && a.cell.cellType == FindTileNext(a.point, 0, 1).cell.cellType && !FindTileNext(a.point, 0, 1).cell.IsEmpty) {
                cls_fruit_item _item = FindTile(new TilePoint(){ x = a.point.x, y = a.point.y + 1});
                if (!List_count.Contains(_item)) {
                    List_count.Add(_item);
                    Count_List_Item(_item);
                }
            }

            if ((FindTileNext(a.point, 0, -1) != null ) && a.cell.cellType == FindTileNext(a.point, 0, -1).cell.cellType && !FindTileNext(a.point, 0, -1).cell.IsEmpty) {
                cls_fruit_item _item = FindTile(new TilePoint(){ x = a.point.x, y = a.point.y - 1});
                if (!List_count.Contains(_item)) {
                    List_count.Add(_item);
                    Count_List_Item(_item);
                }
            }
        }

        return List_count.Count;
    }

    /// <summary>
    /// Marks the cleared cells Empty, then applies gravity. Rows are scanned upward from y = 0, and
    /// each empty cell swaps with the nearest non-empty cell above it in the same column. For
    /// example, column [A, empty, empty, B] becomes [A, B, empty, empty].
    /// </summary>
    void CheckItemSelect(List<cls_fruit_item> stack, float delay) {
        foreach (cls_fruit_item _item in stack) {
            _item.cell.cellType = Data.TileTypes.Empty;
        }
        for (int j = 0; j < Data.tileHeight; j++) {
            for (int i = 0; i < Data.tileWidth; i++) {
                Cell c_1 = cells[i, j];
                if (c_1.IsEmpty) {
                    // The swap leaves an empty cell at k, which a later row of the scan can fill
                    // again.
                    for (int k = j + 1; k < Data.tileHeight; k++) {
                        if (!cells[i, k].IsEmpty) {
                            MovePosition(FindTile(new TilePoint(i, k)), FindTile(new TilePoint(i, j)));
                            break;
                        }
                    }
                }
            }
        }
        StartCoroutine(SortColumn());
    }

    /// <summary>
    /// After gravity, a column whose bottom cell is empty is fully empty. Each such column swaps,
    /// row by row, with the next column to its right that still has a bottom tile, so remaining
    /// columns slide left.
    /// </summary>
    IEnumerator SortColumn() {
        for (int i = 0; i < Data.tileWidth; i++) {
            if (cells[i, 0].IsEmpty) {
                for (int t = i + 1; t < Data.tileWidth; t++) {
                    if (!cells[t, 0].IsEmpty) {
                        for (int j = 0; j < Data.tileHeight; j++) {
                            MovePosition(FindTile(new TilePoint(t, j)), FindTile(new TilePoint(i, j)));
                        }
                        break;
                    }
                }
            }
        }

        // Releases the tap lock before the end-of-board check. Nothing before this point yields,
        // so the board is already settled.
        _isDoing = false;
        if (CheckEndGame() == true) {
            // Starts at 90 cells and counts down one per empty cell, so it ends as the number of
            // tiles still on the board. That number is passed to _cls._bonus.
            int count_bonus = 90;
            for (int i = 0; i < Data.tileWidth; i++) {
                for (int j = 0; j < Data.tileHeight; j++) {
                    if (cells[i, j].IsEmpty) {
                        count_bonus--;
                        continue;
                    }
                    cls_fruit_item _item = FindTile(new TilePoint(i, j));
                    _item.GetComponent<UISprite>().spriteName = string.Empty;
                    yield return new WaitForSeconds(0.3f);
                    NGUITools.AddChild(_item.gameObject, _effect_destroy);
                    SetupAudioSource(_item.gameObject, 0);
                }
            }
            _go_bonus.GetComponent<UILabel>().text = _cls.Str_bonus + _cls._bonus(count_bonus);
            NGUITools.AddChild(gameObject, _go_bonus);
            _cls_score._score += _cls._bonus(count_bonus);
            // Decided only after the bonus is added, so the bonus can lift the score to the
            // target.
            _state_finish = (_cls_score._score >= _cls_score._target) ? 0 : 1;
            StartCoroutine(NextLevel());
        }
    }

    /// <summary>
    /// Calls the Java method "showFullAdsNormal" on the current Unity Android activity through
    /// Unity's Android bridge.
    /// </summary>
    public static void adfull() {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("showFullAdsNormal");
    }
    /// <summary>
    /// Swaps two tiles completely: their grid points, their entries in `cells` and their world
    /// positions. Each tile keeps its own Cell object, which now sits at its new point.
    /// </summary>
    private void MovePosition(cls_fruit_item a, cls_fruit_item b) {



        Vector3 _posA = a.transform.position;
        Vector3 _posB = b.transform.position;

        TilePoint _pointA = a.point;
        TilePoint _pointB = b.point;
        a.point = _pointB;
        b.point = _pointA;

        Cell c3 = cells[_pointA.x, _pointA.y];
        cells[_pointA.x, _pointA.y] = cells[_pointB.x, _pointB.y];
        cells[_pointB.x, _pointB.y] = c3;

        a.transform.position = _posB;
        b.transform.position = _posA;
    }

    /// <summary>
    /// Clears the selected tiles one at a time, 0.3 s apart. Each tile scores _count_list_item *
    /// _power, so a group of 4 in mode 0 gives 4 popups of 20, or 80 in total. Gravity runs after a
    /// further 0.8 s.
    /// </summary>
    IEnumerator Action_Item() {
        foreach (cls_fruit_item _item in _item_select) {
            _item.GetComponent<UISprite>().spriteName = string.Empty;
            yield return new WaitForSeconds(0.3f);
            NGUITools.AddChild(_item.gameObject, _effect_destroy);
            SetupAudioSource(_item.gameObject, 0);
            _score_plus(new _plus_item {_score = _count_list_item, _transform = _item.transform});
        }
        yield return new WaitForSeconds(0.8f);
        CheckItemSelect(_item_select, 0.3f * _count_list_item);
    }

    
    /// <summary>
    /// Ignores taps while a group is being cleared. The pop animation and _effect2 play on every
    /// accepted tap, even when nothing is removed.
    /// </summary>
    private void OnClickAction(cls_fruit_item tile) {
        if (_isDoing == false) {
            _tile_click = tile;
            _state_effect = -1;
            _item_select.Clear();
            _item_select.Add(tile);
            List_count.Clear();
            _count_list_item = Count_List_Item(tile);
            int _x = tile.point.x;
            int _y = tile.point.y;
            iTween.ScaleFrom(tile.gameObject, new Vector3(1.1f, 1.1f), 1.2f);
            NGUITools.AddChild(tile.gameObject, _effect2);
            // Count_List_Item returns 0 for a tile with no same-type neighbour, so only groups of
            // two or more are cleared.
            if (_count_list_item > 1) {
                _isDoing = true;
                Select_List_Item(tile);
                StartCoroutine(Action_Item());
                // Groups of 5–8 show _good; 9–12 show _excellent plus the column effects; more
                // than 12 show _super plus lightning. Groups of 2–4 get no label and no extra
                // effect.
                if (_count_list_item >= 5 && _count_list_item <= 8) {
                    NGUITools.AddChild(FindTile(new TilePoint(_x, _y)).gameObject, _good);
                } else if (_count_list_item >= 9 && _count_list_item <= 12) {
                    NGUITools.AddChild(FindTile(new TilePoint(_x, _y)).gameObject, _excellent);
                    _state_effect = 1;
                } else if (_count_list_item > 12) {
                    NGUITools.AddChild(FindTile(new TilePoint(_x, _y)).gameObject, _super);
                    _state_effect = 0;
                }
                _effect_item(tile);
            }
        }
    }

    /// <summary>
    /// Adds the effect chosen by OnClickAction under the tapped tile, then resets _state_effect so
    /// the next tap starts with none.
    /// </summary>
    void _effect_item(cls_fruit_item _item) {
        switch (_state_effect) {
            case 0: {
                NGUITools.AddChild(_item.gameObject, _lighting_column);
                NGUITools.AddChild(_item.gameObject, _lighting_row);
                break;
            }
            case 1: {
                NGUITools.AddChild(_item.gameObject, _effect_column);
                // The second column effect is turned 90 degrees about z, giving one vertical and
                // one horizontal effect.
                NGUITools.AddChild(_item.gameObject, _effect_column).transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                break;
            }
            default: {
                break;
            }
        }
        _state_effect = -1;
    }

    /// <summary>
    /// Adds a fresh AudioSource to this controller's object on each call, so overlapping sounds
    /// don't cut each other off. Each source is destroyed after its clip length.
    /// </summary>
    void SetupAudioSource(GameObject _item, int _stt) {
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.clip = this._sound_items[_stt];
        _audioSource.playOnAwake = false;
        _audioSource.Play();
        Destroy(_audioSource, _audioSource.clip.length);
    }

    /// <summary>
    /// Creates the high-score and max-score keys with 0 only if they are missing, so saved values
    /// are kept.
    /// </summary>
    void _DefaultPlayerPrefs() {
        if (!PlayerPrefs.HasKey(_cls.Pp_high_score_hard)) {
            PlayerPrefs.SetInt(_cls.Pp_high_score_hard, 0);
        }
        if (!PlayerPrefs.HasKey(_cls.Pp_high_score_medium)) {
            PlayerPrefs.SetInt(_cls.Pp_high_score_medium, 0);
        }
        if (!PlayerPrefs.HasKey(_cls.Pp_score_max)) {
            PlayerPrefs.SetInt(_cls.Pp_score_max, 0);
        }
    }

    /// <summary>
    /// Adds the points to the score at once; the label tweening toward the score object over 1.5 s
    /// is only visual.
    /// </summary>
    void _score_plus(_plus_item _plus) {
        int _value = _plus._score * _power;
        GameObject oj_item = NGUITools.AddChild(_plus._transform.gameObject, _go_score_plus);
        oj_item.GetComponent<UILabel>().text = _value.ToString();
        iTween.MoveTo(oj_item, iTween.Hash("position", GameObject.FindWithTag(_cls.Tag_score).transform.position, "time", 1.5f, "EaseType", iTween.EaseType.easeInOutCirc));
        _cls_score._score += _value;
    }
    /// <summary>
    /// Updates the overall and per-mode high scores, then acts on _state_finish. A win raises that
    /// mode's max level and saves the score for the next level; either outcome shows its panel and
    /// sound, waits 2 s, calls adfull and loads the next scene.
    /// </summary>
    IEnumerator NextLevel() {
        switch (PlayerPrefs.GetInt(_cls.Pp_muc_do)) {
            case 0: {
                if (_cls_score._score > PlayerPrefs.GetInt(_cls.Pp_score_max)) {
                    PlayerPrefs.SetInt(_cls.Pp_score_max, _cls_score._score);
                }
                if (_cls_score._score > PlayerPrefs.GetInt(_cls.Pp_high_score_medium)) {
                    PlayerPrefs.SetInt(_cls.Pp_high_score_medium, _cls_score._score);
                } else if (_state_finish == -1) {
                    _state_finish = 1;
                }
                break;
            }
            case 1: {
                if (_cls_score._score > PlayerPrefs.GetInt(_cls.Pp_score_max)) {
                    PlayerPrefs.SetInt(_cls.Pp_score_max, _cls_score._score);
                }
                if (_cls_score._score > PlayerPrefs.GetInt(_cls.Pp_high_score_hard)) {
                    PlayerPrefs.SetInt(_cls.Pp_high_score_hard, _cls_score._score);
                } else if (_state_finish == -1) {
                    _state_finish = 1;
                }
                break;
            }
        }
        // With _state_finish still -1 (possible only in a mode other than 0 or 1), neither branch
        // runs and no scene is loaded.
        switch (_state_finish) {
            case 0: {
                    Instantiate(_go_win);
                    SetupAudioSource(_go_win, 3);
                switch (PlayerPrefs.GetInt(_cls.Pp_muc_do)) {
                   
                    case 0: {
                            PlayerPrefs.SetInt(_cls.Pp_level_max_medium, PlayerPrefs.GetInt(_cls.Pp_level_max_medium) + 1);
                            PlayerPrefs.SetInt(_cls.Pp_score_medium, _cls_score._score);
                            break;
                        }
                    case 1: {
                            PlayerPrefs.SetInt(_cls.Pp_level_max_hard, PlayerPrefs.GetInt(_cls.Pp_level_max_hard) + 1);
                            PlayerPrefs.SetInt(_cls.Pp_score_hard, _cls_score._score);
                            break;
                        }
                }
                yield return new WaitForSeconds(2);
                    adfull();
                    Application.LoadLevel(_cls.Sc_level_up);
                    break;
                }
            case 1: {
                    Instantiate(_go_gameover);
                    SetupAudioSource(_go_gameover, 2);
                    yield return new WaitForSeconds(2);
                    adfull();
                    Application.LoadLevel(_cls.Sc_game_over);
                    break;
                }
        }
        // Writes all PlayerPrefs changes to disk after the scene load has been requested.
        PlayerPrefs.Save();
    }
}
