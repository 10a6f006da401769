// Stand-in for the screen: prints the visible UI as text and turns click/type/drag commands into pointer events.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine.UI
{
    public static class ScreenText
    {
        // Active children (or roots) with their path segment: name, plus [k] when several share it.
        static List<KeyValuePair<string, GameObject>> Named(IEnumerable<GameObject> objects)
        {
            var list = new List<GameObject>();
            foreach (var go in objects) if (go != null && go.activeSelf) list.Add(go);
            var result = new List<KeyValuePair<string, GameObject>>();
            foreach (var go in list)
            {
                int count = 0, index = 0;
                foreach (var o in list) if (o.name == go.name) { if (o == go) index = count; count++; }
                result.Add(new KeyValuePair<string, GameObject>(count > 1 ? go.name + "[" + index + "]" : go.name, go));
            }
            return result;
        }

        static IEnumerable<GameObject> Children(GameObject go)
        {
            for (int i = 0; i < go.transform.childCount; i++) yield return go.transform.GetChild(i).gameObject;
        }

        static IEnumerable<GameObject> Roots() { return SceneManager.GetActiveScene().GetRootGameObjects(); }

        public static string Render()
        {
            var sb = new StringBuilder();
            foreach (var root in Named(Roots()))
                if (root.Value.name == "Canvas" || root.Value.GetComponent<Canvas>() != null)
                    Render(sb, root.Value, root.Key, 0);
            return sb.ToString();
        }

        static bool Shows(Graphic g) { return g != null && g.enabled && !g.hiddenByToggle && g.color.a > 0; }

        static void Render(StringBuilder sb, GameObject go, string path, int depth)
        {
            var group = go.GetComponent<CanvasGroup>();
            if (group != null && group.enabled && group.alpha <= 0) return;
            var parts = new List<string>();
            var text = go.GetComponent<Text>();
            if (Shows(text) && text.text.Length > 0) parts.Add("\"" + text.text.Replace("\r", "").Replace("\n", "\\n") + "\"");
            var input = go.GetComponent<InputField>();
            if (input != null && input.enabled) parts.Add("[input \"" + input.text.Replace("\n", "\\n") + "\"]");
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled) parts.Add("[button]");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled) parts.Add(toggle.isOn ? "[toggle on]" : "[toggle off]");
            if (parts.Count == 0 && Shows(go.GetComponent<Image>())) parts.Add("[image]");
            if (parts.Count == 0 && Shows(go.GetComponent<RawImage>())) parts.Add("[rawimage]");
            if (parts.Count > 0)
            {
                sb.Append(' ', depth * 2).Append(path).Append(' ').Append(string.Join(" ", parts)).Append('\n');
                depth++;
            }
            if (input != null && input.enabled) return;
            foreach (var child in Named(Children(go))) Render(sb, child.Value, path + "/" + child.Key, depth);
        }

        public static GameObject Find(string path)
        {
            IEnumerable<GameObject> level = Roots();
            GameObject found = null;
            foreach (var segment in path.Trim().Split('/'))
            {
                var m = Regex.Match(segment, @"^(.*)\[(\d+)\]$");
                found = null;
                foreach (var pair in Named(level))
                    if (pair.Key == segment || !m.Success && pair.Value.name == segment && found == null) found = pair.Value;
                if (found == null) return null;
                level = Children(found);
            }
            return found;
        }

        static PointerEventData Pointer(GameObject go)
        {
            var p = new Vector2(Screen.width / 2f, Screen.height / 2f);
            return new PointerEventData(EventSystem.current) { position = p, pressPosition = p, pointerEnter = go, clickCount = 1, clickTime = Time.unscaledTime };
        }

        public static void Click(GameObject go)
        {
            // The object is targeted directly, whereas the input module takes the topmost object
            // under the pointer from a raycast, so in this stub covered objects and those without
            // a raycast target still get events.
            var e = Pointer(go);
            e.pointerPress = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            if (e.pointerPress != null && e.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(go))
                ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
        }

        public static void Type(GameObject go, string text)
        {
            InputField input = null;
            for (var t = go.transform; t != null && input == null; t = t.parent) input = t.GetComponent<InputField>();
            if (input == null) { Debug.LogError("Type: no InputField at " + go.name); return; }
            input.ActivateInputField();
            // The whole text is set at once, so onValueChanged fires once rather than once per
            // keystroke as real typing would cause.
            input.text = text;
            input.DeactivateInputField();
        }

        // Press, drag by dy in steps (positive = finger moves up), release: as the input module sends them.
        public static void Drag(GameObject go, float dy)
        {
            const int steps = 5;
            var e = Pointer(go);
            e.pointerPress = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            if (e.pointerDrag != null) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.initializePotentialDrag);
            for (int i = 0; i < steps; i++)
            {
                e.delta = new Vector2(0, dy / steps);
                e.position += e.delta;
                // Dragging begins on the first step whatever its length, whereas the input module
                // begins it only once the pointer has moved past the EventSystem's drag threshold,
                // since useDragThreshold is true.
                if (i == 0 && e.pointerDrag != null)
                {
                    ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
                    e.dragging = true;
                    if (e.pointerPress != e.pointerDrag)
                    {
                        ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
                        e.eligibleForClick = false;
                        e.pointerPress = null;
                    }
                }
                if (e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
            }
            e.delta = Vector2.zero;
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            if (e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
            e.dragging = false;
        }
    }
}
