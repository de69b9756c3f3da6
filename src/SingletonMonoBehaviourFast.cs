/*
 * Gives each subclass T one static instance. Instance finds it lazily by searching GameObjects
 * tagged GameController for a T component, and logs a warning and returns null if none has one.
 * Awake registers the first object and removes the component from any later duplicate.
 */
using UnityEngine;
public abstract class SingletonMonoBehaviourFast<T> : MonoBehaviour where T : SingletonMonoBehaviourFast<T>
{
	#region variables

	protected static T instance;

	#endregion

	#region Constructors

	protected SingletonMonoBehaviourFast(){}

	#endregion

	#region Public methods
	/// <summary>
	/// インスタンスメソッドの取得
	/// </summary>
	/// <returns></returns>
	protected static readonly string[] findTags = new string[] { "GameController" };
	public static T Instance 
	{
		get 
		{
			if(instance == null)
			{
				System.Type t = typeof(T);
				foreach(string tag in findTags)
				{
					GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(tag);
					for(int i = 0; i < gameObjects.Length; ++i)
					{
						// instance is overwritten for each candidate, so it stays null when no
						// tagged object has a T.
						instance = (T)gameObjects[i].GetComponent(t);
						if (instance != null)
						{
							return instance;
						}
					}
				}
				Debug.LogWarning (string.Format ("{0} is not found", t.Name)); 
			}
			return instance;
		}
	}
	protected virtual void Awake() {
		CheckInstance();
	}

	#endregion

	#region Protected methods

	/// <summary>
	/// インスタンスの確認
	/// </summary>
	/// <returns>このインスタンスが有効であれば<c>true</c>、破棄された場合は<c>false</c></returns>
	protected bool CheckInstance()
	{
		if(instance == null)
		{
			instance = (T)(object)this;
			return true;
		}
		else if(Instance == this)
		{
			return true;
		}
		// Destroys only this component, not its GameObject.
		Destroy(this);
		return false;
	}

	#endregion
}
