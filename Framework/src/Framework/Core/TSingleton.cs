/*
 * Helpers for locating, pooling and creating Unity objects. TInstance caches a scene search per
 * type. TMemoryPool recycles plain objects built with new(), and TObjectPool recycles prefab
 * instances, activating them on Rent and deactivating them on Return. TSingleton finds or builds
 * one component under the holder named by Define.GLOBAL_MANAGERS and registers it with
 * SingletonDataFinalizer, whose ReleaseAllSingleton calls each registered ReleaseSingletonData in
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Framework.Core.UI;
using Framework.Manager.Log;

namespace Framework.Core
{
	public class TInstance<Type> : MonoBehaviour
	{	
		/// <summary>
		/// Static fields are shared by every component of one closed type TInstance&lt;X&gt;, not
		/// held per object.
		/// </summary>
		protected static Type _instance;

        protected static bool _is_valid = false;

        /// <summary>
        /// Destroying any component of this class clears the shared flag, so the next Get searches
        /// the scene again instead of returning the cached reference.
        /// </summary>
        private void OnDestroy()
        {
            _is_valid = false;
        }

        public static Type Get()
        {
            // The flag is set even when the search finds nothing; a null result is retried on the
            // next call because _instance stays null.
            if (_instance == null || _is_valid == false)
            {
                // The cast goes through object because Type has no constraint tying it to
                // UnityEngine.Object.
                _instance = (Type)(object)FindObjectOfType(typeof(Type));
                _is_valid = true;
            }

            return _instance;
        }
    }
    
    /// <summary>
    /// object pool : MemoryPool<global::PoolObject>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TMemoryPool<T> where T : class, new()
    {
        Queue<T> q;
        public void Initialize(int size)
        {
            if(null == q)
            {
                q = new Queue<T>(size);
            }

            // Calling Initialize again adds size more items on top of those already queued.
            CreateItem(size);
        }

        /// <summary>
        /// An empty pool never fails: Rent then builds a fresh item instead of waiting for returns.
        /// </summary>
        public T Rent()
        {
            if (null == q)
            {
                q = new Queue<T>();
            }

            T item = (q.Count > 0) ? q.Dequeue() : CreateItem();

            return item;
        }

        /// <summary>
        /// There is no duplicate check, so returning one object twice queues it twice, and two
        /// later Rent calls hand out the same object.
        /// </summary>
        public void Return(T data)
        {
            if (null == data)
            {
                throw new System.ArgumentException("data null!");
            }
            if (null == q)
            {
                q = new Queue<T>();
            }

            q.Enqueue(data);
        }

        /// <summary>
        /// Only drops the queued items; objects currently rented stay with their users and can
        /// still be returned.
        /// </summary>
        public void Clear()
        {
            if(null == q)
            {
                return;
            }
            q.Clear();
        }

        private void CreateItem(int size)
        {
            for (int i = 0; i < size; ++i)
            {
                var data = new T();
                q.Enqueue(data);
            }
        }

        private T CreateItem()
        {
            var data = new T();
            return data;
        }
    }

    /// <summary>
    /// Pool of instantiated prefab components; Initialize must run before the first Rent, or
    /// instantiation has no prefab.
    /// </summary>
    public class TObjectPool<T> where T : UnityEngine.Component
    {
        Queue<T> q;
        GameObject prefab;
        Transform parent;

        public void Initialize(GameObject prefab, Transform parent)
        {
            this.prefab = prefab;
            this.parent = parent;
        }

        /// <summary>
        /// Counts only idle items waiting in the queue, not those rented out.
        /// </summary>
        public int Count
        {
            get
            {
                if(null == q)
                {
                    return 0;
                }
                return q.Count;
            }
        }

        public T Rent(Transform holder)
        {
            if(null == q)
            {
                q = new Queue<T>();
            }

            T item = (q.Count > 0) ? q.Dequeue() : CreateInstance();

            // With a null holder the item keeps whatever parent and transform it had when it was
            // returned or created.
            if (null != holder)
            {
                item.transform.SetParent(holder);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.transform.localRotation = Quaternion.identity;
            }
            item.gameObject.SetActive(true);

            return item;
        }

        public void Return(T instance)
        {
            if(null == instance)
            {
                throw new System.ArgumentNullException("instance null!");
            }

            if (null == q)
            {
                q = new Queue<T>();
            }

            // Moving the instance back under the pool parent and resetting it means a later Rent
            // with a null holder gets a known placement.
            if(null != parent)
            {
                instance.transform.SetParent(parent);
                instance.transform.localScale = Vector3.one;
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localRotation = Quaternion.identity;
            }

            instance.gameObject.SetActive(false);

            q.Enqueue(instance);
        }

        /// <summary>
        /// Destroys only idle items; rented ones are untouched and stay alive.
        /// </summary>
        public void Clear()
        {
            if(null == q)
            {
                return;
            }

            while (q.Count > 0)
            {
                T item = q.Dequeue();
                // Unity's overloaded null check also catches items that were already destroyed,
                // whose gameObject can no longer be read.
                if(null != item)
                {
                    GameObject.Destroy(item.gameObject);
                }
            }
        }

        private T CreateInstance()
        {
            // The prefab must carry a component of type T; otherwise GetComponent yields null and
            // Rent fails as soon as it touches the item.
            GameObject go = Object.Instantiate(prefab);

            if (parent != null)
            {
                go.transform.SetParent(parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
            }

            return go.GetComponent<T>();
        }
    }

    /// <summary>
    ///  Singleton class !include MonoBehaviour!
    ///  상속 받은 클래스는 같은 오브젝트에 두번 붙일 수 없다.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TSingleton<T> : MonoBehaviour, ISingletonDataReleaser where T : class
	{
		/// <summary>
		/// Static per closed type, so TSingleton&lt;A&gt; and TSingleton&lt;B&gt; keep separate
		/// instances.
		/// </summary>
		private static T _instance;

		public static T Instance 
		{
			get
			{
				// Each access runs the lookup, but the lookup does work only while _instance is
				// null.
				TSingleton<T>.CreateInstance();
				return _instance as T;
			}
		}


		private static void CreateInstance()
		{
			// Because T is only constrained to class, this is a plain reference test rather than
			// Unity's destroyed-object check.
			if (_instance == null)
			{
				// A matching object already in the scene is adopted first, so a singleton placed
				// in a scene by hand is reused rather than duplicated.
				_instance = (T)(object)FindObjectOfType(typeof(T));

				if (_instance == null)
				{
					// Otherwise a child named [TypeName] is added under the shared holder, which
					// is created here if no object carries the holder's name.
					GameObject globalObject = GameObject.Find(Define.GLOBAL_MANAGERS);
					if (null != globalObject)
					{
						GameObject go = new GameObject(string.Format("[{0}]", typeof(T).Name));
						go.transform.SetParent(globalObject.transform);
						_instance = go.AddComponent(typeof(T)) as T;
					}
					else
					{
						GameObject globalHolder = new GameObject(Define.GLOBAL_MANAGERS);

						GameObject go = new GameObject(string.Format("[{0}]", typeof(T).Name));
						go.transform.SetParent(globalHolder.transform);
						_instance = go.AddComponent(typeof(T)) as T;
						UIFunction.CheckEventSystem();
						// Only a holder created here is marked to survive scene loads, and only in
						// play mode; a holder found in the scene keeps its own lifetime.
						if (Application.isPlaying)
						{
							DontDestroyOnLoad(globalHolder);
						}
					}
				}

				// Registration runs each time _instance is filled, whichever path supplied it; a T
				// that does not implement the interface arrives as null and is only logged.
				SingletonDataFinalizer.RegistSingletonDataReleaser(_instance as ISingletonDataReleaser);
			}
		}

        /// <summary>
        /// ISingletonDataReleaser inherited method
        /// </summary>
        public virtual void ReleaseSingletonData()
        {
        }
    }

    public interface ISingletonDataReleaser
    {
        void ReleaseSingletonData();
    }

    /// <summary>
    /// 본 클래스는 Scene 변경시 모든 Singleton Data를 해제하기 위한 관리 용도입니다.
    /// 기본적으로는 불필요할 수 있으나 이런 매커니즘이 필요한 경우를 대비하여 본 파일을 만들어 둡니다.
    /// 
    /// 사용 방법 : (UIFunction.ReleaseAllSingleton() 호출시 사용)
    /// public void ReleaseSingletonData()
    /// {
    ///     LobbyUIManager.Instance.DestroyAll();   // ISingletonDataReleaser를 상속받은 Singleton 클래스(예시: LobbyUIManager)에서 ReleaseSingletonData() 재정의
    /// }
    /// </summary>
    public class SingletonDataFinalizer
    {
        private static List<ISingletonDataReleaser> AllSingletonDataReleaser = new List<ISingletonDataReleaser>();

        public static void RegistSingletonDataReleaser(ISingletonDataReleaser releaser)
        {
            if (releaser == null)
            {
                LogManager.LogError("SingletonFinalizer.RegistSingletonReleaser() releaser should be not null");
                return;
            }

            AllSingletonDataReleaser.Add(releaser);
        }

        /// <summary>
        /// Calls hooks in registration order and keeps the list afterwards, so calling it twice
        /// runs every hook twice.
        /// </summary>
        public static void ReleaseAllSingleton()
        {
            foreach (var singleton in AllSingletonDataReleaser)
            {
                singleton.ReleaseSingletonData();
            }
        }
    }
}
