using UnityEngine;

public class MyUnitySingleton : MonoBehaviour
{
	static MyUnitySingleton instance = null;
	
	public static MyUnitySingleton Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		// A later copy destroys itself, so the first instance survives scene loads and stays the
		// only one.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return ;//avoids any nullrefs if the .instance of a new awaken object is used
		}
		
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
