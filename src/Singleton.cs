using UnityEngine;

/// <summary>
/// This class transforms its subclasses into Singleton classes
/// </summary>
/// <typeparam name="T">The type of the subclass</typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;

    #region Public Properties
    /// <summary>
    /// Allows one to access the subclass via "*subclass*.Instance"
    /// </summary>
    public static T Instance
    {
		get
        {
			// Searches the scene only while nothing is cached, so the search runs once after an
			// instance exists.
			if(instance == null)
            {
				instance = (T) FindObjectOfType(typeof(T));
				if(instance == null)
                {
					// Only logs; callers still receive null and must handle it.
					Debug.Log("An instance of " + typeof(T) +
							  " is needed in the scene, but there is none.");
				}
			}

			return instance;
		}
	}
    #endregion

}
