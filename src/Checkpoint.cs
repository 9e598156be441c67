/*
 * Reacts when the Player enters this trigger. A race-choice checkpoint passes its parent Track's
 * number to the game controller. Start, intermediate and finish checkpoints send a message to
 * their parent, hide their renderers and ignore later entries until the object is re-enabled.
 * Every accepted entry also makes this transform the car's reset point.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	
	public CheckpointType checkpointType;
	public int index;
	[HideInInspector]
	public bool isTriggered = false;
	
	private Transform parent;
	private GameController gameCtrl;
	private MeshRenderer mr;

	// Use this for initialization
	void Start () {
		parent = transform.parent;
		GameObject MAIN = GameObject.FindGameObjectWithTag("MAIN");
		gameCtrl = MAIN.GetComponent<GameController>();
		mr = GetComponent<MeshRenderer>();
	}

	void OnEnable() {
		isTriggered = false;
		MeshRendererEnableWithChild(true);
	}

	/// <summary>
	/// The ChooseRace case never sets isTriggered, so it fires again on each entry.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Player" && !isTriggered) {
			switch(checkpointType) {
			case CheckpointType.ChooseRace:
				gameCtrl.ChooseRaceTriggered(parent.GetComponent<Track>().trackNum);
				break;
			case CheckpointType.StartLine:
				parent.SendMessage("StartLineTriggered");
				MeshRendererEnableWithChild(false);
				isTriggered = true;
				break;
			case CheckpointType.Checkpoint:
				parent.SendMessage("CheckpointTriggered");
				MeshRendererEnableWithChild(false);
				isTriggered = true;
				break;
			case CheckpointType.FinishLine:
				parent.SendMessage("FinishLineTriggered");
				MeshRendererEnableWithChild(false);
				isTriggered = true;
				break;
			}
			gameCtrl.SetResetPoint(transform);
		}
	}
	
	void MeshRendererEnableWithChild(bool enable) {
		// OnEnable runs before Start assigns mr on the first enable, so mr may still be null here.
		if(mr) {
			mr.enabled = enable;
		}

		foreach (Transform childT in transform) {
			if(childT.GetComponent<MeshRenderer>()) {
				childT.GetComponent<MeshRenderer>().enabled = enable;
			}
			if(childT.GetComponent<SpriteRenderer>()) {
				childT.GetComponent<SpriteRenderer>().enabled = enable;
			}
		}
	}
}
