/*
 * Sets isUpdate to true when a stored "AndroidVersion" preference differs from
 * Application.version, and to false when they match; with no stored value, isUpdate is left
 * unchanged.
 */
using Framework.Core;
using UnityEngine;

namespace Framework.Manager.VersionCheck
{
    public class VersionCheckMgr : TSingleton<VersionCheckMgr>
    {
        public void PlayStoreVersionCheck(ref bool isUpdate)
        {
            if (PlayerPrefs.HasKey("AndroidVersion"))
            {
                // 체크한적이 있을시
                string android_getkey = PlayerPrefs.GetString("AndroidVersion");
                isUpdate = Application.version.Equals(android_getkey) ? false : true;
            }
        }
    }
}
