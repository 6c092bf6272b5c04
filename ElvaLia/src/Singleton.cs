using UnityEngine;

/// <summary>
/// Shared slot for one component of type T. Instance returns the registered component, looks for
/// one in the scene when the slot is empty (or its object was destroyed), and otherwise creates a
/// GameObject named "(s) T" that carries a new T and is kept across scene loads. Works for any
/// MonoBehaviour, also for types that do not derive from this class.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();

				if (_instance == null)
				{
					GameObject singletonObject = new GameObject("(s) " + typeof(T).ToString());
					_instance = singletonObject.AddComponent<T>();
					DontDestroyOnLoad(singletonObject);
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// The last component to wake up takes the slot: a scene's own one over one kept from an earlier scene.
	/// </summary>
	protected virtual void Awake()
	{
		_instance = this as T;
	}

	/// <summary>
	/// Frees the slot when the registered component goes away, so Instance looks again.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (object.ReferenceEquals(_instance, this))
		{
			_instance = null;
		}
	}
}
