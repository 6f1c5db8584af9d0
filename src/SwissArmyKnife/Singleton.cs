/*
 * Generic base classes that give a MonoBehaviour subclass one reachable instance. Instance returns
 * the cached instance or searches the scene for one, and returns null when none exists. Awake
 * registers the first copy, destroys later duplicates and calls AwakeSingleton on the kept
 * instance. The persistent variant also marks its object to survive scene loads.
 */
using UnityEngine;

namespace SwissArmyKnife
{
	public class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType(typeof(T)) as T;

					if (_instance == null )
					{
						return null;
					}
						
				}

				return _instance;
			}
		}
		
		private static T _instance;

		private void Awake()
		{
			if(_instance == null) 
			{
				_instance = this as T; 
			}
			else if ( _instance != this as T)
			{
				// The return stops the existing instance from receiving AwakeSingleton a second
				// time when a duplicate wakes.
				Destroy(gameObject); return;
			}
				
			_instance.AwakeSingleton();
		}

		public virtual void AwakeSingleton() {}
	}

	public class SingletonPersistent<T> : MonoBehaviour where T : SingletonPersistent<T>
	{
		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType(typeof(T)) as T;

					if (_instance == null )
					{
						return null;
					}
						
				}

				return _instance;
			}
		}
		
		private static T _instance;

		private void Awake()
		{
			// Every copy is marked persistent before the duplicate check. Duplicates are then
			// destroyed right away; the instance that a scene search already found is kept.
			DontDestroyOnLoad (gameObject);
		
			if(_instance == null) 
			{
				_instance = this as T; 
			}
			else if ( _instance != this as T)
			{
				Destroy(gameObject); return;
			}
				
			_instance.AwakeSingleton();
		}

		public virtual void AwakeSingleton() {}
	}
}
