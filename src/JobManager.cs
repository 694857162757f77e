/*
 * Lazily provides one JobManager. The getter reuses one already in the scene or creates a new
 * object to hold it.
 */
using UnityEngine;

public class JobManager : MonoBehaviour {
    private static JobManager _instance=null;

    public static JobManager instance {
        get{
            // Unity's bool test treats a destroyed instance as missing, so the getter then finds
            // or makes another.
            if( !_instance ) {
                _instance = FindObjectOfType(typeof(JobManager)) as JobManager;
                if( !_instance ) {
                    GameObject g = new GameObject("JobManager");
                    _instance = g.AddComponent<JobManager>();
                }
            }
            return _instance;
        }
    }
    void OnApplicationQuit() {
        // After quit the reference is cleared, so a later getter call searches or creates again.
        _instance = null;
    }
}
