/*
 * Button handler that opens a fixed Facebook page with Application.OpenURL.
 */
using UnityEngine;

namespace Framework.Core.UI.Button
{
    public class Btn_SocialFacebook : MonoBehaviour
    {
        public void OnButtonEvent()
        {
            // Facebook으로 이동
            Application.OpenURL("https://m.facebook.com/samplestudio");
        }
    }
}
