/*
 * Battle procedure. It opens the battle screen for the DRLevels row stored under "level". A
 * restart or next level loads that level's battle again; leaving the battle loads back to the
 * level list at that level.
 */
using GameFramework.Procedure;
using GameFramework.Fsm;
using SlashUIFramework;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    public class ProcedureBattle : ProcedureBase
    {
        private IFsm<IProcedureManager> owner;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            owner = procedureOwner;
            GameEntry.Event.Subscribe(GameRefreshBattle.EventId, RefreshBattle);
            GameEntry.Event.Subscribe(GameChangeToLoad.EventId, ChangeToLoad);
            BattleWindowManager.Instance.Push(new BattleUIContext(), owner.GetData<VarObject>("level").Value);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);
            GameEntry.Event.Unsubscribe(GameRefreshBattle.EventId, RefreshBattle);
            GameEntry.Event.Unsubscribe(GameChangeToLoad.EventId, ChangeToLoad);
        }

        private void RefreshBattle(object sender, GameFramework.Event.GameEventArgs e)
        {
            LoadingParam param = new LoadingParam(LoadingType.Battle, ((GameRefreshBattle) e).userData);
            owner.SetData<VarObject>("param", new VarObject(param));
            ChangeState<ProcedureLoad>(owner);
        }

        private void ChangeToLoad(object sender, GameFramework.Event.GameEventArgs e)
        {
            LoadingParam param = new LoadingParam(LoadingType.Main, ((GameChangeToLoad) e).Level);
            owner.SetData<VarObject>("param", new VarObject(param));
            ChangeState<ProcedureLoad>(owner);
        }
    }
}
