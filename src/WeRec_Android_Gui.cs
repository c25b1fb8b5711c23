/*
 * Demo screen for the recorder. On Start it initializes the helper with id 10001 and registers its
 * own GameObject as the listener; this component implements the callback interface. OnGUI draws
 * three buttons for start, stop, and plugin start with a recording-state log. Each callback only
 * logs.
 */
using UnityEngine;
using WeRec;

public class WeRec_Android_Gui : MonoBehaviour, WeRecRecordListener
{ 

	void Start() {
		WeRecHelper.initialize(10001);
		Debug.Log("gui game obj is: " + this.gameObject);
		// Passes the GameObject, not the component, so the listener can be found on it as a
		// component.
		WeRecHelper.Recorder.setOnWerecRecordListener(this.gameObject);
			
	}
	
	void Update() {
	}
	public void onStartRecording(){
		Debug.Log("werec: -------------- Gui onStartRecording ------------");
	}
	
	public void onStopRecording(){
		Debug.Log("werec: -------------- Gui onStopRecording ------------");
	}
	public void onFailedRecording(){
		Debug.Log("werec: -------------- Gui onFailedRecording ------------");
	}
	public void onSuccessRecording(string videoPath){
		Debug.Log("werec: -------------- Gui onSuccessRecording ------------" + videoPath);
	}
	
	void OnGUI() {
		// The buttons are 100 px tall and placed at y = 50, 160 and 270, leaving a 10 px gap
		// between them.
		if (GUI.Button(new Rect(50,50,200,100), "start record"))
        {
			WeRecHelper.startRecording();
        }
		if (GUI.Button(new Rect(50,160,200,100), "stop record"))
        {
			WeRecHelper.stopRecording();
        }
		if (GUI.Button(new Rect(50,270,200,100), "record state"))
        {
			// This button starts the plugin before logging whether recording is active.
			WeRecHelper.startWeRecPlugin();
			Debug.Log("werec: -------------- " + WeRecHelper.isRecording() + " ------------");
        }
		
		
	}
}
