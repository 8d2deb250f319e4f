/*
 * Drives one board block through a state machine in Update. SetProps gives the block its type and
 * starts a drop. A tapped idle block with a same-id idle neighbour becomes LOADINGPOWER and
 * flood-fills its group into COLLECTING; each collected block scores and destroys itself after
 * m_fCollectTime. After m_fLaunchTime the tapped block switches to LaunchingQube and claims the
 * idle blocks at lower row indices in its column as CARRIED. Those blocks get the cooldown
 * material until m_fCoolDownTime runs out. The grid cell is kept in m_qubeTableInfo and mirrored
 * in BasicGameLogic's table.
 */
using UnityEngine;

public class QubeObject : MonoBehaviour
{
    /// <summary>
    /// In IDLE and COOLDOWN, Update pins the block to its target row. In DROP, LAUNCHING and
    /// CARRIED, Update does nothing, leaving motion to the companion components. COLLECTING and
    /// LOADINGPOWER run timers.
    /// </summary>
    public enum QubeStatus : int
    {
        IDLE = 0,
        DROP = 1,
        COLLECTING = 2,
        LOADINGPOWER = 3,
        LAUNCHING = 4,
        CARRIED = 5,
        COOLDOWN = 6
    }

    /// <summary>
    /// Ids below BasicGameLogic.TYPES_OF_NORMAL_QUBE are treated as normal blocks; the pyramid id
    /// is the only special id this class checks.
    /// </summary>
    private const int QUBE_ID_NORMAL_RED = 0;
    private const int QUBE_ID_NORMAL_BLUE = 1;
    private const int QUBE_ID_NORMAL_YELLOW = 2;
    private const int QUBE_ID_NORMAL_GREEN = 3;
    private const int QUBE_ID_SPECIAL_PYRAMID = 4;

    public GameObject QubeFragPrefab;
    public GameObject QubeEnegyPrefab;
    public GameObject ClickFlashPrefab;
    public GameObject QubeDestoryEffPrefab;
    public GameObject SpecialQubeEffPrefab;
    /// <summary>
    /// Each colour has two materials: id * 2 is the normal look and id * 2 + 1 the collecting
    /// highlight. For example, id 2 uses indices 4 and 5.
    /// </summary>
    public Material[] g_QubeMat;
    public Material g_cdQubeMat;

    public float m_fCollectTime;
    public float m_fLaunchTime;
    public float m_fCoolDownTime;
    /// <summary>
    /// A non-zero value makes StopDrop land in COOLDOWN and makes DestroyQube spawn cooldown
    /// fragments.
    /// </summary>
    private float m_fCDTimeLeft;

    public int m_iQubePoint;
    public int m_iCollectPoint;
    /// <summary>
    /// Score adds the bonus to m_iQubePoint and multiplies by the combo count; both values are set
    /// only through the setters.
    /// </summary>
    private int m_iBonusPoint;
    private int m_iComboTimes;

    private Color m_qubeColor;
    public QubeStatus m_qubeStatus;

    private int m_qubeID;
    private Material m_qubeMat;

    /// <summary>
    /// Grid cell (x_idx, y_idx) and the world position the block should settle at; FixPosition
    /// applies only y_target.
    /// </summary>
    public struct QubeTableInfo
    {
        public int x_idx;
        public int y_idx;
        public float x_target;
        public float y_target;
    }
    public QubeTableInfo m_qubeTableInfo;

    private float m_fConnectionDuration;
    private float m_fLaunchingDuration;  //Launching 전까지의 대기시간
    /// <summary>
    /// Kept on the tapped block: the number of blocks it marked for collecting. This count plus one
    /// becomes the launch power.
    /// </summary>
    public int m_numQubeCollected;              // 터진 Qube

    private DropQube dqComponent;
    private CarriedQube cqComponent;
    private LaunchingQube lqComponent;

    /// <summary>
    /// Set on each collected block to the block that was tapped.
    /// </summary>
    private QubeObject m_tabbedQubeObj;

    /// <summary>
    /// Captured in Start so the collecting growth always scales from the unmodified size.
    /// </summary>
    private Vector3 m_origScale;

    void Awake()
    {
        m_qubeStatus = QubeStatus.IDLE;
        m_qubeID = -1;
        m_fConnectionDuration = 0.0f;
        m_fLaunchingDuration = 0.0f;
        m_numQubeCollected = 0;
        // The three movement components are fetched once and must sit on the same object, since
        // later Enable and Disable calls use them unchecked.
        dqComponent = GetComponent<DropQube>();
        cqComponent = GetComponent<CarriedQube>();
        lqComponent = GetComponent<LaunchingQube>();
        m_fCDTimeLeft = 0;

        m_iBonusPoint = 0;
        m_iComboTimes = 0;
    }

    void Start()
    {
        m_origScale = gameObject.transform.localScale;
    }

    /// <summary>
    /// Normal ids take their material from g_QubeMat; other ids keep the prefab's material. IDLE is
    /// set just before StartDrop, so the block always enters DROP. The material read afterwards is
    /// what cooldown restores.
    /// </summary>
    public void SetProps(int qubeIdx)
    {
        m_qubeID = qubeIdx;

        renderer.enabled = true;
        m_qubeStatus = QubeStatus.IDLE;

        if (qubeIdx < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
        {
            renderer.material = g_QubeMat[qubeIdx * 2];
        }
        StartDrop();

        m_qubeMat = renderer.material;
    }

    void Update()
    {
        switch (m_qubeStatus)
        {
        case QubeStatus.IDLE:
            FixPosition();
            break;

        case QubeStatus.DROP:
            break;

        case QubeStatus.COLLECTING:
            m_fConnectionDuration += Time.deltaTime;

            // Score ends in DestroyQube, which removes the block at the end of the frame.
            if (m_fConnectionDuration >= m_fCollectTime)
            {
                GameObject energy = Instantiate(QubeEnegyPrefab, gameObject.transform.position, QubeEnegyPrefab.transform.rotation) as GameObject;
                energy.GetComponent<EnergyCollectting>().SetTabbedGameObj(m_tabbedQubeObj);
                Score();

                m_fConnectionDuration = 0.0f;

            }
            else if(Time.deltaTime > 0)
            {
                // Grows the block by up to a third: halfway through the collect time, the scale is
                // orig * (1 + 0.5 / 3), about 1.167.
                Vector3 scale = m_origScale * (1.0f + (m_fConnectionDuration / m_fCollectTime) / 3.0f);
                transform.localScale = scale;
            }
            break;

        case QubeStatus.LOADINGPOWER:
            m_fLaunchingDuration += Time.deltaTime;
            if (m_fLaunchingDuration >= m_fLaunchTime)
            {
                m_qubeStatus = QubeStatus.LAUNCHING;
                dqComponent.Disable();
                cqComponent.Disable();
                lqComponent.Enable();

                // The tapped block is not counted, so tapping a group of 4 gives 3 collected
                // blocks and a power of 4.
                lqComponent.SetLaunchingPower(m_numQubeCollected + 1);

               
                // Claims the idle blocks in the column before this block itself is put into
                // cooldown.
                FindCarriedQube(this, 1);

                //큐브가 발사대로 들어가기 전에 cool down 상태로 만들어줍니다.
                BasicGameLogic.SetCoolDownBeforeLaunching(this, m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx);
                SetCoolDownQubeProp();

                m_fLaunchingDuration = 0.0f;
            }
            break;

        case QubeStatus.LAUNCHING:
            break;

        case QubeStatus.CARRIED:
            break;

        // The cooldown only counts down, and the block is only held on its row, while it is not
        // dropping. At zero, the saved material returns and the block can be tapped again.
        case QubeStatus.COOLDOWN:
            if (!dqComponent.IsEnabled())
            {
                FixPosition();
                m_fCDTimeLeft -= Time.deltaTime;
                if (m_fCDTimeLeft <= 0)
                {
                    m_qubeStatus = QubeStatus.IDLE;
                    renderer.material = m_qubeMat;
                    m_fCDTimeLeft = 0;
                }
            }
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// Snaps y to the target row and z to 0; x is left unchanged.
    /// </summary>
    void FixPosition()
    {
        Vector3 pos = transform.position;
        pos.y = m_qubeTableInfo.y_target;
        transform.position = pos;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Only an IDLE block changes to DROP. A block in another state, such as COOLDOWN, keeps that
    /// status while DropQube is enabled.
    /// </summary>
    public void StartDrop()
    {
        if (m_qubeStatus == QubeStatus.IDLE)
        {
            m_qubeStatus = QubeStatus.DROP;
        }

        dqComponent.Enable();
        cqComponent.Disable();
        lqComponent.Disable();
    }

    /// <summary>
    /// A landing block resumes cooldown if time remains and becomes IDLE otherwise. All three
    /// movement components end up disabled.
    /// </summary>
    public void StopDrop()
    {
        if (m_fCDTimeLeft > 0)
        {
            m_qubeStatus = QubeStatus.COOLDOWN;
        }
        else
        {
            m_qubeStatus = QubeStatus.IDLE;
        }

        dqComponent.Disable();
        cqComponent.Disable();
        lqComponent.Disable();
    }

    public void SetQubeTableInfo(int x_idx, int y_idx, float x_target, float y_target)
    {
        m_qubeTableInfo.x_idx = x_idx;
        m_qubeTableInfo.y_idx = y_idx;
        m_qubeTableInfo.x_target = x_target;
        m_qubeTableInfo.y_target = y_target;
    }

    /// <summary>
    /// Clears this block's table cell without destroying the block.
    /// </summary>
    public void RemoveFromQubeTable()
    {
        BasicGameLogic.SetQubeTableByIdx(null, m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx);
    }

    /// <summary>
    /// Entry point for a tap. A normal block reacts only when IDLE with at least one IDLE
    /// orthogonal neighbour of the same id, so a lone block ignores taps. A pyramid clears its row
    /// instead.
    /// </summary>
    public void TabedQube()
    {
        if (m_qubeID < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
        {
            if (m_qubeStatus == QubeStatus.IDLE)
            {
                if (QuickCheckNeighborhood())
                {
                    m_qubeStatus = QubeStatus.LOADINGPOWER;
                    CollectNeighboringQubes(this, this);

                    Vector3 tempPos = gameObject.transform.position;
                    tempPos.z = 60;

                    Instantiate(ClickFlashPrefab, tempPos, gameObject.transform.rotation);
                }
            }
        }
        else if (m_qubeID == QUBE_ID_SPECIAL_PYRAMID)
        {
            TabedPyramidCube();
        }
    }

    public QubeStatus GetStatus()
    {
        return m_qubeStatus;
    }

    /// <summary>
    /// Checks the cells up, down, left and right in that order and stops at the first match.
    /// </summary>
    public bool QuickCheckNeighborhood()
    {
        QubeObject neighbor;

        neighbor = BasicGameLogic.GetQubeByIndex(m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx - 1);
        if (CheckQubeProps(this, neighbor))
            return true;

        neighbor = BasicGameLogic.GetQubeByIndex(m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx + 1);
        if (CheckQubeProps(this, neighbor))
            return true;

        neighbor = BasicGameLogic.GetQubeByIndex(m_qubeTableInfo.x_idx - 1, m_qubeTableInfo.y_idx);
        if (CheckQubeProps(this, neighbor))
            return true;

        neighbor = BasicGameLogic.GetQubeByIndex(m_qubeTableInfo.x_idx + 1, m_qubeTableInfo.y_idx);
        if (CheckQubeProps(this, neighbor))
            return true;

        return false;
    }

    /// <summary>
    /// Depth-first flood fill. Recursion always runs on the tapped block's instance, so the count
    /// and the material lookup use this block. Only IDLE blocks with the same id pass, and each one
    /// is marked COLLECTING before recursing, so no block is visited twice.
    /// </summary>
    public void CollectNeighboringQubes(QubeObject qubeObj, QubeObject tabbedQubeObj)
    {
        QubeObject neighbor;

        neighbor = BasicGameLogic.GetQubeByIndex(qubeObj.m_qubeTableInfo.x_idx, qubeObj.m_qubeTableInfo.y_idx - 1);
        if (CheckQubeProps(qubeObj, neighbor))
        {
            SetQubeCollectingProps(neighbor, tabbedQubeObj);
            CollectNeighboringQubes(neighbor, tabbedQubeObj);
        }

        neighbor = BasicGameLogic.GetQubeByIndex(qubeObj.m_qubeTableInfo.x_idx, qubeObj.m_qubeTableInfo.y_idx + 1);
        if (CheckQubeProps(qubeObj, neighbor))
        {
            SetQubeCollectingProps(neighbor, tabbedQubeObj);
            CollectNeighboringQubes(neighbor, tabbedQubeObj);
        }

        neighbor = BasicGameLogic.GetQubeByIndex(qubeObj.m_qubeTableInfo.x_idx - 1, qubeObj.m_qubeTableInfo.y_idx);
        if (CheckQubeProps(qubeObj, neighbor))
        {
            SetQubeCollectingProps(neighbor, tabbedQubeObj);
            CollectNeighboringQubes(neighbor, tabbedQubeObj);
        }

        neighbor = BasicGameLogic.GetQubeByIndex(qubeObj.m_qubeTableInfo.x_idx + 1, qubeObj.m_qubeTableInfo.y_idx);
        if (CheckQubeProps(qubeObj, neighbor))
        {
            SetQubeCollectingProps(neighbor, tabbedQubeObj);
            CollectNeighboringQubes(neighbor, tabbedQubeObj);
        }
    }

    private bool CheckQubeProps(QubeObject oriQube, QubeObject checkingQube)
    {
        // The implicit bool test of a Unity object is false for missing or destroyed blocks.
        if (checkingQube && checkingQube.m_qubeStatus == QubeStatus.IDLE && oriQube.m_qubeID == checkingQube.m_qubeID)
        {       
            return true;
        }
        return false;
    }

    /// <summary>
    /// For each other column, the block in the pyramid's row becomes LOADINGPOWER if it is idle and
    /// normal. Every idle normal block from that row to the last row becomes COLLECTING and is
    /// counted on the row block. The row block already left IDLE, so the inner loop skips it at i
    /// == y. The pyramid then destroys its own object.
    /// </summary>
    private void TabedPyramidCube()
    {
        int y = m_qubeTableInfo.y_idx;
        for (int x = 0; x < BasicGameLogic.NUM_OF_COL; x++)
        {
            if (x == m_qubeTableInfo.x_idx)
                continue;

            QubeObject dat = BasicGameLogic.GetQubeByIndex(x, y);
            if (dat)
            {
                if (dat.m_qubeStatus == QubeStatus.IDLE && dat.m_qubeID < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
                {
                    dat.m_qubeStatus = QubeStatus.LOADINGPOWER;
                }

                for (int i = y; i < BasicGameLogic.NUM_OF_ROW; i++)
                {
                    QubeObject  obj = BasicGameLogic.GetQubeByIndex(x, i);
                    if (obj && obj.m_qubeStatus == QubeStatus.IDLE && obj.m_qubeID < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
                    {
                        obj.m_qubeStatus = QubeStatus.COLLECTING;
                        dat.m_numQubeCollected++ ;
                    }
                }
            }
        }

        Destroy(gameObject);
    }

    public void IncreaseQubeCollected()
    {
        m_numQubeCollected++;
    }

    private void SetQubeCollectingProps(QubeObject qubeObj, QubeObject tabbedQubeObj)
    {
        qubeObj.m_tabbedQubeObj = tabbedQubeObj;
        qubeObj.m_qubeStatus = QubeStatus.COLLECTING;
        // This block's id equals the neighbour's id, since CheckQubeProps matched them.
        qubeObj.renderer.material = g_QubeMat[m_qubeID * 2 + 1];
        m_numQubeCollected++;
    }

    /// <summary>
    /// Walks the column through y_idx - 1, y_idx - 2 and so on, stopping at the first empty cell or
    /// non-IDLE block. Each idle block is handed to LaunchingQube as cargo, set to CARRIED with its
    /// cooldown started, and switched to CarriedQube.
    /// </summary>
    private void FindCarriedQube(QubeObject launchQubeObj, int bonusPoint)
    {
        int x_idx = m_qubeTableInfo.x_idx;
        int y_idx = m_qubeTableInfo.y_idx - 1;

        while (true)
        {
            QubeObject obj = BasicGameLogic.GetQubeByIndex(x_idx, y_idx);
            if (obj == null || obj.m_qubeStatus != QubeStatus.IDLE)
                break;

            obj.cqComponent.SetLaunchingQube(launchQubeObj);
            obj.m_qubeStatus = QubeStatus.CARRIED;

            //cool down 상태로 만들어줍니다.
            obj.SetCoolDownQubeProp();

            launchQubeObj.GetComponent<LaunchingQube>().InsertCarrideQube(obj);
            obj.EnableCQComponent();
            y_idx -= 1;

            // Bonus
            bonusPoint += 1;
        }
    }

    public int GetQubeID()
    {
        return m_qubeID;
    }

    public Material GetOrigMat()
    {
        return m_qubeMat;
    }

    public void SetBonusPoint(int i)
    {
        m_iBonusPoint = i;
    }

    public int GetBonusPoint()
    {
        return m_iBonusPoint;
    }

    public void SetComboTimes(int i)
    {
        m_iComboTimes = i;
    }

    public int GetComboTimes()
    {
        return m_iComboTimes;
    }

    /// <summary>
    /// The bonus is added before the combo multiplier. With point 10, bonus 2 and combo 3, the
    /// score is 12 * 6 = 72; with combo 0 it stays 12. After game over nothing is added, but the
    /// block is still destroyed.
    /// </summary>
    public void Score()
    {
        int score = m_iQubePoint + m_iBonusPoint;

        // 콤보타임
        if (m_iComboTimes >= 1)
        {
            score *= (m_iComboTimes * 2);
        }

        if (!BasicGameLogic.IsGameOver())
        {
            BasicGameLogic.IncreaseGameScore(score);
            //큐브 드랍마다 큐브를 모읍니다.
            BasicGameLogic.IncreaseGameGubes();
        }
        
        DestroyQube();
    }

    public void EnableCQComponent()
    {
        dqComponent.Disable();
        cqComponent.Enable();
        lqComponent.Disable();
        
    }

    //수집된 qube가 cool down 상태인지 확인하여 적절한 qube prop으로 설정
    public void SetCoolDownQubeProp()
    {
        // The timer set here is what later steers StopDrop into COOLDOWN and DestroyQube into
        // cooldown fragments.
        gameObject.renderer.material = g_cdQubeMat;
        m_fCDTimeLeft = m_fCoolDownTime;
    }

    public void DestroyQube()
    {

        if (gameObject == null)
            return;

        // The cell is marked as a gap first, then emptied by SetQubeTableByIdx.
        BasicGameLogic.SetQubeTableGap(m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx);
        

        dqComponent.Disable();
        cqComponent.Disable();
        lqComponent.Disable();

        if (m_qubeID < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
        {
            Vector3 tempPos = gameObject.transform.position;
            // Fragments are placed 60 units further along z than the block.
            tempPos.z += 60;

            UnityEngine.GameObject go = Instantiate(QubeFragPrefab, tempPos, QubeFragPrefab.transform.rotation) as UnityEngine.GameObject;

            if (m_fCDTimeLeft == 0)
            {
                go.GetComponent<FragQubeSpawner>().SpawnerQubeFragEffect(m_qubeID);
            }
            else
            {
                go.GetComponent<FragQubeSpawner>().SpawnerCDQubeFragEffect();
            }
            
        }

        BasicGameLogic.SetQubeTableByIdx(null, m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx);

        gameObject.renderer.material = m_qubeMat;

        Destroy(gameObject);
    }
}
