/*
 * Drives one qube launched up its column. Each frame, Update turns the energy state into a speed
 * through CalcLaunchSpeed, moves itself and every qube in its carried list by the same step, and
 * scans the cells above it. Touched cooldown qubes are picked up; drop or idle qubes are scored
 * while rising and picked up otherwise; another launching qube is absorbed through Combo; and the
 * scan stops at a carried qube. Crossing the score-line plane scores the whole stack, and falling
 * below the target row stops everything and resets the energy. Start must run before Update, and
 * SetLaunchingPower and Enable set the launch going.
 */
using UnityEngine;

public class LaunchingQube : MonoBehaviour {

    /// <summary>
    /// Scales net power into acceleration per second; see CalcLaunchSpeed.
    /// </summary>
    public float m_fLaunchAccSpeedUnit;
    public float m_fLannchInitSpeed = 0;
    
    /// <summary>
    /// Power lost per second of flight.
    /// </summary>
    public float m_fPowerDeclineRate = 0;

    /// <summary>
    /// Power subtracted per carried qube, except once two or more combos have happened.
    /// </summary>
    public float m_fCarriedQubeWeight = 0;

    /// <summary>
    /// Multiplier used by the power reset in Combo.
    /// </summary>
    public float m_fComboPowerBonus;

    /// <summary>
    /// Constant downward speed used once the launch runs out of upward speed.
    /// </summary>
    public float m_fLaunchDropSpeed;  

    public GameObject m_LaunchFirePrefab;

    [System.Serializable]
    public class EnergyProps
    {
        /// <summary>
        /// Set by SetLaunchingPower; Combo multiplies it to rebuild m_currentPower.
        /// </summary>
        public float m_initPower;
        public float m_currentPower;
        /// <summary>
        /// Grows with each InsertCarrideQube and weighs the launch down in CalcLaunchSpeed.
        /// </summary>
        public float m_numQubeCarried;
        /// <summary>
        /// Units per second: positive while rising, and set to minus m_fLaunchDropSpeed once
        /// falling.
        /// </summary>
        public float m_launchSpeed;

        public EnergyProps() { }

        public void Init() {
            m_initPower = 0.0f;
            m_currentPower = 0.0f;
            m_numQubeCarried = 0.0f;
            m_launchSpeed = 0.0f;
        }
    }

    /// <summary>
    /// Singly linked list node. m_carriedQubeNodeRoot holds the first qube picked up, and
    /// m_carriedQubeNodeCurrent holds the last, where InsertCarrideQube appends.
    /// </summary>
    [System.Serializable]
    public class CarriedQubeNode
    {
        public QubeObject m_qube;
        public CarriedQubeNode m_nextNode;

        public CarriedQubeNode() {
            m_qube = null;
            m_nextNode = null;
        }
    }

	public AudioClip launchSFX;
	public AudioClip comboSFX;

    private GameObject launchFireGameObj;

    private bool m_bEnable;
     
    public EnergyProps m_EnergyProps;

    /// <summary>
    /// True for 0.2 s after SetToPyramidLaunchingPower; while it is set, SetLaunchingPower takes
    /// its third branch.
    /// </summary>
    public bool s_PyramidPower = false;

    public GameObject m_ComboFX = null;
     
    public CarriedQubeNode m_carriedQubeNodeRoot;
     
    public CarriedQubeNode m_carriedQubeNodeCurrent;
     
    /// <summary>
    /// Number of combos absorbed. From two on, carried weight is ignored and DecreasePower does
    /// nothing.
    /// </summary>
    private int m_comboTimes;

    private QubeObject m_qubeObject;

    private GameObject m_scoreLineObj;

    void Awake() {
        m_bEnable = false;

        m_EnergyProps.Init();

        m_carriedQubeNodeRoot = null;
        m_carriedQubeNodeCurrent = null;

        m_comboTimes = 0 ;

        launchFireGameObj = null ;
    }

	// Use this for initialization
	void Start () {

        m_qubeObject = gameObject.GetComponent<QubeObject>();

        m_scoreLineObj = BasicGameLogic.GetScoreLinePlane();


	}

    // Update is called once per frame
	void Update () {
        if (m_bEnable)
        {
            // Above the score line, all carried qubes are scored and then this one, and movement
            // is skipped for this frame.
            if (transform.position.y > m_scoreLineObj.transform.position.y)
            {
                if (m_carriedQubeNodeRoot != null)
                {
                    CarriedQubeNode node = m_carriedQubeNodeRoot;
                    node.m_qube.Score();
                    while (node.m_nextNode != null)
                    {
                        node = node.m_nextNode;
                        node.m_qube.Score();
                    }

                    m_carriedQubeNodeRoot = null;
                    m_carriedQubeNodeCurrent = null;

                }
                m_qubeObject.Score();
                return;
            }
            // CalcLaunchSpeed returns units per second, so multiplying by deltaTime gives this
            // frame's step. Carried qubes take the same step, so the stack moves as one.
            float launchSpeed = CalcLaunchSpeed()*Time.deltaTime;
            transform.Translate(0, launchSpeed, 0);

            if (m_carriedQubeNodeRoot != null)
            {
                UpdateCarriedQubeNodePos(m_carriedQubeNodeRoot, launchSpeed);
            }

            // Only while falling: once below the target row's y, the carried qubes and this one
            // stop, the list is emptied and the energy is reset to zero.
            if (m_EnergyProps.m_launchSpeed < 0)
            {
                if (transform.position.y < m_qubeObject.m_qubeTableInfo.y_target)
                {
                    SetAllCarriedQubeStopDrop();

                    ClearCarriedQubeNodeList();

                    //电量清零;
                    m_EnergyProps.Init();

                    m_qubeObject.StopDrop();


                    return;
                }
            }

            // Walks upward from the cell directly above, since a lower y_idx is one row higher.
            // colIdx decreases each pass until the column runs out or a carried qube is met.
            int lineIdx = m_qubeObject.m_qubeTableInfo.x_idx;
            int colIdx = m_qubeObject.m_qubeTableInfo.y_idx - 1;
            QubeObject nextUpQube = BasicGameLogic.GetQubeByIndex(lineIdx, colIdx);
            while (nextUpQube != null)
            {
                if (nextUpQube.m_qubeStatus == QubeObject.QubeStatus.COOLDOWN)
                {
                    // Contact test: this qube's top edge reaches the other's bottom edge. For
                    // example, with HALF_QUBE_SIZE 0.5, this at y 2.0 and the other at 3.0, 2.5 >=
                    // 2.5, so they touch.
                    if ((transform.position.y + BasicGameLogic.HALF_QUBE_SIZE) >= (nextUpQube.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE))
                    {
                        nextUpQube.m_qubeStatus = QubeObject.QubeStatus.CARRIED;

                        nextUpQube.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());

                        nextUpQube.EnableCQComponent();


                        InsertCarrideQube(nextUpQube);

                        // The picked-up qube is snapped one qube size above this one.
                        float launchObjY = (transform.position.y + BasicGameLogic.QUBE_SIZE);
                        Vector3 pos = nextUpQube.transform.position;
                        pos.y = launchObjY;
                        nextUpQube.transform.position = pos;
                    }
                }
                else if (nextUpQube.m_qubeStatus == QubeObject.QubeStatus.DROP ||
                            nextUpQube.m_qubeStatus == QubeObject.QubeStatus.IDLE)
                {
                    if ((transform.position.y + BasicGameLogic.HALF_QUBE_SIZE) >= (nextUpQube.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE))
                    {
                        // A hit while rising scores the qube and costs power. A stalled or falling
                        // launcher instead catches it, links it to this launcher and calls
                        // SetCoolDownQubeProp on it.
                        if (m_EnergyProps.m_launchSpeed > 0)
                        {
                            nextUpQube.Score();
                            DecreasePower();
                        }
                        else
                        {
                            nextUpQube.m_qubeStatus = QubeObject.QubeStatus.CARRIED;

                            nextUpQube.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());

                            nextUpQube.EnableCQComponent();
                            nextUpQube.SetCoolDownQubeProp();

                            InsertCarrideQube(nextUpQube);

                            float launchObjY = gameObject.transform.position.y + BasicGameLogic.QUBE_SIZE;
                            Vector3 pos = nextUpQube.transform.position;
                            pos.y = launchObjY;
                            nextUpQube.transform.position = pos;
                        }
                    }
                }
                else if (nextUpQube.m_qubeStatus == QubeObject.QubeStatus.LAUNCHING)
                {
                    if ((transform.position.y + BasicGameLogic.HALF_QUBE_SIZE) >= (nextUpQube.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE))
                    {
                        // When two launching qubes meet while this one rises, the other is
                        // absorbed together with its own carried stack.
                        if (m_EnergyProps.m_launchSpeed > 0)
                        {
                            Combo(nextUpQube);
                        }
                    }
                }
                else if (nextUpQube.m_qubeStatus == QubeObject.QubeStatus.CARRIED)
                {

                    break;

                }
                nextUpQube = BasicGameLogic.GetQubeByIndex(lineIdx, --colIdx);
            }

        }

	}

	/// <summary>
	/// Spawns the fire effect as a child so it travels with the qube; CalcLaunchSpeed destroys it
	/// when upward motion ends.
	/// </summary>
	public void Enable() {
		m_bEnable = true;

        Vector3 firePos = gameObject.transform.position;
        launchFireGameObj = UnityEngine.Object.Instantiate(m_LaunchFirePrefab, firePos, m_LaunchFirePrefab.transform.rotation) as GameObject;
        launchFireGameObj.transform.parent = gameObject.transform;

		SoundSystem.PlaySFX(launchSFX);
	}

	public void Disable() {

        m_bEnable = false;
	}

    /// <summary>
    /// Power mode and the pyramid window start at five times the initial speed with a fixed init
    /// power of 1 or 2. The normal case uses the base speed and takes launchingPower as both init
    /// and current power.
    /// </summary>
    public void SetLaunchingPower(int launchingPower)
    {
        if (BasicGameLogic.IsPowerMode())
        {
            m_EnergyProps.m_launchSpeed = m_fLannchInitSpeed * 5;
            m_EnergyProps.m_initPower = 1;
            m_EnergyProps.m_currentPower = launchingPower;
        } else if(!s_PyramidPower)
        {
            m_EnergyProps.m_launchSpeed = m_fLannchInitSpeed;
            m_EnergyProps.m_initPower = launchingPower;
            m_EnergyProps.m_currentPower = launchingPower;
        } else {
            m_EnergyProps.m_launchSpeed = m_fLannchInitSpeed * 5;
            m_EnergyProps.m_initPower = 2;
            m_EnergyProps.m_currentPower = launchingPower;
        }
    }

    /// <summary>
    /// Gives a much stronger start and opens a 0.2 s window during which SetLaunchingPower on this
    /// instance uses the pyramid branch.
    /// </summary>
    public void SetToPyramidLaunchingPower()
    {
        s_PyramidPower = true;

        m_EnergyProps.m_launchSpeed = m_fLannchInitSpeed * 15;
        m_EnergyProps.m_initPower = 20;
        m_EnergyProps.m_currentPower = 30;

        Invoke("DisablePyramidPower", 0.2f);
    }

    void DisablePyramidPower() {
        s_PyramidPower = false;
    }

    public void IncreasePower()
    {
        m_EnergyProps.m_currentPower++;
    }

    public void DecreasePower()
    {
        // Skipped from two combos on, so hits no longer drain power.
        if (m_comboTimes < 2)
        {
            m_EnergyProps.m_currentPower--;
        }
    }

    public float GetCurrentPower()
    {
        return m_EnergyProps.m_currentPower;
    }

    public float GetCurrentSpeed()
    {
        return m_EnergyProps.m_launchSpeed;
    }

    public void IncreaseCarriedUnit()
    {
        m_EnergyProps.m_numQubeCarried++;
    }

    public void DecreaseCarriedUnit()
    {
        m_EnergyProps.m_numQubeCarried--;
    }

    public float GetCurrentLaunchingSpeed() {
        return m_EnergyProps.m_launchSpeed;
    }

    /// <summary>
    /// Appends at the tail without walking the list and counts the qube in m_numQubeCarried; it
    /// does not move the qube.
    /// </summary>
    public void InsertCarrideQube(QubeObject carriedQube)
    {
        CarriedQubeNode newQubeNode = new CarriedQubeNode();
        newQubeNode.m_qube = carriedQube;

        if (m_carriedQubeNodeCurrent != null)
        {
            m_carriedQubeNodeCurrent.m_nextNode = newQubeNode;
            m_carriedQubeNodeCurrent = newQubeNode;
        }
        else
        {
            m_carriedQubeNodeRoot = newQubeNode;
            m_carriedQubeNodeCurrent = newQubeNode;
        }

        m_EnergyProps.m_numQubeCarried++;

    }

    /// <summary>
    /// Unlinks the node holding carriedQube. An empty list is left alone, and with no match the
    /// links are unchanged.
    /// </summary>
    public void RemoveCarriedQube(QubeObject carriedQube)
    {
        if (m_carriedQubeNodeRoot == null)
        {
            return;
        }
        CarriedQubeNode currentNode = m_carriedQubeNodeRoot;
        if (currentNode.m_qube == carriedQube)
        {
            currentNode.m_qube = null;
            m_carriedQubeNodeRoot = currentNode.m_nextNode;
            currentNode.m_nextNode = null;
            if (m_carriedQubeNodeRoot == null)
                m_carriedQubeNodeCurrent = null;
            return;
        }

        while (true)
        {
            if (currentNode.m_nextNode == null)
            {
                break;
            }

            CarriedQubeNode temp = currentNode.m_nextNode;
            if (temp.m_qube == carriedQube)
            {
                temp.m_qube = null;
                if (temp.m_nextNode != null)
                {
                    currentNode.m_nextNode = temp.m_nextNode;
                }
                else
                {
                    currentNode.m_nextNode = null;
                }
                break;
            }

            currentNode = currentNode.m_nextNode;


        }

        // Repairs the tail. If the removed node was last, currentNode is its predecessor with no
        // next, so it becomes the tail; with no match, the walk ended on the existing tail.
        if (currentNode.m_nextNode == null)
            m_carriedQubeNodeCurrent = currentNode;

    }

    /// <summary>
    /// Integrates speed: power first decays by the decline rate, then net power times
    /// m_fLaunchAccSpeedUnit times deltaTime is added. For example, with power 10, 2 carried,
    /// weight 1, unit 0.5, dt 0.02 and decline 0, (10-2)*0.5*0.02 adds 0.08 this frame.
    /// </summary>
    private float CalcLaunchSpeed()
    {
        m_EnergyProps.m_currentPower -= m_fPowerDeclineRate * Time.deltaTime;

        float launchSpeedUnit = (m_EnergyProps.m_currentPower - (m_EnergyProps.m_numQubeCarried * m_fCarriedQubeWeight))* m_fLaunchAccSpeedUnit * Time.deltaTime;
        if (m_comboTimes >= 2) {
            launchSpeedUnit = (m_EnergyProps.m_currentPower)* m_fLaunchAccSpeedUnit * Time.deltaTime;
        }
        
        m_EnergyProps.m_launchSpeed += launchSpeedUnit;

        // Once speed has reached zero and nothing pushes up, the qube switches to a constant fall
        // and the fire effect is removed. The negative speed then lets Update's landing check
        // apply.
        if (m_EnergyProps.m_launchSpeed <= 0 && launchSpeedUnit <= 0)
        {
            if(launchFireGameObj) {
                Destroy(launchFireGameObj);
                launchFireGameObj = null ;
            }

            m_EnergyProps.m_launchSpeed = - m_fLaunchDropSpeed;
            return - m_fLaunchDropSpeed;
        } else {
            return m_EnergyProps.m_launchSpeed;
        }

    }

    /// <summary>
    /// The recursion stops at the first node whose qube is null, so later nodes are not moved.
    /// </summary>
    private void UpdateCarriedQubeNodePos(CarriedQubeNode carriedQubeNode, float transY)
    {
        if (carriedQubeNode.m_qube != null)
        {
            carriedQubeNode.m_qube.gameObject.transform.Translate(0, transY, 0);
            if (carriedQubeNode.m_nextNode != null)
            {
                UpdateCarriedQubeNodePos(carriedQubeNode.m_nextNode, transY);
            }
        }
    }

    /// <summary>
    /// If the root's qube is null, no qube is stopped.
    /// </summary>
    public void SetAllCarriedQubeStopDrop() {
        if(m_carriedQubeNodeRoot != null) {
            CarriedQubeNode node = m_carriedQubeNodeRoot;
            if(node.m_qube != null) {
                node.m_qube.StopDrop();

                while(node.m_nextNode != null) {
                    node = node.m_nextNode;
                    if(node.m_qube != null) {
                        node.m_qube.StopDrop();
                    }      
                }
            }    
        }
    }

    /// <summary>
    /// Nulls each reachable node's qube and forgets root and tail; the node links themselves are
    /// not unset.
    /// </summary>
    public void ClearCarriedQubeNodeList() {

        if(m_carriedQubeNodeRoot != null) {
            CarriedQubeNode node = m_carriedQubeNodeRoot;
            node.m_qube = null;
            while(node.m_nextNode!= null) {
                node = node.m_nextNode;
                node.m_qube = null;
            }

            m_carriedQubeNodeRoot = null;
            m_carriedQubeNodeCurrent = null;
        }

    }

	/// <summary>
	/// Absorbs another launching qube and its whole carried chain into this stack, each placed one
	/// QUBE_SIZE above the last. Bonus points count up from the current top's bonus, or from 0 when
	/// nothing is carried.
	/// </summary>
	public void Combo(QubeObject comboObj)
    {
        m_comboTimes++;
        int nComboBonus = 0;
        if (m_carriedQubeNodeCurrent != null && m_carriedQubeNodeCurrent.m_qube != null)
        {
           nComboBonus = m_carriedQubeNodeCurrent.m_qube.GetBonusPoint();
        }
        
        // Stacking starts above the current top, or above this qube when nothing is carried.
        float launchObjY = gameObject.transform.position.y;
        if(m_carriedQubeNodeCurrent != null && m_carriedQubeNodeCurrent.m_qube != null)   {
        	launchObjY = m_carriedQubeNodeCurrent.m_qube.transform.position.y;
        }

        comboObj.m_qubeStatus = QubeObject.QubeStatus.CARRIED;

        comboObj.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());


        InsertCarrideQube(comboObj);

        comboObj.SetBonusPoint(++nComboBonus);

        launchObjY += BasicGameLogic.QUBE_SIZE;
        Vector3 pos = comboObj.transform.position;
        pos.y = launchObjY;
        comboObj.transform.position = pos;

        LaunchingQube comboQubeLaunching = comboObj.GetComponent<LaunchingQube>();

        if (comboQubeLaunching != null && comboQubeLaunching.m_carriedQubeNodeRoot != null)
        {
            CarriedQubeNode tempCarriedQubeNodeStruct = comboQubeLaunching.m_carriedQubeNodeRoot;

            if (tempCarriedQubeNodeStruct.m_qube != null)
            {
                tempCarriedQubeNodeStruct.m_qube.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());

                InsertCarrideQube(tempCarriedQubeNodeStruct.m_qube);

                tempCarriedQubeNodeStruct.m_qube.SetBonusPoint(++nComboBonus);

                launchObjY += BasicGameLogic.QUBE_SIZE;
                pos = tempCarriedQubeNodeStruct.m_qube.transform.position;
                pos.y = launchObjY;
                tempCarriedQubeNodeStruct.m_qube.transform.position = pos;
                while (tempCarriedQubeNodeStruct.m_nextNode != null)
                {
                    tempCarriedQubeNodeStruct = tempCarriedQubeNodeStruct.m_nextNode;
                    if (tempCarriedQubeNodeStruct.m_qube != null)
                    {
                        tempCarriedQubeNodeStruct.m_qube.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());

                        InsertCarrideQube(tempCarriedQubeNodeStruct.m_qube);
                        tempCarriedQubeNodeStruct.m_qube.SetBonusPoint(++nComboBonus);

                        launchObjY += BasicGameLogic.QUBE_SIZE;
                        pos = tempCarriedQubeNodeStruct.m_qube.transform.position;
                        pos.y = launchObjY;
                        tempCarriedQubeNodeStruct.m_qube.transform.position = pos;
                    }

                }
            }
        }

        // Empties the other launcher's list, so the moved qubes are reachable only from this one.
        comboQubeLaunching.ClearCarriedQubeNodeList();

        comboObj.EnableCQComponent();

        // Speeds add, so the merged stack keeps both upward speeds.
        m_EnergyProps.m_launchSpeed = m_EnergyProps.m_launchSpeed + comboQubeLaunching.GetCurrentLaunchingSpeed();

        // Power is reset, not added to. For example, init power 2, m_fComboPowerBonus 1.5 and the
        // second combo give 2*1.5*2*2 = 12.
        m_EnergyProps.m_currentPower = m_EnergyProps.m_initPower * m_fComboPowerBonus * m_comboTimes * 2;

        if (m_ComboFX)
        {
            GameObject shine = UnityEngine.Object.Instantiate(m_ComboFX, m_carriedQubeNodeRoot.m_qube.transform.position, Quaternion.Euler(new Vector3(90, 0, 0))) as GameObject;
            Destroy(shine, 1);
        }
        // The first combo gives the flame one tint, and any later combo a second tint.
        if(m_comboTimes == 1) {
            launchFireGameObj.gameObject.renderer.material.SetColor("_TintColor", new Color(1.0f, 0.42352f, 0.0f)) ;
        }
        else if(m_comboTimes >= 2) {
            launchFireGameObj.gameObject.renderer.material.SetColor("_TintColor", new Color(1.0f, 0.12549f, 0.0f)) ;
        }
        // Also counts the combo in the game-wide tally.
        BasicGameLogic.AddComboTimes(1);

		SoundSystem.PlaySFX(comboSFX);
    }
}
