// Stand-in for the AR camera's card tracking (Vuforia): the host sets the status when the camera
// finds or loses a card.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        Status status;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        /// <summary>The stand-in camera found (TRACKED) or lost the card.</summary>
        public void SetStatus(Status newStatus)
        {
            var previous = status;
            status = newStatus;
            foreach (var handler in handlers)
                handler.OnTrackableStateChanged(previous, newStatus);
        }
    }
}
