/*
 * Login procedure of the game's procedure state machine. On entry it sets the level-0 background,
 * clears the base windows and pushes the start screen. It then listens for requests to go to the
 * main menu or to a level load. Each request stores its data on the FSM under a key, "levelId" or
 * "param", and switches procedure. Leaving unsubscribes both handlers.
 */
using GameFramework.Procedure;
using GameFramework.Event;
using GameFramework.Fsm;
using System;
using static BralaVik.Logic;
using SlashUIFramework;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    public class ProcedureLogin : ProcedureBase
    {
        private IFsm<IProcedureManager> owner;
        protected override void OnInit(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnInit(procedureOwner);
        }

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            // Kept so the event handlers, which receive no FSM argument, can set data and change
            // state.
            owner = procedureOwner;
            GameEntry.Event.Subscribe(GameChangeToMain.EventId,ChangeToMain);
            GameEntry.Event.Subscribe(GameChangeToLoad.EventId,ChangeToLoad);
            UIBackgroundController.Instance.SetBackgroundWithLevel(0);  
            BaseWindowMananger.Instance.Clear();
            LoginWindowManager.Instance.Push(new StartUIContext(), null);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);
            GameEntry.Event.Unsubscribe(GameChangeToMain.EventId,ChangeToMain);
            GameEntry.Event.Unsubscribe(GameChangeToLoad.EventId,ChangeToLoad);
        }

        private void ChangeToLoad(object sender, GameFramework.Event.GameEventArgs e)
        {
            GameChangeToLoad gameChange = (GameChangeToLoad) e;
            // A load started from this procedure is always a battle load for the level carried by
            // the event.
            LoadingParam param = new LoadingParam(LoadingType.Battle, gameChange.Level);
            owner.SetData<VarObject>("param",new VarObject(param));
            ChangeState<ProcedureLoad>(owner);
        }

        private void ChangeToMain(object sender, GameFramework.Event.GameEventArgs e)
        {
            owner.SetData<VarObject>("levelId", new VarObject(((GameChangeToMain) e).levelId));
            ChangeState<ProcedureMain>(owner);
        }
        
    }
}
