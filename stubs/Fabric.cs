// Stand-in for the Fabric audio middleware's event manager: it keeps which events play and their
// parameters, and plays nothing.
using System.Collections.Generic;

namespace Fabric {
	public enum EventAction {
		PlaySound,
		StopSound
	}

	public class EventManager {
		public static readonly EventManager Instance = new EventManager ();

		HashSet<string> playing = new HashSet<string> ();
		Dictionary<string, float> parameters = new Dictionary<string, float> ();

		public bool PostEvent (string eventName) {
			return PostEvent (eventName, EventAction.PlaySound);
		}

		public bool PostEvent (string eventName, EventAction action) {
			if (action == EventAction.StopSound) {
				playing.Remove (eventName);
			} else {
				playing.Add (eventName);
			}
			return true;
		}

		public void SetParameter (string eventName, string parameterName, float value) {
			parameters [eventName + "/" + parameterName] = value;
		}
	}
}
