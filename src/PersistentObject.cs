[System.Serializable]
public class PersistentObject : UnityEngine.MonoBehaviour
{
	static public PersistentObject s_instance;
	
	
	public virtual void Awake()
	{
		// destroy duplications
		if (s_instance)
		{
			// The first instance wins; later copies, for example from reloading its scene, remove
			// themselves.
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			// set instance
			s_instance = this;
			
			// do not destroy on load!
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			
			// start initially with false
			gameObject.SetActive(false);
		}
	}
}
