/*
 * Exercises the framework in this process, with StandInEngine stepping frames by hand and
 * StandInScreen listing what plays. CallerScene releases earlier singletons before building a
 * scene, so tests that need a scene start fresh. Set writes private fields through reflection, the
 * way a view's serialized values would arrive. Timings are measured in Frames calls rather than
 * seconds. The collection attribute keeps the tests in one sequence because they share singletons
 * and engine state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Framework;
using Framework.Core;
using Framework.Core.Flow;
using Framework.Core.UI.Widget;
using Framework.Core.Util;
using Framework.Manager.Sound;
using Framework.Manager.Task;
using Framework.Manager.VersionCheck;
using Framework.Manager.Window;
using Framework.Manager.Window.BasicWindow;
using Framework.Plugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary> The framework as a caller uses it, on the engine stand-in in this process (one class: run one by one). </summary>
    [Collection("In-process engine")]
    public class FrameworkTests
    {
        /// <summary>
        /// A scene starter that does nothing, so FrameworkStarter has the SceneStarter it sits
        /// beside.
        /// </summary>
        public class EmptyScene : SceneStarter
        {
            public override void StartScene() { }

            public override void EndScene() { }
        }

        /// <summary>
        /// Target of a persistent onClick call; counts how often the button reached it.
        /// </summary>
        public class ClickProbe : MonoBehaviour
        {
            public int Clicks;

            public void OnClick() { Clicks++; }
        }

        /// <summary>
        /// Placed last in a TaskSequence to count how often the sequence ends it.
        /// </summary>
        public class EndCounter : Task
        {
            public int Ends;

            public override void End() { Ends++; }
        }

        /// <summary>
        /// States for FlowState, and the target and fallback values for ParseEnum.
        /// </summary>
        enum Step { None, A, B }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                StandInEngine.Frame();
        }

        /// <summary>
        /// A caller's scene: its SceneStarter beside FrameworkStarter, started as in a new process,
        /// with the singletons of an earlier start in this process released.
        /// </summary>
        static GameObject CallerScene(string name)
        {
            // Releasing first keeps singletons such as TaskMgr or SoundMgr from an earlier test
            // out of this scene.
            SingletonDataFinalizer.ReleaseAllSingleton();
            GameObject scene = new GameObject(name);
            // The object stays inactive until both components are added, so activating it starts
            // them together with each already in place.
            scene.SetActive(false);
            scene.AddComponent<EmptyScene>();
            scene.AddComponent<FrameworkStarter>();
            scene.SetActive(true);
            return scene;
        }

        /// <summary>
        /// Private instance members, for reaching fields a view would set in the editor.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// GetField returns null for a misspelt name, and the SetValue call then ends in a
        /// NullReferenceException.
        /// </summary>
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Hidden).SetValue(target, value);
        }

        [Fact]
        public void DevConsoleHandsTypedCommandsToTheListenerAndEchoesThem()
        {
            GameObject scene = CallerScene("ConsoleScene");
            WindowMgr.CreateInstance();
            WindowMgr windows = TInstance<WindowMgr>.Get();
            windows.ShowWindow(WinKeyBasic.DevConsole, true);
            UIDevConsole console = (UIDevConsole)windows.GetWindow(WinKeyBasic.DevConsole);
            List<string> heard = new List<string>();
            // Only "gold" is registered. "fly" therefore reaches no listener and is echoed in red,
            // while "gold 100" reaches the listener as "GOLD" with "100" and is echoed in green.
            console.AddCommand("gold", "gold 100");
            console.AddListener_OnGetCommand((cmd, args) => heard.Add(cmd + "|" + args));
            InputField input = StandInEngine.FindActive("DevConsole/CheatInput").GetComponent<InputField>();
            foreach (string line in new[] { "gold 100", "fly" })
            {
                input.text = line;
                // Invoking onEndEdit stands in for the player finishing the line.
                input.onEndEdit.Invoke(input.text);
            }
            Frames(1);

            Assert.Equal(new[] { "GOLD|100" }, heard);
            Transform lines = StandInEngine.FindActive("DevConsole/ChatWindow/Content").transform;
            Assert.Equal(2, lines.childCount);
            Text echo = lines.GetChild(0).GetComponent<Text>(), unknown = lines.GetChild(1).GetComponent<Text>();
            Assert.Equal(("gold 100", Color.green, "Not Command : fly", Color.red), (echo.text, echo.color, unknown.text, unknown.color));
            UnityEngine.Object.Destroy(scene);
        }

        [Fact]
        public void TaskMgrRunsHandlersDelaysAndSequencesEachFrame()
        {
            List<string> done = new List<string>();
            TaskSequence sequence = new TaskSequence();
            // TaskSequence.AddTask is internal: only the framework's own assembly can fill a sequence.
            MethodInfo add = typeof(TaskSequence).GetMethod("AddTask", BindingFlags.NonPublic | BindingFlags.Static);
            add.Invoke(null, new object[] { sequence, new TaskDelay(0.2f, () => done.Add("step 1")) });
            add.Invoke(null, new object[] { sequence, new TaskHandler(() => done.Add("step 2")) });
            EndCounter last = new EndCounter();
            add.Invoke(null, new object[] { sequence, last });
            TaskMgr.Instance.AddTask(new TaskHandler(() => done.Add("handler")));
            TaskMgr.Instance.AddTask(new TaskDelay(0.5f, () => done.Add("delay")));
            TaskMgr.Instance.AddTask(sequence);

            // After one frame only the plain handler has run; the sequence is still in its 0.2
            // second delay.
            Frames(1);
            Assert.Equal(new[] { "handler" }, done);
            Frames(20);
            // Within 21 frames the sequence's delay has passed and step 2 ran right after it,
            // while the 0.5 second delay is still waiting.
            Assert.Equal(new[] { "handler", "step 1", "step 2" }, done);
            Frames(60);
            Assert.Equal(new[] { "handler", "step 1", "step 2", "delay" }, done);
            // The sequence ends after its last task, whose End runs once.
            Assert.Equal(1, last.Ends);
        }

        [Fact]
        public void PlayStoreVersionCheckComparesTheStoredVersion()
        {
            // A new prefs file, so the first pass finds no stored version.
            StandInEngine.UsePrefsFile(PlayerRun.NewPrefs());
            List<bool> answers = new List<bool>();
            bool isUpdate = true;
            // Three cases, with isUpdate written back through ref each time: nothing stored
            // expects true, the app's own version expects false, and the version with ".1"
            // appended expects true.
            foreach (string stored in new[] { null, Application.version, Application.version + ".1" })
            {
                if (null != stored)
                    PlayerPrefs.SetString("AndroidVersion", stored);
                VersionCheckMgr.Instance.PlayStoreVersionCheck(ref isUpdate);
                answers.Add(isUpdate);
            }
            Assert.Equal(new[] { true, false, true }, answers);
        }

        [Fact]
        public void FlowStateSwitchesOnTheNextUpdateAndTwinkleAnimatorBlinksEachPeriod()
        {
            List<string> log = new List<string>();
            FlowState<Step> flow = new FlowState<Step>();
            flow.AddState(Step.A, () => log.Add("+A"), () => log.Add("A"), () => log.Add("-A"));
            flow.AddState(Step.B, () => log.Add("+B"), () => log.Add("B"), null);
            // The first UpdateState enters A and runs its update. After ChangeState the next
            // UpdateState runs A's exit and B's entry but not B's update, and resets the doing
            // time to 0. Only the third UpdateState runs B.
            flow.UpdateState();
            flow.ChangeState(Step.B);
            flow.UpdateState();
            Assert.Equal(0f, flow.GetCurrentStateDoingTime());
            flow.UpdateState();
            Assert.True(flow.CheckState(Step.B));
            Assert.Equal(new[] { "+A", "A", "-A", "+B", "B" }, log);

            GameObject root = new GameObject("Twinkle");
            root.SetActive(false);
            GameObject light = new GameObject("Light");
            // Its fields as a view sets them.
            TwinkleAnimator twinkle = root.AddComponent<TwinkleAnimator>();
            // Half a second per loop, blinking the separate Light object.
            Set(twinkle, "AnimLoopTime", 0.5f);
            Set(twinkle, "TwinkleAnimatorGameObject", light);
            root.SetActive(true);
            List<bool> shown = new List<bool>();
            // Sampled after 25, 55 and 85 frames, the light alternates between shown, hidden and
            // shown.
            for (int i = 0; i < 3; i++)
            {
                Frames(25);
                shown.Add(light.activeSelf);
                Frames(5);
            }
            Assert.Equal(new[] { true, false, true }, shown);
            UnityEngine.Object.Destroy(root);
            UnityEngine.Object.Destroy(light);
        }

        [Fact]
        public void ParsersFallBackToTheirDefaults()
        {
            Assert.True(DotNetUtility.ParseServerUrl("game.example.com:8080/api", out string host, out ushort port));
            Assert.Equal(("game.example.com", (ushort)8080), (host, port));
            // Empty input, a missing port, a missing host and a non-numeric port all return false.
            foreach (string bad in new[] { "", "game.example.com", ":8080", "game.example.com:web" })
                Assert.False(DotNetUtility.ParseServerUrl(bad, out host, out port), bad);

            // An unknown name and null both give the fallback.
            Assert.Equal((Step.B, Step.A, Step.A), (DotNetUtility.ParseEnum("B", Step.A), DotNetUtility.ParseEnum("C", Step.A), DotNetUtility.ParseEnum((string)null, Step.A)));
            // "4x" falls back to 7 and "" falls back to 1.
            Assert.Equal((42, 7, 4f, 1f), (DotNetUtility.ParseInt("42", 7), DotNetUtility.ParseInt("4x", 7), DotNetUtility.ParseFloat("4", 1f), DotNetUtility.ParseFloat("", 1f)));
            // '.' is the decimal point on a device whose locale writes a comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German formatting writes the decimal point as a comma. The finally block restores
            // the culture so later tests are not affected.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5f, DotNetUtility.ParseFloat("1.5", 0f));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // Leading space and '#' are accepted, 0x80 becomes 128/255, and alpha comes from the
            // argument.
            Assert.Equal(new Color(1f, 128f / 255f, 0f, 0.5f), Utility.HexToColor(" #ff8000", 0.5f));
            // Eight digits carry their own alpha; six digits make this overload throw.
            Assert.Equal(new Color(1f, 128f / 255f, 0f, 128f / 255f), Framework.Core.UI.UIFunction.HexToColor("#FF800080"));
            Assert.ThrowsAny<Exception>(() => Framework.Core.UI.UIFunction.HexToColor("#FF8000"));
        }

        [Fact]
        public void MemoryPoolReusesReturnedItemsAndSingletonsAreReleased()
        {
            TMemoryPool<List<int>> pool = new TMemoryPool<List<int>>();
            pool.Initialize(1);
            // A second Rent while the first list is out gives a different list. After Return, the
            // next Rent hands back the returned one.
            List<int> first = pool.Rent();
            Assert.NotSame(first, pool.Rent());
            pool.Return(first);
            Assert.Same(first, pool.Rent());
            Assert.Throws<ArgumentException>(() => pool.Return(null));

            // TaskMgr registers as a releaser; releasing drops its running tasks.
            bool ran = false;
            // A delay of 0.1 seconds is started, then the singletons are released after one frame;
            // 20 more frames pass and the callback never runs.
            TaskMgr.Instance.AddTask(new TaskDelay(0.1f, () => ran = true));
            Frames(1);
            SingletonDataFinalizer.ReleaseAllSingleton();
            Frames(20);
            Assert.False(ran);
        }

        [Fact]
        public void WindowAndResourceKeysCompareWithNull()
        {
            WinKey window = WinKeyBasic.DevConsole, noWindow = null;
            ResKey font = FrameworkResKey.FONT, noResource = null;
            // The == and != operators handle a null on either side, and Equals(null) is false.
            Assert.Equal((false, true, true, false), (window == noWindow, window != noWindow, noWindow == null, window.Equals(noWindow)));
            Assert.Equal((false, true, true, false), (noResource == font, noResource != font, noResource == null, font.Equals(noResource)));
        }

        [Fact]
        public void SoundMgrForgetsAFinishedEffectAndPlaysMusicOnceWhenAsked()
        {
            GameObject scene = CallerScene("SoundScene");
            SoundMgr sound = TSingleton<SoundMgr>.Instance;
            ulong start = sound.PlaySE(FrameworkResKey.SOUND_SE, "START");
            // By now START has finished and its pooled object is free for WRONG.
            Frames(45);
            // WRONG plays on the pooled object that START used; START's serial no longer reaches it.
            sound.PlaySE(FrameworkResKey.SOUND_SE, "WRONG");
            sound.StopSE(start);
            Assert.Contains("audio WRONG", StandInScreen.Lines());

            // With false the music plays once. After 70 frames it is no longer listed.
            sound.PlayBGM("BGM_INGAME", false);
            Assert.Contains("audio BGM_INGAME", StandInScreen.Lines());
            Frames(70);
            Assert.DoesNotContain("audio BGM_INGAME", StandInScreen.Lines());
            UnityEngine.Object.Destroy(scene);
        }

        [Fact]
        public void NumericCountAnimatorCountsAcrossZeroAndARestartEndsAtItsOwnValue()
        {
            GameObject go = new GameObject("Count");
            Text text = go.AddComponent<Text>();
            NumericCountAnimator count = go.AddComponent<NumericCountAnimator>();
            // A 0.1 second count with a "%" suffix into the Text on the same object.
            Set(count, "Duration", 0.1f);
            Set(count, "AddText", "%");
            Set(count, "NumericCountText", text);
            count.SetNumericCount(-2, 2);
            Frames(60);
            Assert.Equal("2%", text.text);
            // A count from 0 to 5 is replaced one frame later by 0 to 3, and the text settles at
            // 3%, not 5%.
            count.SetNumericCount(0, 5);
            Frames(1);
            count.SetNumericCount(0, 3);
            Frames(60);
            Assert.Equal("3%", text.text);
            UnityEngine.Object.Destroy(go);
        }

        [Fact]
        public void UnitySkippableVideoAfterARewardedOneGivesNoReward()
        {
            int rewards = 0;
            UnityAds.Instance.Initialize();
            Frames(2);
            // The rewarded video calls its reward once. The skippable one shown afterwards does
            // not call that reward again, so the count stays 1.
            Assert.True(UnityAds.Instance.ShowRewardVideoAd(() => rewards++));
            Frames(2);
            Assert.True(UnityAds.Instance.ShowSkipVideoAd());
            Frames(2);
            Assert.Equal(1, rewards);
        }

        [Fact]
        public void UIButtonIgnoresASecondClickWithinATenthOfASecond()
        {
            GameObject go = new GameObject("Button");
            UIButton button = go.AddComponent<UIButton>();
            ClickProbe probe = go.AddComponent<ClickProbe>();
            // A view's onClick handler (the stand-in has no AddListener: the game never calls it).
            object call = Activator.CreateInstance(typeof(Button).Assembly.GetType("UnityEngine.Events.PersistentCall"), true);
            Set(call, "m_Target", probe);
            Set(call, "m_MethodName", "OnClick");
            ((IList)typeof(UnityEngine.Events.UnityEventBase).GetField("m_Calls", Hidden).GetValue(button.onClick)).Add(call);

            // The sleep puts the first click more than a tenth of a second after anything earlier.
            Thread.Sleep(120);
            Stopwatch watch = Stopwatch.StartNew();
            StandInEngine.Click(go);
            StandInEngine.Click(go);
            long gap = watch.ElapsedMilliseconds;
            Thread.Sleep(120);
            StandInEngine.Click(go);
            // If both quick clicks fell within 100 ms the second is dropped, giving 2; on a slow
            // run the gap can exceed that and all three count.
            Assert.Equal(gap < 100 ? 2 : 3, probe.Clicks);
            UnityEngine.Object.Destroy(go);
        }

        [Fact]
        public void AnimationUtilReadiesAClipStoppedAtItsStart()
        {
            const string Clip = "CometExplosion";
            GameObject effect = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Game/Prefab/Effect/" + Clip));
            Animation anim = effect.GetComponent<Animation>();
            GameObject util = new GameObject("AnimationUtil");
            // AnimationUtil is used through static calls, but an instance is added to the scene
            // for those calls.
            util.AddComponent<AnimationUtil>();
            // The clip loops at double speed for 12 frames before ReadyAni is called.
            AnimationUtil.PlayAnimation(anim, Clip, WrapMode.Loop, 2f);
            Frames(12);
            // Ready poses the first frame and stops at the end of the frame.
            AnimationUtil.ReadyAni(anim, Clip);
            Assert.True(AnimationUtil.IsPlayingAnimation(anim, Clip));
            Frames(1);
            Assert.False(AnimationUtil.IsPlayingAnimation(anim, Clip));
            UnityEngine.Object.Destroy(effect);
            UnityEngine.Object.Destroy(util);
        }
    }
}
