// Stand-in for the publisher's C2SModule SDK: its start, the callback it answers through, and the
// guest sign-in. Sign-in and billing are not rebuilt: answers are queued and handed to the
// callback on the next frame by the SDK's own object (CallbackReceiver), after the call has returned.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace C2SModule
{
    public static class Module
    {
        private static Action<Api, Parameter, Error> callback;
        private static readonly Queue<Action> pending = new Queue<Action>();
        private static CallbackReceiver receiver;

        public static bool IsInitialized { get; private set; }
        public static bool UseTestServer { get; private set; }

        // the device's id for this run, and the guest account once signed in
        internal static string Did { get; private set; }
        internal static string Vid { get; set; }
        internal static string LoginType { get; set; }

        /// <summary>Starts the SDK; the callback gets SNS_INITIALIZE with the device id.</summary>
        public static void Initialize(Action<Api, Parameter, Error> onCallback, bool useTestServer)
        {
            callback = onCallback;
            UseTestServer = useTestServer;
            IsInitialized = true;
            if (Did == null)
                Did = Guid.NewGuid().ToString("N");

            Parameter arg = new Parameter();
            arg["did"] = Did;
            arg["isAuthorized"] = false;
            if (LoginType != null)
                arg["autoLoginType"] = LoginType;
            Answer(Api.SNS_INITIALIZE, arg, null);
        }

        /// <summary>The screen now in front takes the answers.</summary>
        public static void SetCallback(Action<Api, Parameter, Error> onCallback)
        {
            callback = onCallback;
        }

        internal static void Answer(Api api, Parameter arg, Error error)
        {
            Answer(() => { if (callback != null) callback(api, arg, error); });
        }

        internal static void Answer(Action answer)
        {
            pending.Enqueue(answer);
            if (receiver == null)
            {
                GameObject go = new GameObject("C2SModule");
                UnityEngine.Object.DontDestroyOnLoad(go);
                receiver = go.AddComponent<CallbackReceiver>();
            }
            receiver.StartCoroutine(receiver.DispatchNextFrame());
        }

        /// <summary>Hands the queued answers to the callback.</summary>
        internal static void Dispatch()
        {
            int count = pending.Count;
            for (int i = 0; i < count; i++)
                pending.Dequeue()();
        }

        /// <summary>A call made before Initialize fails at once, as the SDK's does.</summary>
        internal static bool Check(out Error error)
        {
            error = IsInitialized ? null : new Error(0, "C2SModule is not initialized");
            return IsInitialized;
        }
    }
}
