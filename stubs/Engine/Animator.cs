// Stand-in for Unity's Animator: nothing animates; a view names the method a clip calls when it ends, sent a frame later.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public List<ClipEnd> clipEnds = new List<ClipEnd>();

        public void SetBool(string name, bool value) { Record(name, value ? "true" : "false"); }

        void Record(string parameter, string value)
        {
            foreach (var c in clipEnds)
                if (c.parameter == parameter && string.Equals(c.value ?? "", value, StringComparison.OrdinalIgnoreCase))
                    EngineLoop.clipEnds.Add(new EngineLoop.ClipEndCall { animator = this, method = c.method, frame = Time.frameCount });
        }
    }

    [Serializable]
    public class ClipEnd
    {
        public string parameter;
        public string value;
        public string method;
    }
}
