using UnityEngine;

// Sits on the "_KC Global Variable - do not destroy" object; its values replace the level log's defaults.
public class GlobalVariables : MonoBehaviour {
	public string global_app_name;
	public string global_app_query;
}
