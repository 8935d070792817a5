// Stand-in for GameFramework's core helpers (GameFrameworkException, Log, Variable) and
// UnityGameFramework.Runtime's component registry (GameEntry, GameFrameworkComponent, VarObject).
// Log goes to UnityEngine.Debug: Info to Debug.Log, Warning to Debug.LogWarning, Error and Fatal
// to Debug.LogError. Only GameFramework.Log exists, so a bare Log in a file importing both
// namespaces is not ambiguous.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

// The game's forms override UIFormLogic's callbacks as `protected internal`, which C# allows from
// another assembly only when that assembly may see this one's internals.
[assembly: InternalsVisibleTo("Game")]

namespace GameFramework
{
    public class GameFrameworkException : Exception
    {
        public GameFrameworkException(string message) : base(message)
        {
        }
    }

    public static class Log
    {
        public static void Info(object message)
        {
            Debug.Log(message);
        }

        public static void Info(string message)
        {
            Debug.Log(message);
        }

        public static void Info(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        public static void Warning(object message)
        {
            Debug.LogWarning(message);
        }

        public static void Warning(string message)
        {
            Debug.LogWarning(message);
        }

        public static void Warning(string format, params object[] args)
        {
            Debug.LogWarning(string.Format(format, args));
        }

        public static void Error(object message)
        {
            Debug.LogError(message);
        }

        public static void Error(string message)
        {
            Debug.LogError(message);
        }

        public static void Error(string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }

        public static void Fatal(object message)
        {
            Debug.LogError(message);
        }

        public static void Fatal(string message)
        {
            Debug.LogError(message);
        }

        public static void Fatal(string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }
    }

    /// <summary>
    /// A value kept in an FSM's data by name.
    /// </summary>
    public abstract class Variable
    {
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class VarObject : GameFramework.Variable
    {
        public VarObject(object value)
        {
            Value = value;
        }

        public object Value
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Every framework component (and the game's own ones deriving from it) registers here in its
    /// Awake.
    /// </summary>
    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        protected virtual void Awake()
        {
            GameEntry.RegisterComponent(this);
        }
    }

    public static class GameEntry
    {
        private static readonly List<GameFrameworkComponent> s_Components = new List<GameFrameworkComponent>();

        /// <summary>
        /// The live registered component of type T (or derived from it); null when there is none.
        /// </summary>
        public static T GetComponent<T>() where T : GameFrameworkComponent
        {
            foreach (GameFrameworkComponent component in s_Components)
            {
                if (component != null && component is T)
                {
                    return (T)component;
                }
            }

            return null;
        }

        internal static void RegisterComponent(GameFrameworkComponent component)
        {
            // Destroyed components (a scene torn down by Engine.Reset) equal null and are dropped.
            s_Components.RemoveAll(c => c == null);
            foreach (GameFrameworkComponent c in s_Components)
            {
                if (c.GetType() == component.GetType())
                {
                    GameFramework.Log.Error("Game Framework component type '{0}' is already exist.", component.GetType().FullName);
                    return;
                }
            }

            s_Components.Add(component);
        }
    }
}
