// Stand-in for Unity's UnityEvent (UnityEngine.Events) and the editor's UnityEventTools (UnityEditor.Events)
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum PersistentListenerMode { EventDefined, Void, Object, Int, String, Bool }

    // One Inspector listener: target object, method name, mode and its argument (copied by Instantiate).
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
        [SerializeField] internal PersistentListenerMode m_Mode;
        [SerializeField] internal int m_IntArgument;
        [SerializeField] internal string m_StringArgument;
        [SerializeField] internal bool m_BoolArgument;
        [SerializeField] internal Object m_ObjectArgument;
        [SerializeField] internal string m_ObjectArgumentAssemblyTypeName;

        /// <summary>
        /// Every stored call runs when the event fires; Unity also keeps a call state on each
        /// persistent call, skips calls set to Off, and has UnityEventTools mark new ones
        /// RuntimeOnly.
        /// </summary>
        internal void Invoke(Type[] eventTypes, object[] eventArgs)
        {
            if (m_Target == null || string.IsNullOrEmpty(m_MethodName)) return;
            Type[] types;
            object[] args;
            switch (m_Mode)
            {
                case PersistentListenerMode.EventDefined: types = eventTypes; args = eventArgs; break;
                case PersistentListenerMode.Int: types = new[] { typeof(int) }; args = new object[] { m_IntArgument }; break;
                case PersistentListenerMode.String: types = new[] { typeof(string) }; args = new object[] { m_StringArgument }; break;
                case PersistentListenerMode.Bool: types = new[] { typeof(bool) }; args = new object[] { m_BoolArgument }; break;
                case PersistentListenerMode.Object:
                    Type t = string.IsNullOrEmpty(m_ObjectArgumentAssemblyTypeName) ? null : Type.GetType(m_ObjectArgumentAssemblyTypeName);
                    types = new[] { t ?? typeof(Object) };
                    args = new object[] { m_ObjectArgument };
                    break;
                default: types = Type.EmptyTypes; args = new object[0]; break;
            }
            MethodInfo method = FindMethod(m_Target.GetType(), m_MethodName, types);
            if (method == null) return;
            Object target = m_Target;
            Engine.Call(() => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));
        }

        static MethodInfo FindMethod(Type type, string name, Type[] types)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, flags, null, types, null);
                if (m != null) return m;
            }
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_RuntimeCalls = new List<Delegate>();

        internal List<PersistentCall> persistentCalls { get { return m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>()); } }
        private List<Delegate> runtimeCalls { get { return m_RuntimeCalls ?? (m_RuntimeCalls = new List<Delegate>()); } }

        public int GetPersistentEventCount() { return persistentCalls.Count; }

        public void RemoveAllListeners() { runtimeCalls.Clear(); }

        protected void AddCall(Delegate call) { runtimeCalls.Add(call); }

        // Persistent calls first, then a snapshot of the runtime listeners.
        protected Delegate[] InvokePersistent(Type[] eventTypes, object[] eventArgs)
        {
            Delegate[] runtime = runtimeCalls.ToArray();
            foreach (PersistentCall call in persistentCalls.ToArray())
                if (call != null) call.Invoke(eventTypes, eventArgs);
            return runtime;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            foreach (Delegate d in InvokePersistent(Type.EmptyTypes, new object[0]))
            {
                UnityAction call = (UnityAction)d;
                Engine.Call(() => call());
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in InvokePersistent(new[] { typeof(T0) }, new object[] { arg0 }))
            {
                UnityAction<T0> call = (UnityAction<T0>)d;
                Engine.Call(() => call(arg0));
            }
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { Add(unityEvent, call, PersistentListenerMode.EventDefined); }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { Add(unityEvent, call, PersistentListenerMode.EventDefined); }

        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) { Add(unityEvent, call, PersistentListenerMode.Void); }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            Add(unityEvent, call, PersistentListenerMode.Int).m_IntArgument = argument;
        }

        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument)
        {
            Add(unityEvent, call, PersistentListenerMode.String).m_StringArgument = argument;
        }

        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
        {
            Add(unityEvent, call, PersistentListenerMode.Bool).m_BoolArgument = argument;
        }

        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object
        {
            PersistentCall pc = Add(unityEvent, call, PersistentListenerMode.Object);
            pc.m_ObjectArgument = argument;
            pc.m_ObjectArgumentAssemblyTypeName = typeof(T).AssemblyQualifiedName;
        }

        static PersistentCall Add(UnityEventBase unityEvent, Delegate call, PersistentListenerMode mode)
        {
            if (unityEvent == null) throw new ArgumentNullException(nameof(unityEvent));
            if (call == null) throw new ArgumentNullException(nameof(call));
            UnityEngine.Object target = call.Target as UnityEngine.Object;
            if (target == null)
                throw new ArgumentException("Could not register callback " + call.Method.Name + " on " + unityEvent.GetType().Name +
                    ". The class " + (call.Target == null ? "(static)" : call.Target.GetType().Name) + " does not derive from UnityEngine.Object");
            PersistentCall pc = new PersistentCall { m_Target = target, m_MethodName = call.Method.Name, m_Mode = mode };
            unityEvent.persistentCalls.Add(pc);
            return pc;
        }
    }
}
