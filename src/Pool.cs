using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses copies of one template: one pool per template, copies made under parent.
/// </summary>
public class Pool
{
	private static Dictionary<GameObject,Pool> pools = new Dictionary<GameObject,Pool>();

	public Transform parent;
	private GameObject template;
	private List<GameObject> objects = new List<GameObject>();

	public static Pool GetObjectPool(GameObject template)
	{
		Pool pool;
		if(!pools.TryGetValue(template,out pool))
		{
			pool = new Pool();
			pool.template = template;
			pools[template] = pool;
		}
		return pool;
	}

	// Makes count inactive copies ahead of use.
	public void CreatePrepareCount(int count)
	{
		for(int i = 0;i < count;i ++)
		{
			Create();
		}
	}

	public GameObject setLPActive(Vector3 position)
	{
		GameObject obj = objects.Find(o => !o.activeSelf);
		if(obj == null)obj = Create();
		obj.transform.localPosition = position;
		obj.SetActive(true);
		return obj;
	}

	public GameObject setLPActive(float x,float y)
	{
		return setLPActive(new Vector3(x,y,0f));
	}

	private GameObject Create()
	{
		GameObject obj = (GameObject)Object.Instantiate(template);
		obj.SetActive(false);
		obj.transform.parent = parent;
		objects.Add(obj);
		return obj;
	}
}
