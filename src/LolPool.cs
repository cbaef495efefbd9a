/*
 * Keeps a reusable set of inactive copies of mObjectTemplate, parented under the pool. GetObj
 * hands out the first free copy, or creates an extra one when none is free. ReleaseObj deactivates
 * a copy and marks it free again, but destroys it instead when the pool has grown past
 * defaultAmount. StayAlive makes the pool and its copies survive scene loads, and Reset builds
 * defaultAmount fresh copies when the pool starts.
 */
using UnityEngine;

public class LolPool : MonoBehaviour 
{
	public GameObject mObjectTemplate;
	public int defaultAmount = 10;
	private PoolObject[] poolObjects;
	
	/// <summary>
	/// When set, ReleaseAll does nothing, so copies that are handed out stay in use.
	/// </summary>
	[HideInInspector]
	public bool resistReleaseAll;

	private struct PoolObject
	{
		public GameObject obj;
		public bool available;
	}
	
	
	private bool stayAlive;
	public void StayAlive()
	{
		stayAlive = true;
		DontDestroyOnLoad(gameObject);
		if (poolObjects != null)
		{
			for (int i=0; i < poolObjects.Length; i++)
			{
				if (poolObjects[i].obj != null)
				{
					DontDestroyOnLoad(poolObjects[i].obj);
				}
			}
		}
	}
	
	public void Vanish()
	{
		if (poolObjects != null)
		{
			for (int i=0; i < poolObjects.Length; i++)
			{
				if (poolObjects[i].obj != null)
				{
					Destroy(poolObjects[i].obj);
				}
			}
		}
		Destroy(gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
		Reset();
	}
	
	/// <summary>
	/// Destroys any earlier copies and recreates exactly defaultAmount, applying the stayAlive
	/// setting to each new one.
	/// </summary>
	public void Reset()
	{
		if (poolObjects != null)
		{
			for (int i=0; i < poolObjects.Length; i++)
			{
				if (poolObjects[i].obj != null)
				{
					Destroy(poolObjects[i].obj);
				}
			}
		}
		
		poolObjects = new PoolObject[defaultAmount];
		for (int i= 0; i < defaultAmount; i++)
		{
			poolObjects[i] = new PoolObject();
			poolObjects[i].available = true;
			poolObjects[i].obj = Instantiate(mObjectTemplate, Vector3.zero, Quaternion.identity) as GameObject;
			poolObjects[i].obj.SetActive(false);
			poolObjects[i].obj.transform.parent = transform;
			if (stayAlive)
			{
				DontDestroyOnLoad(poolObjects[i].obj);
			}
		}
	}
	
	public GameObject GetObj()
	{
		for (int i=0; i < poolObjects.Length; i++)
		{
			if (poolObjects[i].available)
			{
				poolObjects[i].available = false;
				
				return poolObjects[i].obj;
			}
		}
		
		// Every copy is taken, so a new one is made, already marked in use, and appended; the pool
		// then grows past defaultAmount.
		PoolObject p = new PoolObject();
		p.available = false;
		
		p.obj = Instantiate(mObjectTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		p.obj.SetActive(false);
		p.obj.transform.parent = transform;
		if (stayAlive)
		{
			DontDestroyOnLoad(p.obj);
		}
		ArrayHelper.AddObjectToArray(p, poolObjects, out poolObjects);
		
		return p.obj;
	
	}
	
	public void ReleaseObj(GameObject cat)
	{
		bool needclean = false;
		for (int i= 0; i < poolObjects.Length; i++)
		{
			if (poolObjects[i].obj == cat)
			{
				poolObjects[i].obj.SetActive(false);
				poolObjects[i].available = true;
				
				// Extra copies are not kept: with defaultAmount 10 and 11 copies, releasing any
				// one destroys it and leaves 10.
				if (poolObjects.Length > defaultAmount)
				{
					Destroy(poolObjects[i].obj);
					ArrayHelper.RemoveIndexFromArray(i, poolObjects, out poolObjects);
					needclean = true;
				}
				
				return;
			}
		}
		
		if (needclean)
		{
			CleanUp();
		}
	}
	
	private void CleanUp()
	{
		for (int i= 0; i < poolObjects.Length;)
		{
			if (!poolObjects[i].available)
			{
				Destroy(poolObjects[i].obj);
				ArrayHelper.RemoveIndexFromArray(i, poolObjects, out poolObjects);
			}
			else
			{
				i++;
			}
		}
	}

	public void ReleaseAll()
	{
		if (!resistReleaseAll)
		{
			for (int i= 0; i < poolObjects.Length; i++)
			{
				poolObjects[i].obj.SetActive(false);
				poolObjects[i].available = true;
			}
		}
	}
}
