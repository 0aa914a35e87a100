/*
 * Resource keys pair an integer ID with a folder prefix and an optional file extension, and they
 * compare and hash by ID alone. Each constructed key adds itself to the static AllResourceKeys
 * registry, so the static fields of FrameworkResKey fill that registry when that class is first
 * used.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using Framework.Manager.Log;

namespace Framework.Core
{
	/// <summary>
	/// Resource path key identified only by its integer ID; every instance registers itself in
	/// AllResourceKeys.
	/// </summary>
	public class ResKey : IEquatable<ResKey>
	{
        public static Dictionary<int, ResKey> AllResourceKeys = new Dictionary<int, ResKey>();
		int id;
		string directory;
		string extension;

		public ResKey(int code, string directory, string extension = "")
        {
			this.id= code;
			this.directory = directory;
			this.extension = extension;

            // On a repeated ID the error is logged and the first key stays registered; the new
            // instance still exists, and because equality uses only the ID it compares equal to
            // the registered one.
            if (AllResourceKeys.ContainsKey(ID))
            {
                LogManager.LogError("Duplicated ResKey.ID ({0})", ID);
                return;
            }

            AllResourceKeys.Add(ID, this);
        }

		public int ID
		{
			get { return id;}
		}

		public string Directory
		{
			get { return directory; }
		}

		public string Extension
		{
			get { return extension; }
		}

		public override bool Equals(System.Object obj)
		{
			if (obj is ResKey)
				return Equals((ResKey)obj);
			return false;
		}

		public bool Equals(ResKey other)
		{
			// Directory and extension play no part, so two keys with ID 2101 are equal whatever
			// their paths.
			return (!ReferenceEquals(null, other) && this.ID == other.ID);
		}

		/// <summary>
		/// A null key equals only null; two keys compare by Equals.
		/// </summary>
		public static bool operator == (ResKey lhs, ResKey rhs)
		{
			return System.Object.Equals(lhs, rhs);
		}
		public static bool operator != (ResKey lhs, ResKey rhs)
		{
			return !System.Object.Equals(lhs, rhs);
		}

		/// <summary>
		/// Returning the ID keeps hashes consistent with Equals; keys that are equal always share a
		/// hash.
		/// </summary>
		public override int GetHashCode()
		{
			return ID;
		}
    }

    public class FrameworkResKey
    {
        /// <summary>
        /// Extensions default to empty, so these first two keys carry only a folder prefix.
        /// </summary>
        public static ResKey DEFAULT = new ResKey(1000, "Defualt/");
        public static ResKey FONT = new ResKey(1002, "Font/");

        public static ResKey GAME_DB = new ResKey(2000, "GameDB/", ".bytes");
        public static ResKey LOCALIZATION = new ResKey(2001, "Localization/", ".json");


		public static ResKey SOUND = new ResKey(2100, "Sound/");
        public static ResKey SOUND_BGM = new ResKey(2101, "SOUND/BGM/", ".wav");
        public static ResKey SOUND_SE = new ResKey(2102, "SOUND/SE/", ".wav");
    }
}
