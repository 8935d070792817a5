/*
 * Level-list procedure. It opens the level list at the level id stored under "levelId", goes to
 * loading when a level is picked, and back to the start screen from the resource bar.
 */
using GameFramework.Procedure;
using GameFramework.Fsm;
using SlashUIFramework;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    public class ProcedureMain : ProcedureBase
    {
        private IFsm<IProcedureManager> owner;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            owner = procedureOwner;
            GameEntry.Event.Subscribe(GameChangeToLoad.EventId, ChangeToLoad);
            GameEntry.Event.Subscribe(GameChangeToLogin.EventId, ChangeToLogin);
            BaseWindowMananger.Instance.Push(new LevelUIContext(), owner.GetData<VarObject>("levelId").Value);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);
            GameEntry.Event.Unsubscribe(GameChangeToLoad.EventId, ChangeToLoad);
            GameEntry.Event.Unsubscribe(GameChangeToLogin.EventId, ChangeToLogin);
        }

        private void ChangeToLoad(object sender, GameFramework.Event.GameEventArgs e)
        {
            LoadingParam param = new LoadingParam(LoadingType.Battle, ((GameChangeToLoad) e).Level);
            owner.SetData<VarObject>("param", new VarObject(param));
            ChangeState<ProcedureLoad>(owner);
        }

        private void ChangeToLogin(object sender, GameFramework.Event.GameEventArgs e)
        {
            ChangeState<ProcedureLogin>(owner);
        }
    }
}
