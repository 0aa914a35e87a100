/*
 * Defines the framework's built-in window keys as shared static WinKey instances with ids 1000,
 * 1001 and 1002, each naming a resource under FrameworkResKey.DEFAULT. WindowDisplayer and
 * WindowInstanceMgr find windows by WinKey.ID, so these ids must not be reused by other keys.
 */
using UnityEngine;
using Framework.Core;

namespace Framework.Manager.Window.BasicWindow
{
    public class WinKeyBasic
    {
        public static WinKey MessageBox = new WinKey
            (
                1000,
                FrameworkResKey.DEFAULT,
                "MessageBox",
                string.Empty,
                string.Empty,
                false,
                true,
                true
            );
        public static WinKey DevConsole = new WinKey
            (
                1001,
                FrameworkResKey.DEFAULT,
                "DevConsole",
                string.Empty,
                string.Empty,
                false,
                false,  // 윈도우 컨슘이 호출될 때 DevConsole 윈도우는 사라지면 안됨
                true
            );
        public static WinKey TouchLock = new WinKey
            (
                1002,
                FrameworkResKey.DEFAULT,
                "TouchLock",
                "NoSound",
                "NoSound",
                false,
                false, // 윈도우 컨슘이 호출될 때 TouchLock 윈도우는 사라지면 안됨
                true
            );
    }
}
