using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>What is on screen: active objects, their texts, gauges, buttons, toggles and the sounds playing.</summary>
    public static class Show
    {
        public static string Render(GameObject root)
        {
            var sb = new StringBuilder();
            // The paused note comes first, before the tree.
            if (Time.timeScale == 0f || AudioListener.pause)
                sb.Append($"(paused: time scale {Time.timeScale}, sound {(AudioListener.pause ? "paused" : "on")})\n");
            if (root != null) Walk(root.transform, 0, sb);
            else foreach (GameObject r in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject)) Walk(r.transform, 0, sb);
            return sb.ToString();
        }

        static void Walk(Transform t, int depth, StringBuilder sb)
        {
            // An inactive object is skipped together with all its children.
            if (!t.gameObject.activeInHierarchy) return;
            // Each level is indented by two spaces.
            sb.Append(new string(' ', depth * 2)).Append(t.name).Append(Describe(t.gameObject)).Append('\n');
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), depth + 1, sb);
        }

        public static string Describe(GameObject go)
        {
            var sb = new StringBuilder();
            // Position is printed only for grabbables, to one decimal in invariant culture, for
            // example " @(0.0, 1.2, 0.3)".
            if (go.GetComponent<Oculus.Interaction.Grabbable>() != null)
            {
                Vector3 p = go.transform.position;
                sb.Append(System.FormattableString.Invariant($" @({p.x:F1}, {p.y:F1}, {p.z:F1})"));
            }
            // Each component adds at most one mark: the first case that matches it.
            foreach (Component c in go.GetComponents<Component>())
                switch (c)
                {
                    case TMP_Text tmp when tmp.text.Length > 0: sb.Append(" \"").Append(tmp.text.Replace("\n", "\\n")).Append('"'); break;
                    case Text txt when txt.text.Length > 0: sb.Append(" \"").Append(txt.text.Replace("\n", "\\n")).Append('"'); break;
                    // Full gauges print nothing.
                    case Image img when img.fillAmount < 1f: sb.Append($" [fill {img.fillAmount:F2}]"); break;
                    case Selectable s when !s.interactable: sb.Append(" (disabled)"); break;
                    case Animation an when an.Playing != null: sb.Append(" ▶").Append(an.Playing.name); break;
                    case Lorvetix.BtnToggle bt: sb.Append(bt.isOn ? " {on}" : " {off}"); break;
                    case AudioSource a when a.isPlaying:
                        foreach (AudioClip clip in a.Sounding()) sb.Append(" ♪").Append(clip.name);
                        break;
                }
            return sb.ToString();
        }
    }
}
