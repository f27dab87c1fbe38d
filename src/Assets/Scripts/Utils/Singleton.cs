/*
 * Instance stays null until an object's Awake runs, a later Awake replaces it, and OnDestroy
 * clears it only for the registered object; overrides must call the base methods.
 */
using UnityEngine;

//场景内的单例：只在场景里有这个物体时才有Instance
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance {
		get {
			return _instance;
		}
	}

	protected virtual void Awake ()
	{
		_instance = this as T;
	}

	protected virtual void OnDestroy ()
	{
		if (_instance == this) {
			_instance = null;
		}
	}
}
