/*
 * Instance returns the registered T, or finds one in the scene, or creates a GameObject named
 * after T. When the getter creates it, Awake runs inside AddComponent and registers it there.
 * Awake keeps the first T across scene loads and removes later copies, so subclasses that override
 * Awake must call base.Awake, as PlaySoundControl does.
 */
using UnityEngine;

//跨场景保留的单例：场景里的第一个实例保留下来，再次载入场景时多出来的实例销毁自己
public class SingletonDontDestroy<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(T)) as T;
				if (_instance == null) {
					_instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
			}
			return _instance;
		}
	}

	protected virtual void Awake ()
	{
		if (_instance == null) {
			_instance = this as T;
		} else if (_instance != this) {
			//立即销毁，免得同一物体上的其他脚本再Awake
			DestroyImmediate (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
	}
}
