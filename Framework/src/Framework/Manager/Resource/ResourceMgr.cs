/*
 * Loads assets from the project's Resources folders by joining a ResKey directory with an asset
 * name. Load returns the asset at once, or null after logging. AsyncLoad is a coroutine that
 * passes the result to a callback once the request finishes.
 */
using System;
using System.Collections;
using Framework.Core;
using UnityEngine;

namespace Framework.Manager.Resource
{
	public class ResourceMgr : TSingleton<ResourceMgr>, IResourceMgr
	{
		public void Initialize()
		{
		}

		public T Load<T>(ResKey resKey, string assetName) where T : UnityEngine.Object
		{
			if (string.IsNullOrEmpty(assetName))
			{
				Debug.LogError("Asset name is empty.");
				return null;
			}

			// A plain join with no separator added, e.g. directory Data/ and name Localization
			// give Data/Localization.
			string assetPath = resKey.Directory + assetName;

			var result = Resources.Load<T>(assetPath);
			if (result == null)
			{
				Manager.Log.LogManager.LogError("Resources.Load -- Failed !! path ={0} ", assetPath);
			}
			return result;
		}

		/// <summary>
		/// Does nothing until iterated, e.g. by StartCoroutine; the callback runs once, with null
		/// when the name is empty.
		/// </summary>
		public IEnumerator AsyncLoad<T>(Action<T> _result_func, ResKey resKey, string assetName) where T : UnityEngine.Object
		{
			T result = null;
			if (string.IsNullOrEmpty(assetName))
			{
				Debug.LogError("Asset name is empty.");
				_result_func(result);
				yield break;
			}

			string assetPath = resKey.Directory + assetName;

			ResourceRequest request = Resources.LoadAsync<T>(assetPath);
			// Yields one frame at a time until the request finishes.
			while (!request.isDone)
			{
				yield return null;
			}
			_result_func((T)request.asset);
		}

		private string GetExtensionByType<T>()
		{
			Type type = typeof(T);
			if (type == typeof(GameObject))
			{
				return ".prefab";
			}
			else if (type == typeof(Sprite))
			{
				return ".png";
			}
			else if (type == typeof(Texture))
			{
				return ".png";
			}
			else if (type == typeof(Font))
			{
				return ".ttf";
			}

			return ".undefined";
		}
	}
}
