/*
 * Appends inspector-set text to the on-screen info label once at startup, but only in WebGL
 * builds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Strobotnik.Klattersynth.Examples {

public class KlattersynthTTS_Example_TalkingRobots_Controller : MonoBehaviour {

	public Text info;
	[TextArea] public string webGLAppendInfo;

	void Start() {
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			info.text += webGLAppendInfo;
		}
	}


}   // class
}   // namespace
