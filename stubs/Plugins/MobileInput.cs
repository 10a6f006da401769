// Stand-in for the Mopsicus MobileInput plug-in: there is no native keyboard, so its events exist but never fire.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mopsicus.Plugins
{
    public static class MobileInput
    {
        public static event Action<int> OnPrepareKeyboard;
        public static event Action<bool, int, int> OnShowKeyboard;
        public static event Action<int> huoquID;

        static readonly Dictionary<int, MonoBehaviour> receivers = new Dictionary<int, MonoBehaviour>();
        static int counter;

        public static int Register(MonoBehaviour receiver)
        {
            receivers[++counter] = receiver;
            return counter;
        }

        public static void RemoveReceiver(int id)
        {
            receivers.Remove(id);
        }

        // Would hand the data to the native input field; there is none.
        public static void Execute(int id, NiceJson.JsonObject data)
        {
        }
    }
}
