/*
 * Keeps one persistent object that posts a level and group number to a remote endpoint, as form
 * fields a and g plus name/value pairs from a query string. The host prefix and the query string
 * have defaults, which a GlobalVariables component on a named scene object can replace. Each post
 * runs in a coroutine and is skipped when the device reports no network.
 */
using UnityEngine;
using System.Collections;

public class QualatraLevelLogs : MonoBehaviour {
	public static QualatraLevelLogs instance = null;
	public GameObject GlobalVariables;	
	// Use this for initialization
	void Awake() {
		// A later instance destroys itself, so the first one stays the shared instance and no
		// copies pile up with each scene load.
		if (null != instance) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	void Start () {
		// Keeps the logger alive across scene loads, so makeLog can be called from any later
		// scene.
		DontDestroyOnLoad(gameObject); 
	}
	
	public void makeLog (int currentLevel, int currentGroup) {
		// Runs as a coroutine, so the caller returns before the request ends.
		StartCoroutine(log(currentLevel, currentGroup));
	}
	
	IEnumerator log(int myLevel, int myGroup) {
 
		if (Application.internetReachability != NetworkReachability.NotReachable) {
        
			// Create a form object for sending level data to the server
			WWWForm form = new WWWForm();
        	string queryString = "own_apps=com.example.Guns|com.example.OrbWarsStarBattle&app_ver=com.example.test&r_adtype=l&app_name=test&app_id=com.example.test&app_la=de&app_code=1&user_id=test&udid=test&vers_incr=89015.2&vers_rel=4.0.4&vers_sdk=15&build_board=unknown&build_brand=htc_europe&build_dev=endeavoru&build_display=IMM76D&build_fingerprint=htc_europe%2Fendeavoru%2Fendeavoru%3A4.0.4%2FIMM76D%2F89015.2%3Auser%2Frelease-keys&build_host=ABM041&build_id=IMM76D&build_model=HTC+One+X&build_product=endeavoru&build_tags=release-keys&build_time=1344347715000&build_type=user&build_user=unknown&disp_ver=2&dev_width=720&dev_height=1280&dev_density=2.0";
        	string kc_url = "qualatragameessentials";
			// Both values are replaced only when the object and its component exist. Otherwise the
			// defaults above are used.
			if(GameObject.Find("_KC Global Variable - do not destroy")) {
				GameObject GlobalVariable = GameObject.Find("_KC Global Variable - do not destroy");					
					
				GlobalVariables GlobalVariableManager =  GlobalVariable.GetComponent<GlobalVariables>();

				if (GlobalVariableManager != null) {														
					kc_url = GlobalVariableManager.global_app_name;
					queryString=GlobalVariableManager.global_app_query;
				}
			}	
			string url = "http://"+kc_url+".android.adserver.example/android/ad/pread/a.pl";
        	form.AddField("a",myLevel);
       	  	form.AddField("g",myGroup);

			// Each item is split at '=' into a field name and value. An empty item, such as one
			// left by a trailing '&', has an empty name and is skipped.
			string[] pairs = queryString.Split('&');
			foreach (string item in pairs) {
				string[] local = item.Split('=');
				if(local[0] != string.Empty) form.AddField(local[0],local[1]);
			}
        	// Create the POST request.
        	using (WWW www = new WWW(url, form)) {
        
        	// Waits for the request to end; the using block then disposes the request object.
        	yield return www;
        	}
		}
    }

}
