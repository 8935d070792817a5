/*
 * Shows the level list as a looping scroll view of rows built from the phases and their levels.
 * SplitLevelDataTable lays out every row in one array: a phase header, then one child row for each
 * block of up to five of its levels. GetListViewSize picks the rows to show into
 * QueryItemShowIndex, which maps a shown index to an array row. InitScrollPosition sums the shown
 * rows' heights up to the current level's phase header, and OnGetItemByIndex builds each shown
 * row's item on demand through that map. LevelRewardMoney, below, sends a particle burst toward a
 * target and destroys itself once it is empty.
 */
using BralaVik;
using static BralaVik.Logic;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    ///  关卡UI 滚动列表控制
    /// </summary>
    public class LevelPhaseUIScrollview : MonoBehaviour
    {
        /// <summary>
        /// Duration in seconds of the tween in MoveScrollViewToItemIndex.
        /// </summary>
        [SerializeField]
        private float mDelayAnimation;
        /// <summary>
        /// Set as DOTween's default ease just before that tween is created, so it also applies to
        /// tweens made later without their own ease.
        /// </summary>
        [SerializeField]
        private DG.Tweening.Ease mEaseType;

        private LevelUIForm levelUI;
        /// <summary>
        /// Heights used by GetItemSize for locked and unlocked phase headers and for child rows of
        /// up to five levels.
        /// </summary>
        public float lockedPhaseHeight;
        public float unlockPhaseHeight;
        public float levelItemHeight;

        /// <summary>
        /// Found in children on the first InitLevels call and kept; later calls only refresh it.
        /// </summary>
        private SuperScrollView.LoopListView2 loopListView;
        /// <summary>
        /// Total rows in mLevelTreeDatas, headers plus level blocks, before any are hidden.
        /// </summary>
        private int phaseCount;

        private LevelTreeData[] mLevelTreeDatas;
        /// <summary>
        /// Shown index to row index in mLevelTreeDatas; keys run from 0 to the shown count minus
        /// one and are rebuilt by GetListViewSize.
        /// </summary>
        private Dictionary<int, int> QueryItemShowIndex = new Dictionary<int, int>();

        //滚动位置
        private float endMovePosition;
        /// <summary>
        /// Sum of the heights of all shown rows; MoveScrollViewToItemIndex clamps the target offset
        /// with it.
        /// </summary>
        private float maxScrollContentHeight;
        /// <summary>
        /// Count of shown rows above the current level's phase header, used as the item index to
        /// jump to.
        /// </summary>
        private int moveIndex;

        private int levelId;

        public void InitLevels(int levelid)
        {
            levelUI = GetComponentInParent<LevelUIForm>();
            levelId = levelid;
            // The order matters: the row array must exist before GetListViewSize fills the map,
            // and InitScrollPosition walks that map.
            SplitLevelDataTable();
            var listViewSize = GetListViewSize();
            InitScrollPosition(levelId);
            if (loopListView == null)
            {
                loopListView = GetComponentInChildren<SuperScrollView.LoopListView2>();
                InitScrollview(listViewSize);
            }
            else
            {
                RefreshListView();
                loopListView.RefreshAllShownItem();
            }
            // Jumps with no offset to the phase header found by InitScrollPosition.
            loopListView.MovePanelToItemIndex(moveIndex, 0);
        }

        private void InitScrollview(int rows)
        {
            if (loopListView == null)
                return;

            loopListView.InitListView(rows,OnGetItemByIndex);
        }

        /// <summary>
        /// 获取Listview 长度
        /// </summary>
        /// <returns></returns>
        private int GetListViewSize()
        {
            // A phase whose IsUnlockPhase is true shows all its rows; a locked phase shows only
            // its header. Example: phase A with 7 levels (rows 0 header, 1, 2) unlocked and phase
            // B with 3 levels (rows 3 header, 4) locked give shown indices 0 to 3 mapped to rows 0
            // to 3, size 4.
            QueryItemShowIndex.Clear();
            int size = 0;
            for (int i = 0; i < mLevelTreeDatas.Length; i++)
            {
                var treeData = mLevelTreeDatas[i];
                if (Logic.Level.IsUnlockPhase(treeData.PhaseId))
                {
                    QueryItemShowIndex.Add(size, treeData.RowIndex);
                    size++;
                }
                else if (!treeData.IsChild)
                {
                    QueryItemShowIndex.Add(size, treeData.RowIndex);
                    size++;
                }
            }
            return size;
        }

        //初始化滚动位置
        private void InitScrollPosition(int levelId)
        {
            moveIndex = 0;
            endMovePosition = 0;
            maxScrollContentHeight = 0;

            // Only the level's phase matters; the scroll stops at that phase's header, not at the
            // level's own row.
            var phase = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelId).Phase;
            bool isStart = false;
           
            using (var keys = QueryItemShowIndex.Keys.GetEnumerator())
            {
                while (keys.MoveNext())
                {
                    var rowIndex = keys.Current;
                    LevelTreeData levelData = mLevelTreeDatas[QueryItemShowIndex[rowIndex]];
                    if (!isStart)
                    {
                        // Rows before the header add to the jump index and offset; the header and
                        // every row after it add only to the total height. In the example above, a
                        // level in phase B gives moveIndex 3 and, with A in the Pass state, an
                        // offset of one unlocked header plus two level-row heights.
                        if (!levelData.IsChild && levelData.PhaseId == phase)
                        {
                            isStart = true;
                        }
                        else
                        {
                            moveIndex++;
                            endMovePosition += GetItemSize(levelData);
                        }

                    }
                    maxScrollContentHeight += GetItemSize(levelData);
                }
            }
        }

        private void MoveScrollViewToItemIndex()
        {
            // With fewer than two shown rows there is nothing to scroll to.
            if (QueryItemShowIndex.Count < 2)
                return;

            if (moveIndex > 1)     // index 小于1 的手动位置无需处理
            {
                DG.Tweening.DOTween.defaultEaseType = mEaseType;
                var height = loopListView.ScrollRect.GetComponent<RectTransform>().rect.height;

                //滚动位置不合理修正处理
                if (endMovePosition + height > maxScrollContentHeight)
                {
                    // Example: content 3000, viewport 1600 and offset 2000 give 1400, so the last
                    // screen stays full.
                    endMovePosition = maxScrollContentHeight - height;
                }

                GameFramework.Log.Info("endMovePosition:{0}", endMovePosition);
                //设置最大滚动高度
                loopListView.ScrollRect.elasticity = 0;
                // The content is cut to just past the target, the list starts from item 0, and the
                // tween moves the content's local y to the offset while elasticity is off.
                loopListView.ScrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, endMovePosition + 100);
                loopListView.MovePanelToItemIndex(0, 0);
                var localpos = loopListView.ScrollRect.content.localPosition;

                //滚动动画
                loopListView.ScrollRect.vertical = false;
                DG.Tweening.DOTween.To(() => loopListView.ScrollRect.content.localPosition, (y) => loopListView.ScrollRect.content.localPosition = y,
                      new Vector3(localpos.x, endMovePosition), mDelayAnimation)
                  .OnComplete(()=> {
                      // Drag and a small elasticity come back only once the tween ends; until then
                      // vertical drag is disabled.
                      loopListView.ScrollRect.vertical = true;
                      loopListView.ScrollRect.elasticity = 0.1f;
                  });

                
            }
        }

        private float GetItemSize(LevelTreeData treeData)
        {
            // Height of a row by its phase's current state; a Stars phase and any state not listed
            // give 0.
            var state = Logic.Level.GetPhaseState(treeData.PhaseId);
            switch (state)
            {
                case PhaseStateEnum.Stars:
                    break;
                case PhaseStateEnum.Pass:
                    {
                        //子数据隐藏
                        if (treeData.IsChild)
                        {
                            return treeData.IsLock ? 0 : this.levelItemHeight;
                        }
                        else
                        {
                            return treeData.IsLock ? this.lockedPhaseHeight : this.unlockPhaseHeight;
                        }
                    }
                // In the Level and Battle states every row, header or child, counts as one level
                // row.
                case PhaseStateEnum.Level:
                case PhaseStateEnum.Battle:
                    {
                        return levelItemHeight;
                    }
            }

            return 0;
        }

        private SuperScrollView.LoopListViewItem2 OnGetItemByIndex(SuperScrollView.LoopListView2 view,int rowIndex)
        {
            // Any other index is looked up through the map, so it must be below the count given to
            // the list view.
            if (rowIndex < 0)
                return null;

            SuperScrollView.LoopListViewItem2 item = null;

            var index = QueryItemShowIndex[rowIndex];
            var treeData = mLevelTreeDatas[index];
            var levelPhase = Logic.Level.GetPhaseState(treeData.PhaseId);
            
            switch (levelPhase)
            {
                case PhaseStateEnum.Pass:
                case PhaseStateEnum.Stars:
                    {
                        // A header always gets a phase item; a child row of a phase that is still
                        // locked gets no item and null is returned. In Pass and Stars a child row
                        // shows its block of levels.
                        if (!treeData.IsChild)
                        {
                            item = NewLoopViewPhaseItem(treeData);
                        }
                        else if (Logic.Level.IsUnlockPhase(treeData.PhaseId))
                        {
                            item = NewLoopViewLevelItem(treeData);
                        }
                        break;
                    }
                case PhaseStateEnum.Level:
                case PhaseStateEnum.Battle:
                    {
                        if (!treeData.IsChild)
                        {
                            item = NewLoopViewPhaseItem(treeData);
                        }
                        else if (Logic.Level.IsUnlockPhase(treeData.PhaseId))
                        {
                            // In Level and Battle a child row shows the phase's state item rather
                            // than its levels.
                            item = NewLoopViewPhaseStateItem(treeData);
                        }

                        break;
                    }
            }

            return item;
        }

        private SuperScrollView.LoopListViewItem2 NewLoopViewPhaseItem(LevelTreeData treeData)
        {
            var item = loopListView.NewListViewItem("LevelPhaseItems");
            var component = item.GetComponent<LevelPhaseItem>();

            //关卡解锁时刷新这个item
            component.InitPhase(treeData.PhaseId);
            // RefreshListView is handed to the header as its unlock handler; it re-counts the
            // shown rows and recomputes the scroll position.
            component.SetUnlockPhaseHandler(RefreshListView);
            return item;
        }

        private SuperScrollView.LoopListViewItem2 NewLoopViewLevelItem(LevelTreeData treeData)
        {
            var item = loopListView.NewListViewItem("LevelItems");
            var component = item.GetComponent<LevelItemGroup>();
            component.Init(treeData.PhaseId, treeData.Data, levelUI.OnLevelClick);
            return item;
        }

        private SuperScrollView.LoopListViewItem2 NewLoopViewPhaseStateItem(LevelTreeData treeData)
        {
            var item = loopListView.NewListViewItem("LevelStateItem");
            var component = item.GetComponent<LevelStateItem>();
            component.Init(treeData.PhaseId);
            return item;
        }

        private void OnListviewComplete()
        {
           
        }

        public void RefreshListView()
        {
            // Rows are not rebuilt here, so each row's IsLock keeps the value it had when
            // SplitLevelDataTable made it.
            loopListView.SetListItemCount(GetListViewSize(), false);    
            InitScrollPosition(levelId);
            loopListView.RefreshAllShownItem();
        }

        private void SplitLevelDataTable()
        {
            // The array is sized from GetAllLevels but filled from GetPhaseIds and GetPhaseLevels;
            // both must give the same phases and level counts for the rows to fit.
            var phaseIdCount = Logic.Level.GetPhaseIds().Count;
            var subPhaseCount = 0;

            var allLevels = Logic.Level.GetAllLevels();
            using (var keys = allLevels.Keys.GetEnumerator())
            {
                while (keys.MoveNext())
                {
                    var phaseLevels = allLevels[keys.Current];
                    // Ceiling of count over five: 7 levels give 7 / 5 = 1 plus 1 for the remainder
                    // 2, so 2 blocks; 10 give 2; 0 give none, leaving the phase a lone header.
                    int subNum = phaseLevels.Count / 5;
                    if (phaseLevels.Count % 5 > 0)
                        subNum += 1;

                    subPhaseCount += subNum;
                }
            }
            
            phaseCount = phaseIdCount + subPhaseCount;
            mLevelTreeDatas = new LevelTreeData[phaseCount];


            var index = 0;
            for (int i = 0; i < phaseIdCount; i++)
            {
                var phaseId = Logic.Level.GetPhaseIds()[i];
                List<DRLevels> levels = Logic.Level.GetPhaseLevels(phaseId);

                // RowIndex equals the row's position in the array, for headers and blocks alike.
                mLevelTreeDatas[index] = new LevelTreeData(phaseId, index);
                
                //根据关卡数算出页码
                index++;
                int num = levels.Count / 5;
                if (levels.Count % 5 > 0)
                    num += 1;

                for (int j = 0; j < num; j++)
                {
                    var nums = new List<DRLevels>();
                    // Takes levels j*5 to j*5+4, stopping at the end of the list; block 1 of 7
                    // levels holds levels 5 and 6 only.
                    for (int h = 0; h < 5; h++)
                    {
                        int k = j * 5 + h;
                        if (k < levels.Count)
                        {
                            nums.Add(levels[k]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Begin and end ids come from the block's first and last level.
                    mLevelTreeDatas[index] = new LevelTreeData(phaseId, index, nums[0].Id, nums[nums.Count - 1].Id, nums);

                    index++;
                }
            }
        }

    }

    /// <summary>
    /// 关卡UI数据元
    /// </summary>
    public class LevelTreeData
    {
        public int PhaseId;                 //父数据ID
        /// <summary>
        /// Evaluated once in the constructor and not updated afterwards.
        /// </summary>
        public bool IsLock;                 //是否上锁
        public int RowIndex;                //所在行下标
        public int BeginLevelId;      //当前小关 第一个关卡Id
        public int EndLevelId;        //当前小关 最后一个关卡Id
        public bool IsChild;                //是否是小关
        /// <summary>
        /// Null for a header row, whose begin and end level ids are 0.
        /// </summary>
        public System.Collections.Generic.List<DRLevels> Data;

        public LevelTreeData(int id, int rowIndex, bool isChild, int beginLevel, int endLevel, List<DRLevels> data)
        {
            PhaseId = id;
            IsLock = !Logic.Level.IsUnlockPhase(id);
            RowIndex = rowIndex;
            IsChild = isChild;
            BeginLevelId = beginLevel;
            EndLevelId = endLevel;
            Data = data;
        }

        public LevelTreeData(int phaseId, int rowIndex) : this(phaseId, rowIndex, false, 0, 0, null) { }

        public LevelTreeData(int phaseId, int rowIndex, int beginLevel, int endLevel, List<DRLevels> data) : this(phaseId, rowIndex, true, beginLevel, endLevel, data) { }
    }
}

/// <summary>
/// Flies reward particles toward a target: once flashTime runs out they are turned toward it, then
/// those above it are dropped, and the object destroys itself when no particles are left. Init must
/// run before flashTime reaches zero, since Update then reads the particle system Init finds.
/// </summary>
public class LevelRewardMoney : MonoBehaviour
{
    private ParticleSystem par;
  
    ParticleSystem.Particle[] arrPar;
    int arrCount;

    private bool isFlag;

    public RectTransform target;
    public float flashTime;

    private Vector3 _targetPos;

    public float Speed = 5;

    void Awake()
    {
        // target must be assigned before Awake; its position is read only here.
        _targetPos = target.position;
        _targetPos.z = 0;
    }

    void Start()
    {
        _targetPos.z = 0;
    }

    void Update()
    {
        // While the delay lasts, nothing else in Update runs.
        if (flashTime > 0)
        {
            flashTime -= Time.deltaTime;
            return;
        }


        // Runs once after the delay, since only Init sets isFlag.
        if (isFlag)
        {
            isFlag = false;

            //禁用 发射器
            var emissionModule1 = par.emission;
            // Emission stops, so from here the particle count can only fall.
            emissionModule1.enabled = false;

            arrCount = par.GetParticles(arrPar);
            for (int i = 0; i < arrCount; i++)
            {
                // Every live particle moves to the depth ZCollection.ObstcaleZ, keeping its x and
                // y.
                arrPar[i].position = new Vector3(arrPar[i].position.x, arrPar[i].position.y, ZCollection.ObstcaleZ);
            }
            par.SetParticles(arrPar, arrCount);

            if (par && par.isPlaying)
            {
                arrCount = par.GetParticles(arrPar);
                for (int i = 0; i < arrCount; i++)
                {
                    //获取目标方向，单位化后与 速度 和常数 相乘，得到最终偏向运动方向 
                    Vector3 dir = (_targetPos - arrPar[i].position);
                    dir.Normalize();
                    // Speed scales the current speed, with a floor of 400: a particle moving at 50
                    // with Speed 5 gets 250, raised to 400, along the unit direction to the
                    // target.
                    float curSpeed = arrPar[i].velocity.magnitude * Speed;
                    arrPar[i].velocity = (Mathf.Max(curSpeed, 400) * dir);
                }
                par.SetParticles(arrPar, arrCount);
            }
        }
        else
        {
            if (par && par.isPlaying)
            {
                arrCount = par.GetParticles(arrPar);

                for (int i = 0; i < arrCount; i++)
                {
                    // On later frames a particle that has passed above the target's y gets a
                    // lifetime of 0, so the system removes it.
                    if (arrPar[i].position.y > _targetPos.y)
                    {
                        arrPar[i].remainingLifetime = 0;
                    }
                }
                par.SetParticles(arrPar, arrCount);
            }
        }

        // Once no particles remain, the whole object is destroyed.
        arrCount = par.GetParticles(arrPar);
        if (arrCount == 0)
        {
            Destroy(this.gameObject);
        }
    }

    internal void Init()
    {
        par = GetComponentInChildren<ParticleSystem>();
        // The buffer holds the system's maximum particle count, so GetParticles can fill it
        // completely.
        arrPar = new ParticleSystem.Particle[par.main.maxParticles];

        isFlag = true;
    }
}
