/*
 * Singleton that shows "+ amount" score pop-ups over world objects. Start builds a pool of three
 * follow labels from a prefab and parents them under this container. It wires each label's follow
 * component to the main camera and to the UI camera found two levels up the hierarchy.
 * ShowScoreAdding hands the labels out round-robin, so a fourth pop-up reuses the oldest label
 * even if it is still visible.
 */
using UnityEngine;
using System.Text;

public class UIPlaySpecialObjInfoContainer : MonoBehaviour {

	protected static UIPlaySpecialObjInfoContainer instance = null;
	public static UIPlaySpecialObjInfoContainer Instance {
		get { return instance; }
	}
	
	void Awake() {
		if(instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}
	
	void OnApplicationQuit() {
		instance = null;
	}
	
	UIPlayFollowLabel[] _arrScoreBombFollowLabel;
    int _lastScoreBombLabelIndex;

    StringBuilder sb;
	
	void Start() {
        sb = new StringBuilder();

        Transform t = transform;

        // all objects should be child of this container
        // init score bomb labels (create pool)
        GameObject prefFollowLabel = Resources.Load("Prefab/UI/Play Follow Label") as GameObject;
        
        _arrScoreBombFollowLabel = new UIPlayFollowLabel[3];
        Transform tLabel;
        UILabel lLabel;
        UIFollowTarget ftLabel;

        int fontSize = (int)(DMGameManager.TopContainerHeightNormal * 0.5f);
        
        // Assumes this container sits exactly two levels below the object that carries the UI
        // camera.
        Camera uiCamera = t.parent.parent.GetComponent<Camera>();
		for(int i = 0; i < _arrScoreBombFollowLabel.Length; i++) {
			tLabel = (Instantiate(prefFollowLabel) as GameObject).transform;
			lLabel = tLabel.GetComponent<UILabel>();
            ftLabel = tLabel.GetComponent<UIFollowTarget>();
            
            lLabel.height = lLabel.fontSize = fontSize;
            lLabel.width = Screen.width;
            ftLabel.gameCamera = Camera.main;
            ftLabel.uiCamera = uiCamera;
            
            tLabel.parent = t;
            tLabel.localScale = Vector3.one;
            tLabel.localPosition = Vector3.zero;

			_arrScoreBombFollowLabel[i] = tLabel.GetComponent<UIPlayFollowLabel>();
		}
	}

	public void ShowScoreAdding(Transform targetTrans, int amount) {
		// Clearing the shared builder reuses its buffer; an amount of 50 gives the text "+ 50".
		sb.Length = 0;
		sb.AppendFormat("+ {0}", amount);
		_arrScoreBombFollowLabel[_lastScoreBombLabelIndex].Show(targetTrans, sb.ToString());
		_lastScoreBombLabelIndex++;
		if(_lastScoreBombLabelIndex >= _arrScoreBombFollowLabel.Length) {
			_lastScoreBombLabelIndex = 0;
		}
	}
}
