/*
 * Builds an endless course along +Z. Each platform is placed from the front edge of the previous
 * one, floor tiles are laid end to end underneath, and hearts, currency or powerups are set around
 * each new platform. Start loads the platform prefabs and spawns a first platform from a fixed
 * point. Init then fills up to totalActivePlatforms platforms and TotalActiveFloors floors;
 * currentObject, the last placed platform, is the anchor every later placement measures from. Each
 * frame Update removes at most one platform and one floor that fell behind gb, and DisableObject
 * replaces them. Spawning alternates between a Floor and a Lava state over counted stretches with
 * separate gap chances, while hearts and currency cycle between active and inactive lists instead
 * of being destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alrenix.Framework.Events;
using Alrenix.Module.Challenge;
using System.Linq;
using Alrenix.Framework.Utility;
using Alrenix.Module.Powerup;

public class WorldCreator : MonoBehaviour
{

    /// <summary>
    /// Decides which gap chance applies; SpawnNextObject flips between the two states after each
    /// counted stretch of platforms.
    /// </summary>
    public enum levelState { Floor = 0, Lava = 1 }

    /// <summary>
    /// Filled in Start with every GameObject under Resources/Prefabs/Platforms; any can become a
    /// normal platform, and GetLongPlatforms copies the long ones out.
    /// </summary>
    [Header("所有的平台预制体")]
    private GameObject [] objects;
    /// <summary>
    /// Inspector value of objectDistance saved in Start, because objectDistance itself is
    /// overwritten with gapDistance or this value before each spawn.
    /// </summary>
    private float                       defaultObjectDistance;      
    /// <summary>
    /// Added past the previous platform's front edge together with the new platform's half length,
    /// so with a centered collider it is the open space between two platforms.
    /// </summary>
    public float                        objectDistance = 1f;  //两个平台前后中心点之间的距离
    public float                        gapDistance = 2f;     //空格间距
    private GameObject                  currentObject;
    /// <summary>
    /// X coordinate of the course line used by getCenter; nothing in this class changes it from 0.
    /// </summary>
    private float                       center = 0;
    public float                        platformStartHeigth = 1.154935f;        //平台的Y高度
    public float                        distanceToFirstPlatform; //第一个平台的Z坐标
    [Tooltip("Amount of platforms that are active simultaneously.")]
    public int                          totalActivePlatforms = 16;      //生成的平台激活的数量是16个，其余的是UnActive状态
    private List<GameObject>            activeObjects;               // Active状态输入
    private List<GameObject>            inactiveObjects;            //  存储处于不可用状态的物体
    /// <summary>
    /// Random.Range with ints excludes the maximum, so floorRangeMin 13 and floorRangeMax 17 give
    /// Floor stretches of 13 to 16 platforms; the lava pair works the same way.
    /// </summary>
    public  int                         floorRangeMin;
    public int                          floorRangeMax;
    public  int                         lavaRangeMin;
    public  int                         lavaRangeMax;       //用于随机确定lava状态或者是平面状态生成的平台个数  6-10

    /// <summary>
    /// Compared with Random.Range(0, 100), an integer from 0 to 99, so 25 gives a gap on 25 of the
    /// 100 values; 0 never gaps and 100 or more always does.
    /// </summary>
    [Tooltip("Chance in %")]
    public float                          floorGapsChance;
    [Tooltip("Chance in %")]
    public float                          lavaGapsChance;
    /// <summary>
    /// Length of the first stretch; currentState starts as Floor, the enum's zero value, so this
    /// counts Floor platforms.
    /// </summary>
    public int                          startRange; 
    private int                         currentRange;
    /// <summary>
    /// Compared with the half length plus center offset from GetLongPlatforms, not the full length;
    /// only platforms above it can carry a heart or powerup.
    /// </summary>
    public  float                       minLengthToSpawnHearth; //要去Spawn生命条的最小长度

    [Tooltip("Chance in %")]
    public float                        spawnHearthLongObjectChance;//生命条的触发机制

    // This chance is relative to the left over chance from long object chance
    [Tooltip("Chance in %")]
    public float                        spawnHearthFloorChance; //地板

    [Tooltip("Chance in % of heart spawning, rest of chance is Currency.")]
    private float                       heartCurrencyChance = 100.0f;
    /// <summary>
    /// Height added above the placement midpoint for hearts and powerups; TrySpawnCurrency adds it
    /// too but then overwrites y with currencyHeigth.
    /// </summary>
    public float                        heartHeigth;//生命条生成的高度
    public float                        heartFloorHeigth;//生命小心
    /// <summary>
    /// Range of the heart interval counted in spawned platforms; the maximum is excluded by
    /// Random.Range.
    /// </summary>
    public int                          minHeartDistance;//两个生命的生成间隔最小
    public int                          maxHeartDistance;
    private int                         distanceToNextHeart;//下一个的距离
    public float                        currencyHeigth;
    private  float                       currencyFloorHeigth;
    /// <summary>
    /// Percent chance per platform that carries no heart or powerup, rolled the same way as the gap
    /// chances.
    /// </summary>
    public float                        currencySpawnChance;
    public GameObject                   heartPrefab;
    public GameObject                   currencyPrefab;  //金币预制体
    public GameObject                   boosterLandingPlatform;

    /// <summary>
    /// Index into floorPrefabs; rerolled when the state returns to Floor, which changes only floors
    /// spawned after that point.
    /// </summary>
    private int                         currentFloor;
    public List<GameObject>             floorPrefabs;
    public Vector3                      firstFloorPosition;
    public float                        floorLength;
    private List<GameObject>            activeFloors;
    private Vector3                     nextFloorPosition;     
    /// <summary>
    /// Compared with the int count in Init, so a fractional value rounds the fill up, e.g. 4.5
    /// spawns 5 floors.
    /// </summary>
    public float                        TotalActiveFloors;

    /// <summary>
    /// A heart or currency object moves between its active and inactive list instead of being
    /// destroyed; platforms and floors are not kept this way.
    /// </summary>
    private List<GameObject>            activeHearts;//处在激活状体的生命条
    private List<GameObject>            activeCurrency;//处于激活状态的金币
    private List<GameObject>            inactiveHearts; //处于未激活状体的生命条
    private List<GameObject>            inactiveCurrency; //处于未激活状体的金币

    /// <summary>
    /// Both counters only grow in this class; a lava gap is allowed only while lavaGapsSpawned is
    /// below heartsSpawned.
    /// </summary>
    private int                         heartsSpawned;
    private int                         lavaGapsSpawned;
    levelState                          currentState;//当前关卡的状态

    /// <summary>
    /// Set to this instance in Awake, so a later Awake on another WorldCreator replaces it.
    /// </summary>
    public static WorldCreator _;

    /// <summary>
    /// Read only when a floor spawns; turning it on leaves floors that already exist unchanged.
    /// </summary>
    public bool                         wallState; //表面墙生没生成出来

    [HideInInspector]
    public List<float>                  stateSwitchTriggerPositions;   //储存了float类型的位置
    private List<GameObject>            longPlatforms;  //长的平台

    /// <summary>
    /// Counts every platform placed, the first and booster landing ones included.
    /// </summary>
    [HideInInspector]
    public int                          spawnedPlatforms;
    /// <summary>
    /// -1 or 0 means no landing platform is pending; a positive value counts down once per
    /// SpawnRandomObject call.
    /// </summary>
    private int                         landingPlatformCounter = -1;

    private int                         objectCounter;   //平台的数量
    /// <summary>
    /// Its z position is Update's removal line: platforms more than 5 units and floors more than 10
    /// units behind it are removed.
    /// </summary>
    public GarbageCollector             gb;                  //垃圾桶
    /// <summary>
    /// Runs before any Start in the scene, so other components can read _ from their own Start.
    /// </summary>
    private void Awake()
    {
        _ = this;
    }

    /// <summary>
    /// Order matters: lists must exist before any spawn, and defaultObjectDistance is saved before
    /// SpawnNextObject overwrites objectDistance. longPlatforms is built before a long platform can
    /// be requested, and SpawnFirstRandomObject sets currentObject, which every later placement
    /// measures from.
    /// </summary>
    void Start()
    {
        // With no prefabs found, Random.Range(0, 0) returns 0 and the first index into objects
        // throws.
        objects = Resources.LoadAll<GameObject>("Prefabs/Platforms");

        activeObjects = new List<GameObject>();  //激活平台
        activeFloors = new List<GameObject>();  //激活的地面
        inactiveObjects = new List<GameObject>(); //不激活的平台
        activeHearts = new List<GameObject>();  //激活Heart
        inactiveHearts = new List<GameObject>();   //不激活Heart
        activeCurrency = new List<GameObject>(); //激活的金币
        inactiveCurrency = new List<GameObject>();  //不激活的金币
        stateSwitchTriggerPositions = new List<float>();  //触发机制

        currentRange = startRange;

        defaultObjectDistance = objectDistance;
        currentFloor = Random.Range(0, floorPrefabs.Count);   //随机取出一种地面

        GetLongPlatforms();//拿到长的平台
        SpawnFirstRandomObject();
        Init();
    }
    /// <summary>
    /// 取消活跃物体
    /// </summary>
    /// <param name="go">禁用的物体</param>
    public void DisableObject (GameObject go)
    {
        // go is checked against each list separately. Platforms and floors are destroyed and
        // replaced, hearts and currency return to their inactive lists, and a Powerup-tagged
        // object is told to disable itself.
        if(activeObjects.Contains(go))  //包含
        {
            activeObjects.Remove(go);   //删除
            Destroy(go);
            // Tops up only while below the limit, so one removal adds at most one platform.
            if(activeObjects.Count < totalActivePlatforms) //永远保持总的平台数量
            {
                SpawnNextObject();
            }
        }

        if(activeFloors.Contains(go)) //有创建的Floor
        {
            activeFloors.Remove(go);   //移除
            Destroy(go);//Destroy
            SpawnNextFloor();//生成下一个floor
        }

        if(activeHearts.Contains(go))//有活跃物体的生命条的平台
        {
            activeHearts.Remove(go);  //移除activeHearts里面的go
            go.SetActive(false);
            inactiveHearts.Add(go);
        }

        if(activeCurrency.Contains(go)) //活跃的金币
        {
            activeCurrency.Remove(go);  //移除了active的go
            go.SetActive(false);
            inactiveCurrency.Add(go); //add到inactive物体
        }

        // Destroy is deferred to the end of the frame, so go can still be read here after the
        // destroy calls above.
        if(go.tag == "Powerup")   //tag
        {
            go.GetComponent<Powerup>().Disable();  //移除
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // Runs after the first platform exists, so with 16 active platforms the loop below adds 15
        // more.
        PowerupManager.Instance.StartIfNeeded();//启动强化物控制器

        while (activeObjects.Count < totalActivePlatforms)
        {
            SpawnNextObject();
        }

        // Set before the floor loop because SpawnNextFloor places each tile here and then advances
        // it.
        nextFloorPosition = firstFloorPosition;

        while (activeFloors.Count < TotalActiveFloors)
        {
            SpawnNextFloor();
            
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartRun()  //开始游戏
    {
        // The tutorial appears only while firstRun is set; clearing it afterwards makes later
        // calls skip it.
        if(ScoreController._.firstRun)
        {
            Tutorial._.ShowTutorial(); //显示
        }
        ScoreController._.firstRun = false;
    }

    private void OnApplicationPause( bool value )
    {
    }
    /// <summary>
    /// 在地面上生成下一层
    /// </summary>
    void SpawnNextFloor()
    {
        GameObject floor = Instantiate(floorPrefabs[currentFloor], nextFloorPosition, floorPrefabs[currentFloor].transform.rotation); //创建
        activeFloors.Add(floor);
        // 如果在地板上，wallstate是ture，则地板不下降
        if(wallState)
        {
            floor.GetComponent<FloorScript>().WallsDownInstant(); //创建的地板调用下降物体的函数
        }
        // With floorLength 20 and a first position at z 0, tiles land at z 0, 20, 40 and so on.
        nextFloorPosition += Vector3.forward * floorLength; //counter +=  vector3(0,0,1) * floorLength
    }
    /// <summary>
    /// 生成小的物体
    /// </summary>
    void SpawnNextObject()
    {
        // objectDistance is chosen for this placement first, then the platform is spawned, then
        // the stretch is counted down.
        if(this.currentState == levelState.Floor)
        {
            // Random chance for a gap
            if(Random.Range(0, 100) < floorGapsChance)
            {
                objectDistance = gapDistance;
            }
            else
            {
                objectDistance = defaultObjectDistance;
            }
        }
        else if(this.currentState == levelState.Lava)
        {
            // Random chance for a gap
            if(Random.Range(0, 100) < lavaGapsChance)
            {
                // Only make a gap if the amount of spawned gaps is lower than the amount order of hearts (to prevent unpassable scenarios)  只有在gap数量小于hearts的数量的时候才会实例化，当这二个相等的时候就不可以继续实例化了
                if(this.lavaGapsSpawned < this.heartsSpawned)
                {
                    // Example: after 2 hearts and 2 lava gaps, a successful gap roll still gives
                    // default spacing until another heart is placed.
                    this.objectDistance = this.gapDistance;
                    lavaGapsSpawned++;
                }
                else
                {
                    this.objectDistance = this.defaultObjectDistance;
                }
            }
            else
            {
                this.objectDistance = this.defaultObjectDistance;
            }
        }

        SpawnRandomObject();
        // A stretch of 0 or less is decremented below zero and never equals 0, so the state does
        // not switch again.
        currentRange--;

        if(currentRange == 0)       //状态在Floor和Lava之间进行切换
        {
            if(this.currentState == levelState.Floor)//当前状体为地面
            {
                //返回lava状态
                this.currentState = levelState.Lava;
                // With ints the maximum is excluded, so 6 and 10 give 6 to 9 Lava platforms.
                this.currentRange = Random.Range(lavaRangeMin, lavaRangeMax);  //LavaRangeMin  = 6  LavarRangeMax  = 10

            }
            else//其他状态转换为Floor状态
            {
                //返回floor状态
                this.currentFloor = Random.Range(0, floorPrefabs.Count);
                this.currentState = levelState.Floor;
                this.currentRange = Random.Range(floorRangeMin, floorRangeMax);   //floorRangeMin = 13    floorRangeMax = 17   17
            }
            // currentObject is already the platform spawned above, so the trigger sits at the last
            // platform of the finished stretch.
            AddStateSwitchTrigger();//将状态保存
        }
    }

    /// <summary>
    /// 保存地面状态，将最后一个平台的位置保存，最后又被W调用去判断地面状态人物的武器
    /// </summary>
    void AddStateSwitchTrigger( )
    {
        stateSwitchTriggerPositions.Add(currentObject.transform.position.z); //保存了最后一个平台的位置
    }

    /// <summary>
    /// 随机获取物体
    /// </summary>
    /// <returns> GameObject </returns>
    GameObject GetRandomObject()
    {
        //返回Result中的其中一个平台，随机实例化一个
        return Instantiate(objects [Random.Range(0,objects.Length)]);
    }

    /// <summary>
    /// Instantiates a long prefab at its prefab position for the caller to move; an empty
    /// longPlatforms list makes the index throw.
    /// </summary>
    GameObject GetRandomLongObject()
    {
        return Instantiate(longPlatforms[ Random.Range(0,longPlatforms.Count) ]);
    }

    /// <summary>
    /// 获取增量（平台的数量）
    /// </summary>
    /// <returns> int </returns>
    public int GetIncremental( )
    {
        // Post-increment: returns 0 on the first call, then 1, 2 and so on.
        return objectCounter++;
    }

    /// <summary>
    /// 检查心是否生成
    /// </summary>
    /// <returns> bool </returns>
    bool CheckShouldHeartSpawn()
    {
        // -1 marks an unset interval: the first call only rolls it and returns false. Later calls
        // count it down and return true once it reaches 0, rolling a new one; a roll of 6 gives
        // true on the sixth call after it.
        if (ScoreController._.SpawnHeartInterval == -1)
        {
            ScoreController._.SpawnHeartInterval = Random.Range(minHeartDistance, maxHeartDistance);
        }
        else//第二次计算
        {
            ScoreController._.SpawnHeartInterval--;

            if(ScoreController._.SpawnHeartInterval <= 0)//在游戏类中用SpawnHeartInterval 赋值过
            {
                ScoreController._.SpawnHeartInterval = Random.Range(minHeartDistance, maxHeartDistance);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="value"></param>
    public void SetBoosterLandingCounter(int value)
    {
        // Example: 3 makes the third following SpawnRandomObject call place the landing platform;
        // 0 or a negative value sets nothing pending.
        landingPlatformCounter = value;
    }
    /// <summary>
    /// 生成随机的物体
    /// </summary>
    void SpawnRandomObject()
    {
        // The powerup and heart checks run before the platform is chosen, because either forces a
        // long platform to carry it.
        GameObject powerup = Singleton<PowerupManager>.Instance.GetReadyPowerup();//强化物
        bool shouldSpawnHeart = CheckShouldHeartSpawn();   //平台是否生成血条
        
        // Requires currentObject, which SpawnFirstRandomObject sets before the first call.
        BoxCollider oldCollider = currentObject.GetComponent<BoxCollider>(); //旧的集合体
        
        // Front point of the previous platform on the course line, from getCenter.
        Vector3 oldMin = getCenter(oldCollider);
        GameObject objectToSpawn;

        if(shouldSpawnHeart || powerup != null)
        {
            objectToSpawn = GetRandomLongObject(); //生成长的平台
        }
        else
        {
            objectToSpawn = GetRandomObject();//生成随机的平台

        }
        if (landingPlatformCounter > 0 && landingPlatformCounter != -1)
        {
            landingPlatformCounter--;
            if (landingPlatformCounter == 0)
            {
                landingPlatformCounter = -1;
                // The platform picked above has already been instantiated, so it is destroyed
                // before the landing platform takes its place.
                Destroy(objectToSpawn);
                objectToSpawn = Instantiate(boosterLandingPlatform);
                // The landing platform always uses default spacing, even if SpawnNextObject chose
                // a gap.
                objectDistance = defaultObjectDistance;
            }
        }

        spawnedPlatforms++;   //创建物体的数量++

        BoxCollider colli = objectToSpawn.GetComponent<BoxCollider>();   //得到这个平台物体的组件
        // Scaled height from the pivot to the collider's top; subtracting it below puts the new
        // platform's top at oldMin's height.
        float t = (colli.center.y + colli.size.y/2) * objectToSpawn.transform.localScale.y;  //平台的y高度生成  实力化的物体

        float l;        //长度
        float deltaCenter; //中心差

        // A yaw between 45 and 135 or 225 and 315 degrees turns the local X axis onto the course,
        // so the first branch reads length from size.x.
        if(objectToSpawn.transform.eulerAngles.y > 45 &&
            objectToSpawn.transform.eulerAngles.y < 135 ||
            objectToSpawn.transform.eulerAngles.y < -45 &&
            objectToSpawn.transform.eulerAngles.y > -135 ||
            objectToSpawn.transform.eulerAngles.y > 225 &&
            objectToSpawn.transform.eulerAngles.y < 315)
        {
            // Half size plus center offset is the pivot-to-face distance on that axis, e.g. size 4
            // and center 0.5 at scale 1 give 2.5.
            l = colli.size.x / 2 + colli.center.x;
            l *= colli.transform.localScale.x;

            // Half the collider's center offset, subtracted from X when the platform is placed.
            deltaCenter = colli.center.z / 2;
            deltaCenter *= colli.transform.localScale.x;
        }
        else
        {
            l = colli.size.z / 2 + colli.center.z;
            l *= colli.transform.localScale.z;

            deltaCenter = colli.center.x / 2;
            deltaCenter *= colli.transform.localScale.z;
        }
        // Example: oldMin.z 10, l 2 and objectDistance 1 put the pivot at z 13; a centered 4-long
        // collider then spans 11 to 15, leaving 1 unit of space.
        objectToSpawn.transform.position = (oldMin - Vector3.up * t - Vector3.right * deltaCenter + Vector3.forward * (l + objectDistance));  //物体的更新位置
         
        // Front point of the new platform, used for the pickup midpoint and reported to
        // ScoreController._.
        Vector3 min = getCenter(colli); //新生成的平台中心    Y轴的最低处   

        // A powerup takes priority: a heart also due is not placed, though its interval was
        // already rerolled. Midpoint example: lerping z 11 and 15 at 0.5 gives 13.
        if (powerup != null)  //如果有强化物
        {
            Vector3 powerupPosition = Vector3.Lerp(oldMin + objectDistance * Vector3.forward, min, 0.5f) + Vector3.up * heartHeigth;   //强化物的位置
            powerup.GetComponent<Powerup>().SetPosition(powerupPosition); //相应的强化物的位置
        }
        else if (shouldSpawnHeart)          //如果shouldSpawnHeart
        {
            Vector3 heartPosition = Vector3.Lerp(oldMin + objectDistance * Vector3.forward, min, 0.5f) + Vector3.up * heartHeigth;  //血条的位置
            SpawnPickup(heartPosition);   //实例化血条
        }
        else //生成金币
        {
            this.TrySpawnCurrency(oldMin, min);
        }

        ScoreController._.AddPosition( min.z );    //  ScoreController这个类中的list中添加一个z坐标
        
        
        // currentObject is updated last, since the next call measures from it and SpawnNextObject
        // reads it right after this returns.
        currentObject = objectToSpawn;    //当前的物体赋值为objectToSpawn
        activeObjects.Add( currentObject );   //添加currentObject物体

        // Called once per platform placed here; the first platform is not counted.
        PowerupManager.Instance.AddPowerupSpawnPlatformCount();   //强化物
    }

    /// <summary>
    /// 生成金币
    /// </summary>
    /// <param name="startPos"> 开始的位置 </param>
    /// <param name="endpos"> 结束的位置</param>
    void TrySpawnCurrency(Vector3 startPos,Vector3 endpos)
    {
        // Same roll as the gap chances; the position uses the heart midpoint, but y ends up as
        // currencyHeigth.
        if(Random.Range(0, 100) < currencySpawnChance)
        {
            //内部使用插值
            Vector3 currencyPos = Vector3.Lerp(startPos + objectDistance * Vector3.forward, endpos, 0.5f) + Vector3.up * heartHeigth;

            currencyPos.y = this.currencyHeigth;

            // Reuses the first object in the inactive list and resets it; only new instances get
            // SetCreator, as reused ones received it when created.
            if (inactiveCurrency.Count > 0) //有未激活的金币
            {
                GameObject go = inactiveCurrency[0];        //金币
                inactiveCurrency.Remove(go);    //移除
                activeCurrency.Add(go);  //激活 ： 添加

                go.SetActive(true); // 重复使用
                go.GetComponent<Pickup>().Reset();

                go.transform.position = currencyPos;
            }
            else //没有未激活的金币
            {
                GameObject go = Instantiate(currencyPrefab, currencyPos, new Quaternion());
                go.GetComponent<CurrencyScript>().SetCreator(this);
                activeCurrency.Add(go);
            }
        }
    }
    /// <summary>
    /// 从位置来生成金币
    /// </summary>
    /// <param name="position"> 金币的位置 </param>
    public GameObject SpawnCurrency(Vector3 position)
    {
        // Same reuse as TrySpawnCurrency without the chance roll, and returns the placed object.
        if (inactiveCurrency.Count > 0)
        {
            GameObject go = inactiveCurrency[0];
            inactiveCurrency.Remove(go);
            activeCurrency.Add(go);

            go.SetActive(true);
            go.GetComponent<Pickup>().Reset();

            go.transform.position = position;

            return go;
        }
        else
        {
            GameObject go = Instantiate(currencyPrefab, position, new Quaternion());
            go.GetComponent<CurrencyScript>().SetCreator(this);
            activeCurrency.Add(go);

            return go;
        }
    }
    /// <summary>
    /// 开始生成第一个物体
    /// </summary>
    void SpawnFirstRandomObject()
    {
        // Places the first platform from a fixed point. Unlike SpawnRandomObject, it leaves l and
        // deltaCenter unscaled, always takes deltaCenter from center.z, places no pickups and does
        // not count down the stretch.
        Vector3 spawnPosition = new Vector3(0, platformStartHeigth, distanceToFirstPlatform);//物体固定位置的Y轴   Z轴

        GameObject objectToSpawn = GetRandomObject();  //随机得到一个预制体  平台

        BoxCollider colli = objectToSpawn.GetComponent<BoxCollider>();  //得到碰撞体
        float yCenter = (colli.center.y + colli.size.y/2) * objectToSpawn.transform.localScale.y;//运用相似三角形得到了中心到顶面的高度

        spawnedPlatforms++;//平台数量++

        float l;
        if(objectToSpawn.transform.eulerAngles.y > 45  &&
            objectToSpawn.transform.eulerAngles.y < 135 ||
            objectToSpawn.transform.eulerAngles.y < -45 &&
            objectToSpawn.transform.eulerAngles.y > -135 ||
            objectToSpawn.transform.eulerAngles.y > 225 &&
            objectToSpawn.transform.eulerAngles.y < 315)
        {
            l = colli.size.x / 2 + colli.center.x;   //得到物体的长度
        }
        else
        {
            l = colli.size.z / 2 + colli.center.z;
        }


        float deltaCenter = colli.center.z / 2;
        // Example: distanceToFirstPlatform 5, l 2 and objectDistance 1 put the pivot at z 8.
        objectToSpawn.transform.position = spawnPosition - Vector3.up * yCenter - Vector3.right * deltaCenter + Vector3.forward * (l + objectDistance);

        currentObject = objectToSpawn;
        Vector3 min = getCenter(colli);


        ScoreController._.AddPosition(min.z);//添加到list<float>中
        activeObjects.Add(currentObject); //将有的平台加入list中
    }


    /// <summary>
    /// heartsSpawned grows for reused hearts too, and each increase allows one more lava gap.
    /// </summary>
    void SpawnPickup(Vector3 position)
    {
        if (inactiveHearts.Count > 0)
        {
            GameObject go = inactiveHearts[0]; //从不活跃的对象中生成，因为生命值是有上限的，动态游戏对象是可以不停的销毁和生成
            inactiveHearts.Remove(go);
            activeHearts.Add(go);

            go.SetActive(true);// 重复使用
            go.GetComponent<Pickup>().Reset();

            go.transform.position = position;//改变当前生命的位置
        }
        else
        {
            GameObject go = Instantiate(heartPrefab, position, new Quaternion());
            go.GetComponent<heartScript>().SetCreator(this);
            activeHearts.Add(go);
        }

        heartsSpawned++; //生命值的个数++

    }

    /// <summary>
    /// 停用生命
    /// </summary>
    /// <param name="go"> 生命</param>
    public void DeactivateHeart(GameObject go)
    {
        // Adds go to the inactive list without checking that it was active, so it is expected once
        // per heart going out of use.
        activeHearts.Remove(go);
        go.SetActive(false);
        inactiveHearts.Add(go);
    }
    public void DeactivateCurrency(GameObject go)
    {
        activeCurrency.Remove(go);
        go.SetActive(false);
        inactiveCurrency.Add(go);
    }

    /// <summary>
    /// 获取对象，从activeobjects的组合中生成对象
    /// </summary>
    /// <param name="number"> 对象索引 </param>
    /// <returns></returns>
    public GameObject GetObject(int number)
    {
        // Index 0 is the oldest active platform, since new ones are appended; an index outside the
        // list throws ArgumentOutOfRangeException.
        return (activeObjects[number]);
    }

    /// <summary>
    /// 获取前中心的矢量
    /// </summary>
    /// <param name="BoxColliderObject"></param>
    /// <returns></returns>
    public Vector3 getCenter(BoxCollider BoxColliderObject)
    {
        // Returns the front face point, not the center: the target lies 100 units ahead at the
        // course line X and platformStartHeigth. ClosestPointOnBounds clamps it into the bounds,
        // so z becomes the bounds' maximum, e.g. 15 for a platform spanning 11 to 15.
        Vector3 target = BoxColliderObject.transform.position + Vector3.forward * 100.0f;    //向前的位置
        //****This collider's X-Z position. The Y position should be ignored.
        target = new Vector3(center, platformStartHeigth, target.z);
        //****  The point exactly on the border of this collider
        return BoxColliderObject.ClosestPointOnBounds(target);//碰撞体上离目标最近的点
    }

    /// <summary>
    /// Space spawns a platform every frame it is held and R reloads the active scene. Each removal
    /// loop stops after its first hit, so at most one platform and one floor go per frame, and no
    /// loop continues over a list DisableObject has just changed.
    /// </summary>
    void Update()
    {
        if(Input.GetKey(KeyCode.Space))
        {
            this.SpawnNextObject();
        }

        if(Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);//加载场景
        }

        for ( int i = 0; i < activeObjects.Count; i++ )  //keep track of which ones to remove
        {
            GameObject go = activeObjects[i];

            // Unity's null check also skips objects already destroyed.
            if(go && go.activeInHierarchy)
            {
                if( go.transform.position.z + 5f < gb.transform.position.z )//消除了玩家身后的平台
                {
                    this.DisableObject(go);//取消活跃状态
                    UnityEngine.Debug.Log( "===================" + go.name );
                    break;
                }
            }
        }

          for ( int i = 0; i < activeFloors.Count; i++ )  //keep track of which ones to remove
        {
            GameObject go = activeFloors[i];

            if(go && go.activeInHierarchy)
            {
                if( go.transform.position.z + 10f < gb.transform.position.z )//消除了玩家身后的地面
                {
                    this.DisableObject(go);//取消活跃状态
                    UnityEngine.Debug.Log( "===================floor  " + go.name );
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the live list, so callers see later spawns and removals.
    /// </summary>
    public List<GameObject> ActiveFloors
    {
        get { return activeFloors; }
    }

    /// <summary>
    /// Same axis choice as the spawn code, but unscaled; size.z 6 and center.z 0 give 3.
    /// </summary>
    public float GetLengthOnCourse(BoxCollider objectToSpawn)
    {
        float l;
        if(objectToSpawn.transform.eulerAngles.y > 45 &&
            objectToSpawn.transform.eulerAngles.y < 135 ||
            objectToSpawn.transform.eulerAngles.y < -45 &&
            objectToSpawn.transform.eulerAngles.y > -135 ||
            objectToSpawn.transform.eulerAngles.y > 225 &&
            objectToSpawn.transform.eulerAngles.y < 315)
        {
            l = objectToSpawn.size.x / 2 + objectToSpawn.center.x;
            return l;
        }
        else
        {
            l = objectToSpawn.size.z / 2 + objectToSpawn.center.z;
            return l;
        }
    }

    /// <summary>
    /// Uses each prefab's own rotation and unscaled collider; a length exactly equal to
    /// minLengthToSpawnHearth does not count as long.
    /// </summary>
    private void GetLongPlatforms()
    {
        longPlatforms = new List<GameObject>();

        foreach(GameObject p in objects)
        {
            BoxCollider colli = p.GetComponent<BoxCollider>();
            
            float l;
            if(p.transform.eulerAngles.y > 45 &&
                p.transform.eulerAngles.y < 135 ||
                p.transform.eulerAngles.y < -45 &&
                p.transform.eulerAngles.y > -135 ||
                p.transform.eulerAngles.y > 225 &&
                p.transform.eulerAngles.y < 315)
            {
                l = colli.size.x / 2 + colli.center.x;
            }
            else
            {
                l = colli.size.z / 2 + colli.center.z;
            }

            if(l > minLengthToSpawnHearth)
            {
                longPlatforms.Add(p);
            }
        }
    }

}
