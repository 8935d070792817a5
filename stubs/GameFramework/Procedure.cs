// Stand-in for GameFramework's FSM and procedures (IFsm, FsmState, ProcedureBase) and
// UnityGameFramework.Runtime's FsmComponent and ProcedureComponent. The procedures run as one
// FSM owned by the ProcedureComponent: after every Start of the first frame (end of that frame)
// each procedure gets OnInit and the entrance one OnEnter; then OnUpdate every frame;
// ChangeState<T> calls OnLeave of the current one and OnEnter of the next. Data is kept by name.
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;

namespace GameFramework.Fsm
{
    public delegate void FsmEventHandler<T>(IFsm<T> fsm, object sender, object userData) where T : class;

    public interface IFsm<T> where T : class
    {
        void SetData<TData>(string name, TData data) where TData : Variable;

        TData GetData<TData>(string name) where TData : Variable;
    }

    /// <summary>
    /// The callbacks are plain protected so the game's procedures override them as
    /// `protected override`; the FSM reaches them through the internal calls below.
    /// </summary>
    public abstract class FsmState<T> where T : class
    {
        protected virtual void OnInit(IFsm<T> fsm)
        {
        }

        protected virtual void OnEnter(IFsm<T> fsm)
        {
        }

        protected virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds)
        {
        }

        protected virtual void OnLeave(IFsm<T> fsm, bool isShutdown)
        {
        }

        protected void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T>
        {
            ((Fsm<T>)fsm).ChangeState(typeof(TState));
        }

        internal void Init(IFsm<T> fsm)
        {
            OnInit(fsm);
        }

        internal void Enter(IFsm<T> fsm)
        {
            OnEnter(fsm);
        }

        internal void Update(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds)
        {
            OnUpdate(fsm, elapseSeconds, realElapseSeconds);
        }

        internal void Leave(IFsm<T> fsm, bool isShutdown)
        {
            OnLeave(fsm, isShutdown);
        }
    }

    internal sealed class Fsm<T> : IFsm<T> where T : class
    {
        private readonly Dictionary<Type, FsmState<T>> m_States = new Dictionary<Type, FsmState<T>>();
        private readonly Dictionary<string, Variable> m_Datas = new Dictionary<string, Variable>();

        public Fsm(FsmState<T>[] states)
        {
            foreach (FsmState<T> state in states)
            {
                if (m_States.ContainsKey(state.GetType()))
                {
                    throw new GameFrameworkException(string.Format("FSM state '{0}' is already exist.", state.GetType().FullName));
                }

                m_States.Add(state.GetType(), state);
            }

            foreach (FsmState<T> state in states)
            {
                state.Init(this);
            }
        }

        public FsmState<T> CurrentState
        {
            get;
            private set;
        }

        public void Start(Type stateType)
        {
            CurrentState = GetState(stateType);
            CurrentState.Enter(this);
        }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (CurrentState != null)
            {
                CurrentState.Update(this, elapseSeconds, realElapseSeconds);
            }
        }

        public void ChangeState(Type stateType)
        {
            FsmState<T> state = GetState(stateType);
            CurrentState.Leave(this, false);
            CurrentState = state;
            state.Enter(this);
        }

        public void SetData<TData>(string name, TData data) where TData : Variable
        {
            m_Datas[name] = data;
        }

        public TData GetData<TData>(string name) where TData : Variable
        {
            return (TData)GetData(name);
        }

        public Variable GetData(string name)
        {
            Variable data;
            return m_Datas.TryGetValue(name, out data) ? data : null;
        }

        private FsmState<T> GetState(Type stateType)
        {
            FsmState<T> state;
            if (stateType == null || !m_States.TryGetValue(stateType, out state))
            {
                throw new GameFrameworkException(string.Format("FSM can not change state to '{0}' which is not exist.", stateType));
            }

            return state;
        }
    }
}

namespace GameFramework.Procedure
{
    public interface IProcedureManager
    {
    }

    public abstract class ProcedureBase : FsmState<IProcedureManager>
    {
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class FsmComponent : GameFrameworkComponent
    {
    }

    public sealed class ProcedureComponent : GameFrameworkComponent
    {
        private ProcedureBase[] m_Procedures = new ProcedureBase[0];
        private Type m_EntranceProcedureType;
        private Fsm<IProcedureManager> m_Fsm;

        /// <summary>
        /// The scene's list of procedures and its entrance; set before the first frame ends.
        /// </summary>
        public void Initialize(Type entranceProcedureType, ProcedureBase[] procedures)
        {
            m_EntranceProcedureType = entranceProcedureType;
            m_Procedures = procedures;
        }

        private IEnumerator Start()
        {
            // Waiting for the end of the frame lets every other Start (the game's GameEntry filling
            // its statics) run first.
            yield return new WaitForEndOfFrame();
            m_Fsm = new Fsm<IProcedureManager>(m_Procedures);
            m_Fsm.Start(m_EntranceProcedureType);
        }

        private void Update()
        {
            if (m_Fsm != null)
            {
                m_Fsm.Update(Time.deltaTime, Time.unscaledDeltaTime);
            }
        }
    }
}
