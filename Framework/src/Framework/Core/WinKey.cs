/*
 * Window keys bundle an integer ID with a resource key, prefab name, open and close sound
 * parameters and three flags, and they compare and hash by ID alone. Each constructed key
 * registers itself in AllWindowKeys, in the same way ResKey does.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using Framework.Manager.Log;

namespace Framework.Core
{
	public class WinKey : IEquatable<WinKey>
	{
        public static Dictionary<int, WinKey> AllWindowKeys = new Dictionary<int, WinKey>();
		int id;
		ResKey resourceKey;
		string prefabName;

		/// <summary>
		/// The optional flags default to true, true and false, in parameter order.
		/// </summary>
		public WinKey(int code, ResKey resourceKey, string prefabName, string openSoundParam, string closeSoundParam, bool backKeyClose = true, bool hideDestroy = true, bool topWindow = false)
        {
			this.id = code;
			this.resourceKey = resourceKey;
			this.prefabName = prefabName;
			OpenSoundParam = openSoundParam;
			CloseSoundParam = closeSoundParam;
			BackKeyClose = backKeyClose;
			HideDestroy = hideDestroy;
			TopWindow = topWindow;

            // A repeated ID is logged, with a message that names ResKey, and the first key stays
            // registered; the new instance is still usable and equals the old one.
            if (AllWindowKeys.ContainsKey(this.ID))
            {
                LogManager.LogError("Duplicated ResKey.ID ({0})", this.ID);
                return;
            }

            AllWindowKeys.Add(this.ID, this);
        }

		public int ID
		{
			get { return id; }
		}

		public ResKey ResourceKey
		{
			get { return resourceKey; }
		}

		public string PrefabName
		{
			get { return prefabName; }
		}

		public string OpenSoundParam { get; private set; }

		public string CloseSoundParam { get; private set; }

		public bool BackKeyClose { get; private set; }

		public bool HideDestroy { get; private set; }

		public bool TopWindow { get; private set; }

		public override bool Equals(System.Object obj)
		{
			if (obj is WinKey)
				return Equals((WinKey)obj);
			return false;
		}

		public bool Equals(WinKey other)
		{
			// Resource key, prefab name, sounds and flags are ignored, so two keys sharing an ID
			// compare equal even if they open different prefabs.
			return (!ReferenceEquals(null, other) && this.ID == other.ID);
		}

		/// <summary>
		/// A null key equals only null; two keys compare by Equals.
		/// </summary>
		public static bool operator == (WinKey lhs, WinKey rhs)
		{
			return System.Object.Equals(lhs, rhs);
		}
		public static bool operator != (WinKey lhs, WinKey rhs)
		{
			return !System.Object.Equals(lhs, rhs);
		}

		public override int GetHashCode()
		{
			return ID;
		}
    }
}
