/*
 * Keeps a square of sea tile objects laid out around one tile of a world-space grid anchored at
 * originPos. UpdateSeaByPos turns a position into tile indices, fills in every missing tile within
 * CellRadius of it, then recycles tiles too far from the camera's look position. Live tiles are
 * tracked by the same "x|z" string key in both dictionaries, which must stay in step. Recycled
 * objects are deactivated into Pool and reused before any new seaObj copy is made.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeaLoadManager : MonoBehaviour
{
    [HideInInspector]
    public Vector3 originPos = Vector3.zero;

    [HideInInspector]
    public List<GameObject> Pool = new List<GameObject>();

    [HideInInspector]
    public int CellRadius = 0;

    private Dictionary<string, bool> _grids = new Dictionary<string, bool>();

    private Dictionary<string, GameObject> _gridsObj = new Dictionary<string, GameObject>();

    public GameObject seaObj;

    public static SeaLoadManager inst = null;

    /// <summary>
    /// C# remainder keeps the dividend's sign, so a negative index gives a zero or negative result.
    /// </summary>
    int GetGridIndex(int num)
    {
        return num % GraphicsDefaults.GridIndexWrap;
    }

    bool HasGrid(int x, int z)
    {
        string key = x + "|" + z;
        return _grids.ContainsKey(key);
    }

    GameObject NewGridBy(int indexX, int indexZ)
    {
        // Takes the last pooled object so the removal doesn't shift the list.
        if (Pool.Count > 0)
        {
            var temp = Pool[Pool.Count - 1];
            Pool.RemoveAt(Pool.Count-1);
            temp.SetActive(true);
            return temp;
        }
        else
        {
            return Instantiate(seaObj);
        }
    }

    /// <summary>
    /// 通过层坐标获取位置
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="indexX"></param>
    /// <param name="layerZ"></param>
    /// <returns></returns>
    public Vector3 getPosByCellIndex(Vector3 origin, int indexX, int layerZ)
    {
        // Cell size is one tile split into CellsPerTile parts; the result is offset on x and y,
        // keeping origin's z.
        float gridScale = GraphicsDefaults.TileSize / GraphicsDefaults.CellsPerTile;
        Vector3 pos = new Vector3(indexX * gridScale + gridScale / 2, layerZ * gridScale + gridScale / 2);
        return pos + (origin);
    }

    /// <summary>
    /// 通过海格坐标获取世界坐标
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="indexX"></param>
    /// <param name="indexZ"></param>
    /// <returns></returns>
    public Vector3 getPosBySeaGrid(Vector3 origin, int indexX, int indexZ)
    {
        // Returns the tile's centre on the XZ plane, e.g. tile (2, -1) maps to origin + (2.5, 0,
        // -0.5) × TileSize.
        Vector3 pos = new Vector3(indexX * GraphicsDefaults.TileSize + GraphicsDefaults.TileSize / 2f, 0, indexZ * GraphicsDefaults.TileSize + GraphicsDefaults.TileSize / 2f);
        return pos + (origin);
    }


    /// <summary>
    /// 通过位置获取海格坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="origin"></param>
    /// <returns></returns>
    public Vector2 getGridByPos(Vector3 pos, Vector3 origin)
    {
        Vector3 dis = pos - origin;
        // Floor rounds toward negative infinity, so a point half a tile below origin gives index
        // -1, not 0.
        return new Vector2(Mathf.Floor(dis.x / GraphicsDefaults.TileSize), Mathf.Floor(dis.z / GraphicsDefaults.TileSize));
    }

    public Vector2 getGridIndexByPos(Vector3 pos, Vector3 origin)
    {
        Vector3 dis = pos - origin;
        return new Vector2(Mathf.Floor(dis.x / GraphicsDefaults.TileSize), Mathf.Floor(dis.z / GraphicsDefaults.TileSize));
    }

    public void UpdateSeaByPos(Vector3 pos)
    {
        Vector2 index = this.getGridByPos(pos, this.originPos);
        UpdateSurroundingSeaGrid((int)index.x, (int)index.y);
    }

    private void UpdateSurroundingSeaGrid(int x, int z)
    {
        // The square spans 2 × CellRadius + 1 tiles per side: radius 2 gives 5 × 5 = 25, radius 0
        // a single tile.
        int leftX = (x - CellRadius);
        int rightX = (x + CellRadius);
        int leftZ = (z - CellRadius);
        int rightZ = (z + CellRadius);
        for (int indexX = leftX; indexX <= rightX; indexX++)
        {
            int layerX = GetGridIndex(indexX);
            for (int indexZ = leftZ; indexZ <= rightZ; indexZ++)
            {
                int layerZ = GetGridIndex(indexZ);
                // Tiles already placed keep their object and position.
                if (HasGrid(indexX, indexZ)) continue;
                string key = indexX + "|" + indexZ;
                _grids[key] = true;
                GameObject go = NewGridBy(layerX, layerZ);
                Vector3 pos = getPosBySeaGrid(originPos, indexX, indexZ);
                go.name = indexX + "-" + indexZ;
                _gridsObj[key] = go;
                go.transform.position = pos;
            }
        }
        // Distance for recycling is measured from CameraController.inst.originLookPos, not from
        // the tile passed in.
        RecycleFarGrids();
    }

    private void Start()
    {
        // Without seaObj, an empty pool leaves NewGridBy nothing to instantiate.
        if (seaObj == null)
        {
            Debug.LogError("SeaObj is not set yet. You should set SeaObj first");
            return;
        }
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        // Only clears the static reference if no later instance has replaced it.
        if (inst == this)
        {
            inst = null;
        }
    }

    private void Awake()
    {
        // The newest instance overwrites inst.
        inst = this;
    }

    private void RecycleFarGrids()
    {
        Vector2 index = this.getGridByPos(CameraController.inst.originLookPos, this.originPos);
        // Keys are gathered and removed after the loop, since changing _grids while enumerating
        // its Keys throws.
        List<string> clearKeyList = new List<string>();

        foreach (var item in _grids.Keys)
        {
            string[] temp = item.Split('|');
            var x = int.Parse(temp[0]);
            var z = int.Parse(temp[1]);
            // A tile is kept only while both axes are within CellRadius of the camera tile, a
            // square rather than a circle.
            if (Mathf.Abs(x - index.x) > this.CellRadius || Mathf.Abs(z - index.y) > this.CellRadius)
            {
                GameObject go = this._gridsObj[item];
                go.SetActive(false);
                Pool.Add(go);   //缓存移除的图块
                this._gridsObj.Remove(item);
                clearKeyList.Add(item);
            }
        }

        for (int i = 0; i < clearKeyList.Count; i++)
        {
            this._grids.Remove(clearKeyList[i]);
        }
    }
}
