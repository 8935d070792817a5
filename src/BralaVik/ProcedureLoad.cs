/*
 * Loading procedure. It shows the loading screen for the LoadingParam stored under "param"; the
 * loading form asks for the battle or the level list when it is done, and this procedure goes on
 * to the battle or main procedure with the level it was handed.
 */
using GameFramework.Procedure;
using GameFramework.Fsm;
using SlashUIFramework;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    public class ProcedureLoad : ProcedureBase
    {
        private IFsm<IProcedureManager> owner;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            owner = procedureOwner;
            GameEntry.Event.Subscribe(GameChangeToBattle.EventId, ChangeToBattle);
            GameEntry.Event.Subscribe(GameChangeToMain.EventId, ChangeToMain);
            LoadingParam param = (LoadingParam) owner.GetData<VarObject>("param").Value;
            if (param.type == LoadingType.Battle)
            {
                Logic.Common.ChangeGameMusic((DRLevels) param.userData);
            }
            LoadWindowManager.Instance.ShowLoading(new LoadingUIContext(), param);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);
            GameEntry.Event.Unsubscribe(GameChangeToBattle.EventId, ChangeToBattle);
            GameEntry.Event.Unsubscribe(GameChangeToMain.EventId, ChangeToMain);
        }

        private void ChangeToBattle(object sender, GameFramework.Event.GameEventArgs e)
        {
            owner.SetData<VarObject>("level", new VarObject(((GameChangeToBattle) e).LevelData));
            ChangeState<ProcedureBattle>(owner);
        }

        private void ChangeToMain(object sender, GameFramework.Event.GameEventArgs e)
        {
            owner.SetData<VarObject>("levelId", new VarObject(((GameChangeToMain) e).levelId));
            ChangeState<ProcedureMain>(owner);
        }
    }
}
