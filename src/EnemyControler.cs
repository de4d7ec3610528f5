/*
 * Moves an enemy over a grid map. It finds the walkable "map i j" cells, picks the shortest
 * PathFinder route to a target cell and walks that route one cell per arrival while driving the
 * Animator integer "StateEnemy". Start schedules GetListItemMap and GetArrItemInMap after 0.5 s.
 * GetArrItemInMap checks neighbours against listItem, so its target list objs is useful only once
 * listItem is filled. Update first runs MoveEnemy, which starts after a 2-second coroutine sets
 * gameStart, until two routes are done, then switches to MoveEnemy2. MoveEnemy2 chases ItemBonus
 * objects with a matching key, places bombs through InitBoom and drops targets next to "boom"
 * objects. The trigger callbacks keep _i/_j, the enemy's current cell, in step with the cell
 * collider it overlaps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;

public class EnemyControler : MonoBehaviour
{
	/// <summary>
	/// Direction codes stored in dir; when a route ends they pick the Animator value 5–8 for the
	/// last direction moved.
	/// </summary>
	private const int UP = 1, DOWN = 2, RIGHT = 3, LEFT = 4;
    public float speedEnemy;
    public List<GameObject> listItem;
    /// <summary>
    /// Current route as map cell objects, walked through by index; rebuilt whenever a move method
    /// is called with index at 0.
    /// </summary>
    List<GameObject> listCell;
    /// <summary>
    /// Objects tagged "itemmap" plus the PosBoom object; their walkable neighbours become the
    /// targets in objs.
    /// </summary>
    public List<GameObject> arrItemInMap;
    public GameObject ObjPosition;
    public GameObject boom;
    /// <summary>
    /// Row (_i) and column (_j) of the cell the enemy stands on, set by the trigger callbacks and
    /// used as the start of every path search.
    /// </summary>
    public int _i;
    public int _j;
    private int _x;
    private int _y;
    private int dir;
    /// <summary>
    /// Counts routes finished by MoveEnemy; it only grows while below 2, so it stops at exactly 2,
    /// and Update then uses MoveEnemy2.
    /// </summary>
    private int firstStep;
    Animator anim;
    /// <summary>
    /// Gates MoveEnemy2. It is cleared at a route's end unless a bonus is active, the player is
    /// moving or a bomb is adjacent, and setMove sets it again after 3 s.
    /// </summary>
    public bool needMove;
    /// <summary>
    /// Compared with ItemBonus.key to choose which bonuses to chase, and copied onto each bomb this
    /// enemy places.
    /// </summary>
    public int key;
    /// <summary>
    /// Target cells: walkable cells orthogonally next to item objects, minus the cells that
    /// tranhbom and InitBoom take out.
    /// </summary>
    public List<GameObject> objs;
    private int upObj;
    private int rightObj;
    private int leftObj;
    private int downObj;
    private bool gameStart = false;
    /// <summary>
    /// True until InitBoom places a bomb; this class only clears it.
    /// </summary>
    public bool isFireBoom = true;
    /// <summary>
    /// Position in listCell of the cell being walked to; 0 means the next move call rebuilds the
    /// route.
    /// </summary>
    public int index;
    /// <summary>
    /// Candidate routes, each an ArrayList of PathFinder cell ids; the shortest usable one becomes
    /// listCell.
    /// </summary>
    private List<ArrayList> listStep;
    public int indexMove2;
    private Vector3 pos;
    public GameObject lastStand;
    private ItemBonus[] ib;
    private int posIbom;
    private int posJbom;
    GameObject bom;
    /// <summary>
    /// Static, so one list is shared by every enemy instance; GetListObjAroundObj refills it for
    /// each bomb checked.
    /// </summary>
    private static List<GameObject> listObjAroundObj;
    private List<GameObject> listStandBoomTrigger;
    private GameObject objMap;
    private GameObject objItem;

    // Use this for initialization
    void Start()
    {
		listCell = new List<GameObject>();
        // Both lookups run half a second after Start. GetArrItemInMap searches listItem through
        // GetObject and listItem.Contains, so it depends on the cells gathered by GetListItemMap.
        Invoke("GetListItemMap", 0.5f);
        Invoke("GetArrItemInMap", 0.5f);
        // Overrides any inspector value; MoveTowards moves at most speedEnemy × deltaTime units
        // per frame.
        speedEnemy = 2f;
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Movement runs only while the game is neither won nor over, no dialog is shown, the game
        // is not paused and GameScreenControl reports at least one item.
        if (!GameContext.gameWin && !GameContext.gameOver && !GameContext.isShowDialog && !GameContext.isPause && GameScreenControl.Instance.numberItem() > 0)
        {
            if (firstStep < 2)
            {
                // Started every frame in this phase, so several coroutines may be running; the
                // first to finish sets gameStart after 2 s, and MoveEnemy waits for that.
                StartCoroutine("transformEnemy");
                if (gameStart)
                {
                    MoveEnemy();
                }
            }
            else
            {
                // Stops every running instance started under this name once the first phase is
                // over.
                StopCoroutine("transformEnemy");
                if (firstStep == 2 && needMove)
                {
                    MoveEnemy2();
                }
            }
        }
    }

    /// <summary>
    /// Scans every (i, j) of the current level's map. Cells whose value equals any entry of
    /// GameContext.arrItemBG have their scene object "map i j" added to listItem once. listItem is
    /// never cleared here, so repeated calls only add.
    /// </summary>
    public void GetListItemMap()
    {
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {

                foreach (var value in GameContext.arrItemBG)
                {
                    if (GameContext.mapLevel[GameContext.curLevelMap, i, j] == value)
                    {
                        string mapName = "map " + i + " " + j;
                        GameObject mapGObj = GameObject.Find(mapName);
                        if (!listItem.Contains(mapGObj))
                        {
                            listItem.Add(mapGObj);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds objs from scratch. For each item object it adds the four orthogonal neighbours that
    /// are walkable map cells, skipping repeats; an item at (3,5) offers (4,5), (2,5), (3,6) and
    /// (3,4). The upObj/downObj/leftObj/rightObj fields only hold the neighbour index while it is
    /// checked.
    /// </summary>
    public void GetArrItemInMap() {
        objs = new List<GameObject>();
        arrItemInMap = GameObject.FindGameObjectsWithTag("itemmap").ToList();
        PosBoom posboom = PosBoom.Instance;
        // PosBoom's object joins the list when an instance exists, so cells beside it also become
        // targets.
        if (posboom)
        {
            arrItemInMap.Add(posboom.gameObject);
        }
        
        foreach (GameObject gObject in arrItemInMap)
        {
            int i = GameUtil.Instance().getI(gObject);
            int j = GameUtil.Instance().getJ(gObject);
            if (i < GameContext.maxI)
            {
                downObj = i + 1;
                if (listItem.Contains(GetObject(downObj, j)) && !objs.Contains(GetObject(downObj, j)))
                {
                    objs.Add(GetObject(downObj, j));
                }
            }

            if (i > 0)
            {
                upObj = i - 1;
                if (listItem.Contains(GetObject(upObj, j)) && !objs.Contains(GetObject(upObj, j)))
                {
                    objs.Add(GetObject(upObj, j));
                }
            }

            if (j < GameContext.maxJ)
            {
                rightObj = j + 1;
                if (listItem.Contains(GetObject(i, rightObj)) && !objs.Contains(GetObject(i, rightObj)))
                {
                    objs.Add(GetObject(i, rightObj));
                }
            }

            if (j > 0)
            {
                leftObj = j - 1;
                if (listItem.Contains(GetObject(i, leftObj)) && !objs.Contains(GetObject(i, leftObj)))
                {
                    objs.Add(GetObject(i, leftObj));
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that waits 2 s before letting the first movement phase begin.
    /// </summary>
    IEnumerator transformEnemy()
    {
        yield return new WaitForSeconds(2f);
        gameStart = true;
    }

    /// <summary>
    /// Second movement phase, called each frame while needMove is true. With index at 0 it first
    /// builds a new route. If there are no ItemBonus objects, it may place a bomb, refreshes objs
    /// without bomb-adjacent cells and heads for the nearest target. If there are bonuses, it
    /// chases those with its key. Every call then steps toward listCell[index].
    /// </summary>
    public void MoveEnemy2()
    {
        if (index == 0)
        {
            // Local array that hides the field of the same name; its length alone chooses between
            // the bomb branch and the bonus branch.
            ItemBonus[] ib = FindObjectsOfType<ItemBonus>();
            if (ib.Length == 0)
            {
                if (isFireBoom)
                {
                    InitBoom();
                }


                // objs is rebuilt once per bomb and removeStand is called on each BoomEnemy;
                // tranhbom runs afterwards, so its removals are not undone by those rebuilds.
                BoomEnemy[] bombs = FindObjectsOfType<BoomEnemy>();
                foreach (BoomEnemy bomb in bombs)
                {
                    GetArrItemInMap();
                    bomb.removeStand();
                }
                tranhbom();

                listCell = new List<GameObject>();
                listStep = new List<ArrayList>();
                // A route from the current cell to each target. Only routes with more than one
                // entry are kept. ArrayList.Contains compares references here, so it only drops
                // the very same list object.
                foreach (GameObject obj in objs)
                {
                    int i = GameUtil.Instance().getI(obj);
                    int j = GameUtil.Instance().getJ(obj);
                    ArrayList s = PathFinder.FindPath(GameContext.mapLevel, 0, GameContext.maxI - 1, GameContext.maxJ - 1,
                                PathFinder.GetCell(_i, _j), PathFinder.GetCell(i, j));
                    if (s.Count > 1 && !listStep.Contains(s))
                    {
                        listStep.Add(s);
                    }
                }

                if (listStep.Count != 0)
                {
                    // Shortest kept route by entry count: with routes of 4, 2 and 6 entries, the
                    // 2-entry route is used.
                    var step = listStep.OrderBy(d => d.Count).First(d => d.Count > 1);


                    if (step.Count != 0)
                    {
                        // Turns PathFinder cell ids back into map cell objects, skipping cells
                        // already in the route.
                        for (int j = 0; j < step.Count; j++)
                        {
                            int _i = PathFinder.GetI((int)(step[j]));
                            int _j = PathFinder.GetJ((int)(step[j]));
                            if (!listCell.Contains(GetObject(_i, _j)))
                            {
                                listCell.Add(GetObject(_i, _j));
                            }
                        }
                    }
                    else {
                        return;
                    }
                }
                else
                {
                    // No target was reachable, so every walkable cell is tried as a destination
                    // instead.
                    foreach (GameObject obj in listItem)
                    {
                        int i = GameUtil.Instance().getI(obj);
                        int j = GameUtil.Instance().getJ(obj);
                        ArrayList s = PathFinder.FindPath(GameContext.mapLevel, 0, GameContext.maxI - 1, GameContext.maxJ - 1,
                                    PathFinder.GetCell(_i, _j), PathFinder.GetCell(i, j));
                        if (!listStep.Contains(s) && s.Count > 1)
                        {
                            listStep.Add(s);
                        }
                    }

                    // With no usable route, the empty list causes a return; index stays 0 and the
                    // search is repeated on the next call.
                    var step = listStep.OrderBy(d => d.Count).FirstOrDefault(d => d.Count > 1) ?? new ArrayList();

                    if (step.Count != 0)
                    {
                        for (int j = 0; j < step.Count; j++)
                        {
                            int _i = PathFinder.GetI((int)(step[j]));
                            int _j = PathFinder.GetJ((int)(step[j]));
                            if (!listCell.Contains(GetObject(_i, _j)))
                            {
                                listCell.Add(GetObject(_i, _j));
                            }
                        }
                    }
                    else {
                        return;
                    }
                }
            }
            else
            {
                // Bonus branch: only bonuses whose key equals this enemy's key are considered.
                listCell = new List<GameObject>();
                listStep = new List<ArrayList>();

                foreach (ItemBonus itemBonus in ib)
                {
                    if (itemBonus.key == key)
                    {
                        int i = GameUtil.Instance().getI(itemBonus.gameObject);
                        int j = GameUtil.Instance().getJ(itemBonus.gameObject);
                        ArrayList s = PathFinder.FindPath(GameContext.mapLevel, 0, GameContext.maxI - 1, GameContext.maxJ - 1, PathFinder.GetCell(_i, _j), PathFinder.GetCell(i, j));

                        if (s.Count > 1 && !listStep.Contains(s))
                        {
                            listStep.Add(s);
                        }
                    }
                    else {
                        continue;
                    }
                }

                // No matching bonus was reachable, so the item-neighbour targets in objs are used;
                // in this branch they are not filtered by tranhbom.
                if (listStep.Count == 0)
                {
                    foreach (var obj in objs)
                    {
                        int i = GameUtil.Instance().getI(obj.gameObject);
                        int j = GameUtil.Instance().getJ(obj.gameObject);
                        ArrayList s = PathFinder.FindPath(GameContext.mapLevel, 0, GameContext.maxI - 1, GameContext.maxJ - 1, PathFinder.GetCell(_i, _j), PathFinder.GetCell(i, j));
                        if (s.Count > 1 && !listStep.Contains(s))
                        {
                            listStep.Add(s);
                        }
                    }
                }

                var step = listStep.OrderBy(d => d.Count).FirstOrDefault(d => d.Count > 1) ?? new ArrayList();
                if (step.Count != 0)
                {
                    for (int j = 0; j < step.Count; j++)
                    {
                        int _i = PathFinder.GetI((int)(step[j]));
                        int _j = PathFinder.GetJ((int)(step[j]));
                        if (!listCell.Contains(GetObject(_i, _j)))
                        {
                            listCell.Add(GetObject(_i, _j));
                        }
                    }
                }
                else
                {
                    return;
                }
                // A route that holds one distinct cell or fewer is replaced by the shortest route
                // to the objs targets.
                if (listCell.Count <= 1)
                {
                    listCell = new List<GameObject>();
                    listStep = new List<ArrayList>();

                    foreach (var obj in objs)
                    {
                        int i = GameUtil.Instance().getI(obj);
                        int j = GameUtil.Instance().getJ(obj);
                        ArrayList s = PathFinder.FindPath(GameContext.mapLevel, 0, GameContext.maxI - 1, GameContext.maxJ - 1, PathFinder.GetCell(_i, _j), PathFinder.GetCell(i, j));
                        if (!listStep.Contains(s) && s.Count > 1)
                        {
                            listStep.Add(s);
                        }
                    }
                    step = listStep.OrderBy(d => d.Count).First(d => d.Count > 1);
                    if (step.Count != 0)
                    {
                        for (int j = 0; j < step.Count; j++)
                        {
                            int _i = PathFinder.GetI((int)(step[j]));
                            int _j = PathFinder.GetJ((int)(step[j]));
                            if (!listCell.Contains(GetObject(_i, _j)))
                            {
                                listCell.Add(GetObject(_i, _j));
                            }
                        }
                    }
                    else {
                        return;
                    }
                }
            }
        }
        // Runs on every call: the target is the route cell at index, and lastStand records the
        // route's final cell.
        GameObject pos1 = listCell[index];
        lastStand = listCell.ElementAt(listCell.Count - 1);
        pos = listCell[index].transform.position;
        int x = GameUtil.Instance().getI(pos1);
        int y = GameUtil.Instance().getJ(pos1);

        // Direction comes from comparing the current cell with the target: a larger row is DOWN, a
        // smaller row UP, a larger column RIGHT. From (2,3) to (3,3) gives DOWN and Animator value
        // 2. On the same cell no branch matches and the previous direction stays.
        if (_i < x && _j == y)
        {
            dir = DOWN;
            anim.SetInteger("StateEnemy", 2);
        }
        else if (_i > x && _j == y)
        {
            dir = UP;
            anim.SetInteger("StateEnemy", 1);
        }
        else if (_j > y && _i == x)
        {
            dir = LEFT;
            anim.SetInteger("StateEnemy", 4);
        }
        else if (_j < y && _i == x)
        {
            dir = RIGHT;
            anim.SetInteger("StateEnemy", 3);
        }

        if (listCell != null)
        {
            // Moves straight toward the target's position; at speed 2 and 60 fps that is about
            // 0.033 units per frame.
            transform.position = Vector3.MoveTowards(transform.position, pos, speedEnemy * Time.deltaTime);
        }

        // Arrival is when x and y both match the target to one decimal, so 1.04 counts as reaching
        // 1.0.
        if (Math.Round(gameObject.transform.position.x, 1) == Math.Round(pos.x, 1))
        {
            if (Math.Round(gameObject.transform.position.y, 1) == Math.Round(pos.y, 1))
            {
                // Next route cell; after the last one, index returns to 0 so the next call builds
                // a new route.
                index++;
                if (index == listCell.Count)
                {
                    index = 0;
                    indexMove2++;

                    // Decides whether to keep moving. Bonus mode keeps moving and turns itself off
                    // once numberItemBonus reaches 0; a moving player also keeps the enemy moving;
                    // otherwise it stops.
                    if (GameContext.isItemBonus)
                    {
                        if (GameContext.numberItemBonus == 0)
                        {
                            Debug.Log(" " + GameContext.numberItemBonus);
                            GameContext.isItemBonus = false;
                        }
                        needMove = true;
                    }
                    else if (GameContext.isPlayerMoving)
                    {
                        needMove = true;
                    }
                    else
                    {
                        needMove = false;
                    }
                    // A bomb in any of the four cells next to the enemy forces it to keep moving.
                    GameObject[] boomsAround = GameObject.FindGameObjectsWithTag("boom");
                    foreach (GameObject boom in boomsAround)
                    {
                        int i = GameUtil.Instance().getI(boom);
                        int j = GameUtil.Instance().getJ(boom);
                        if (((i + 1 == _i && j == _j) || (i - 1 == _i && j == _j) || (i == _i && j + 1 == _j) || (i == _i && j - 1 == _j)))
                        {
                            needMove = true;
                        }
                    }
                    GetArrItemInMap();
                    // Restarts movement after 3 s if the enemy stopped here.
                    StartCoroutine("setMove");

                    // End-of-route Animator value 5–8 chosen from the last direction moved.
                    if (dir == UP)
                    {
                        anim.SetInteger("StateEnemy", 5);
                    }
                    else if (dir == DOWN)
                    {
                        anim.SetInteger("StateEnemy", 6);
                    }
                    else if (dir == RIGHT)
                    {
                        anim.SetInteger("StateEnemy", 7);
                    }
                    else if (dir == LEFT)
                    {
                        anim.SetInteger("StateEnemy", 8);
                    }
                }
                else
                {
                    // Reaching an intermediate cell cancels any pending setMove timers.
                    StopCoroutine("setMove");
                }

            }
        }
    }

    /// <summary>
    /// Removes from objs the walkable neighbours of every "boom"-tagged object, and the bomb's own
    /// cell. Later route searches in MoveEnemy2 therefore skip cells beside bombs.
    /// </summary>
    public void tranhbom()
    {
        GameObject[] booms = GameObject.FindGameObjectsWithTag("boom");
        if (booms.Length < 0)
        {
            return;

        }
        else
        {
            foreach (var boom in booms)
            {
                int i = GameUtil.Instance().getI(boom);
                int j = GameUtil.Instance().getJ(boom);
                GetListObjAroundObj(i, j);
                foreach (GameObject obj in listObjAroundObj)
                {
                    if (objs.Contains(obj))
                    {
                        objs.Remove(obj);
                    }
                    // This check sits inside the neighbour loop, so the bomb's cell is only
                    // removed when the bomb has at least one walkable neighbour.
                    if (objs.Contains(GetObject(i, j)))
                    {
                        objs.Remove(GetObject(i, j));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that sets needMove to true after 3 s.
    /// </summary>
    IEnumerator setMove()
    {
        yield return new WaitForSeconds(3);
        if (!needMove)
        {
            needMove = true;
        }
    }

    /// <summary>
    /// Walks toward cell (x, y) with the same per-frame stepping as the other move methods. The
    /// route is computed only when index is 0, and there is no needMove or firstStep bookkeeping.
    /// </summary>
    public void MoveTo(int x, int y)
    {
        if (index == 0)
        {
            listCell = new List<GameObject>();
            listStep = new List<ArrayList>();
            ArrayList s = PathFinder.FindPath(GameContext.mapLevel, 0, GameContext.maxI - 1, GameContext.maxJ - 1, PathFinder.GetCell(_i, _j), PathFinder.GetCell(x, y));
            if (!listStep.Contains(s) && s.Count > 1)
            {
                listStep.Add(s);
            }
            var step = listStep.OrderBy(d => d.Count).First(d => d.Count > 1);

            for (int j = 0; j < step.Count; j++)
            {
                int _i = PathFinder.GetI((int)(step[j]));
                int _j = PathFinder.GetJ((int)(step[j]));
                if (!listCell.Contains(GetObject(_i, _j)))
                {
                    listCell.Add(GetObject(_i, _j));
                }
            }
        }
        Vector3 pos = listCell[index].transform.position;
        int i1 = GameUtil.Instance().getI(listCell[index]);
        int j1 = GameUtil.Instance().getJ(listCell[index]);

        if (_i < i1 && _j == j1)
        {
            dir = DOWN;
            anim.SetInteger("StateEnemy", 2);
        }
        else if (_i > i1 && _j == j1)
        {
            dir = UP;
            anim.SetInteger("StateEnemy", 1);
        }
        else if (_j > j1 && _i == i1)
        {
            dir = LEFT;
            anim.SetInteger("StateEnemy", 4);
        }
        else if (_j < j1 && _i == i1)
        {
            dir = RIGHT;
            anim.SetInteger("StateEnemy", 3);
        }
        if (listCell != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, pos, speedEnemy * Time.deltaTime);
        }
        if (Math.Round(gameObject.transform.position.x, 1) == Math.Round(pos.x, 1))
        {
            if (Math.Round(gameObject.transform.position.y, 1) == Math.Round(pos.y, 1))
            {
                index++;
                if (index == listCell.Count)
                {
                    index = 0;

                    if (dir == UP)
                    {
                        anim.SetInteger("StateEnemy", 5);
                    }
                    else if (dir == DOWN)
                    {
                        anim.SetInteger("StateEnemy", 6);
                    }
                    else if (dir == RIGHT)
                    {
                        anim.SetInteger("StateEnemy", 7);
                    }
                    else if (dir == LEFT)
                    {
                        anim.SetInteger("StateEnemy", 8);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places a bomb on the current cell only when the cell's map value is 0, 100 or 101.
    /// </summary>
    public void InitBoom()
    {
        if (GameContext.mapLevel[GameContext.curLevelMap, _i, _j] == 0 
            || GameContext.mapLevel[GameContext.curLevelMap, _i, _j] == 100
            || GameContext.mapLevel[GameContext.curLevelMap, _i, _j] == 101)
        {
            bom = Instantiate(boom, GetObject(_i, _j).transform.position + new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        }

        // bom is a field, so this block uses the bomb just created or, when none was made this
        // call, the one it already refers to.
        if (bom)
        {
            // Sorting order equals the row, matching how the enemy's own sortingOrder is set, so
            // objects on higher row numbers draw above lower ones.
            bom.GetComponent<Renderer>().sortingOrder = _i;
            bom.name = "BomEnemy " + _i + " " + _j;
            isFireBoom = false;
            posIbom = _i;
            posJbom = _j;
            // The cell is marked 10 in the level matrix, and it is removed from objs so the enemy
            // does not target the cell it bombed.
            GameContext.SetValueMatrix(GameContext.curLevelMap, _i, _j, 10);
            objs.Remove(GetObject(posIbom, posJbom));
            BoomEnemy boomE = bom.GetComponent<BoomEnemy>();
            boomE.key = key;
            boomE.typeBoomEnemy = 3;

        }

    }

    /// <summary>
    /// Refills the shared static listObjAroundObj with the walkable map cells orthogonally next to
    /// (i, j).
    /// </summary>
    void GetListObjAroundObj(int i, int j)
    {
        listObjAroundObj = new List<GameObject>();
        if (i > 0)
        {
            int i1 = i - 1;
            if (listItem.Contains(GetObject(i1, j)) && !listObjAroundObj.Contains(GetObject(i1, j)))
            {
                listObjAroundObj.Add(GetObject(i1, j));
            }
        }

        if (i < GameContext.maxI)
        {
            int i1 = i + 1;
            if (listItem.Contains(GetObject(i1, j)) && !listObjAroundObj.Contains(GetObject(i1, j)))
            {
                listObjAroundObj.Add(GetObject(i1, j));
            }
        }

        if (j < GameContext.maxJ)
        {
            int j1 = j + 1;
            if (listItem.Contains(GetObject(i, j1)) && !listObjAroundObj.Contains(GetObject(i, j1)))
            {
                listObjAroundObj.Add(GetObject(i, j1));
            }
        }

        if (j > 0)
        {
            int j1 = j - 1;
            if (listItem.Contains(GetObject(i, j1)) && !listObjAroundObj.Contains(GetObject(i, j1)))
            {
                listObjAroundObj.Add(GetObject(i, j1));
            }
        }
    }

    /// <summary>
    /// For every bomb, looks at its objAround cells whose ItemMap.index is 2. It collects their
    /// walkable neighbours that are not in listObjAroundObj. That list is read here, so
    /// GetListObjAroundObj must have filled it first. There is no duplicate check, so a cell may be
    /// added more than once.
    /// </summary>
    public void GetListItemBoomTrigger()
    {
        listStandBoomTrigger = new List<GameObject>();
        GameObject[] boomsAround = GameObject.FindGameObjectsWithTag("boom");
        for (int l = 0; l < boomsAround.Length; l++)
        {
            foreach (var stand in boomsAround[l].GetComponent<BoomEnemy>().objAround)
            {
                if (stand.GetComponent<ItemMap>().index == 2)
                {
                    int i = GameUtil.Instance().getI(stand.gameObject);
                    int j = GameUtil.Instance().getJ(stand.gameObject);

                    if (i > 0)
                    {
                        int i1 = i - 1;
                        if (listItem.Contains(GetObject(i1, j)) && !listObjAroundObj.Contains(GetObject(i1, j)))
                        {
                            listStandBoomTrigger.Add(GetObject(i1, j));
                        }
                    }

                    if (i < GameContext.maxI)
                    {
                        int i1 = i + 1;
                        if (listItem.Contains(GetObject(i1, j)) && !listObjAroundObj.Contains(GetObject(i1, j)))
                        {
                            listStandBoomTrigger.Add(GetObject(i1, j));
                        }
                    }

                    if (j < GameContext.maxJ)
                    {
                        int j1 = j + 1;
                        if (listItem.Contains(GetObject(i, j1)) && !listObjAroundObj.Contains(GetObject(i, j1)))
                        {
                            listStandBoomTrigger.Add(GetObject(i, j1));
                        }
                    }

                    if (j > 0)
                    {
                        int j1 = j - 1;
                        if (listItem.Contains(GetObject(i, j1)) && !listObjAroundObj.Contains(GetObject(i, j1)))
                        {
                            listStandBoomTrigger.Add(GetObject(i, j1));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes value into the level matrix for each orthogonal neighbour of (i, j) that
    /// GameScreenControl lists as destroyable.
    /// </summary>
    public void setValueCellBoomTrigger(int i, int j, int value)
    {
        GameScreenControl gsc = GameScreenControl.Instance;
        if (i > 0)
        {
            int i1 = i - 1;
            if (gsc.listItemCanDestroy.Contains(gsc.GetObjectCanDestroy(i1, j)))
            {
                GameContext.SetValueMatrix(GameContext.curLevelMap, i1, j, value);
            }
        }

        if (i < GameContext.maxI)
        {
            int i1 = i + 1;
            if (gsc.listItemCanDestroy.Contains(gsc.GetObjectCanDestroy(i1, j)))
            {
                GameContext.SetValueMatrix(GameContext.curLevelMap, i1, j, value);
            }
        }

        if (j < GameContext.maxJ)
        {
            int j1 = j + 1;
            if (gsc.listItemCanDestroy.Contains(gsc.GetObjectCanDestroy(i, j1)))
            {
                GameContext.SetValueMatrix(GameContext.curLevelMap, i, j1, value);
            }
        }

        if (j > 0)
        {
            int j1 = j - 1;
            if (gsc.listItemCanDestroy.Contains(gsc.GetObjectCanDestroy(i, j1)))
            {
                GameContext.SetValueMatrix(GameContext.curLevelMap, i, j1, value);
            }
        }
    }

    /// <summary>
    /// Linear search of listItem by the name "map i j"; returns the last match, or null. It runs
    /// once per call, and the loops above call it many times.
    /// </summary>
    public GameObject GetObject(int i, int j)
    {
        string objName = "map " + i + " " + j;
        objMap = null;
        foreach (var obj in listItem)
        {
            if (obj.name.Equals(objName))
            {
                objMap = obj;
            }
        }
        return objMap;
    }

    /// <summary>
    /// Same name search over arrItemInMap, using the "item i j" name form.
    /// </summary>
    GameObject GetOtherObject(int i, int j) {
        string objName = "item " + i + " " + j;
        objItem = null;
        foreach (var obj in arrItemInMap)
        {
            if (obj.name.Equals(objName))
            {
                objItem = obj;
            }
        }
        return objItem;
    }

    void OnTriggerEnter(Collider other)
    {
        // Entering a cell collider updates the current cell, and sortingOrder follows the row.
        if (other.gameObject.tag == "background" || other.gameObject.tag == "posenemy" || other.gameObject.tag == "posplayer")
        {
            ObjPosition = other.gameObject;
            _i = GameUtil.Instance().getI(ObjPosition);
            _j = GameUtil.Instance().getJ(ObjPosition);
            gameObject.GetComponent<Renderer>().sortingOrder = _i;
        }
        else if (other.gameObject.tag == "itembonus")
        {
            Debug.Log("item type: " + other.gameObject.GetComponent<ItemBonus>().index);
            Destroy(other.gameObject);
            GameContext.numberItemBonus--;
        }
    }

    /// <summary>
    /// Keeps the current cell updated while the enemy overlaps a cell; with two overlapping cells,
    /// the last callback of the frame wins.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "background" || other.gameObject.tag == "posenemy" || other.gameObject.tag == "posplayer")
        {
            ObjPosition = other.gameObject;
            _i = GameUtil.Instance().getI(ObjPosition);
            _j = GameUtil.Instance().getJ(ObjPosition);
        }
    }

    /// <summary>
    /// Once the enemy leaves a bomb's collider, that collider stops being a trigger and becomes
    /// solid.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "boom")
        {
            other.gameObject.GetComponent<Collider>().isTrigger = false;
        }
    }

    /// <summary>
    /// First movement phase, run after gameStart. When index is 0 it routes to the nearest objs
    /// target, or to any walkable cell if none is reachable. Unlike MoveEnemy2, it does not remove
    /// repeated cells from the route. Each finished route raises firstStep and places a bomb while
    /// isFireBoom is true.
    /// </summary>
    public void MoveEnemy()
    {
        if (index == 0)
        {
            listCell = new List<GameObject>();
            listStep = new List<ArrayList>();

            foreach (GameObject obj in objs)
            {
                int j = GameUtil.Instance().getJ(obj);
                int i = GameUtil.Instance().getI(obj);
                ArrayList s = PathFinder.FindPath(GameContext.mapLevel, 0, GameContext.maxI - 1, GameContext.maxJ - 1,
                            PathFinder.GetCell(_i, _j), PathFinder.GetCell(i, j));
                if (s.Count > 1)
                {
                    listStep.Add(s);
                }
            }


            if (listStep.Count != 0)
            {
                var step = listStep.OrderBy(d => d.Count).First(d => d.Count > 1);

                for (int j = 0; j < step.Count; j++)
                {
                    int _i = PathFinder.GetI((int)(step[j]));
                    int _j = PathFinder.GetJ((int)(step[j]));
                    listCell.Add(GetObject(_i, _j));
                }
            }
            else
            {
                foreach (GameObject obj in listItem)
                {
                    // The names i and j are swapped here, but GetCell(j, i) still receives the row
                    // first and the column second.
                    int j = GameUtil.Instance().getI(obj);
                    int i = GameUtil.Instance().getJ(obj);
                    ArrayList s = PathFinder.FindPath(GameContext.mapLevel, 0, GameContext.maxI - 1, GameContext.maxJ - 1, 
                        PathFinder.GetCell(_i, _j), PathFinder.GetCell(j, i));
                    if (s.Count > 1)
                    {
                        listStep.Add(s);
                    }
                }

                // In the fallback, the shortest route with more than two entries is preferred,
                // otherwise the first kept route.
                var step = listStep.OrderBy(d => d.Count).FirstOrDefault(d => d.Count > 2) ?? listStep.First();

                for (int j = 0; j < step.Count; j++)
                {
                    int _i = PathFinder.GetI((int)(step[j]));
                    int _j = PathFinder.GetJ((int)(step[j]));
		
                    listCell.Add(GetObject(_i, _j));
                }
            }
        }
        Vector3 pos = listCell[index].transform.position;
        int i1 = GameUtil.Instance().getI(listCell[index]);
        int j1 = GameUtil.Instance().getJ(listCell[index]);

        if (_i < i1 && _j == j1)
        {
            dir = DOWN;
            anim.SetInteger("StateEnemy", 2);
        }
        else if (_i > i1 && _j == j1)
        {
            dir = UP;
            anim.SetInteger("StateEnemy", 1);
        }
        else if (_j > j1 && _i == i1)
        {
            dir = LEFT;
            anim.SetInteger("StateEnemy", 4);
        }
        else if (_j < j1 && _i == i1)
        {
            dir = RIGHT;
            anim.SetInteger("StateEnemy", 3);
        }
        if (listCell != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, pos, speedEnemy * Time.deltaTime);
        }
        if (Math.Round(gameObject.transform.position.x, 1) == Math.Round(pos.x, 1))
        {
            if (Math.Round(gameObject.transform.position.y, 1) == Math.Round(pos.y, 1))
            {
                index++;
                if (index == listCell.Count)
                {
                    // Counts this finished route; after the second one, Update hands control to
                    // MoveEnemy2.
                    firstStep++;
                    index = 0;

                    if (dir == UP)
                    {
                        anim.SetInteger("StateEnemy", 5);
                    }
                    else if (dir == DOWN)
                    {
                        anim.SetInteger("StateEnemy", 6);
                    }
                    else if (dir == RIGHT)
                    {
                        anim.SetInteger("StateEnemy", 7);
                    }
                    else if (dir == LEFT)
                    {
                        anim.SetInteger("StateEnemy", 8);
                    }
                    if (isFireBoom)
                    {
                        InitBoom();
                    }
                }
            }
        }
    }
}
