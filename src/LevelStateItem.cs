/*
 * A level-list row for one phase. Init looks up the phase's first level and shows a locked or
 * start state, and the start button passes that level to the parent LevelUIForm.
 */
using BralaVik;
using static BralaVik.Logic;
using TMPro;
using UnityEngine;

public class LevelStateItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI stateText;
    [SerializeField] private TextMeshProUGUI infoText;
    [SerializeField] private GameObject lockObj;

    private DRLevels level;

    private LevelUIForm mLevelUIForm;

    public void Init(int phase)
    {
        mLevelUIForm = GetComponentInParent<LevelUIForm>();

        level = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(Logic.Level.GetPhaseMinLevel(phase));

        PhaseStateEnum state = Logic.Level.GetPhaseState(phase);

        // Only the Battle and Level states change the display; any other state keeps the prefab's
        // current look.
        switch (state)
        {
            case PhaseStateEnum.Battle:
                SetUnlockState();
                break;
            case PhaseStateEnum.Level:
                SetLockState();
                break;
        }

    }

    private void SetLockState()
    {
        lockObj.SetActive(true);

        GameEntry.LocalizeComponent.SetLocalizeTerm(infoText.gameObject, "List_PreviousStageUnpass");
        // The message names the previous stage, so phase 3 shows 2.
        GameEntry.LocalizeComponent.SetParam(infoText, "STAGE", (level.Phase - 1).ToString());
    }

    private void SetUnlockState()
    {
        lockObj.SetActive(false);

        GameEntry.LocalizeComponent.SetLocalizeTerm(infoText.gameObject, "List_START");
    }

    /// <summary>
    /// Relies on Init having set mLevelUIForm and level.
    /// </summary>
    public void OnStartButtonClick()
    {
        mLevelUIForm.OnLevelClick(level);
    }
}
