/*
 * A receiver contract: validate event names, take an event with its origin point, answer
 * subscription queries, register, unregister and list groups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio {
    public interface ICustomEventReceiver {
        void CheckForIllegalCustomEvents();
        void ReceiveEvent(string customEventName, Vector3 originPoint);
        bool SubscribesToEvent(string customEventName);
        void RegisterReceiver();
        void UnregisterReceiver();
        IList<AudioEventGroup> GetAllEvents();
    }
}
