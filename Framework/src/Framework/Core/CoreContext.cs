/*
 * Static slots holding the shared sound, resource and localization managers.
 */
using UnityEngine;

namespace Framework.Core
{
	class CoreContext
	{
		public static IPlaySound SoundMgr;
		public static IResourceMgr ResourceMgr;
        public static ILocalizationMgr LocalizationMgr;
    }
}
