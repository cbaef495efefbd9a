using UnityEngine;

/// <summary>
/// Pool that grows on demand and shrinks back toward defaultAmount as extra objects are released.
/// </summary>
public class LolPool : MonoBehaviour 
{
	public GameObject mObjectTemplate;
	public int defaultAmount = 10;
	private PoolObject[] cats;
	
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
		// Objects created later are also kept alive because GetObj and Reset check stayAlive.
		DontDestroyOnLoad(gameObject);
		if (cats != null)
		{
			for (int i=0; i < cats.Length; i++)
			{
				if (cats[i].obj != null)
				{
					DontDestroyOnLoad(cats[i].obj);
				}
			}
		}
	}
	
	public void Vanish()
	{
		if (cats != null)
		{
			for (int i=0; i < cats.Length; i++)
			{
				if (cats[i].obj != null)
				{
					Destroy(cats[i].obj);
				}
			}
		}
		Destroy(gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
		// Runs on Start, so GetObj before Start finds a null array.
		Reset();
	}
	
	public void Reset()
	{
		if (cats != null)
		{
			for (int i=0; i < cats.Length; i++)
			{
				if (cats[i].obj != null)
				{
					Destroy(cats[i].obj);
				}
			}
		}
		
		// Destroys all existing objects, even ones in use, before rebuilding the pool at
		// defaultAmount.
		cats = new PoolObject[defaultAmount];
		for (int i= 0; i < defaultAmount; i++)
		{
			cats[i] = new PoolObject();
			cats[i].available = true;
			cats[i].obj = Instantiate(mObjectTemplate, Vector3.zero, Quaternion.identity) as GameObject;
			cats[i].obj.SetActive(false);
			cats[i].obj.transform.parent = transform;
			if (stayAlive)
			{
				DontDestroyOnLoad(cats[i].obj);
			}
		}
	}
	
	public GameObject GetObj()
	{
		for (int i=0; i < cats.Length; i++)
		{
			if (cats[i].available)
			{
				cats[i].available = false;
				
				return cats[i].obj;
			}
		}
		
		PoolObject p = new PoolObject();
		p.available = false;
		
		// Every slot is taken, so the pool grows by one.
		p.obj = Instantiate(mObjectTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		p.obj.SetActive(false);
		p.obj.transform.parent = transform;
		if (stayAlive)
		{
			DontDestroyOnLoad(p.obj);
		}
		ArrayHelper.AddObjectToArray(p, cats, out cats);
		
		return p.obj;
	
	}
	
	public void ReleaseObj(GameObject cat)
	{
		bool needclean = false;
		for (int i= 0; i < cats.Length; i++)
		{
			if (cats[i].obj == cat)
			{
				cats[i].obj.SetActive(false);
				cats[i].available = true;
				
				// While the pool is larger than its default size, released objects are destroyed
				// instead of being kept.
				if (cats.Length > defaultAmount)
				{
					Destroy(cats[i].obj);
					ArrayHelper.RemoveIndexFromArray(i, cats, out cats);
					needclean = true;
				}
				
				// Returns right after a match, so CleanUp below is never reached.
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
		for (int i= 0; i < cats.Length;)
		{
			if (!cats[i].available)
			{
				Destroy(cats[i].obj);
				ArrayHelper.RemoveIndexFromArray(i, cats, out cats);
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
			for (int i= 0; i < cats.Length; i++)
			{
				// Skipped for the shared music pool so a general release does not stop playing
				// tracks.
				cats[i].obj.SetActive(false);
				cats[i].available = true;
			}
		}
	}
}
