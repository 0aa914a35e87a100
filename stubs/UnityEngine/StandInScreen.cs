// Stand-in for the renderer (the Unity engine is not on this machine): lists what is on screen as
// text for the Player's `screen` command, then the audio playing and the plugins' overlay lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class StandInScreen
    {
        /// <summary> Extra lines from plugins (the ads shown, for one), printed after the audio. </summary>
        public static readonly List<Func<IEnumerable<string>>> Overlays = new List<Func<IEnumerable<string>>>();

        /// <summary>
        /// Each active object that shows something (a non-empty Text, an Image's sprite and a fill
        /// below 1, a SpriteRenderer's sprite and world position, a Button, Toggle or InputField with
        /// its state), indented two spaces under its parents, whose names (without "(Clone)") head
        /// the lines; between "--- screen ---" and "--- end ---".
        /// </summary>
        public static List<string> Lines()
        {
            List<string> lines = new List<string> { "--- screen ---" };
            foreach (GameObject root in StandInEngine.Roots())
            {
                if (root.activeInHierarchy)
                {
                    lines.AddRange(Describe(root, string.Empty));
                }
            }
            foreach (GameObject go in StandInEngine.Roots())
            {
                foreach (AudioSource source in Sources(go, new List<AudioSource>()))
                {
                    lines.Add("audio " + source.clip.name + (source.loop ? " loop" : string.Empty) + (source.mute ? " muted" : string.Empty));
                }
            }
            foreach (Func<IEnumerable<string>> overlay in Overlays)
            {
                lines.AddRange(overlay());
            }
            lines.Add("--- end ---");
            return lines;
        }

        private static List<string> Describe(GameObject go, string indent)
        {
            List<string> lines = new List<string>();
            foreach (Component c in go.components)
            {
                string shown = Show(c);
                if (null != shown)
                {
                    lines.Add(indent + "  " + shown);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    lines.AddRange(Describe(child.gameObject, indent + "  "));
                }
            }
            if (lines.Count > 0)
            {
                lines.Insert(0, indent + StandInEngine.CleanName(go.name));
            }
            return lines;
        }

        private static string Show(Component c)
        {
            if (c is Behaviour && !((Behaviour)c).isActiveAndEnabled)
            {
                return null;
            }
            if (c is Text && 0 != ((Text)c).text.Length)
            {
                return "Text \"" + ((Text)c).text.Replace("\n", "\\n") + "\"";
            }
            if (c is Image && (null != ((Image)c).sprite || ((Image)c).fillAmount < 1f))
            {
                Image image = (Image)c;
                return "Image " + (null == image.sprite ? "-" : image.sprite.name) + (image.fillAmount < 1f ? " fill " + Number(image.fillAmount) : string.Empty);
            }
            if (c is SpriteRenderer && null != ((SpriteRenderer)c).sprite)
            {
                Vector3 p = c.transform.position;
                return "Sprite " + ((SpriteRenderer)c).sprite.name + " at (" + Number(p.x) + ", " + Number(p.y) + ")";
            }
            if (c is Button)
            {
                return "Button" + (((Button)c).interactable ? string.Empty : " (not interactable)");
            }
            if (c is Toggle)
            {
                return "Toggle " + (((Toggle)c).isOn ? "on" : "off") + (((Toggle)c).interactable ? string.Empty : " (not interactable)");
            }
            if (c is InputField)
            {
                return "InputField \"" + ((InputField)c).text + "\"";
            }
            return null;
        }

        private static List<AudioSource> Sources(GameObject go, List<AudioSource> found)
        {
            foreach (Component c in go.components)
            {
                if (c is AudioSource && ((AudioSource)c).isPlaying && ((AudioSource)c).isActiveAndEnabled)
                {
                    found.Add((AudioSource)c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Sources(child.gameObject, found);
            }
            return found;
        }

        private static string Number(float value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
