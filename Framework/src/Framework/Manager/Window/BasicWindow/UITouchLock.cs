/*
 * Adds no members to WindowBase; all of its behaviour is inherited.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Manager.Window;

namespace Framework.Manager.Window.BasicWindow
{
    public class UITouchLock : WindowBase
    {
        
    }
}
