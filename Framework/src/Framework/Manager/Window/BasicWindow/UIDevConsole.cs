/*
 * Drives an in-game command console. Commands registered through AddCommand are matched against
 * text entered in CheatInput. A match is passed, as an upper-cased name plus argument text, to the
 * single listener set by AddListener_OnGetCommand. Each executed line is echoed into the scroll
 * content in green, and unmatched input is reported in red. InitWindow must run before any message
 * is added, since it loads the text prefab that AddConsoleMessage clones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework.Core;

namespace Framework.Manager.Window.BasicWindow
{
    public class UIDevConsole : WindowBase
    {
        GameObject goPrefabChatBoxText;

        [SerializeField] Transform chatWindow;  // UI전체의 영역
        [SerializeField] Transform chatBoxContent;  // ScrollRect Content

        [SerializeField] InputField CheatInput;     // 치트키용 인풋필드

        List<CmdInfo> consoleCommands = new List<CmdInfo>();

        public delegate void OnGetCommand(string cmd, string Params);
        protected OnGetCommand OnGetCmd;

        protected class CmdInfo
        {
            public string Name;
            public string Example;

            public CmdInfo(string name, string example)
            {
                this.Name = name;
                this.Example = example;
            }
        }

        public override void InitWindow(WinKey winKey, WindowMgr windowMgr)
        {
            goPrefabChatBoxText = CoreContext.ResourceMgr.Load<GameObject>(FrameworkResKey.DEFAULT, "DevConsole_ChatBoxText");
            base.InitWindow(winKey, windowMgr);
        }

        /// <summary>
        /// 콘솔 로그를 콘솔에 출력한다
        /// </summary>
        /// <param name="Msg">메시지 텍스트</param>
        /// <param name="color">메시지 출력 색상</param>
        public void AddConsoleMessage(string Msg, Color color)
        {
            GameObject consoleLog = Instantiate(goPrefabChatBoxText);

            Text logText = consoleLog.GetComponent<Text>();
            logText.text = Msg;
            logText.color = color;

            consoleLog.transform.SetParent(chatBoxContent);
            // SetParent keeps the world transform by default, so the scale is reset to the
            // content's own.
            consoleLog.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 콘솔 InputField에 들어온 치트키 명령을 실행한다
        /// </summary>
        /// <param name="cheatline">치트 명령</param>
        public void OnEnterCheat(string cheatline)
        {
            ExecuteCommand(cheatline);

            // Focus returns to the input field so the next command can be typed at once.
            CheatInput.Select();
            CheatInput.text = string.Empty;
        }

        public void AddListener_OnGetCommand(OnGetCommand listener_getcommand)
        {
            // Replaces any earlier listener rather than adding to it.
            this.OnGetCmd = listener_getcommand;
        }

        /// <summary>
        /// InputField에서 축출된 명령 텍스트를 실행한다
        /// </summary>
        /// <param name="command">명령 텍스트</param>
        void ExecuteCommand(string command)
        {
            ExecuteCommandInternal(command);
        }

        /// <summary>
        /// Joins the command and its arguments with one space, so the result parses like typed
        /// input.
        /// </summary>
        void ExecuteCommand(string command, string args)
        {
            ExecuteCommandInternal(command + " " + args);
        }

        void ExecuteCommandInternal(string command)
        {
            for (int i = 0; i < consoleCommands.Count; i++)
            {
                // Matching is a case-insensitive prefix test, and the first registered match wins.
                // Example: with "gold" registered, "Gold 100" calls OnGetCmd("GOLD", "100"), and
                // plain "gold" calls it with an empty string.
                if (command.ToUpper().StartsWith(consoleCommands[i].Name.ToUpper()))
                {
                    OnGetCmd(consoleCommands[i].Name.ToUpper(), command.Substring(consoleCommands[i].Name.Length + (command.Contains(" ") ? 1 : 0)));
                    AddConsoleMessage(command, Color.green);
                    return;
                }
            }

            AddConsoleMessage(string.Format("Not Command : {0}",command), Color.red);
        }

        #region Manage Command

        public void AddCommand(string cmd_name, string cmd_example)
        {
            // Duplicates are detected without regard to case, so "Gold" is skipped if "gold"
            // exists.
            if (!CommandExists(cmd_name))
            {
                consoleCommands.Add(new CmdInfo(cmd_name, cmd_example));
            }
        }

        /// <summary>
        /// Command가 이미 생성되어있는 지 여부를 확인한다
        /// </summary>
        /// <param name="commandName">Command 명령 이름</param>
        /// <returns></returns>
        bool CommandExists(string commandName)
        {
            foreach (CmdInfo cmd in consoleCommands)
            {
                if (cmd.Name.ToUpper() == commandName.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Command 명령을 해제한다
        /// </summary>
        /// <param name="commandName">Command 명령 이름</param>
        void RemoveCommand(string commandName)
        {
            // Unlike CommandExists, this compares case-sensitively; breaking right after Remove
            // stops the foreach before it touches the modified list.
            foreach (CmdInfo cmd in consoleCommands)
            {
                if (cmd.Name == commandName)
                {
                    consoleCommands.Remove(cmd);
                    break;
                }
            }
        }
        #endregion
    }
}
