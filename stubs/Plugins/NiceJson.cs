// Stand-in for the NiceJson library: the JSON object type MobileInputReceiver passes to MobileInput.
using System.Collections.Generic;

namespace NiceJson
{
    public class JsonObject : Dictionary<string, object>
    {
    }
}
